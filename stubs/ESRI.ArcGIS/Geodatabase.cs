// Stand-in for the ESRI.ArcGIS.Geodatabase interfaces and enumerations that the add-in calls;
// GeodatabaseClasses.cs holds the classes that do the work.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriFieldType
    {
        esriFieldTypeInteger = 1,
        esriFieldTypeSingle = 2,
        esriFieldTypeDouble = 3,
        esriFieldTypeString = 4,
        esriFieldTypeDate = 5,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7
    }

    public enum esriFeatureType { esriFTSimple = 1 }

    public enum esriSchemaLock { esriSharedSchemaLock = 1, esriExclusiveSchemaLock = 2 }

    public enum esriRelCardinality { esriRelCardinalityOneToOne = 1, esriRelCardinalityOneToMany = 2 }

    public enum esriRelNotification { esriRelNotificationBoth = 4 }

    /// <summary>
    /// esriSPGeometryRatio has the same value as esriSPTDefaultValue here, so the two cannot be
    /// told apart, whereas ArcGIS keeps geometry-ratio and default-value split policies as separate
    /// members.
    /// </summary>
    public enum esriSplitPolicyType { esriSPTDefaultValue = 1, esriSPGeometryRatio = esriSPTDefaultValue }

    public enum esriMergePolicyType { esriMPTDefaultValue = 1, esriMPDefaultValue = esriMPTDefaultValue }

    public interface IGeometryDef
    {
    }

    public interface IGeometryDefEdit
    {
        esriGeometryType GeometryType_2 { set; }
        int AvgNumPoints_2 { set; }
        int GridCount_2 { set; }
        ISpatialReference SpatialReference_2 { set; }
    }

    public interface IField
    {
        string Name { get; }
        esriFieldType Type { get; }
    }

    public interface IFieldEdit
    {
        string Name { set; }
        string AliasName { set; }
        esriFieldType Type { set; }
        string Name_2 { set; }
        string AliasName_2 { set; }
        esriFieldType Type_2 { set; }
        IGeometryDef GeometryDef_2 { set; }
    }

    public interface IFields
    {
        IField get_Field(int Index);
        int FindField(string Name);
    }

    public interface IFieldsEdit
    {
        void AddField(IField Field);
    }

    public interface IEnumFieldError
    {
    }

    public interface IFieldChecker
    {
        IWorkspace ValidateWorkspace { get; set; }
        void Validate(IFields Fields, out IEnumFieldError Error, out IFields FixedFields);
    }

    public interface IObjectClassDescription
    {
        UID InstanceCLSID { get; }
        UID ClassExtensionCLSID { get; }
    }

    public interface IFeatureClassDescription
    {
    }

    public interface IWorkspace
    {
    }

    public interface IWorkspaceName
    {
    }

    public interface IWorkspaceFactory
    {
        IWorkspaceName Create(string parentDirectory, string Name, IPropertySet ConnectionProperties, int hWnd);
        IWorkspace OpenFromFile(string fileName, int hWnd);
    }

    public interface IRowBuffer
    {
        IFields Fields { get; }
        void set_Value(int Index, object Value);
    }

    public interface IRow : IRowBuffer
    {
        void Store();
    }

    public interface IFeatureBuffer : IRowBuffer
    {
        IGeometry Shape { set; }
    }

    public interface ICursor
    {
        object InsertRow(IRowBuffer buffer);
        IRow NextRow();
        void Flush();
    }

    public interface IFeatureCursor
    {
        object InsertFeature(IFeatureBuffer buffer);
        void Flush();
    }

    public interface IQueryFilter
    {
        string WhereClause { get; set; }
    }

    public interface IObjectClass
    {
    }

    /// <summary>
    /// Only the members listed here exist, with no Update, DeleteSearchedRows or RowCount as the
    /// ArcGIS ITable has.
    /// </summary>
    public interface ITable
    {
        IFields Fields { get; }
        int FindField(string Name);
        IRowBuffer CreateRowBuffer();
        IRow CreateRow();
        ICursor Insert(bool useBuffering);
        ICursor Search(IQueryFilter QueryFilter, bool Recycling);
    }

    public interface IFeatureClass : IObjectClass
    {
        IFields Fields { get; }
        int FindField(string Name);
        IFeatureBuffer CreateFeatureBuffer();
        IFeatureCursor Insert(bool useBuffering);
    }

    public interface ISchemaLock
    {
        void ChangeSchemaLock(esriSchemaLock schemaLock);
    }

    public interface IDomain
    {
        string Name { get; set; }
        esriFieldType FieldType { get; set; }
        esriSplitPolicyType SplitPolicy { get; set; }
        esriMergePolicyType MergePolicy { get; set; }
    }

    public interface ICodedValueDomain
    {
        void AddCode(object Value, string Name);
    }

    public interface IClassSchemaEdit
    {
        void RegisterAsObjectClass(string OIDFieldName, string ConfigKeyword);
        void AlterDomain(string FieldName, IDomain Domain);
    }

    public interface IWorkspaceDomains
    {
        int AddDomain(IDomain Domain);
    }

    public interface IRelationshipClass
    {
    }

    public interface IFeatureWorkspace
    {
        ITable CreateTable(string Name, IFields Fields, UID CLSID, UID EXTCLSID, string ConfigKeyword);
        IFeatureClass CreateFeatureClass(string Name, IFields Fields, UID CLSID, UID EXTCLSID, esriFeatureType FeatureType, string ShapeFieldName, string ConfigKeyword);
        ITable OpenTable(string Name);
        IFeatureClass OpenFeatureClass(string Name);
        IRelationshipClass CreateRelationshipClass(string relClassName, IObjectClass OriginClass, IObjectClass DestinationClass,
            string forwardLabel, string backwardLabel, esriRelCardinality Cardinality, esriRelNotification Notification,
            bool IsComposite, bool IsAttributed, IFields relAttrFields, string OriginPrimaryKey, string destPrimaryKey,
            string OriginForeignKey, string DestinationForeignKey);
    }
}

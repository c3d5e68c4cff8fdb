// Stand-in for the ESRI.ArcGIS.Geodatabase classes: a file geodatabase is a folder, and each table
// is <table>.txt in it (tab-separated, a header line of field names, a line per row), rewritten
// when one of its cursors is flushed or one of its rows is stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class FieldClass : IField, IFieldEdit
    {
        private IGeometryDef m_pGeometryDef;

        public string Name { get; set; }
        public string AliasName { get; set; }
        public esriFieldType Type { get; set; }
        public string Name_2 { set { Name = value; } }
        public string AliasName_2 { set { AliasName = value; } }
        public esriFieldType Type_2 { set { Type = value; } }
        public IGeometryDef GeometryDef_2 { set { m_pGeometryDef = value; } }
    }

    public class FieldsClass : IFields, IFieldsEdit
    {
        internal readonly List<IField> Items = new List<IField>();

        public void AddField(IField Field)
        {
            if (Field == null)
                throw new ArgumentNullException("Field");
            Items.Add(Field);
        }

        public IField get_Field(int Index)
        {
            return Items[Index];
        }

        public int FindField(string Name)
        {
            return Items.FindIndex(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>Passes the fields on as they are: every name the add-in uses is valid.</summary>
    public class FieldCheckerClass : IFieldChecker
    {
        public IWorkspace ValidateWorkspace { get; set; }

        public void Validate(IFields Fields, out IEnumFieldError Error, out IFields FixedFields)
        {
            // No name is checked or renamed and Error is always null, whereas ArcGIS reports
            // invalid or reserved field names and gives corrected copies in FixedFields.
            Error = null;
            FixedFields = Fields;
        }
    }

    public class GeometryDefClass : IGeometryDef, IGeometryDefEdit
    {
        private esriGeometryType m_eGeometryType;
        private int m_iAvgNumPoints;
        private int m_iGridCount;
        private ISpatialReference m_pSpatialReference;

        public esriGeometryType GeometryType_2 { set { m_eGeometryType = value; } }
        public int AvgNumPoints_2 { set { m_iAvgNumPoints = value; } }
        public int GridCount_2 { set { m_iGridCount = value; } }
        public ISpatialReference SpatialReference_2 { set { m_pSpatialReference = value; } }
    }

    public class FeatureClassDescriptionClass : IFeatureClassDescription, IObjectClassDescription
    {
        public UID InstanceCLSID { get { return new UID(); } }
        public UID ClassExtensionCLSID { get { return null; } }
    }

    public class QueryFilter : IQueryFilter
    {
        public string WhereClause { get; set; }
    }

    public class CodedValueDomain : ICodedValueDomain, IDomain
    {
        private readonly Dictionary<object, string> m_pCodes = new Dictionary<object, string>();

        public string Name { get; set; }
        public esriFieldType FieldType { get; set; }
        public esriSplitPolicyType SplitPolicy { get; set; }
        public esriMergePolicyType MergePolicy { get; set; }

        public void AddCode(object Value, string Name)
        {
            m_pCodes.Add(Value, Name);
        }
    }

    public class CodedValueDomainClass : CodedValueDomain
    {
    }

    public class Workspace : IWorkspace, IFeatureWorkspace, IWorkspaceDomains
    {
        private readonly Dictionary<string, Table> m_pTables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
        private readonly List<IDomain> m_pDomains = new List<IDomain>();

        internal Workspace(string sPath)
        {
            PathName = sPath;
        }

        internal string PathName { get; private set; }

        public ITable CreateTable(string Name, IFields Fields, UID CLSID, UID EXTCLSID, string ConfigKeyword)
        {
            return Add(new Table(this, Name, (FieldsClass)Fields, null));
        }

        public IFeatureClass CreateFeatureClass(string Name, IFields Fields, UID CLSID, UID EXTCLSID, esriFeatureType FeatureType, string ShapeFieldName, string ConfigKeyword)
        {
            return (IFeatureClass)Add(new FeatureClass(this, Name, (FieldsClass)Fields, ShapeFieldName));
        }

        public ITable OpenTable(string Name)
        {
            Table pTable;
            if (!m_pTables.TryGetValue(Name, out pTable))
                throw new ArgumentException("Table not found: " + Name);
            return pTable;
        }

        public IFeatureClass OpenFeatureClass(string Name)
        {
            FeatureClass pFeatureClass = OpenTable(Name) as FeatureClass;
            if (pFeatureClass == null)
                throw new ArgumentException("Not a feature class: " + Name);
            return pFeatureClass;
        }

        public IRelationshipClass CreateRelationshipClass(string relClassName, IObjectClass OriginClass, IObjectClass DestinationClass,
            string forwardLabel, string backwardLabel, esriRelCardinality Cardinality, esriRelNotification Notification,
            bool IsComposite, bool IsAttributed, IFields relAttrFields, string OriginPrimaryKey, string destPrimaryKey,
            string OriginForeignKey, string DestinationForeignKey)
        {
            // Nothing is created, checked or written here, whereas ArcGIS stores a new
            // relationship class in the geodatabase.
            return new RelationshipClass();
        }

        public int AddDomain(IDomain Domain)
        {
            if (m_pDomains.Any(d => d.Name == Domain.Name))
                throw new ArgumentException("Domain exists: " + Domain.Name);
            m_pDomains.Add(Domain);
            return m_pDomains.Count;
        }

        private Table Add(Table pTable)
        {
            if (pTable.Fields == null || m_pTables.ContainsKey(pTable.Name))
                throw new ArgumentException("Cannot create table " + pTable.Name);
            m_pTables.Add(pTable.Name, pTable);
            pTable.Write();
            return pTable;
        }

        private class RelationshipClass : IRelationshipClass
        {
        }
    }

    public class Table : ITable, IObjectClass, ISchemaLock, IClassSchemaEdit
    {
        private static readonly Regex WhereClausePattern = new Regex(@"^\s*(\w+)\s*=\s*(-?\d+(\.\d+)?)\s*$");
        private readonly Workspace m_pWorkspace;
        private readonly FieldsClass m_pFields;
        private readonly List<Row> m_pRows = new List<Row>();
        private int m_iNextOID = 1;

        internal Table(Workspace pWorkspace, string sName, FieldsClass pFields, string sShapeFieldName)
        {
            m_pWorkspace = pWorkspace;
            m_pFields = pFields;
            Name = sName;
            ShapeFieldName = sShapeFieldName;
        }

        internal string Name { get; private set; }
        internal string ShapeFieldName { get; private set; }

        public IFields Fields { get { return m_pFields; } }

        public int FindField(string Name)
        {
            return m_pFields.FindField(Name);
        }

        public IRowBuffer CreateRowBuffer()
        {
            return new Row(this, 0);
        }

        public IRow CreateRow()
        {
            // The OID is used up now, but the row joins the table and its file only at Store,
            // whereas ArcGIS makes the row in the table at CreateRow.
            return new Row(this, m_iNextOID++);
        }

        public ICursor Insert(bool useBuffering)
        {
            // useBuffering is ignored, and each InsertRow adds its row at once, where Search sees
            // it, but the file is rewritten only by Flush or Store.
            return new Cursor(this, null);
        }

        /// <summary>Rows in OID order that match a where clause of the form FIELD = number.</summary>
        public ICursor Search(IQueryFilter QueryFilter, bool Recycling)
        {
            string sWhere = QueryFilter == null ? null : QueryFilter.WhereClause;
            if (string.IsNullOrEmpty(sWhere))
                return new Cursor(this, m_pRows.ToList());
            // Only one field compared with a number is understood, such as "ID = 3", matched
            // numerically against non-null values. Text values, AND or other SQL throw
            // ArgumentException, where ArcGIS accepts such clauses.
            Match pMatch = WhereClausePattern.Match(sWhere);
            int iField = pMatch.Success ? FindField(pMatch.Groups[1].Value) : -1;
            if (iField < 0)
                throw new ArgumentException("Unsupported where clause: " + sWhere);
            double dValue = double.Parse(pMatch.Groups[2].Value, CultureInfo.InvariantCulture);
            return new Cursor(this, m_pRows.Where(r => r.Values[iField] != null &&
                Convert.ToDouble(r.Values[iField], CultureInfo.InvariantCulture) == dValue).ToList());
        }

        /// <summary>
        /// Empty, so no lock is taken or checked, whereas ArcGIS changes the lock and throws when
        /// another lock conflicts.
        /// </summary>
        public void ChangeSchemaLock(esriSchemaLock schemaLock)
        {
        }

        /// <summary>
        /// Empty, so no OID field is added, unlike ArcGIS, which adds an OID field of that name
        /// when registering the table.
        /// </summary>
        public void RegisterAsObjectClass(string OIDFieldName, string ConfigKeyword)
        {
        }

        /// <summary>
        /// Empty, so the domain is not tied to the field as ArcGIS ties it.
        /// </summary>
        public void AlterDomain(string FieldName, IDomain Domain)
        {
        }

        internal Row Insert(IRowBuffer pBuffer)
        {
            Row pRow = (Row)CreateRow();
            Array.Copy(((Row)pBuffer).Values, pRow.Values, pRow.Values.Length);
            Add(pRow);
            return pRow;
        }

        /// <summary>Adds a row not yet in the table and rewrites the file.</summary>
        internal void Store(Row pRow)
        {
            if (!m_pRows.Contains(pRow))
                Add(pRow);
            Write();
        }

        private void Add(Row pRow)
        {
            int iOID = m_pFields.Items.FindIndex(f => f.Type == esriFieldType.esriFieldTypeOID);
            if (iOID >= 0)
                pRow.Values[iOID] = pRow.OID;
            m_pRows.Add(pRow);
        }

        internal void Write()
        {
            List<string> lines = new List<string>();
            lines.Add(string.Join("\t", m_pFields.Items.Select(f => f.Name)));
            foreach (Row pRow in m_pRows)
                lines.Add(string.Join("\t", pRow.Values.Select(Format)));
            File.WriteAllLines(Path.Combine(m_pWorkspace.PathName, Name + ".txt"), lines);
        }

        private static string Format(object value)
        {
            IPoint pPoint = value as IPoint;
            if (pPoint != null)
                return Format(pPoint.X) + " " + Format(pPoint.Y);
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class FeatureClass : Table, IFeatureClass
    {
        internal FeatureClass(Workspace pWorkspace, string sName, FieldsClass pFields, string sShapeFieldName)
            : base(pWorkspace, sName, pFields, sShapeFieldName)
        {
        }

        public IFeatureBuffer CreateFeatureBuffer()
        {
            return new Row(this, 0);
        }

        IFeatureCursor IFeatureClass.Insert(bool useBuffering)
        {
            return new Cursor(this, null);
        }
    }

    /// <summary>A row of a table, also used as the buffer that insert cursors copy from.</summary>
    public class Row : IRow, IFeatureBuffer
    {
        private readonly Table m_pTable;

        internal Row(Table pTable, int iOID)
        {
            m_pTable = pTable;
            OID = iOID;
            Values = new object[((FieldsClass)pTable.Fields).Items.Count];
        }

        internal int OID { get; private set; }
        internal object[] Values { get; private set; }

        public IFields Fields { get { return m_pTable.Fields; } }

        public IGeometry Shape
        {
            set { set_Value(m_pTable.FindField(m_pTable.ShapeFieldName), value); }
        }

        /// <summary>
        /// Keeps the value as its field's type holds it: a date field parses text, a single field
        /// rounds to single precision.
        /// </summary>
        public void set_Value(int Index, object Value)
        {
            if (Index < 0 || Index >= Values.Length)
                throw new ArgumentOutOfRangeException("Index", Index, "No such field");
            if (Value is string && m_pTable.Fields.get_Field(Index).Type == esriFieldType.esriFieldTypeDate)
                Value = DateTime.Parse((string)Value, CultureInfo.InvariantCulture);
            else if (Value != null && m_pTable.Fields.get_Field(Index).Type == esriFieldType.esriFieldTypeSingle)
                Value = Convert.ToSingle(Value, CultureInfo.InvariantCulture);
            Values[Index] = Value;
        }

        public void Store()
        {
            m_pTable.Store(this);
        }
    }

    /// <summary>An insert cursor (rows null) or a search cursor over the rows found.</summary>
    public class Cursor : ICursor, IFeatureCursor
    {
        private readonly Table m_pTable;
        private readonly List<Row> m_pRows;
        private int m_iNext;

        internal Cursor(Table pTable, List<Row> pRows)
        {
            m_pTable = pTable;
            m_pRows = pRows;
        }

        public object InsertRow(IRowBuffer buffer)
        {
            return m_pTable.Insert(buffer).OID;
        }

        public object InsertFeature(IFeatureBuffer buffer)
        {
            return InsertRow(buffer);
        }

        public IRow NextRow()
        {
            return m_pRows != null && m_iNext < m_pRows.Count ? m_pRows[m_iNext++] : null;
        }

        public void Flush()
        {
            m_pTable.Write();
        }
    }
}

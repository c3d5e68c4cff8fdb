/*
 * Builds support schema in a geodatabase workspace. It creates an AttributeUnits lookup table with
 * eight attribute-to-unit rows and three integer coded-value domains for status, cargo and vessel
 * type, each bound to a field of the Broadcast, Voyage or Vessel class. Separately, it creates two
 * one-to-one relationship classes joining Broadcast to Vessel and to Voyage. The workspace is kept
 * in a field set by a constructor, by the Workspace property or by AddSupportTables(IWorkspace),
 * and the parameterless AddSupportTables reads that field. The domain and relationship steps each
 * check that the initialized license product is ArcInfo and silently return otherwise, while the
 * units table is always attempted. Those steps open Broadcast, Vessel and Voyage by name, so these
 * classes and their named fields must already exist; their errors are shown in message boxes
 * instead of being thrown.
 */
#region References

using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

#endregion

namespace ConvertAISToFGDB
{
    class clsSupportTables
    {
        #region Class Level Variable Declarations

        // Class level variables
        private IWorkspace m_pWorkspace;

        #endregion

        #region Public Properties

        /// <summary>
        /// This is the same field the parameterless AddSupportTables reads, so setting it changes
        /// the target of the next call.
        /// </summary>
        public IWorkspace Workspace
        {
            get { return m_pWorkspace; }
            set { m_pWorkspace = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the workspace null, so Workspace or AddSupportTables(IWorkspace) must supply one
        /// before the parameterless AddSupportTables is used.
        /// </summary>
        public
        clsSupportTables()
        {
        }

        /// <summary>
        /// Stores the workspace that the parameterless AddSupportTables will build into.
        /// </summary>
        public
        clsSupportTables(IWorkspace pWorkspace)
        {
            m_pWorkspace = pWorkspace;
        }

        #endregion

        #region Add Support Tables

        /// <summary>
        /// Stores the workspace in the field before building, so later parameterless calls keep
        /// using it; the units table returned by the inner call is discarded here.
        /// </summary>
        public void AddSupportTables(IWorkspace pWorkspace)
        {
            m_pWorkspace = pWorkspace;
            AddSupportTables();
        }

        public ITable AddSupportTables()
        {
            // The units table comes first and is not guarded by any try or license check, so an
            // exception from it propagates to the caller and none of the three domains is
            // attempted. The domains then follow in the order Status, Cargo, Type.
            ITable pTable = AddUnitsTable(m_pWorkspace);

            // If licensed, create coded domains
            CreateStatusDomain(m_pWorkspace);
            CreateCargoDomain(m_pWorkspace);
            CreateTypeDomain(m_pWorkspace);
            // The new AttributeUnits table is returned whether or not any domain was created,
            // because each domain method swallows its own errors.
            return pTable;
        }

        #endregion

        #region Create Relationship Class

        /// <summary>
        /// Not called by AddSupportTables and must be invoked on its own. It needs Broadcast as a
        /// feature class and Vessel and Voyage as tables in pWorkspace, each carrying the key field
        /// used below.
        /// </summary>
        public void CreateRelationshipClass(IWorkspace pWorkspace)
        {
            try
            {
                // Without an ArcInfo product, nothing is created and no message is shown.
                if (!IsArcInfoLicense())
                    return;

                IFeatureWorkspace pFWorkspace = (IFeatureWorkspace)pWorkspace;
                IObjectClass pOrigin = pFWorkspace.OpenFeatureClass("Broadcast");
                IObjectClass pVessel = (IObjectClass)pFWorkspace.OpenTable("Vessel");
                IObjectClass pVoyage = (IObjectClass)pFWorkspace.OpenTable("Voyage");

                IRelationshipClass pRelClass;

                // Broadcast is the origin and Vessel the destination, with forward label Vessel
                // and backward label Broadcast. Notification runs both ways, the class is neither
                // composite nor attributed, and MMSI is passed as both the origin primary key and
                // the origin foreign key.
                pRelClass = pFWorkspace.CreateRelationshipClass("BroadcastHasVessel",
                                   pOrigin, pVessel,
                                   "Vessel",
                                   "Broadcast",
                                   esriRelCardinality.esriRelCardinalityOneToOne,
                                   esriRelNotification.esriRelNotificationBoth,
                                   false,
                                   false,
                                   null,
                                   "MMSI", "",
                                   "MMSI", "");

                // Same settings as the Vessel link, but joined on VoyageID with Voyage as the
                // destination. It runs only if the first creation did not throw.
                pRelClass = pFWorkspace.CreateRelationshipClass("BroadcastHasVoyage",
                                   pOrigin, pVoyage,
                                   "Voyage",
                                   "Broadcast",
                                   esriRelCardinality.esriRelCardinalityOneToOne,
                                   esriRelNotification.esriRelNotificationBoth,
                                   false,
                                   false,
                                   null,
                                   "VoyageID", "",
                                   "VoyageID", "");
            }
            catch (Exception ex)
            {
                // Any failure in either creation is shown in full through ex.ToString, and the
                // method then returns normally.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        #endregion

        #region Coded Domains (TypeDomain)

        /// <summary>
        /// Builds the VesselType domain covering codes 0 to 255 and binds it to the VesselType
        /// field of the Vessel table.
        /// </summary>
        private void CreateTypeDomain(IWorkspace pWorkspace)
        {
            try
            {
                if (!IsArcInfoLicense())
                    return;

                #region Type
                IFeatureWorkspace pFWorkspace = (IFeatureWorkspace)pWorkspace;
                ITable pTable = pFWorkspace.OpenTable("Vessel");
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWorkspace;

                // Create a list of values
                ICodedValueDomain pCodedValueDomain = new CodedValueDomain();

                // Blocks of codes share one label through loops, so code 45 falls in the 40 to 49
                // loop and gets HSC, while codes 30 to 39 each get their own label. Every code
                // from 0 to 255 is added exactly once.
                for (int i = 0; i <= 9; i++) pCodedValueDomain.AddCode(i, "Not Available");
                for (int i = 10; i <= 19; i++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 20; i <= 29; i++) pCodedValueDomain.AddCode(i, "WIG");
                pCodedValueDomain.AddCode(30, "Fishing");
                pCodedValueDomain.AddCode(31, "Towing");
                pCodedValueDomain.AddCode(32, "Towing and length of the tow exceeds 200 m or breadth exceeds 25 m");
                pCodedValueDomain.AddCode(33, "Engaged in dredging or underwater operations");
                pCodedValueDomain.AddCode(34, "Engaged in diving operations");
                pCodedValueDomain.AddCode(35, "Engaged in military operations");
                pCodedValueDomain.AddCode(36, "Sailing");
                pCodedValueDomain.AddCode(37, "Pleasure craft");
                pCodedValueDomain.AddCode(38, "Reserved for future use");
                pCodedValueDomain.AddCode(39, "Reserved for future use");
                for (int i = 40; i <= 49; i++) pCodedValueDomain.AddCode(i, "HSC");
                pCodedValueDomain.AddCode(50, "Pilot vessel");
                pCodedValueDomain.AddCode(51, "Search and rescue vessels");
                pCodedValueDomain.AddCode(52, "Tugs");
                pCodedValueDomain.AddCode(53, "Port tenders");
                pCodedValueDomain.AddCode(54, "Vessels with anti-pollution facilities or equipment");
                pCodedValueDomain.AddCode(55, "Law enforcement vessels");
                pCodedValueDomain.AddCode(56, "Spare\u00A0-\u00A0for assignments to local vessels");
                pCodedValueDomain.AddCode(57, "Spare\u00A0-\u00A0for assignments to local vessels");
                pCodedValueDomain.AddCode(58, "Medical transports (as defined in the 1949 Geneva Conventions and Additional Protocols)");
                pCodedValueDomain.AddCode(59, "Ships according to RR Resolution No.\u00A018 (Mob-83)");
                for (int i = 60; i <= 69; i++) pCodedValueDomain.AddCode(i, "Passenger ships");
                for (int i = 70; i <= 79; i++) pCodedValueDomain.AddCode(i, "Cargo ships");
                for (int i = 80; i <= 89; i++) pCodedValueDomain.AddCode(i, "Tanker(s)");
                for (int i = 90; i <= 99; i++) pCodedValueDomain.AddCode(i, "Other types of ship");
                for (int i = 100; i <= 199; i++) pCodedValueDomain.AddCode(i, "Reserved, for regional use");
                for (int i = 200; i <= 255; i++) pCodedValueDomain.AddCode(i, "Reserved, for future use");

                // Create name, field type and merge policies
                IDomain pIDomain = (IDomain)pCodedValueDomain;
                // The domain is named after the field it is bound to, and its integer type must
                // equal that field's type for the binding further down to happen.
                pIDomain.Name = "VesselType";
                pIDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                pIDomain.SplitPolicy = esriSplitPolicyType.esriSPTDefaultValue;
                pIDomain.MergePolicy = esriMergePolicyType.esriMPTDefaultValue;

                // Add the domain to the workspace
                pWorkspaceDomains.AddDomain(pIDomain);

                // Assign the new domain to the field
                IFields pFields = pTable.Fields;
                // The domain is already in the workspace at this point, so anything that fails
                // from here on leaves it added but not attached to the field.
                int iFldIndex = pTable.FindField("VesselType");
                IField pField = pFields.get_Field(iFldIndex);

                // Check for type compatibility
                if (pField.Type == pIDomain.FieldType)
                {
                    // Obtain an exclusive schema lock before attempting to alter the Domain
                    ISchemaLock pSchemaLock = (ISchemaLock)pTable;
                    IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pTable;

                    try
                    {
                        // The exclusive lock is taken only around AlterDomain, and the finally
                        // block returns it to shared whether or not the alteration succeeds.
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                        pClassSchemaEdit.AlterDomain("VesselType", pIDomain);
                    }
                    catch (Exception ex)
                    {
                        // A binding failure shows only its message, and execution continues to the
                        // lock downgrade in finally.
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Catches failures anywhere in the method, including license lookup and opening
                // Vessel, and shows the message and stack trace under a title naming this step.
                // Because of this, AddSupportTables continues normally afterwards.
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "AIS_DataModel:CodedDomain:CreateTypeDomain");
            }
        }

        #endregion

        #region Coded Domains (CargoDomain)

        /// <summary>
        /// Builds the Cargo domain covering codes 0 to 255 and binds it to the Cargo field of the
        /// Voyage table.
        /// </summary>
        private void CreateCargoDomain(IWorkspace pWorkspace)
        {
            try
            {
                if (!IsArcInfoLicense())
                    return;

                #region Cargo
                IFeatureWorkspace pFWorkspace = (IFeatureWorkspace)pWorkspace;
                ITable pTable = pFWorkspace.OpenTable("Voyage");
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWorkspace;

                // Create a list of values
                ICodedValueDomain pCodedValueDomain = new CodedValueDomain();

                for (int i = 0; i <= 9; i++) pCodedValueDomain.AddCode(i, "Not Available");
                for (int i = 10; i <= 19; i++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                // Codes ending in zero from 20 to 90 share one label; later loops fill the other
                // unit digits of each decade.
                for (int i = 20; i <= 90; i += 10) pCodedValueDomain.AddCode(i, "Not Available");
                // Loops stepping by 20 place one label at the same unit digit in alternate
                // decades. For example, this loop yields 21, 41, 61 and 81 (category A), and the
                // 22 loop yields 42 for category B. Meanwhile 52 comes from the 51 to 59 loop and
                // gets Not Available.
                for (int i = 21; i <= 81; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category A");
                for (int i = 22; i <= 82; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category B");
                for (int i = 23; i <= 83; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category C");
                for (int i = 24; i <= 84; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category D");
                for (int i = 29; i <= 89; i += 20) pCodedValueDomain.AddCode(i, "No additional information");
                // Together with the loops around it, these fill each decade from 20 to 99
                // completely with no code added twice. For example, the 40s are built from 40, 41
                // to 44, 45 to 48 and 49.
                for (int i = 25; i <= 28; i++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 31; i <= 39; i++) pCodedValueDomain.AddCode(i, "Not Available");
                for (int i = 45; i <= 48; i ++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                for( int i = 51; i <= 59; i ++) pCodedValueDomain.AddCode(i, "Not Available");
                for( int i = 65; i <= 68; i ++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                // The 71 and 91 series cover the 70s and 90s, which the loops starting at 21 to 24
                // step past; for instance 91 gets category A here.
                for (int i = 71; i <= 91; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category A");
                for (int i = 72; i <= 92; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category B");
                for (int i = 73; i <= 93; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category C");
                for (int i = 74; i <= 94; i += 20) pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category D");
                for (int i = 79; i <= 99; i += 20) pCodedValueDomain.AddCode(i, "No additional information");
                for( int i = 75; i <= 78; i ++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 85; i <= 88; i++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 95; i <= 98; i++) pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 100; i <= 199; i++) pCodedValueDomain.AddCode(i, "Reserved, for regional use");
                for (int i = 200; i <= 255; i++) pCodedValueDomain.AddCode(i, "Reserved, for future use");

                // Create name, field type and merge policies
                IDomain pIDomain = (IDomain)pCodedValueDomain;
                // Named Cargo, the same as the field it is bound to on Voyage.
                pIDomain.Name = "Cargo";
                pIDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                pIDomain.SplitPolicy = esriSplitPolicyType.esriSPTDefaultValue;
                pIDomain.MergePolicy = esriMergePolicyType.esriMPTDefaultValue;

                // Add the domain to the workspace
                pWorkspaceDomains.AddDomain(pIDomain);

                // Assign the new domain to the field
                IFields pFields = pTable.Fields;
                // Looks up the field on the Voyage table opened at the top of the method; this
                // name must match the one passed to AlterDomain below.
                int iFldIndex = pTable.FindField("Cargo");
                IField pField = pFields.get_Field(iFldIndex);

                // Check for type compatibility
                if (pField.Type == pIDomain.FieldType)
                {
                    // Obtain an exclusive schema lock before attempting to alter the Domain
                    ISchemaLock pSchemaLock = (ISchemaLock)pTable;
                    IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pTable;

                    try
                    {
                        // Same lock sequence as the vessel type domain: exclusive only for
                        // AlterDomain, then back to shared in finally.
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                        pClassSchemaEdit.AlterDomain("Cargo", pIDomain);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Reported under its own title, so a cargo failure still lets the vessel type
                // domain be attempted afterwards.
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "AIS_DataModel:CodedDomain:CreateCargoDomain");
            }
        }

        #endregion

        #region Coded Domains (StatusDomain)

        /// <summary>
        /// Builds the Status domain with a separate label for each code from 0 to 15 and binds it
        /// to the Status field of the Broadcast feature class. Unlike the other two domains, it
        /// uses no loops and stops at 15.
        /// </summary>
        private void CreateStatusDomain(IWorkspace pWorkspace)
        {
            try
            {
                if (!IsArcInfoLicense())
                    return;

                #region Status
                IFeatureWorkspace pFWorkspace = (IFeatureWorkspace)pWorkspace;
                // Broadcast is opened as a feature class rather than a table, and the schema lock
                // and schema edit casts further down are made on it.
                IFeatureClass pFeatureClass = pFWorkspace.OpenFeatureClass("Broadcast");
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWorkspace;

                // Create a list of values
                ICodedValueDomain pCodedValueDomain = new CodedValueDomain();

                pCodedValueDomain.AddCode(0, "Under way using engine");
                pCodedValueDomain.AddCode(1, "At anchor");
                pCodedValueDomain.AddCode(2, "Not under command");
                pCodedValueDomain.AddCode(3, "Restricted maneuverability");
                pCodedValueDomain.AddCode(4, "Constrained by her draught");
                pCodedValueDomain.AddCode(5, "Moored");
                pCodedValueDomain.AddCode(6, "Aground");
                pCodedValueDomain.AddCode(7, "Fishing");
                pCodedValueDomain.AddCode(8, "Under way sailing");
                pCodedValueDomain.AddCode(9, "Reserved for future amendment of navigational status for ships carrying DG, HS, or MP, or IMO hazard or pollutant category C, high speed craft (HSC)");
                pCodedValueDomain.AddCode(10, "Reserved for future amendment of navigational status for ships carrying dangerous goods (DG), harmful substances (HS) or marine pollutants (MP), or IMO hazard or pollutant category A, wing in grand (WIG)");
                pCodedValueDomain.AddCode(11, "Reserved for future use");
                pCodedValueDomain.AddCode(12, "Reserved for future use");
                pCodedValueDomain.AddCode(13, "Reserved for future use");
                pCodedValueDomain.AddCode(14, "AIS-START (active)");
                pCodedValueDomain.AddCode(15, "Not-Defined");

                // Create name, field type and merge policies
                IDomain pIDomain = (IDomain)pCodedValueDomain;
                // The domain is added to the workspace before the field's type is checked, so a
                // field that is not an integer leaves Status in the workspace but unbound.
                pIDomain.Name = "Status";
                pIDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                pIDomain.SplitPolicy = esriSplitPolicyType.esriSPTDefaultValue;
                pIDomain.MergePolicy = esriMergePolicyType.esriMPTDefaultValue;

                // Add the domain to the workspace
                pWorkspaceDomains.AddDomain(pIDomain);

                // Assign the new domain to the field
                IFields pFields = pFeatureClass.Fields;
                int iFldIndex = pFeatureClass.FindField("Status");
                IField pField = pFields.get_Field(iFldIndex);

                // Check for type compatibility
                if (pField.Type == pIDomain.FieldType)
                {
                    // Obtain an exclusive schema lock before attempting to alter the Domain
                    ISchemaLock pSchemaLock = (ISchemaLock)pFeatureClass;
                    IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pFeatureClass;

                    try
                    {
                        // The lock handling matches the other domain methods: shared is restored
                        // in finally whether AlterDomain succeeds or not.
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                        pClassSchemaEdit.AlterDomain("Status", pIDomain);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors stop only this domain; AddSupportTables then continues with Cargo and
                // VesselType.
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "AIS_DataModel:CodedDomain:CreateStatusDomain");
            }
        }
        #endregion

        #region Add Units Table

        /// <summary>
        /// Creates AttributeUnits with the fields from CreateUnitsFields and stores eight rows
        /// mapping an attribute name to its unit. There is no try block here, so a failure while
        /// creating the table or a row propagates out through AddSupportTables.
        /// </summary>
        private ITable AddUnitsTable(IWorkspace pWorkspace)
        {
            // create parameter to create a table
            ITable pTable = CreateTable(pWorkspace, CreateUnitsFields(pWorkspace), "AttributeUnits");

            // Each row is created, filled by looking up field indexes by name, and written on its
            // own Store call, so rows before a failure remain in the table.
            IRow pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "SOG");
            pRow.set_Value(pTable.FindField("Unit"), "Knots");
            pRow.Store();

            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "COG");
            pRow.set_Value(pTable.FindField("Unit"), "Degrees");
            pRow.Store();

            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Heading");
            pRow.set_Value(pTable.FindField("Unit"), "Degrees");
            pRow.Store();

            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "ROT");
            pRow.set_Value(pTable.FindField("Unit"), "Degrees/Minute");
            pRow.Store();

            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Length");
            pRow.set_Value(pTable.FindField("Unit"), "Meters");
            pRow.Store();

            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Width");
            pRow.set_Value(pTable.FindField("Unit"), "Meters");
            pRow.Store();

            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "DimensionComponents");
            pRow.set_Value(pTable.FindField("Unit"), "Meters");
            pRow.Store();

            pRow = pTable.CreateRow();
            pRow.set_Value(pTable.FindField("Attribute"), "Draught");
            // The unit is tenths of a meter, so a draught value of 95 means 9.5 meters.
            pRow.set_Value(pTable.FindField("Unit"), "1/10 Meters");
            pRow.Store();

            // The table is returned after all eight rows have been stored.
            return pTable;
        }

        /// <summary>
        /// Builds an OID field and the string fields Attribute and Unit, runs a field checker
        /// against the workspace, and returns the collection built here. On any exception, it shows
        /// the error and returns null.
        /// </summary>
        private IFields CreateUnitsFields(IWorkspace pWorkspace)
        {
            try
            {
                // Describe the necessary Fields
                IFields pFields = new FieldsClass();

                // Cast fields collection
                IFieldsEdit pFieldsEdit = (IFieldsEdit)pFields;

                // Setup Fields
                pFieldsEdit.AddField(createField("OID", esriFieldType.esriFieldTypeOID));
                pFieldsEdit.AddField(createField("Attribute", esriFieldType.esriFieldTypeString));
                pFieldsEdit.AddField(createField("Unit", esriFieldType.esriFieldTypeString));

                // Validate Table definition
                IFieldChecker pFieldChecker = new FieldCheckerClass();
                IEnumFieldError pEnumFieldError;
                IFields pValidatedFields;
                // ValidateWorkspace is set before Validate so that names and types are checked
                // against this workspace's rules.
                pFieldChecker.ValidateWorkspace = pWorkspace;
                pFieldChecker.Validate(pFields, out pEnumFieldError, out pValidatedFields);

                return pFields;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Returns a new field that uses the name as both name and alias, with the given type;
        /// every other property keeps its default. On an exception, it shows a titled message and
        /// returns null.
        /// </summary>
        private IField createField (string name, esriFieldType pFieldType)
        {
            try
            {
                IField pField = new FieldClass();
                IFieldEdit pEditField = null;

                // Define "Name" field
                pEditField = (IFieldEdit)pField;
                pEditField.Name = name;
                pEditField.AliasName = name;
                pEditField.Type = pFieldType;
                return pField;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "AIS_Menu:Utilities:createField");
                return null;
            }
        }
        /// <summary>
        /// Creates a table with no instance or extension class IDs and an empty configuration
        /// keyword. The workspace must support IFeatureWorkspace, otherwise the cast throws.
        /// </summary>
        private ITable CreateTable(IWorkspace workspace, IFields pFields, String sTablename)
        {
            // Create the table
            IFeatureWorkspace pFWorkspace = (IFeatureWorkspace)workspace;
            return pFWorkspace.CreateTable(sTablename, pFields, null, null, "");
        }
        #endregion

        #region License Checking

        /// <summary>
        /// A new AoInitialize is made on every call, and the name of the product already
        /// initialized is compared with ArcInfo; any other name gives false. AddSupportTables
        /// triggers this check three times, once per domain method.
        /// </summary>
        private bool IsArcInfoLicense()
        {
            //Initialize license manager
            IAoInitialize pAoInit = new AoInitializeClass();
            ILicenseInformation pLicInfo = (ILicenseInformation)pAoInit;

            return pLicInfo.GetLicenseProductName(pAoInit.InitializedProduct()) == "ArcInfo";
        }

        #endregion
    }
}

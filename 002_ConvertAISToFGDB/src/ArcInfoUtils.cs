/*
 * Sets up the schema of one or more file geodatabases when the toolbar button is clicked. OnClick
 * takes the semicolon-joined paths from a catalog dialog and opens each one in turn. For each, it
 * registers the Vessel and Voyage tables on their OID field, links both to the Broadcast feature
 * class through relationship classes, and attaches three integer coded-value domains to fields of
 * Broadcast, Vessel and Voyage. Each schema step checks the license itself and does nothing unless
 * the initialized product is ArcInfo. Each step shows its own errors in a message box, so one
 * failed step still lets the later ones run.
 */
using System;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using System.Windows.Forms;

namespace ConvertAISToFGDB
{
    /// <summary>
    /// Add-in button whose work all happens in OnClick; no state is kept between clicks or between
    /// geodatabases.
    /// </summary>
    public class ArcInfoUtils : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        public ArcInfoUtils()
        {
        }

        /// <summary>
        /// For each geodatabase the order is registration, then relationships, then the Cargo,
        /// Status and VesselType domains. The relationship step needs Vessel, Voyage and Broadcast
        /// to exist, and each domain step reopens its table by name.
        /// </summary>
        protected override void OnClick()
        {
            // Limits the dialog to file geodatabases, so each returned path suits the file
            // geodatabase factory in OpenWorkspace.
            IGxObjectFilter pFilter = new GxFilterFileGeodatabasesClass();
            // Multi-select is on. OpenGXDialog returns an empty string on cancel and null on
            // error, and either one ends the click here.
            string workspaces = OpenGXDialog("Open File Geodatabase", pFilter, true);
            if (string.IsNullOrEmpty(workspaces))
                return;
            // Each part is one catalog full name from the dialog; picking A and B arrives as "A;B"
            // and runs this loop twice.
            foreach (string wsp in workspaces.Split(';'))
            {
                // Neither OpenWorkspace nor this loop has a try, so a path that fails to open ends
                // the click and leaves any later paths unprocessed.
                IWorkspace pWorkspace = OpenWorkspace(wsp);
                ITable pTable;
                // GetTable returns null for any failure to open, so a geodatabase without Vessel
                // or Voyage just skips that registration.
                pTable = GetTable(pWorkspace, "Vessel");
                if (pTable != null)
                    RegisterWithGeodatabase(pTable, "OID");
                pTable = GetTable(pWorkspace, "Voyage");
                if (pTable != null)
                    RegisterWithGeodatabase(pTable, "OID");               
                CreateRelationshipClass(pWorkspace);
                CreateCargoDomain(pWorkspace);
                CreateStatusDomain(pWorkspace);
                CreateTypeDomain(pWorkspace);
            }
        }

        /// <summary>
        /// Creates BroadcastHasVessel and BroadcastHasVoyage with Broadcast as the origin class.
        /// Both are one-to-many, send messages both ways, and are neither composite nor attributed,
        /// so no relationship table is made. Each pairs rows by a field of the same name on both
        /// sides: MMSI for Vessel and VoyageID for Voyage.
        /// </summary>
        private void CreateRelationshipClass(IWorkspace pWorkspace)
        {
            try
            {
                if (!IsArcInfoLicense())
                    return;
                IFeatureWorkspace pFeatureWorkspace = pWorkspace as IFeatureWorkspace;
                IObjectClass pBroadcast = pFeatureWorkspace.OpenFeatureClass("Broadcast");
                IObjectClass pVessel = pFeatureWorkspace.OpenTable("Vessel") as IObjectClass;
                IObjectClass pVoyage = pFeatureWorkspace.OpenTable("Voyage") as IObjectClass;
                pFeatureWorkspace.CreateRelationshipClass("BroadcastHasVessel", pBroadcast, pVessel, "Vessel", 
                    "Broadcast", esriRelCardinality.esriRelCardinalityOneToMany, 
                    esriRelNotification.esriRelNotificationBoth, false, false, null, "MMSI", "", "MMSI", "");
                // Only reached if the first creation succeeded; an error in either one goes to the
                // catch below, which shows the full exception text.
                pFeatureWorkspace.CreateRelationshipClass("BroadcastHasVoyage", pBroadcast, pVoyage, "Voyage",
                   "Broadcast", esriRelCardinality.esriRelCardinalityOneToMany,
                   esriRelNotification.esriRelNotificationBoth, false, false, null, "VoyageID", "", "VoyageID", "");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

       /// <summary>
       /// Builds the VesselType coded-value domain and attaches it to the VesselType field of the
       /// Vessel table. Every integer from 0 to 255 gets exactly one code, 256 in all. Most ranges
       /// of ten share one label, while 30 to 39 and 50 to 59 are listed code by code.
       /// </summary>
       private void CreateTypeDomain(IWorkspace pWorkspace)
        {
            try
            {
                if (!IsArcInfoLicense()) return;
                IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)pWorkspace;
                ITable pTable = pFeatureWorkspace.OpenTable("Vessel");               
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWorkspace;

                ICodedValueDomain pCodedValueDomain = new CodedValueDomainClass();
                for (int i = 0; i <= 9; i++)
                    pCodedValueDomain.AddCode(i, "Not Available");
                for (int i = 10; i <= 19; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 20; i <= 29; i++)
                    pCodedValueDomain.AddCode(i, "WIG");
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
                for (int i = 40; i <= 49; i++)
                    pCodedValueDomain.AddCode(i, "HSC");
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
                for (int i = 60; i <= 69; i++)
                    pCodedValueDomain.AddCode(i, "Passenger ships");
                for (int i = 70; i <= 79; i++)
                    pCodedValueDomain.AddCode(i, "Cargo ships");
                for (int i = 80; i <= 89; i++)
                    pCodedValueDomain.AddCode(i, "Tanker(s)");
                for (int i = 90; i <= 99; i++)
                    pCodedValueDomain.AddCode(i, "Other types of ship");
                for (int i = 100; i <= 199; i++)
                    pCodedValueDomain.AddCode(i, "Reserved, for regional use");
                for (int i = 200; i <= 255; i++)
                    pCodedValueDomain.AddCode(i, "Reserved, for future use");

                IDomain pDomain = (IDomain)pCodedValueDomain;   //Cast to the abstract interface
                pDomain.Name = "VesselType";                        //The name of the domain
                pDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                pDomain.SplitPolicy = esriSplitPolicyType.esriSPGeometryRatio;
                pDomain.MergePolicy = esriMergePolicyType.esriMPDefaultValue;

                // The domain has to be in the workspace before AlterDomain can use it. If
                // AddDomain throws, the outer catch reports it and the field is left untouched.
                pWorkspaceDomains.AddDomain(pDomain);               //Add the domain to a workspace

                //Now assign the domain to a field of the same Type as the domain
                IFields pFields = pTable.Fields;
                // FindField gives -1 when the table has no VesselType field; any exception from
                // here on is shown by the outer catch.
                int iFieldPosition = pTable.FindField("VesselType");
                IField pField = pFields.get_Field(iFieldPosition);
                // The domain is only attached to an integer field. A field of another type is
                // skipped without a message, which leaves the domain added but unattached.
                if (pField.Type == pDomain.FieldType)
                {
                    ISchemaLock pSchemaLock = (ISchemaLock)pTable;          //The pointer of the class to be altered

                    IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pTable;

                    //Request exclusive schema lock
                    try
                    {
                        // Schema edits need the exclusive lock. A failure to take it, or any
                        // AlterDomain error, is shown by the inner catch, and the method then ends
                        // normally.
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                        pClassSchemaEdit.AlterDomain("VesselType", pDomain);
                    }
                    catch (Exception excep)
                    {
                        MessageBox.Show(excep.Message);
                    }
                    finally
                    {
                        // Runs whether or not the exclusive lock was taken, and returns the table
                        // to a shared lock.
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "AIS_DataModel:CodedDomain:CreateTypeDomain");
            }
        }

       /// <summary>
       /// Builds the Cargo coded-value domain for the Cargo field of the Voyage table, covering
       /// each integer from 0 to 255 exactly once. In the decades 20, 40, 60, 70, 80 and 90, last
       /// digits 1 to 4 are hazard categories A to D, 5 to 8 are reserved, and 9 means no
       /// additional information. The 30s and 50s read Not Available throughout. Attachment works
       /// as in CreateTypeDomain.
       /// </summary>
       private void CreateCargoDomain(IWorkspace pWorkspace)
        {
            try
            {
                if (!IsArcInfoLicense()) return;
                IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)pWorkspace;
                ITable pTable = pFeatureWorkspace.OpenTable("Voyage");
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWorkspace;

                ICodedValueDomain pCodedValueDomain = new CodedValueDomainClass();
                for (int i = 0; i <= 9; i++)
                    pCodedValueDomain.AddCode(i, "Not Available");
                for (int i = 10; i <= 19; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                // Steps by ten, giving 20, 30 and so on up to 90 the same label; the later loops
                // fill the other codes of each decade without repeats.
                for (int i = 20; i <= 90; i += 10)
                    pCodedValueDomain.AddCode(i, "Not Available");
                // Steps by twenty, giving 21, 41, 61 and 81. The later loop starting at 71 gives
                // 71 and 91, and 51 is left to the 51-to-59 loop, so no code is added twice.
                for (int i = 21; i <= 81; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category A");
                for (int i = 22; i <= 82; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category B");
                for (int i = 23; i <= 83; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category C");
                for (int i = 24; i <= 84; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category D");
                for (int i = 29; i <= 89; i += 20)
                    pCodedValueDomain.AddCode(i, "No additional information");
                for (int i = 25; i <= 28; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                // The 30s and 50s carry no categories, so 31 to 39 and 51 to 59 all read Not
                // Available, matching 30 and 50 from the ten-step loop.
                for (int i = 31; i <= 39; i++)
                    pCodedValueDomain.AddCode(i, "Not Available");
                for (int i = 45; i <= 48; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 51; i <= 59; i++)
                    pCodedValueDomain.AddCode(i, "Not Available");
                for (int i = 65; i <= 68; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 71; i <= 91; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category A");
                for (int i = 72; i <= 92; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category B");
                for (int i = 73; i <= 93; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category C");
                for (int i = 74; i <= 94; i += 20)
                    pCodedValueDomain.AddCode(i, "Carrying DG, HS, or MP, IMO hazard or pollutant category D");
                for (int i = 79; i <= 99; i += 20)
                    pCodedValueDomain.AddCode(i, "No additional information");
                for (int i = 75; i <= 78; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 85; i <= 88; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 95; i <= 98; i++)
                    pCodedValueDomain.AddCode(i, "Reserved for future use");
                for (int i = 100; i <= 199; i++)
                    pCodedValueDomain.AddCode(i, "Reserved, for regional use");
                for (int i = 200; i <= 255; i++)
                    pCodedValueDomain.AddCode(i, "Reserved, for future use");

                IDomain pDomain = (IDomain)pCodedValueDomain;   //Cast to the abstract interface
                pDomain.Name = "Cargo";                        //The name of the domain
                pDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                pDomain.SplitPolicy = esriSplitPolicyType.esriSPGeometryRatio;
                pDomain.MergePolicy = esriMergePolicyType.esriMPDefaultValue;

                // As in CreateTypeDomain, the domain is added to the workspace before it is
                // attached, and only an integer Cargo field receives it.
                pWorkspaceDomains.AddDomain(pDomain);               //Add the domain to a workspace

                //Now assign the domain to a field of the same Type as the domain
                IFields pFields = pTable.Fields;
                int iFieldPosition = pTable.FindField("Cargo");
                IField pField = pFields.get_Field(iFieldPosition);
                if (pField.Type == pDomain.FieldType)
                {
                    ISchemaLock pSchemaLock = (ISchemaLock)pTable;          //The pointer of the class to be altered

                    IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pTable;

                    //Request exclusive schema lock
                    try
                    {
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                        pClassSchemaEdit.AlterDomain("Cargo", pDomain);
                    }
                    catch (Exception excep)
                    {
                        MessageBox.Show(excep.Message);
                    }
                    finally
                    {
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "AIS_DataModel:CodedDomain:CreateCargoDomain");
            }
        }

        /// <summary>
        /// Builds the Status coded-value domain, with codes 0 to 15 each carrying its own label,
        /// and attaches it to the Status field of the Broadcast feature class. The target is opened
        /// as a feature class, and its lock and schema-edit interfaces are used the same way as for
        /// the tables.
        /// </summary>
        private void CreateStatusDomain(IWorkspace pWorkspace)
        {

            try
            {
                if (!IsArcInfoLicense()) return;
                IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)pWorkspace;
                IFeatureClass pFeatureClass = pFeatureWorkspace.OpenFeatureClass("Broadcast");
                IWorkspaceDomains pWorkspaceDomains = (IWorkspaceDomains)pWorkspace;

                ICodedValueDomain pCodedValueDomain = new CodedValueDomainClass();
                pCodedValueDomain.AddCode(0, "Under way using engine");
                pCodedValueDomain.AddCode(1, "At anchor");
                pCodedValueDomain.AddCode(2, "Not under command");
                pCodedValueDomain.AddCode(3, "Restricted maneuverability");
                pCodedValueDomain.AddCode(4, "Constrained by her draught");
                pCodedValueDomain.AddCode(5, "Moored");
                pCodedValueDomain.AddCode(6, "Aground");
                pCodedValueDomain.AddCode(7, "Fishing");
                pCodedValueDomain.AddCode(8, "Under way sailing");           
                pCodedValueDomain.AddCode(9, "Reserved for future amendment of navigational status for ships carrying DG, " +
                                      "HS, or MP, or IMO hazard or pollutant category C, high speed craft (HSC)");
                pCodedValueDomain.AddCode(10, "Reserved for future amendment of navigational status for ships carrying " +
                                       "dangerous goods (DG), harmful substances (HS) or marine pollutants (MP), or " +
                                       "IMO hazard or pollutant category A, wing in grand (WIG)");
                pCodedValueDomain.AddCode(11, "Reserved for future use");
                pCodedValueDomain.AddCode(12, "Reserved for future use");           
                pCodedValueDomain.AddCode(13, "Reserved for future use");
                pCodedValueDomain.AddCode(14, "AIS-START (active)");
                pCodedValueDomain.AddCode(15, "Not-Defined");

                IDomain pDomain = (IDomain)pCodedValueDomain;   //Cast to the abstract interface
                pDomain.Name = "Status";                        //The name of the domain
                pDomain.FieldType = esriFieldType.esriFieldTypeInteger;
                pDomain.SplitPolicy = esriSplitPolicyType.esriSPGeometryRatio;
                pDomain.MergePolicy = esriMergePolicyType.esriMPDefaultValue;

                pWorkspaceDomains.AddDomain(pDomain);               //Add the domain to a workspace

                //Now assign the domain to a field of the same Type as the domain
                IFields pFields = pFeatureClass.Fields;
                int iFieldPosition = pFeatureClass.FindField("Status");
                IField pField = pFields.get_Field(iFieldPosition);
                if (pField.Type == pDomain.FieldType)
                {
                    ISchemaLock pSchemaLock = (ISchemaLock)pFeatureClass;

                    IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pFeatureClass;

                    //Request exclusive schema lock
                    try
                    {
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                        pClassSchemaEdit.AlterDomain("Status", pDomain);
                    }
                    catch (Exception excep)
                    {
                        MessageBox.Show(excep.Message);
                    }
                    finally
                    {
                        pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "AIS_DataModel:CodedDomain:CreateStatusDomain");
            }
        }

        /// <summary>
        /// Left empty, so the button's enabled state is not changed here.
        /// </summary>
        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// Registers a plain table as an object class, using an existing field as its object ID,
        /// under an exclusive schema lock. An empty name falls back to OBJECTID; the calls in
        /// OnClick pass OID, so they never use the fallback.
        /// </summary>
        private void RegisterWithGeodatabase(ITable pTable, String oidFieldName)
        {
            if (!IsArcInfoLicense()) return;
            IObjectClass pObjectClass = (IObjectClass)pTable;
   
            if (oidFieldName == "")
              oidFieldName = "OBJECTID";

            ISchemaLock pSchemaLock = (ISchemaLock)pObjectClass;          //The pointer of the class to be altered

            try
            {
                // If the lock cannot be taken, the COMException is shown and RegisterAsObjectClass
                // is not attempted.
                pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

                IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pObjectClass;
                // The empty second argument is the configuration keyword, so the geodatabase's
                // default keyword applies.
                pClassSchemaEdit.RegisterAsObjectClass(oidFieldName, "");
            }
            catch (System.Runtime.InteropServices.COMException inerr)
            {
                // Shown like the other steps' errors, so a table that is already registered does
                // not stop the relationships, the domains or the next geodatabase.
                MessageBox.Show(inerr.Message);
            }
            finally
            {
                // Restores the shared lock after success or a caught COM error. Exceptions of
                // other types still leave the method once this has run.
                pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
            }
        }

        /// <summary>
        /// Asks a new AoInitialize object which product the process was initialized with and
        /// compares its name to ArcInfo. Nothing is cached, so each of the up to six calls per
        /// geodatabase repeats the query.
        /// </summary>
        private bool IsArcInfoLicense()
        {
            IAoInitialize pInit = new AoInitializeClass();
            ILicenseInformation pLicInfo = (ILicenseInformation)pInit;
            if (pLicInfo.GetLicenseProductName(pInit.InitializedProduct()) == "ArcInfo")
                return true;
            return false;
        }

        /// <summary>
        /// Shows a modal catalog dialog and returns the full names of the chosen items joined by
        /// semicolons. It returns an empty string when the user cancels, and null after showing the
        /// error when the dialog throws.
        /// </summary>
        private string OpenGXDialog(string sCaption, IGxObjectFilter pFilter, bool bMultiSelect)
        {
            IGxDialog pGxD;
            IEnumGxObject pEnumgxObj = null;
            IGxObject pGxObj = null;
            IGxCatalog pGxC = null;
            String sWorkspaceName = "";
            pGxD = new GxDialogClass();
            pGxC = pGxD.InternalCatalog;
            try
            {
                pGxD.AllowMultiSelect = bMultiSelect;
                pGxD.Title = sCaption;
                pGxD.ObjectFilter = pFilter;
                pGxD.RememberLocation = true;
                if (pGxD.DoModalOpen(0, out pEnumgxObj))
                {
                    //Multiselect = true
                    pGxObj = pEnumgxObj.Next();
                    while (pGxObj != null)
                    {
                        sWorkspaceName += pGxObj.FullName + ";";
                        pGxObj = pEnumgxObj.Next();
                    }
                    // Drops the trailing separator, so "A;B;" becomes "A;B". The length check
                    // keeps an empty selection from calling Substring with -1.
                    if (sWorkspaceName.Length > 0)
                        sWorkspaceName = sWorkspaceName.Substring(0, sWorkspaceName.Length - 1);
                }
                else
                    return "";
                return sWorkspaceName;
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.ToString(), "Data Error",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                return null;
            }
        }

        /// <summary>
        /// The file geodatabase factory is created from its class type. OpenFromFile throws if
        /// the path is not a file geodatabase.
        /// </summary>
        private IWorkspace OpenWorkspace(string sWorkspace)
        {
            Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
            IWorkspaceFactory workspaceFactory = (IWorkspaceFactory)Activator.CreateInstance(factoryType);
            // Zero is passed as the window handle.
            return workspaceFactory.OpenFromFile(sWorkspace, 0);
        }

        /// <summary>
        /// Returns null on any exception, so OnClick cannot tell a missing table from an unusable
        /// workspace. Unlike the schema steps, it does no license check.
        /// </summary>
        private ITable GetTable(IWorkspace pWorkspace, string sTableName)
        {
            try
            {
                IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)pWorkspace;
                ITable pTable = pFeatureWorkspace.OpenTable(sTableName);
                return pTable;
            }
            catch
            {
                return null;
            }
        }
    }
}

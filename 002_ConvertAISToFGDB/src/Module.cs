/*
 * Holds the add-in's fixed metadata and command IDs, plus the ArcMap helper that gives the rest of
 * the add-in access to the host. Application looks up the IMxApplication hook through
 * AddInStartupObject and caches it. Document, ThisApplication, DockableWindowManager and Events
 * are all derived from it with "as" casts. Each of them therefore returns null when the hook is
 * absent or the cast does not apply.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ConvertAISToFGDB.Internal;

namespace ConvertAISToFGDB
{
    internal class ThisAddIn
    {
        internal static string Name { get { return "ConvertAISToFGDB"; } }

        internal static string AddInID { get { return "{d2bfa8d5-8eba-416b-817e-ea9279161184}"; } }

        internal static string Company { get { return "GarveTec, Inc."; } }

        internal static string Version { get { return "1.0"; } }

        internal static string Description { get { return "Convert AIS Data to File Geodatabases"; } }

        internal static string Author { get { return "Jane Sample"; } }

        internal static string Date { get { return "8/31/2011"; } }

        internal class IDs
        {
            internal static string Import { get { return "AISMenu10_Import"; } }
            internal static string ArcInfoUtils { get { return "GarveTec_ConvertAISToFGDB_ArcInfoUtils"; } }
        }
    }
    internal static class ArcMap
    {
        private static IApplication s_app = null;
        private static IDocumentEvents_Event s_docEvent;
        public static IApplication Application
        {
            get
            {
                // The result is cached only once it is non-null, so while the lookup fails, every
                // access tries it again.
                if (s_app == null)
                    s_app = AddInStartupObject.GetHook<IMxApplication>() as IApplication;

                return s_app;
            }
        }

        public static IMxDocument Document
        {
            get
            {
                if (Application != null)
                    return Application.Document as IMxDocument;

                return null;
            }
        }

        public static IMxApplication ThisApplication
        {
            get
            {
                return Application as IMxApplication;
            }
        }

        public static IDockableWindowManager DockableWindowManager
        {
            get
            {
                return Application as IDockableWindowManager;
            }
        }

        public static IDocumentEvents_Event Events
        {
            get
            {
                // Events is re-cast from the current document on every access and stored in
                // s_docEvent, so the field holds whichever document was read last.
                s_docEvent = Document as IDocumentEvents_Event;
                return s_docEvent;
            }
        }
    }
}

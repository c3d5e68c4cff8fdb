// Stand-in for ESRI.ArcGIS.Catalog and ESRI.ArcGIS.CatalogUI: the catalog dialog is a plain
// WinForms folder dialog, and OK gives the chosen folder.
using System.Windows.Forms;

namespace ESRI.ArcGIS.Catalog
{
    public interface IGxObjectFilter
    {
    }

    public interface IGxObject
    {
        string FullName { get; }
    }

    public interface IEnumGxObject
    {
        IGxObject Next();
    }

    public interface IGxCatalog
    {
    }

    public class GxFilterFileGeodatabasesClass : IGxObjectFilter
    {
    }
}

namespace ESRI.ArcGIS.CatalogUI
{
    using ESRI.ArcGIS.Catalog;

    public interface IGxDialog
    {
        IGxCatalog InternalCatalog { get; }
        bool AllowMultiSelect { get; set; }
        string Title { get; set; }
        IGxObjectFilter ObjectFilter { get; set; }
        bool RememberLocation { get; set; }
        bool DoModalOpen(int parentWindow, out IEnumGxObject Selection);
    }

    public class GxDialogClass : IGxDialog
    {
        public IGxCatalog InternalCatalog { get; private set; }
        public bool AllowMultiSelect { get; set; }
        public string Title { get; set; }
        public IGxObjectFilter ObjectFilter { get; set; }
        public bool RememberLocation { get; set; }

        /// <summary>
        /// Only Title is used, and ObjectFilter, AllowMultiSelect, RememberLocation and
        /// parentWindow are ignored, so any folder can be picked. The ArcGIS dialog lists only the
        /// items its filter accepts.
        /// </summary>
        public bool DoModalOpen(int parentWindow, out IEnumGxObject Selection)
        {
            Selection = null;
            using (FolderBrowserDialog dlgFolder = new FolderBrowserDialog())
            {
                dlgFolder.Description = Title;
                // Opens at the working folder.
                dlgFolder.SelectedPath = System.Environment.CurrentDirectory;
                if (dlgFolder.ShowDialog() != DialogResult.OK)
                    return false;
                Selection = new EnumGxObject(dlgFolder.SelectedPath);
                return true;
            }
        }

        /// <summary>The one folder chosen, given once by Next.</summary>
        private class EnumGxObject : IEnumGxObject, IGxObject
        {
            private bool m_bGiven;

            public EnumGxObject(string sFullName)
            {
                FullName = sFullName;
            }

            public string FullName { get; private set; }

            public IGxObject Next()
            {
                if (m_bGiven)
                    return null;
                m_bGiven = true;
                return this;
            }
        }
    }
}

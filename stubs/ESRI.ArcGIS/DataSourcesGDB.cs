// Stand-in for ESRI.ArcGIS.DataSourcesGDB: a file geodatabase is a folder whose name ends in .gdb.
using System;
using System.IO;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    public class FileGDBWorkspaceFactoryClass : IWorkspaceFactory
    {
        /// <summary>Makes the folder parentDirectory/Name; the parent must exist and the folder must not.</summary>
        public IWorkspaceName Create(string parentDirectory, string Name, IPropertySet ConnectionProperties, int hWnd)
        {
            string sPath = Path.Combine(parentDirectory, Name);
            if (!Directory.Exists(parentDirectory) || Directory.Exists(sPath))
                throw new IOException("Cannot create file geodatabase " + sPath);
            Directory.CreateDirectory(sPath);
            return new WorkspaceName(sPath);
        }

        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            if (!fileName.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase) || !Directory.Exists(fileName))
                throw new ArgumentException("Not a file geodatabase: " + fileName);
            // Each call gives a new Workspace that knows no tables, even when table files are
            // already in the folder, whereas ArcGIS opens the tables the geodatabase holds.
            return new Workspace(fileName);
        }

        private class WorkspaceName : IWorkspaceName, IName
        {
            private readonly string m_sPath;

            public WorkspaceName(string sPath)
            {
                m_sPath = sPath;
            }

            public object Open()
            {
                return new Workspace(m_sPath);
            }
        }
    }
}

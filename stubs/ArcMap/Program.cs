// Stand-in for ArcMap, the host program of the add-in: it reads the add-in's manifest
// (Config.esriaddinx), loads the library it names, hands the [StartupObject] class the application
// hook, shows a window with a toolbar button for each manifest button and the status bar, and
// shuts the add-in down when the window closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMapStandIn
{
    public class AddInHost
    {
        public AddInHost()
        {
            Application = new MxApplication();
            Buttons = new List<KeyValuePair<string, ESRI.ArcGIS.Desktop.AddIns.Button>>();
        }

        public MxApplication Application { get; private set; }
        public AddInEntryPoint EntryPoint { get; private set; }

        /// <summary>Each manifest button's caption with the button object.</summary>
        public List<KeyValuePair<string, ESRI.ArcGIS.Desktop.AddIns.Button>> Buttons { get; private set; }

        public void Load(string sManifest)
        {
            XElement pRoot = XDocument.Load(sManifest).Root;
            XNamespace ns = pRoot.Name.Namespace;
            XElement pAddIn = pRoot.Element(ns + "AddIn");
            Assembly pLibrary = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sManifest)),
                (string)pAddIn.Attribute("library")));

            Type pStartup = pLibrary.GetTypes().First(t => t.IsDefined(typeof(StartupObjectAttribute), false));
            EntryPoint = (AddInEntryPoint)Activator.CreateInstance(pStartup);
            EntryPoint.InitializeHook(Application);

            // Only Button elements under ArcMap/Commands become toolbar items in this stub; tools,
            // combo boxes, menus and other manifest entries are skipped, while ArcMap itself also
            // builds those.
            foreach (XElement pButton in pAddIn.Element(ns + "ArcMap").Element(ns + "Commands").Elements(ns + "Button"))
            {
                Type pType = pLibrary.GetType((string)pAddIn.Attribute("namespace") + "." + (string)pButton.Attribute("class"), true);
                Buttons.Add(new KeyValuePair<string, ESRI.ArcGIS.Desktop.AddIns.Button>((string)pButton.Attribute("caption"),
                    (ESRI.ArcGIS.Desktop.AddIns.Button)Activator.CreateInstance(pType)));
            }
        }

        public void Shutdown()
        {
            EntryPoint.ShutdownHook();
        }
    }

    public class MainWindow : Form
    {
        public MainWindow(AddInHost pHost)
        {
            Text = "ArcMap (stand-in)";
            ClientSize = new System.Drawing.Size(640, 360);
            ToolStrip pToolbar = new ToolStrip();
            foreach (KeyValuePair<string, ESRI.ArcGIS.Desktop.AddIns.Button> pEntry in pHost.Buttons)
            {
                ESRI.ArcGIS.Desktop.AddIns.Button pButton = pEntry.Value;
                ToolStripButton pItem = new ToolStripButton(pEntry.Key);
                pItem.Click += delegate
                {
                    try
                    {
                        pButton.Click();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, pEntry.Key, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                };
                System.Windows.Forms.Application.Idle += delegate { pItem.Enabled = pButton.Update(); };
                pToolbar.Items.Add(pItem);
            }
            Controls.Add(pToolbar);
            Controls.Add(pHost.Application.Strip);
            FormClosed += delegate { pHost.Shutdown(); };
        }
    }

    static class Program
    {
        /// <summary>Argument: the add-in's Config.esriaddinx (default: the one in the current folder).</summary>
        [STAThread]
        static void Main(string[] args)
        {
            AddInHost pHost = new AddInHost();
            pHost.Load(args.Length > 0 ? args[0] : "Config.esriaddinx");
            System.Windows.Forms.Application.Run(new MainWindow(pHost));
        }
    }
}

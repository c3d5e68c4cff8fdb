/*
 * Button that asks the user for a folder and then shows the Options dialog. Only when both are
 * confirmed does it copy the scramble choice into Utilities and start importing that folder into a
 * geodatabase through the host application.
 */
using System.Windows.Forms;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Framework;


namespace ConvertAISToFGDB
{
public class Import : ESRI.ArcGIS.Desktop.AddIns.Button
{
    public Import()
    {
    }

    protected override void OnClick()
    {
        ArcMap.Application.CurrentTool = null;

        string folder = "";
        FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
        if (dlgFolder.ShowDialog() == DialogResult.OK)
        {
            folder = dlgFolder.SelectedPath;
            if (folder != null)
            {
                Options opts = new Options();
                if (opts.ShowDialog() == DialogResult.OK)
                {
                    // The flag is set before the import call, so it is already in place when the
                    // import runs.
                    Utilities.ScrambleMMSINumbers = opts.ScrambleMMSINumbers;
                    Utilities.ImportParser2Geodatabase(ArcMap.Application, folder);
                }
                opts.Dispose();
            }
        }
        dlgFolder = null;
    }
    protected override void OnUpdate()
    {
        // The button stays disabled until the application hook has been found.
        Enabled = (ArcMap.Application != null);
    }
}
}

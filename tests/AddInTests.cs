/*
 * Tests load the add-in from its config file through a host, check its entry point, its two
 * buttons and the application hook, and shut it down. They also press the ArcInfo Utilities button
 * through a real folder dialog that a timer confirms. Because no licensed product is named, the
 * button must leave an imported geodatabase unchanged. Choosing the log folder instead of the
 * geodatabase makes the click throw ArgumentException.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArcMapStandIn;
using ConvertAISToFGDB;
using ConvertAISToFGDB.Internal;
using ESRI.ArcGIS.ArcMapUI;
using Xunit;

namespace AISTools.Tests
{
    public class AddInTests
    {
        [Fact]
        public void HostLoadsTheAddInAndShutsItDown()
        {
            AddInHost host = new AddInHost();
            host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.esriaddinx"));

            Assert.IsType<AddInStartupObject>(host.EntryPoint);
            // Keys are compared as a sequence, so the host must list the buttons in exactly this
            // order.
            Assert.Equal(new[] { "Import AIS Data", "ArcInfo Utilities" }, host.Buttons.Select(b => b.Key));
            Assert.IsType<Import>(host.Buttons[0].Value);
            Assert.IsType<ArcInfoUtils>(host.Buttons[1].Value);
            Assert.Same(host.Application, ArcMap.Application);
            Assert.True(host.Buttons[0].Value.Update());

            host.Shutdown();
            // Shutdown must clear the hook, so asking for it afterwards gives null.
            Assert.Null(AddInStartupObject.GetHook<IMxApplication>());
        }

        /// <summary>Presses the button and OK in the folder dialog, which opens at the given folder.</summary>
        private static void ClickChoosing(ESRI.ArcGIS.Desktop.AddIns.Button button, string folder)
        {
            // The folder dialog opens at the current directory, so it is saved here and restored
            // in the finally block.
            string working = Environment.CurrentDirectory;
            // A Windows Forms timer ticks on the UI message loop, which keeps running while Click
            // shows its modal dialog. Each 200 ms tick takes the last open form. If no form is
            // open yet, it waits for the next tick; otherwise it stops and presses OK.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (dialog == null)
                    return;
                timer.Stop();
                dialog.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "OK").PerformClick();
            };
            try
            {
                Environment.CurrentDirectory = folder;
                timer.Start();
                // Click blocks until the dialog closes, so the timer has to be started before it.
                button.Click();
            }
            finally
            {
                timer.Dispose();
                Environment.CurrentDirectory = working;
            }
        }

        [Fact]
        public void ArcInfoUtilitiesStopsAtTheLicenceCheck()
        {
            string folder = Logs.NewFolder();
            File.WriteAllLines(Path.Combine(folder, "day1.txt"), new[] { Logs.Received(Logs.Star, 1325376000) });
            Utilities.ImportParser2Geodatabase(new MxApplication(), folder);
            string gdb = Path.Combine(folder, "day1.gdb");
            // Snapshot of every file in the geodatabase, read in name order and joined, to compare
            // with the files after the click.
            string before = string.Join("\n", Directory.GetFiles(gdb).OrderBy(f => f).Select(File.ReadAllText));

            ClickChoosing(new ArcInfoUtils(), gdb);
            Assert.Equal(before, string.Join("\n", Directory.GetFiles(gdb).OrderBy(f => f).Select(File.ReadAllText)));

            Assert.Throws<ArgumentException>(() => ClickChoosing(new ArcInfoUtils(), folder));
        }
    }
}

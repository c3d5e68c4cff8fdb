// Stand-in for ArcMap's application object: what an add-in is handed as its hook. Its status bar
// is a WinForms status strip with a progress bar.
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ArcMapStandIn
{
    public class MxApplication : IApplication, IMxApplication
    {
        private readonly StatusBar m_pStatusBar = new StatusBar();

        /// <summary>
        /// The value is only kept here, so setting it makes no tool active, whereas in ArcMap it
        /// selects that tool.
        /// </summary>
        public ICommandItem CurrentTool { get; set; }

        /// <summary>No map document is open in the stand-in.</summary>
        public IDocument Document { get { return null; } }

        public IStatusBar StatusBar { get { return m_pStatusBar; } }

        internal StatusStrip Strip { get { return m_pStatusBar.Strip; } }
    }

    public class StatusBar : IStatusBar, IStepProgressor
    {
        private readonly ToolStripStatusLabel m_pMessage = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar m_pProgress = new ToolStripProgressBar { Visible = false };
        private int m_iStep = 1;

        public StatusBar()
        {
            Strip = new StatusStrip();
            Strip.Items.Add(m_pMessage);
            Strip.Items.Add(m_pProgress);
        }

        internal StatusStrip Strip { get; private set; }

        public IStepProgressor ProgressBar { get { return this; } }

        public int Position
        {
            get { return m_pProgress.Value; }
            set
            {
                m_pProgress.Value = Math.Max(m_pProgress.Minimum, Math.Min(m_pProgress.Maximum, value));
                Strip.Refresh();
            }
        }

        public void ShowProgressBar(string Message, int min, int max, int Step, bool onePanel)
        {
            m_pMessage.Text = Message;
            m_pProgress.Minimum = min;
            m_pProgress.Maximum = max;
            m_iStep = Step;
            m_pProgress.Visible = true;
            Strip.Refresh();
        }

        public void StepProgressBar()
        {
            Position += m_iStep;
        }

        public void HideProgressBar()
        {
            m_pProgress.Visible = false;
            m_pMessage.Text = string.Empty;
            Strip.Refresh();
        }
    }
}

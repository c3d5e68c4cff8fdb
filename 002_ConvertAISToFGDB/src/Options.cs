/*
 * Modal options form whose OK handler copies the checkbox into ScrambleMMSINumbers; after Cancel
 * the property keeps its default of false.
 */
using System;
using System.Windows.Forms;

namespace ConvertAISToFGDB
{
    public partial class Options : Form
    {
        public Options()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ScrambleMMSINumbers = chkScramble.Checked;
        }
    }
}

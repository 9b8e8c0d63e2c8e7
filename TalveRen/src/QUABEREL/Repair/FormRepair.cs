using System;
using System.Drawing;
using System.Threading;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Classes;

namespace QUABEREL.Repair
{
    /// <summary>
    /// Repair window: once shown it runs the repair on a worker thread and lists every step the
    /// repair reports. The controls are built in code.
    /// </summary>
    public class FormRepair : Form
    {
        private AppTrace appTrace = null;
        private TextBox textBoxRepair = null;

        #region Constructor

        public FormRepair(AppTrace _appTrace)
        {
            appTrace = _appTrace;

            textBoxRepair = new TextBox();
            textBoxRepair.Multiline = true;
            textBoxRepair.ReadOnly = true;
            textBoxRepair.ScrollBars = ScrollBars.Vertical;
            textBoxRepair.Dock = DockStyle.Fill;

            Text = "QUABEREL Repair";
            ClientSize = new Size(700, 450);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(textBoxRepair);
            Shown += new EventHandler(FormRepair_Shown);
        }

        #endregion

        private void FormRepair_Shown(object sender, EventArgs e)
        {
            Thread threadRepair = new Thread(() => new TalveRen(appTrace, this).RunRepair());
            threadRepair.IsBackground = true;
            threadRepair.Start();
        }

        /// <summary>
        /// Adds one line at the end of the list and scrolls to it; callable from any thread.
        /// </summary>
        public void AppendTextAndScroll(string text)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                Invoke(new Action<string>(AppendTextAndScroll), text);
                return;
            }
            textBoxRepair.AppendText(text + Environment.NewLine);
            textBoxRepair.SelectionStart = textBoxRepair.TextLength;
            textBoxRepair.ScrollToCaret();
        }
    }
}

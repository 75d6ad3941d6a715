/*
 * The window of a flow task: a browser that fills the form and opens the task's address, args[1],
 * when the form loads.
 */
using System;
using System.Windows.Forms;

namespace DAFlow
{
    public class frmBrowserMain : Form
    {
        private WebBrowser webBrowser = new WebBrowser();
        private string[] args;

        public frmBrowserMain(string[] args)
        {
            this.args = args;
            Width = 1024;
            Height = 768;
            webBrowser.Dock = DockStyle.Fill;
            Controls.Add(webBrowser);
            Load += new EventHandler(frmBrowserMain_Load);
        }

        private void frmBrowserMain_Load(object sender, EventArgs e)
        {
            webBrowser.Navigate(args[1]);
        }
    }
}

/*
 * The main window. Its button asks for a listing page's address, collects the page with
 * CollectInfo, and shows the listing title and seller name in two read-only text boxes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DAFlow
{
    public class frmMain : Form
    {
        /// <summary>
        /// Only the text boxes change after Init; each click overwrites them.
        /// </summary>
        private Button buttonCollect = new Button();
        private Label labelShopKey = new Label();
        /// <summary>
        /// Shows CollectInfo.ShopKey, which the label beside it names the listing title.
        /// </summary>
        private TextBox textboxShopKey = new TextBox();
        private Label labelBossName = new Label();
        private TextBox textboxBossName = new TextBox();

        public frmMain()
        {
            Init();
        }

        /* Initialize form */
        private void Init()
        {
            Text = "DAFlow";
            Width = 600;
            Height = 200;
            StartPosition = FormStartPosition.CenterScreen;

            buttonCollect.Text = "采集宝贝信息";
            buttonCollect.AutoSize = true;
            buttonCollect.Location = new Point(10, 10);
            labelShopKey.Text = "宝贝标题";
            labelShopKey.AutoSize = true;
            labelShopKey.Location = new Point(10, 53);
            textboxShopKey.ReadOnly = true;
            textboxShopKey.Location = new Point(80, 50);
            // The box starts at x 80, so this leaves a 10-pixel margin on the right. ClientSize
            // already reflects the Width set above, so moving this line above it would size the
            // box to the default form size.
            textboxShopKey.Width = ClientSize.Width - 90;
            labelBossName.Text = "掌柜";
            labelBossName.AutoSize = true;
            labelBossName.Location = new Point(10, 88);
            textboxBossName.ReadOnly = true;
            textboxBossName.Location = new Point(80, 85);
            textboxBossName.Width = ClientSize.Width - 90;

            Controls.Add(buttonCollect);
            Controls.Add(labelShopKey);
            Controls.Add(textboxShopKey);
            Controls.Add(labelBossName);
            Controls.Add(textboxBossName);
            // The handler is attached last, after the boxes it writes to are on the form.
            buttonCollect.Click += new EventHandler(buttonCollect_Click);
        }

        private void buttonCollect_Click(object sender, EventArgs e)
        {
            // The text typed is passed on unchanged; the tests expect empty boxes when nothing is
            // entered.
            string address = InputBox.ShowInputBox("采集宝贝信息", "宝贝网址：", "");
            // The constructor fetches the page on the UI thread, so the window does not respond
            // until it returns.
            CollectInfo info = new CollectInfo(address);
            textboxShopKey.Text = info.ShopKey;
            textboxBossName.Text = info.BossName;
        }
    }
}

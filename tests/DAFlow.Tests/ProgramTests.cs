/*
 * Checks three things: that Program.Main opens the window its arguments choose, that its sixth
 * argument sets the proxy used for collecting, and that the main window's button fills its boxes
 * from the typed address. No test drives a window directly; each adds an Application.Idle handler
 * that acts once a message loop has nothing to do, either closing the window Main opened or
 * answering the input box. The tests change process-wide state, such as WebRequest.DefaultWebProxy
 * and the Idle handlers, so the test assembly turns off parallel runs.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace DAFlow.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Runs Program.Main with the arguments, closes the window it opens and gives its type.
        /// </summary>
        private static Type RunMain(params string[] args)
        {
            Type opened = null;
            // Idle fires only once the window's message loop is idle, so the window is already
            // open here; its type is kept before it is closed.
            EventHandler close = (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault();
                if (form != null)
                {
                    opened = form.GetType();
                    form.Close();
                }
            };
            Application.Idle += close;
            try
            {
                // The arguments are wrapped in an object array so that the string array reaches
                // Main as its one parameter instead of being spread over several.
                typeof(CollectInfo).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // The handler is removed so that it cannot close windows opened by later tests.
                Application.Idle -= close;
            }
            // Stays null if no form was open when Idle fired.
            return opened;
        }

        /// <summary>
        /// With five arguments and a non-empty args[1], the browser window opens; a blank args[1],
        /// or only four arguments, gives frmMain.
        /// </summary>
        [Theory]
        [InlineData(typeof(frmBrowserMain), "flowtask", "http://127.0.0.1:8000/", "a", "b", "c")]
        [InlineData(typeof(frmMain), "flowtask", "", "a", "b", "c")]
        [InlineData(typeof(frmMain), "flowtask", "http://127.0.0.1:8000/", "a", "b")]
        public void MainOpensTheWindowTheArgumentsChoose(Type window, params string[] args)
        {
            Assert.Equal(window, RunMain(args));
        }

        [Fact]
        public void SixthArgumentSetsTheProxyForCollecting()
        {
            // The proxy is process-wide, so it is put back in the finally below to keep later
            // tests off this server.
            IWebProxy before = WebRequest.DefaultWebProxy;
            using (MarketServer proxy = new MarketServer("item.taobao.com/item.htm"))
            {
                try
                {
                    Assert.Equal(typeof(frmMain), RunMain("main", "", "a", "b", "c", "127.0.0.1:" + proxy.Port));
                    // Only the proxy on this machine can answer for the listing's own host.
                    CollectInfo info = new CollectInfo("http://item.taobao.com/item.htm?id=1");
                    // The listing's real host is not contacted here, so getting the stub seller
                    // shows the request went through the proxy.
                    Assert.Equal("青石小铺", info.BossName);
                }
                finally
                {
                    WebRequest.DefaultWebProxy = before;
                }
            }
        }

        [Theory]
        [InlineData("item.taobao.com/item.htm", "纯棉白色短袖T恤 男款", "青石小铺")]
        [InlineData(null, "", "")]
        public void MainWindowCollectsTheAddressTyped(string page, string shopKey, string bossName)
        {
            using (MarketServer server = new MarketServer("item.taobao.com/item.htm"))
            using (frmMain main = new frmMain())
            {
                // The input box is the one open form other than main; its single text box is
                // filled and its "确定(&O)" button clicked.
                EventHandler answer = (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != main);
                    if (box != null)
                    {
                        // A null page stands for typing nothing, and the expected boxes are then
                        // empty.
                        box.Controls.OfType<TextBox>().Single().Text = page == null ? "" : server.Url + page;
                        box.Controls.OfType<Button>().First(b => b.Text == "确定(&O)").PerformClick();
                    }
                };
                Application.Idle += answer;
                try
                {
                    main.Show();
                    // PerformClick runs the handler on this thread, and Idle fires while the click
                    // waits on the input box.
                    main.Controls.OfType<Button>().Single(b => b.Text == "采集宝贝信息").PerformClick();
                }
                finally
                {
                    Application.Idle -= answer;
                }
                // OfType keeps the order the controls were added in, so the title box comes first
                // and the seller box second.
                TextBox[] boxes = main.Controls.OfType<TextBox>().ToArray();
                Assert.Equal(shopKey, boxes[0].Text);
                Assert.Equal(bossName, boxes[1].Text);
            }
        }
    }
}

/*
 * Picks the startup window from the command-line arguments and runs it on the UI thread until it
 * closes. Only argument lists longer than four can open the browser form, and every other case
 * opens frmMain.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DAFlow
{
    static class Program
    {
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        private const int WM_BROWSERHANDLE = 1315;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 4)
            {
                //代理方式启动
                if (args.Length == 6)
                {
                    // The proxy is set before either form runs, so an argument list of exactly six
                    // applies it even when frmMain opens.
                    WebBrowserProxy.SetProxy(args[5]);
                }
                if (args[0] == "flowtask" && args[1] != "")
                {
                    Application.Run(new frmBrowserMain(args));
                    return;
                }
                else
                {
                    Application.Run(new frmMain());
                }
            }
            else
            {
                Application.Run(new frmMain());
            }
        }
    }
}

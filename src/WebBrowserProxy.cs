/*
 * Routes every page the program fetches through one proxy, given as host:port on the command line.
 */
using System.Net;

namespace DAFlow
{
    public static class WebBrowserProxy
    {
        /// <summary>
        /// 设置代理，此后所有网页请求都经过该代理
        /// </summary>
        public static void SetProxy(string proxy)
        {
            WebRequest.DefaultWebProxy = new WebProxy(proxy);
        }
    }
}

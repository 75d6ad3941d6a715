/*
 * Downloads a marketplace product or shop page and pulls the listing title and seller name out of
 * its HTML. StartCollect calls GetWebPage to fill WebContent. It then calls GetMiddleString with
 * markers chosen by the URL's host to set ShopKey and BossName. GetWebPage chooses a text encoding
 * from the headers, then from a charset in the page, and fetches the page again if they differ.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Net;
using System.Text;

namespace DAFlow
{
    public class CollectInfo
    {
        /// <summary>
        /// These hold the latest request and response. GetWebPage overwrites them on every fetch,
        /// including the second fetch after an encoding change.
        /// </summary>
        private HttpWebRequest req;
        private HttpWebResponse rep;


        #region Public property
        public string BossName { get;  set; }
        /// <summary>
        /// This is the listing title with the site suffix removed. It is set only for item or
        /// detail page URLs and otherwise keeps its earlier value.
        /// </summary>
        public string ShopKey { get;  set; }
        public string SourceUrl { get; set; }
        #endregion

        public CollectInfo(string strUrl)
        {
            SourceUrl = strUrl;
            if (SourceUrl.Trim() != "")
            {
                StartCollect();
            }
        }

        public void StartCollect()
        {
            if (SourceUrl.Trim() == "")
                return;
            WebContent = GetWebPage(SourceUrl);            
            // IndexOf must be greater than zero, so a host marker at the very start of the URL is
            // not recognised.
            if (SourceUrl.IndexOf("item.taobao") > 0 || SourceUrl.IndexOf("detail.tmall") > 0)
            {
                ShopKey = GetMiddleString(WebContent, "<title>", "</title>");
                ShopKey = ShopKey.Replace("-淘宝网", "").Replace("-tmall.com天猫", "");
            }
            if (SourceUrl.IndexOf(".taobao.com") > 0)
            {
                BossName = GetMiddleString(WebContent, ">掌柜：", "</a><br>");
                // If the first seller marker finds nothing, the data-nick attribute value is tried
                // instead.
                if (BossName.Trim() == "")
                {
                    BossName = GetMiddleString(WebContent, "data-nick=\"", "\"");
                    return;
                }
            }
            else if (SourceUrl.IndexOf(".tmall.com") > 0)
            {
                // The left marker contains .* and is used as a regex, so any text may lie between
                // the label and the link.
                BossName = GetMiddleString(WebContent, "<label>掌\u3000\u3000柜：</label>.*htm\">", "</a>");
                return;
            }
            else
            {
                BossName = "";
            }
        }

        public string GetMiddleString(string ContentString, string LeftString, string RightString)
        {
            if (ContentString == "")
                return "";
            // The lookbehind and lookahead keep both markers out of the result, and the lazy body
            // stops at the first right marker. Both markers are regex patterns, not literal text.
            // For example, "<title>Red shoe</title>" yields "Red shoe", and no match gives an
            // empty string.
            Regex r = new Regex("(?<=(" + LeftString + "))[.\\s\\S]*?(?=(" + RightString + "))", RegexOptions.Multiline | RegexOptions.Singleline);
            return r.Match(ContentString).Value;
        }

        #region Attribute
        /// <summary>
        /// 获得的网页内容
        /// </summary>
        public string WebContent { get;  set; }
        /// <summary>
        /// 要获取的网页地址
        /// </summary>
        public string WebUrl { get; set; }
        /// <summary>
        /// 最后访问网页返回的响应对象
        /// </summary>
        public HttpWebResponse TheWebResponse { get { return this.rep; } }
        /// <summary>
        /// 最后请求的网页对象
        /// </summary>
        public HttpWebRequest TheWebRequest { get { return this.req; } }
        #endregion

        /// <summary>
        /// 请求获得某网页的HTML源文件内容
        /// </summary>
        /// <param name="uri">请求的地址(URL全地址)</param>
        public string GetWebPage(string uri)
        {
            int Timeout = 100000;
            string charact;
            try
            {
                this.req = WebRequest.Create(uri) as HttpWebRequest;
                this.req.Method = "GET";
                this.req.Timeout = Timeout;
                this.req.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.2; zh-CN; rv:1.9.1.4) Gecko/20091016 Firefox/3.5.4 (.NET CLR 3.5.30729)";
                this.req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                charact = "";
                this.rep = this.req.GetResponse() as HttpWebResponse;
                Encoding cp = Encoding.UTF8;

                string mimeType = rep.ContentType.ToLower();
                // Only the media type before any parameter is compared, so "text/html;
                // charset=gbk" is compared as "text/html".
                if (mimeType.IndexOf(";") > -1)
                {
                    mimeType = mimeType.Split(';')[0].Trim();
                }
                if (mimeType != "text/html" && mimeType != "text/javascript")
                {
                    rep.Close();
                    return "";
                }

                //以服务器定义的“字符集”读出返回内容;
                if (rep.ContentType.ToLower().Replace(" ", "").IndexOf("charset") > -1)
                {
                    // From "text/html; charset=GBK", lowercasing and removing spaces leaves
                    // "text/html;charset=gbk", and the text after "charset=" is "gbk".
                    charact = rep.ContentType.ToLower().Replace(" ", "").Substring(rep.ContentType.ToLower().Replace(" ", "").IndexOf("charset=") + 8);
                    if (charact != "")
                    {
                        cp = Encoding.GetEncoding(charact);
                    }
                }

                // Header fallbacks are tried in order only while no charset has been found. If
                // none is found, UTF-8 remains the encoding.
                if (charact == "")
                {
                    charact = rep.ContentEncoding;
                    if (charact != "")
                    {
                        cp = Encoding.GetEncoding(charact);
                    }
                }

                if (charact == "")
                {
                    charact = rep.CharacterSet;
                    if (charact != "")
                    {
                        cp = Encoding.GetEncoding(charact);
                    }
                }

                Stream resStream = this.rep.GetResponseStream();
                StreamReader resStreamReader = new StreamReader(resStream, cp);
                string rs = resStreamReader.ReadToEnd();
                resStreamReader.Close();
                // A charset declared inside the decoded page overrides whatever the headers gave.
                Regex charsetReg = new Regex(@"charset\b\s*=\s*[""']?(?<charset>[^""|^'']*)");
                if (charsetReg.IsMatch(rs))
                {
                    charact = charsetReg.Match(rs).Groups["charset"].Value;
                }

                // The first stream has already been read, so a differing declared encoding needs a
                // fresh request decoded with it.
                if (charact != "" && Encoding.GetEncoding(charact) != cp)
                {
                    cp = Encoding.GetEncoding(charact);
                    this.req = WebRequest.Create(uri) as HttpWebRequest;
                    this.req.Method = "GET";
                    this.req.Timeout = Timeout;
                    this.req.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.2; zh-CN; rv:1.9.1.4) Gecko/20091016 Firefox/3.5.4 (.NET CLR 3.5.30729)";
                    this.req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    this.rep = this.req.GetResponse() as HttpWebResponse;
                    resStream = this.rep.GetResponseStream();
                    resStreamReader = new StreamReader(resStream, cp);
                    rs = resStreamReader.ReadToEnd();
                    resStreamReader.Close();
                }
                
                return rs;
            }
            catch
            {
                if (this.rep != null)
                    this.rep.Close();
                // Any failure, including an unknown encoding name, yields an empty string, which
                // GetMiddleString turns into empty results.
                return "";
            }
        }
    }
}

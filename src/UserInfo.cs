/*
 * Holds one user's login name, password and contact details as plain settable properties, with no
 * checks, and any of them may be null.
 */
namespace DAFlow
{
    public class UserInfo
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password { get; set; }
        public string QQNum { get; set; }
        public string EMail { get; set; }
        public string Phone { get; set; }
    }
}

/*
 * Describes one shop-account record, with its Id, UserId, nickname, password and creation time, as
 * plain settable properties with no checks.
 */
using System;

namespace DAFlow.Models
{
    /// <summary>
    /// 网店账户
    /// </summary>
    public class TaoBaoAccount
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// 账户昵称
        /// </summary>
        public string AccountName { get; set; }
        /// <summary>
        /// 账户密码
        /// </summary>
        public string Password { get; set; }
        public DateTime CreateTime { get; set; }
    }
}

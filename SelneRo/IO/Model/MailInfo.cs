/*
 * A serializable mail record with loose equality. A MailInfo equals a string that matches its uid,
 * a long that matches its id, or another MailInfo that shares either its uid or its id.
 */
using System;
using ZStart.Core.Enum;

namespace SelneRo.IO.Model
{
     /// 邮件信息
    [Serializable]
    public struct MailInfo:IEquatable<MailInfo>
    {
        /// ＩＤ
        public long id;

        /// GUID
        public string uid;

        /// 是否是系统邮件
        public bool isSystem;

        /// 发件人
        public long from;

        /// 收取时间
        public string time;

        /// 道具属性
        public AttributeType type;

        /// 道具类型
        public int prop;

        /// 道具数量
        public int number;

        /// 邮件标题
        public string title;

        /// 邮件内容
        public string content;

        /// <summary>
        /// Only a string, long or MailInfo can compare equal, and any other type, including null,
        /// gives false. Example: two mails with id 5 but different uids are equal.
        /// </summary>
        public override bool Equals (object obj)
        {
            if (obj == null) return false;
            else if (obj is string) {
                if ((string)obj == uid)return true;
                else return false;
            } else if (obj is long) {
                if ((long)obj == id)return true;
                else return false;
             } else if (obj is MailInfo) {
                MailInfo m = (MailInfo)obj;
                if (m.uid==uid || m.id==id)return true;
                else return false;
             }
            else return false;
        }

        /// <summary>
        /// The hash is the id truncated to int, so mails with the same id share a hash.
        /// </summary>
        public override int GetHashCode ()
        {
            return (int)id;
        }

        #region IEquatable implementation

        public bool Equals (MailInfo other)
        {
             if (other.uid==uid || other.id==id)return true;
                else return false;
        }

        #endregion
    }
}

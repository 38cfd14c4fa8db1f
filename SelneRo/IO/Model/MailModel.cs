/*
 * Holds the loaded mail list beside separately kept friend and system totals, and pages through
 * that list. AddMail and RemoveMail keep systemTotal in step with the system mails they add or
 * remove. friendTotal is only ever changed from outside, so totalCount can exceed the number of
 * mails actually loaded. The page count comes from totalCount, while GetMails returns only loaded
 * mails.
 */
using System;
using ZStart.Core;
using UnityEngine;
using System.Collections.Generic;

namespace SelneRo.IO.Model
{
    /// 邮件信息
    [Serializable]
    public class MailModel : ZDataBase
    {
        /// 好友邮件总数
        public int friendTotal = 0;

        /// 系统总数
        public int systemTotal = 0;

        /// 邮件集合
        [SerializeField]
        private List<MailInfo> _mails;

        public List<MailInfo> mails {
            get {
                return _mails;
            }
        }

        /// 所有邮件总数
        public int totalCount {
            get {
                return friendTotal + systemTotal;
            }
        }

        /// 获取的邮件总数
        public int friendMailCount {
            get {
                // Counts loaded non-system mails by subtracting systemTotal, so the result is
                // right only while systemTotal matches the system mails in the list.
                return _mails.Count-systemTotal;
            }
        } 

        public MailModel ()
        {
            _mails = new List<MailInfo > ();
        }

        public override void Dispose ()
        {
            _mails.Clear();
        }

        /// <summary>
        /// 添加邮件
        /// </summary>
        public void AddMail(MailInfo info)
        {
            // A mail with an id below 1 is dropped silently, including a default MailInfo.
            if(info.id<1)return;
            _mails.Add(info);
            if (info.isSystem)systemTotal++;
        }

        /// <summary>
        /// 移除邮件
        /// </summary>
        public void RemoveMail(string uid)
        {
            if(string.IsNullOrEmpty(uid)) return;
            for (int i=0; i<_mails.Count; i++) {
                // Removes only the first mail with this uid, and decrements systemTotal if that
                // mail was a system mail.
                if(_mails[i].uid==uid){
                    if(_mails[i].isSystem)systemTotal--;
                    _mails.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 获取可分页最大值
        /// </summary>
        public int GetMaxPage(int number){
            // Counts pages over the full totalCount, not just loaded mails, and number must be
            // positive. Example: 23 mails at 10 per page gives 3.
            return Mathf.CeilToInt(((float)totalCount/number));
        } 

        /// <summary>
        /// 获取已有可分页最大值
        /// </summary>
        public int GetNowTotalPage(int number){
            return Mathf.CeilToInt(((float)_mails.Count/number));
        } 

        /// <summary>
        /// 获取邮件信息
        /// </summary>
        public MailInfo GetMail(string uid){
            for (int i=0; i<_mails.Count; i++) {
                if(_mails[i].uid==uid)return _mails[i];
            }
            // When no mail matches, returns a default MailInfo with id 0 and a null uid, which
            // callers can detect with id<1.
            return new MailInfo();
        }

        /// <summary>
        /// 通过邮件发件人取得
        /// </summary>
        public MailInfo GetMailByFrom(long from){
            for (int i=0; i<_mails.Count; i++) {
                if(_mails[i].from==from)return _mails[i];
            }
            return new MailInfo();
        }

        /// <summary>
        /// 是否有指定邮件
        /// </summary>
        public bool HasMail(string uid){
            for (int i=0; i<_mails.Count; i++) {
                if(_mails[i].uid==uid)return true;
            }
            return false;
        }

        /// <summary>
        /// 玩家有收到过邮件
        /// </summary>
        /// <returns><c>true</c> if this instance has friend mail; otherwise, <c>false</c>.</returns>
        public bool HasFriendMail()
        {
            for (int i=0; i<_mails.Count; i++) {
                if(!_mails[i].isSystem)return true;
            }
            return false;
        }

        /// <summary>
        /// 获取邮件集合
        /// </summary>
        public List<MailInfo> GetMails(int page,int number){
            List<MailInfo> list = new List<MailInfo> ();
            if(_mails.Count<1)return list;
            // Pages are 1-based, and any page below 1 is treated as page 1.
            if(page<1)page=1;
            int start = (page - 1) * number;
            if (start >= _mails.Count) {
                return list;
            }
            int overPage=0;
            int end=start+number;
            overPage = number;
            // The count is clamped first by totalCount and then by the loaded mails. Example: 25
            // loaded, totalCount 40, page 3 of 10 gives start 20 and end 30, which stays within
            // 40. Since 20+10 exceeds 25, only 5 mails come back (indexes 20 to 24).
            if (end>totalCount) {
                overPage = totalCount - start;
            }
            if (start+overPage>_mails.Count) {
                overPage = _mails.Count - start;
            }
            for (int i=0;i<overPage;i++) {
                list.Add(_mails[start+i]);
            }
            return list;
        }

        /// <summary>
        /// 是否有更多页
        /// </summary>
        public bool HasNextPage(int page,int number){
            // True while page is below the page count taken from totalCount, so it can report more
            // pages than are loaded.
            int max = GetMaxPage (number);
            if (page < max)
                return true;
            else
                return false;
        }
    }
}

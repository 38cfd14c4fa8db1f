/*
 * Keeps locally stored client settings: game version, volume levels, tutorial step, recent
 * contacts, recent accounts and a list of user and slot pairs. ToString builds JSON text by hand
 * with JsonUtil.FormatJson, and ParseAccountCookie reads the same keys back through MiniJson. The
 * account and psw pair goes through its own GetDefaultAccount and ParseDefaultAccount methods. The
 * constructor creates all three lists, so parsing and adding can append to them at once.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Util;
using ZStart.Core.Common;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 本地存储数据
    /// </summary>
    [Serializable]
    public class CookieModel : ZDataBase
    {
        /// <summary>
        /// 游戏版本号
        /// </summary>
        public string version = "";

        /// <summary>
        /// 修订版本号
        /// </summary>
        public uint versionRevision = 0;
        /// <summary>
        /// 次版本号
        /// </summary>
        public uint versionMinor = 0;
        /// <summary>
        /// 主要版本号
        /// </summary>
        public uint versionMajor = 0;

        /// <summary>
        /// 账户
        /// </summary>
        public string account = "";

        /// <summary>
        /// 密码
        /// </summary>
        public string password = "";

        /// <summary>
        /// 时间戳
        /// </summary>
        public double time = 0;

        /// <summary>
        /// 背景音乐音量大小
        /// </summary>
        public float musicVolume = 0;

        /// <summary>
        /// 游戏音效大小
        /// </summary>
        public float soundVolume = 0;

        /// <summary>
        /// 当前记录的新手引导信息
        /// </summary>
        public int currentGuide = 0;

        /// <summary>
        /// 下一步骤
        /// </summary>
        public int nextGuide = 0;

        /// <summary>
        /// 最近联系人
        /// </summary>
        [SerializeField]
        private List<ContactInfo> contactsList;

        /// <summary>
        /// 最近联系人
        /// </summary>
        public List<ContactInfo> latelyContacts { get { return contactsList; } }

        /// <summary>
        /// 最近登录的账户列表
        /// </summary>
        public List<string> lastAccountList;

        public CookieModel()
        {
            contactsList = new List<ContactInfo>();
            lastAccountList = new List<string>();
            corpsFightList = new List<PositionInfo>();
        }

        /// <summary>
        /// 解析账户信息
        /// </summary>
        public void ParseAccountCookie(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            // The indexers below throw if version, music, sound, guide or contacts is missing;
            // only corps is checked with ContainsKey. The time key that ToString writes is not
            // read back.
            Dictionary<string, object> info = MiniJson.Deserialize(message) as Dictionary<string, object>;
            version = info["version"].ToString();

            // Only the third element of the parsed version is stored; versionMajor and
            // versionMinor are not set here.
            uint[] target = NetworkUtil.ParseGameVersion(version);
            if (target != null)
            {
                versionRevision = target[2];
            }
            musicVolume = float.Parse(info["music"].ToString());
            soundVolume = float.Parse(info["sound"].ToString());
            currentGuide = int.Parse(info["guide"].ToString());
            // Contacts are appended to the existing list without clearing it, so a second parse
            // adds the entries again. Each element needs id and ralation keys.
            List<object> contactsObject = info["contacts"] as List<object>;
            if (contactsObject != null)
            {
                for (int i = 0; i < contactsObject.Count; i++)
                {
                    Dictionary<string, object> dic = contactsObject[i] as Dictionary<string, object>;
                    ContactInfo contact = new ContactInfo();
                    contact.uid = dic["id"].ToString();
                    contact.relation = dic["ralation"].ToString();
                    contactsList.Add(contact);
                }
            }
            if (info.ContainsKey("corps"))
            {
                List<object> corps = info["corps"] as List<object>;
                for (int c = 0; c < corps.Count; c++)
                {
                    string target_mess = corps[c].ToString();
                    if (!string.IsNullOrEmpty(target_mess))
                    {
                        // Each corps entry is text in user:slot form, and anything that does not
                        // split into exactly two parts is skipped. Example: "abc:3" gives user abc
                        // and slot 3, while "a:b:3" is dropped. A non-numeric slot makes int.Parse
                        // throw.
                        string[] target_infos = target_mess.Split(':');
                        if (target_infos != null && target_infos.Length == 2)
                        {
                            PositionInfo corpInfo = new PositionInfo();
                            corpInfo.user = target_infos[0];
                            corpInfo.slot = int.Parse(target_infos[1]);
                            corpsFightList.Add(corpInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a JSON object with account and psw keys, the same keys ParseDefaultAccount reads.
        /// </summary>
        public string GetDefaultAccount()
        {
            string str = "{";
            str += JsonUtil.FormatJson("account", account) + ",";
            str += JsonUtil.FormatJson("psw", password) + ",";
            str += "}";
            return str;
        }

        public void ParseDefaultAccount(string mess)
        {
            if (string.IsNullOrEmpty(mess))
                return;
            Dictionary<string, object> info = MiniJson.Deserialize(mess) as Dictionary<string, object>;
            account = info["account"].ToString();
            password = info["psw"].ToString();
        }

        public override string ToString()
        {
            string str = "{";
            str += JsonUtil.FormatJson("version", version) + ",";
            str += JsonUtil.FormatJson("music", musicVolume) + ",";
            str += JsonUtil.FormatJson("sound", soundVolume) + ",";
            str += JsonUtil.FormatJson("guide", currentGuide) + ",";
            // The time written is the current timestamp from DateUtil, not the time field.
            str += JsonUtil.FormatJson("time", DateUtil.GetTimeStamp()) + ",";
            List<string> contactList = new List<string>();
            for (int i = 0; i < contactsList.Count; i++)
            {
                ContactInfo contact = contactsList[i];
                string mess = "{" + JsonUtil.FormatJson("id", contact.uid) + ",";
                mess += JsonUtil.FormatJson("ralation", contact.relation) + "}";
                contactList.Add(mess);
            }
            // Contacts are built as JSON objects by hand and joined with commas, using the same id
            // and ralation keys the parser expects.
            str += "\"contacts\":[" + string.Join(",", contactList.ToArray()) + "],";
            List<string> corpsList = new List<string>();
            for (int c = 0; c < corpsFightList.Count; c++)
            {
                // Written as user:slot, so the corps parser above can split it back on the colon.
                corpsList.Add(corpsFightList[c].user + ":" + corpsFightList[c].slot);
            }
            str += JsonUtil.FormatJson("corps", corpsList.ToArray()) + ",";

            str += "}";
            return str;
        }

        public List<PositionInfo> corpsFightList;

        /// <summary>
        /// 尝试添加联系人
        /// </summary>
        /// <param name="info"></param>
        public void TryAddContact(ContactInfo info)
        {
            if (string.IsNullOrEmpty(info.uid))
                return;

            // Contains goes through ContactInfo.Equals, which compares uid only, so a second
            // contact with the same uid but another relation is neither added nor merged.
            if (!contactsList.Contains(info))
            {
                contactsList.Add(info);
            }
        }

        public ContactInfo GetContact(string uid)
        {
            for (int i = 0; i < contactsList.Count; i++)
            {
                if (contactsList[i].uid == uid)
                    return contactsList[i];
            }
            // When no uid matches, a default ContactInfo with null uid and relation is returned
            // instead of null.
            return new ContactInfo();
        }
    }
}

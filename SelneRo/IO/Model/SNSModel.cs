/*
 * Models a social feed: an SNSShareModel post holds comments, praising roles and transmitting
 * roles, and each SNSCommentModel holds its replies. The AddComment and AddReply overloads that
 * take ids and strings build the child from their arguments and copy the parent's ID and owner
 * into it, which links the child to its parent. Update methods remove the first entry with the
 * same id and append the new one, so an updated entry moves to the end of its list. Lookups and
 * removals scan the list in order and stop at the first match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core;
using SelneRo.IO.Enum;
using SelneRo.IO.Util;
using ZStart.Core.Model;

namespace SelneRo.IO.Model
{
    [Serializable]
    public class SNSCommentModel : ZDataBase
    {
        private List<SNSReplyInfo> _replyList;

        /// <summary>
        /// The constructor sets this to the same list as _replyList, so both names refer to one
        /// list until a caller assigns replyList to another list.
        /// </summary>
        public List<SNSReplyInfo> replyList;

        public SNSCommentModel()
        {
            _replyList = new List<SNSReplyInfo>();
            replyList = _replyList;
        }

        public string owner = "";

        public string shareRole = "";

        public long share = 0;

        public string content = "";

        public string time = "";

        /// <summary>
        /// Keeps only replies with a positive id; an id of 0 or below is dropped without notice.
        /// </summary>
        public void AddReply(SNSReplyInfo info)
        {
            if (info.id > 0)
                _replyList.Add(info);
        }

        /// <summary>
        /// Unlike the overload above, this adds the reply without checking its id.
        /// </summary>
        public void AddReply(string replyer, int reply, string auther, int share, string mess)
        {
            SNSReplyInfo reply2 = new SNSReplyInfo();
            reply2.id = reply;
            reply2.owner = replyer;
            reply2.commentRole = owner;
            reply2.comment = ID;
            reply2.shareRole = auther;
            reply2.share = share;
            reply2.content = mess;
            _replyList.Add(reply2);
        }

        public void UpdateReply(string replyer, int reply, string auther, int share, string mess)
        {
            RemoveReply(reply);
            AddReply(replyer, reply, auther, share, mess);
        }

        public void RemoveReply(int reply)
        {
            for (int i = 0; i < _replyList.Count; i++)
            {
                if (_replyList[i].id.Equals(reply))
                {
                    _replyList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// When no reply has that id, a newly constructed SNSReplyInfo is returned instead of an
        /// entry from the list.
        /// </summary>
        public SNSReplyInfo GetReply(int reply)
        {
            for (int i = 0; i < _replyList.Count; i++)
            {
                if (_replyList[i].id.Equals(reply))
                {
                    return _replyList[i];
                }
            }
            return new SNSReplyInfo();
        }
    }

    [Serializable]
    public class SNSShareModel : ZDataBase
    {
        public byte[] content;

        [SerializeField]
        private List<SNSCommentModel> _commentList;

        public List<SNSCommentModel> commentList
        {
            get { return _commentList; }
        }

        private List<string> _transmitRoles;

        public List<string> transmitRoles
        {
            get { return _transmitRoles; }
        }

        [SerializeField]
        private List<string> _praisedRoles;

        public List<string> praisedRoles
        {
            get { return _praisedRoles; }
        }

        public string owner = "";

        public SNSType type = SNSType.None;

        public string message = "";

        public string time = "";

        public SNSShareModel()
        {
            _commentList = new List<SNSCommentModel>();
            _praisedRoles = new List<string>();
            _transmitRoles = new List<string>();
        }

        /// <summary>
        /// Does not check for duplicates, so the same role can be added more than once.
        /// </summary>
        public void AddPraise(string role)
        {
            _praisedRoles.Add(role);
        }

        public void AddComment(SNSCommentModel model)
        {
            if (model == null)
                return;
            _commentList.Add(model);
        }

        public void AddComment(string commentator, int comment, string mess)
        {
            SNSCommentModel model = new SNSCommentModel();
            model.ID = comment;
            model.owner = commentator;
            model.share = ID;
            model.shareRole = owner;
            model.content = mess;
            _commentList.Add(model);
        }

        /// <summary>
        /// Ignores null. Otherwise removes the first comment with the same ID and appends the model
        /// at the end.
        /// </summary>
        public void UpdateComment(SNSCommentModel model)
        {
            if (model == null)
                return;
            RemoveComment(model.ID);
            AddComment(model);
        }

        public object GetContent()
        {
            return null;
        }

        public void RemoveComment(long comment)
        {
            for (int i = 0; i < _commentList.Count; i++)
            {
                if (_commentList[i].ID.Equals(comment))
                {
                    _commentList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null when no comment matches.
        /// </summary>
        public SNSCommentModel GetComment( long comment)
        {
            for (int i = 0; i < _commentList.Count; i++)
            {
                if (_commentList[i].ID.Equals(comment))
                {
                    return _commentList[i];
                }
            }
            return null;
        }
    }
}

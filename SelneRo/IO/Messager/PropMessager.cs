/*
 * Sends prop (item) requests for the current account and applies the replies to the owner's pack.
 * GetAllProps, UseProp and AutoUseProps each post a form built from the module code and a
 * PropCode, and each loads it under WWWType.Prop. Init registers LoadedComplete as the single
 * listener for those replies, so every reply arrives there. LoadedComplete branches on the body
 * type echoed by the server, updates account.owner.pack and raises an IONotifyManager event so
 * views can refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;

namespace SelneRo.IO.Messager
{
    /// <summary>
    /// 道具相关通讯
    /// </summary>
    public class PropMessager : BaseMessager
    {
        public PropMessager(Model.AccountModel model)
            : base(model)
        {

        }

        /// <summary>
        /// Registers LoadedComplete for every response loaded with WWWType.Prop, so all three
        /// request methods share one reply handler.
        /// </summary>
        protected override void Init()
        {
            ZWWWController.AddListener(WWWType.Prop, LoadedComplete);
        }
        private void LoadedComplete(HttpStateType type, string mess)
        {
            // A transport failure is forwarded with its HttpStateType and leaves the pack
            // untouched.
            if (type != HttpStateType.Success)
            {
                IONotifyManager.SendNotify(IONotifyType.OnHttpState, type);
                return;
            }

            Dictionary<string, object> bodyDic;
            int otype = 0;
            int body_type = 0;
            // CheckResult parses the reply; bodyDic and body_type are only read when it returns
            // Success.
            ExceptionState ret = CheckResult(mess, out bodyDic, out otype, out body_type);
            if (ret == ExceptionState.Success)
            {
                Model.RoleModel info = account.owner;
                if (body_type == (int)PropCode.GetAllProps)
                {
                    List<object> Props = bodyDic["Props"] as List<object>;
                    if (Props != null)
                    {
                        // Collects the ID of every prop in the reply. Each entry is first upserted
                        // through UpdateProp, and then the list goes to ClearProps, so ClearProps
                        // receives exactly the IDs this reply contained.
                        List<long> m_ck = new List<long>();
                        for (int i = 0; i < Props.Count; i++)
                        {
                            Dictionary<string, object> item = Props[i] as Dictionary<string, object>;
                            PropBaseModel one = new PropBaseModel();
                            // Each entry must carry PropId and Num as integers, or parsing throws;
                            // the string form of the ID doubles as the UID.
                            one.ID = int.Parse(item["PropId"].ToString());
                            one.UID = one.ID.ToString();
                            one.number = int.Parse(item["Num"].ToString());
                            m_ck.Add(one.ID);
                            info.pack.UpdateProp(one);
                        }
                        info.pack.ClearProps(m_ck);
                        IONotifyManager.SendNotify(IONotifyType.OnAllPropsUpdate, null);
                    }
                }
                else if (body_type == (int)PropCode.UseProp)
                {
                    // The reply carries the used prop's ID and the count left after use; the ID is
                    // parsed as int and then stored as long.
                    long propId = int.Parse(bodyDic["PropId"].ToString());
                    int LastNum = int.Parse(bodyDic["LastNum"].ToString());
                    PropBaseModel prop = info.pack.GetProp(propId);
                    // A prop not yet in the pack is added with the remaining count. A held prop is
                    // removed when LastNum is 0, otherwise its number is overwritten, e.g. holding
                    // 5 with LastNum 4 leaves 4.
                    if (prop == null)
                    {
                        prop = new PropBaseModel();
                        prop.ID = propId; prop.UID = propId.ToString();
                        prop.number = LastNum;
                        info.pack.AddProp(prop);
                    }
                    else
                    {
                        if (LastNum == 0) info.pack.RemoveProp(propId);
                        else prop.number = LastNum;
                    }
                    IONotifyManager.SendNotify(IONotifyType.OnPropsUpdate, null);
                }
                else if (body_type == (int)PropCode.AutoUse)
                {
                    // After auto-use the role is told to refresh and a new GetAllProps request
                    // goes out; its reply returns through this same handler and rebuilds the pack.
                    IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
                    GetAllProps();
                }
            }
            else
            {
                // Server-side errors are reported as the integer value of the ExceptionState.
                IONotifyManager.SendNotify(IONotifyType.OnOptionException, (int)ret);
            }
        }
        /// <summary>
        /// 获取全部道具数据
        /// </summary>
        public void GetAllProps()
        {
            if (!CheckNetwork()) return;
            // A full load turns the loading indicator on, while UseProp and AutoUseProps set it
            // off.
            ZLoadingController.Instance.loading = true;

            WWWForm form = CreatePostForm(ModuleCode.Prop, (int)PropCode.GetAllProps, null);
            // The URL joins the module code and the PropCode member name with an underscore, so it
            // ends in _GetAllProps.
            string url = ModuleCode.Prop + "_" + PropCode.GetAllProps;
            ZWWWController.Load(url, WWWType.Prop, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// 使用一个道具
        /// </summary>
        public void UseProp(long prop)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = false;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("PropID", prop);

            WWWForm form = CreatePostForm(ModuleCode.Prop, (int)PropCode.UseProp, dic);
            string url = ModuleCode.Prop + "_" + PropCode.UseProp;
            ZWWWController.Load(url, WWWType.Prop, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// 自动使用道具
        /// </summary>
        public void AutoUseProps(Dictionary<long, int> props)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = false;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // FormatJson receives the field names PropID and UseNum along with the ID-to-count
            // map, and its result is sent under the UseProps key.
            object q = JsonUtil.FormatJson<long, int>("PropID", "UseNum", props);
            dic.Add("UseProps", q);

            WWWForm form = CreatePostForm(ModuleCode.Prop, (int)PropCode.AutoUse, dic);
            string url = ModuleCode.Prop + "_" + PropCode.AutoUse;
            ZWWWController.Load(url, WWWType.Prop, IOContext.HTTP_SERVER_OPTION, form);
        }
    }
}

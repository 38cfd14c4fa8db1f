/*
 * Sends store requests to the HTTP server and applies the replies to the account and its owner
 * role. Each public request method checks the network, sets the loading flag, builds a post form
 * from the store module and a StoreCode, and loads it on channel 6. Init registers LoadedComplete
 * on that same channel, so replies reach it only after Init has run. LoadedComplete uses the
 * returned status code to choose which money, gem, coin, VIP or pack fields to overwrite, then
 * sends IONotifyManager notifications for the views.
 */
using UnityEngine;
using SelneRo.IO;
using ZStart.Core.Controller;
using ZStart.Core.Model;
using SelneRo.IO.Model;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using System.Collections.Generic;
using ZStart.Core.Util;
using ZStart.Core.Enum;

namespace SelneRo.IO.Messager
{
    public class StoreMessager : BaseMessager
    {
        public bool isNew = false;

        public StoreMessager(AccountModel model) : base(model) { }

        protected override void Init()
        {
            // Channel 6 matches the id passed to every Load call below, which routes all store
            // replies here.
            ZWWWController.AddListener(6, LoadedComplete);
        }

        private void LoadedComplete(HttpStateType type, string mess)
        {
            // Failed HTTP states are forwarded unparsed with the state as payload, so no account
            // field changes.
            if (type != HttpStateType.Success)
            {
                IONotifyManager.SendNotify(IONotifyType.OnHttpState, type);
                return;
            }

            Dictionary<string, object> dict;
            int index, status;
            // CheckResult fills dict with the reply body and status with the StoreCode of the
            // request it answers, which drives the branch below.
            ExceptionState state = CheckResult(mess, out dict, out index, out status);
            if (state == ExceptionState.Success)
            {
                var role = account.owner;
                // A discount VIP reply only raises OnDiscount and leaves account fields unchanged.
                if (status == (int)StoreCode.BuyDiscountVip)
                {
                    IONotifyManager.SendNotify(IONotifyType.OnDiscount,null);
                }
                else if (status == (int)StoreCode.GetBill)
                {
                    long id = long.Parse(dict["Id"].ToString());
                    // A bill for a different role id is dropped before any field is written and
                    // without a notification.
                    if (id != role.ID) return;
                    account.money = int.Parse(dict["Money"].ToString());
                    account.dividend = int.Parse(dict["Dividends"].ToString());
					account.sumDividend = int.Parse(dict["TotalDividends"].ToString());
					account.surplusTime = long.Parse(dict["LastDividendTime"].ToString());
                    role.VIP = int.Parse(dict["VipLv"].ToString());
                    role.VIPStart = dict["VipStart"].ToString();
                    role.VIPEnd = dict["VipEnd"].ToString();
                    IONotifyManager.SendNotify(IONotifyType.OnBillUpdate, null);
                }
                else if (status == (int)StoreCode.BuyGem)
                {
                    // The reply holds totals, not deltas: basic becomes the new diamond total and
                    // increment the amount just added.
                    account.money = int.Parse(dict["LastMoney"].ToString());
                    account.owner.gem.basic = int.Parse(dict["LastDiamond"].ToString());
                    account.owner.gem.increment = int.Parse(dict["AddDiamond"].ToString());
                    IONotifyManager.SendNotify(IONotifyType.OnDealUpdate, null);
                    IONotifyManager.SendNotify(IONotifyType.OnBillUpdate, null);
                }
                else if (status == (int)StoreCode.BuyPower)
                {
                    // The power reply carries no fields that are read here, so listeners must
                    // refresh the role themselves.
                    IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
                }
                else if (status == (int)StoreCode.BuyVip)
                {
                    // The VIP reply uses the keys Start and End, while the bill reply above uses
                    // VipStart and VipEnd.
                    long id = long.Parse(dict["Id"].ToString());
                    if (id != role.ID) return;
                    role.VIP = int.Parse(dict["VipLv"].ToString());
                    role.VIPStart = dict["Start"].ToString();
                    role.VIPEnd = dict["End"].ToString();
                    account.money = int.Parse(dict["LastMoney"].ToString());
                    role.gem.basic = int.Parse(dict["LastDiamond"].ToString());
                    IONotifyManager.SendNotify(IONotifyType.OnVIPUpgrade, null);
                    IONotifyManager.SendNotify(IONotifyType.OnBillUpdate, null);
                }
                else if (status == (int)StoreCode.BuyPropsByGem || status == (int)StoreCode.BuyPropsByCoin)
                {
                    if (status == (int)StoreCode.BuyPropsByGem)
                    {
                        role.gem.basic = int.Parse(dict["LastDiamond"].ToString());
                        // Cost is stored negated as the increment. With LastDiamond 120 and Cost
                        // 50, basic becomes 120 and increment becomes -50.
                        role.gem.increment = -int.Parse(dict["Cost"].ToString());
                    }
                    else
                    {
                        role.gcoin.basic = int.Parse(dict["LastCoin"].ToString());
                        role.gcoin.increment = -int.Parse(dict["Cost"].ToString());
                    }
                    
                    // If Items is missing or not a list, the pack is left as it is and OnPropsBuy
                    // is skipped, but OnResourceUpdate is still sent.
                    List<object> props = dict["Items"] as List<object>;
                    if (props != null)
                    {
                        for (int i = 0; i < props.Count; i++ )
                        {
                            Dictionary<string, object> prop = props[i] as Dictionary<string, object>;
                            // The id is parsed as int and then widened, so an id beyond the int
                            // range throws here.
                            long pID = int.Parse(prop["Id"].ToString());
                            // LastNum is the absolute count after purchase, so it replaces number
                            // rather than adding to it.
                            int number = int.Parse(prop["LastNum"].ToString());
                            // The pack is keyed by the id's string form, and a new model gets both
                            // ID and UID from that same id so a later lookup finds it.
                            PropBaseModel pModel = role.pack.GetProp(pID.ToString());
                            if (pModel == null)
                            {
                                pModel = new PropBaseModel();
                                pModel.ID = pID;
                                pModel.UID = pID.ToString();
                                pModel.number = number;
                                role.pack.AddProp(pModel);
                            }
                            else
                            {
                                pModel.number = number;
                            }
                        }
                        IONotifyManager.SendNotify(IONotifyType.OnPropsBuy, null);
                    }
                    IONotifyManager.SendNotify(IONotifyType.OnResourceUpdate, null);
                }
            }
            else
            {
                // Non-success parse states are sent as their integer value.
                IONotifyManager.SendNotify(IONotifyType.OnOptionException, (int)state);
            }
        }

        //获得账单
        public void GetBill()
        {
            if (!CheckNetwork()) return;
            // The loading flag is set before the request is sent and is not cleared in this class.
            ZLoadingController.Instance.loading = true;
            var nav = CreatePostForm(ModuleCode.Store, (int)StoreCode.GetBill, null);
            // The URL key joins the string forms of the module and the StoreCode with an
            // underscore.
            string url = ModuleCode.Store + "_" + StoreCode.GetBill;
            ZWWWController.Load(url, 6, IOContext.HTTP_SERVER_OPTION, nav);
        }

        //购买钻石
        public void PurchaseGem(int id)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Only the item id is sent, and the reply supplies the resulting money and diamond
            // values.
            data.Add("Itemid", id);
            var nav = CreatePostForm(ModuleCode.Store, (int)StoreCode.BuyGem, data);
            string url = ModuleCode.Store + "_" + StoreCode.BuyGem;
            ZWWWController.Load(url, 6, IOContext.HTTP_SERVER_OPTION, nav);
        }

        //购买VIP特权
        public void PurchaseVIP(int vip)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> data = new Dictionary<string, object>();
            // The requested VIP level goes under VipLv, and the reply handler checks the returned
            // Id against the owner role.
            data.Add("VipLv", vip);
            var nav = CreatePostForm(ModuleCode.Store, (int)StoreCode.BuyVip, data);
            string url = ModuleCode.Store + "_" + StoreCode.BuyVip;
            ZWWWController.Load(url, 6, IOContext.HTTP_SERVER_OPTION, nav);
        }

        //购买体力
        public void PurchasePower()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            // No extra data is sent, so the form carries only the module and status code.
            var nav = CreatePostForm(ModuleCode.Store, (int)StoreCode.BuyPower,null);
            string url = ModuleCode.Store + "_" + StoreCode.BuyPower;
            ZWWWController.Load(url, 6, IOContext.HTTP_SERVER_OPTION, nav);
        }

        //购买特惠VIP特权
        public void PurchaseDiscount(int lv, int cost)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Both the cost and the level are sent, and the reply only raises OnDiscount.
            data.Add("CostMoney", cost);
            data.Add("VipLv", lv);
            var nav = CreatePostForm(ModuleCode.Store, (int)StoreCode.BuyDiscountVip, data);
            string url = ModuleCode.Store + "_" + StoreCode.BuyDiscountVip;
            ZWWWController.Load(url, 6, IOContext.HTTP_SERVER_OPTION, nav);
        }

        //购买道具
        public void PurchaseProps(Dictionary<int, int> props, AttributeType type)
        {
            // A null dictionary returns before the network check, so the loading flag is never
            // set.
            if (props == null) return;
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Each entry of props is written with its key under Id and its value under Num.
            data.Add("Items", JsonUtil.FormatJson<int, int>("Id", "Num", props));
            int status = 0;
            string url = "";
            // The currency type picks the StoreCode, and the reply handler uses that code to
            // decide whether gem or gcoin is updated.
            if (type == AttributeType.gem)
            {
                status = (int)StoreCode.BuyPropsByGem;
                url = ModuleCode.Store + "_" + StoreCode.BuyPropsByGem;
            }
            else if (type == AttributeType.coin)
            {
                status = (int)StoreCode.BuyPropsByCoin;
                url = ModuleCode.Store + "_" + StoreCode.BuyPropsByCoin;
            }
            var nav = CreatePostForm(ModuleCode.Store, status, data);
            ZWWWController.Load(url, 6, IOContext.HTTP_SERVER_OPTION, nav);
        }
    }
}

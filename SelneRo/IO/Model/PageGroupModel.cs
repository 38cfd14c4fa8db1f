/*
 * A generic pageable collection that matches items through T's Equals, called with a string or
 * long key. total is a count set from outside and drives GetMaxPage, while GetItems returns only
 * what collections holds. With MailInfo as T, a key matches by uid or id.
 */
using System;
using ZStart.Core;
using UnityEngine;
using System.Collections.Generic;

namespace SelneRo.IO.Model
{
    /// 多页混合信息
    [Serializable]
    public class PageGroupModel<T> : ZDataBase
    {
        /// 包含子集总数
        public int total=0;

        /// 混合体集合
        public List<T> collections=null;

        /// 孙子总数
        public int grandsons=0;

        public PageGroupModel ()
        {
            collections=new List<T>();
        }

        public override void Dispose ()
        {
            collections.Clear();
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        public void AddItem(T item)
        {
            // Nulls and items already present by Equals are ignored. Keeping nulls out also keeps
            // the item.Equals calls in GetItem and RemoveItem from running on a null item.
            if (item == null || collections.Contains (item))return;
            collections.Add (item);
        }

        /// <summary>
        /// 获取指定用户
        /// </summary>
        public T GetItem(string user){
            for (int i=0; i<collections.Count; i++) {
                T item=collections[i];
                if (item.Equals(user)) {
                    return collections [i];
                }
            }
            // Returns default(T) when nothing matches: null for reference types, a zeroed value
            // for structs.
            return default(T);
        }

        /// <summary>
        /// 获取指定用户
        /// </summary>
        public T GetItem(long user){
            for (int i=0; i<collections.Count; i++) {
                T item=collections[i];
                if (item.Equals(user)) {
                    return collections [i];
                }
            }
            return default(T);
        }

        /// <summary>
        /// 移除指定用户
        /// </summary>
        public void RemoveItem(string user){
            // Removes only the first matching item.
            for (int i=0; i<collections.Count; i++) {
                if(collections[i].Equals(user)){
                    collections.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 获取可分页最大值
        /// </summary>
        public int GetMaxPage(int number){
            return Mathf.CeilToInt(((float)total/number));
        } 

        /// <summary>
        /// 获取已有可分页最大值
        /// </summary>
        public int GetNowTotalPage(int number){
            return Mathf.CeilToInt(((float)collections.Count/number));
        } 

        /// <summary>
        /// 是否有更多页
        /// </summary>
        public bool HasNextPage(int page,int number){
            // True while page is below the page count taken from total.
            int max = GetMaxPage (number);
            if (page < max)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取指定数量
        /// </summary>
        public List<T> GetItems(int page,int number){
            if (page < 1)page = 1;
            int begin = (page - 1) * number;
            if (begin >= collections.Count) {
                // Returns null here, not an empty list, when the page starts past the loaded
                // items.
                return null;
            }
            int overPage=0;
            List<T> list = new List<T> ();
            int end=begin+number;
            overPage = number;
            // Clamps first by total and then by the loaded count. Example: total 12 with 12
            // loaded, page 2 of 10 gives begin 10 and end 20. Since 20 exceeds 12, 2 items come
            // back.
            if (end>total) {
                overPage = total - begin;
            }
            if (begin+overPage>collections.Count) {
                overPage = collections.Count - begin;
            }
            for (int i=0;i<overPage;i++) {
                list.Add(collections[begin+i]);
            }
            return list;
        }
    }
}

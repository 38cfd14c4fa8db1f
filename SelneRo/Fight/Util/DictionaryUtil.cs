/*
 * Static helpers for dictionaries: copying the keys into an array, and reordering an int-to-int
 * dictionary by key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SelneRo.Fight;

namespace SelneRo.Fight.Util
{
	public class DictionaryUtil
	{
		private DictionaryUtil (){

		}

		/// <summary>
		/// 遍历字典获取key数组
		/// </summary>
		public static K[] GetDictionaryKeys<K, T>(Dictionary<K, T> dic)
        {
            // Keys come out in the dictionary's enumeration order.
            List<K> list = new List<K>();
            foreach (KeyValuePair<K, T> kvp in dic)
            {
                list.Add(kvp.Key);
            }

            return list.ToArray();
        }


        /// <summary>
        /// 对字典排序
        /// </summary>
        public static Dictionary<int, int> DictionarySort(Dictionary<int, int> dic)
		{
				// Sorts a copy of the pairs by ascending key, then clears and refills the passed
				// instance and returns it. Callers holding that dictionary see the change.
				// Example: {3:7, 1:9} is refilled as 1 then 3.
				List<KeyValuePair<int, int>> list2 = new List<KeyValuePair<int, int>>(dic);
				list2.Sort(delegate(KeyValuePair<int, int> s1, KeyValuePair<int, int> s2)
				{
						return s1.Key.CompareTo(s2.Key);
				});
				dic.Clear();
				foreach (KeyValuePair<int, int> item in list2)
				{
						dic.Add(item.Key, item.Value);
				}
				var _temp=dic;
				return _temp;
		}

	}
}

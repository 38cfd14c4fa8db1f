/*
 * Base class for the game proxies. It provides helpers that build request JSON, count the size of
 * outgoing requests, unwrap XML responses, parse comma-separated integers and check the "result"
 * field of server replies. Subclasses extend it by overriding InitProxy and Clear. CheckResult
 * treats a result of 1 as success and passes any "ach" value on to CheckTask.
 */
using ZStart.Core;
using ZStart.Core.Util;
using System.Text;
using System;
using System.Collections.Generic;
using ZStart.Core.Common;
using UnityEngine;

/// <summary>
/// 原型类
/// </summary>
public abstract class GameBaseProxy
{
    protected GameBaseProxy()
    {
    }

    #region Function
    public virtual void InitProxy()
    {

    }

    /// <summary>
    /// 组装稿定协议格式数据
    /// </summary>
    /// <param name="option"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    protected string FormatPostJson(string token, int option, Dictionary<string, object> args)
    {
        // The output has the shape {token, code, "param":{...}}, with each field formatted by
        // JsonUtil.FormatJson. Argument values that are not a string, int[] or string[] are
        // skipped.
        StringBuilder sb = new StringBuilder();
        // The JSON is assembled by hand: every field ends with a comma, and the last one is
        // removed before the closing braces of param.
        sb.Append("{");
        sb.Append(JsonUtil.FormatJson("token", token) + ",");
        sb.Append(JsonUtil.FormatJson("code", option.ToString()) + ",");
        sb.Append("\"param\":{");

        if (args != null && args.Count > 0)
        {
            foreach (KeyValuePair<string, object> pair in args)
            {
                if (pair.Value is string)
                {
                    sb.Append(JsonUtil.FormatJson(pair.Key, pair.Value.ToString()) + ",");
                }
                else if (pair.Value is int[])
                {
                    int[] value = pair.Value as int[];
                    sb.Append(JsonUtil.FormatJson(pair.Key, value) + ",");
                }
                else if (pair.Value is string[])
                {
                    string[] values = pair.Value as string[];
                    sb.Append(JsonUtil.FormatJson(pair.Key, values) + ",");
                }
            }
        }
        // When there are no usable arguments, the last character is the brace that opens param, so
        // nothing is removed and the result ends with "param":{}}.
        if (sb[sb.Length - 1] == ',')
        {
            sb.Length--;
        }
        sb.Append("}}");
        return sb.ToString();
    }

    /// <summary>
    /// 发送指令
    /// </summary>
    /// <param name="json"></param>
    protected void SendRequest(string json)
    {
        // Sends nothing over the network; it only adds the JSON's character count to
        // GameSession.dataSize.
        GameSession.dataSize += json.Length;
    }

    /// <summary>
    /// 解析返回数据
    /// </summary>
    /// <param name="xml"></param>
    /// <returns></returns>
    protected string GetJsonData(string xml)
    {
        // Returns only the text of the XML root node, which CheckResult then parses as JSON.
        XMLReader reader = new XMLReader(xml);
        return reader.rootNode.textValue;
    }

    /// <summary>
    /// 解析Array
    /// </summary>
    /// <param name="mess"></param>
    /// <returns></returns>
    protected int[] ParseSingleString(string mess)
    {
        // "3,4" gives [3, 4]. Null, empty input, or any count of parts other than two gives [0,
        // 0]. A non-numeric part throws a FormatException from int.Parse.
        if (string.IsNullOrEmpty(mess))
        {
            return new int[2];
        }
        string[] array = mess.Split(new char[] { ',' });
        if (array != null && array.Length == 2)
        {
            int[] ret = new int[2];
            ret[0] = int.Parse(array[0]);
            ret[1] = int.Parse(array[1]);
            return ret;
        }
        return new int[2];
    }

    /// <summary>
    /// 检测结果
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    protected bool CheckResult(string message)
    {
        return CheckResult(message,false);
    }

    protected bool CheckResult(string message,bool parse)
    {
        // Any exception is logged and gives false. This covers a reply that is not a JSON object
        // (dic is null), a missing "result" key, or a non-numeric result.
        try
        {
            string value = message;
            if (parse)
            {
                value = GetJsonData(message);
            }
            ZLog.Log("Server --- " + value);
            Dictionary<string, object> dic = MiniJson.Deserialize(value) as Dictionary<string, object>;
            int result = int.Parse(dic["result"].ToString());
            // Only a result of exactly 1 counts as success; any other number gives false.
            if (result == 1)
            {
                object ach;
                if (dic.TryGetValue("ach", out ach))
                {
                    CheckTask(ach.ToString());
                }
                object msg;
                if (dic.TryGetValue("msg", out msg))
                {
                }
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// 未知状态
    /// </summary>
    /// <param name="type"></param>
    private void UnknowHandle(AlertOptionEnum type)
    {
        // Choosing Sure in this alert quits the application.
        if (type == AlertOptionEnum.Sure)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// 提示处理
    /// </summary>
    /// <param name="type"></param>
    private void AlertHandle(AlertOptionEnum type)
    {

    }

    /// <summary>
    /// 重登处理
    /// </summary>
    /// <param name="type"></param>
    private void ReloginHandle(AlertOptionEnum type)
    {
        if (type == AlertOptionEnum.Sure)
        {
            ZLog.Log("ReloginHandle.....");
        }
    }

    /// <summary>
    /// 格式化数据
    /// </summary>
    /// <param name="achievement">数据</param>
    /// <returns>分隔</returns>
    public int[] GetAchievements(string achievement)
    {
        // "1,,3" gives [1, 3] because empty parts are skipped. Null or empty input gives null, not
        // an empty array. A non-numeric part throws.
        if (string.IsNullOrEmpty(achievement))
        {
            return null;
        }
        string[] array = achievement.Split(new char[] { ',' });
        List<int> strings = new List<int>();
        for (int i = 0; i < array.Length; i++)
        {
            if (!string.IsNullOrEmpty(array[i]))
            {
                strings.Add(int.Parse(array[i]));
            }
        }
        return strings.ToArray();
    }

    /// <summary>
    /// 检测成就完成情况
    /// </summary>
    /// <param name="ach"></param>
    public void CheckTask(string ach)
    {

    }

    public bool TryRequest()
    {
        return TryRequest(false);
    }

    /// <summary>
    /// 开始请求
    /// </summary>
    /// <returns></returns>
    public bool TryRequest(bool showLoading)
    {
        // The result depends only on network availability as reported by NetworkUtil.
        if (!NetworkUtil.CheckNetworkAvailable())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 清空状态
    /// </summary>
    public virtual void Clear()
    {

    }

    #endregion
}

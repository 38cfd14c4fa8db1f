using System;
using System.Collections.Generic;
using ZStart.Core;

/// <summary>
/// 邮件信息
/// </summary>
public struct EmailInfo
{
    /// <summary>
    /// 邮件类型
    /// </summary>
    public EmailTypeEnum type;

    /// <summary>
    /// 未阅读
    /// </summary>
    public Dictionary<Int32, EmailCommonEnum> unReadDic;

    /// <summary>
    /// 已阅读
    /// </summary>
    public Dictionary<Int32, EmailCommonEnum> readedDic;
}

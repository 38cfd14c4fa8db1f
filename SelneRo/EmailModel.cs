/*
 * Mail record holding an integer time, text content and a mail type.
 */
using UnityEngine;
using ZStart.Core;

/// <summary>
/// 邮件数据
/// </summary>
public class EmailModel : ZDataBase
{
    public int time;
    public string content = string.Empty;
    public EmailCommonEnum type;
		
    public EmailModel()
    {

    }
}

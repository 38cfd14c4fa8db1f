/*
 * A MonoBehaviour of test code for plain WWW requests: one method logs the text returned by a
 * fixed GET request, and another builds a form holding account and password fields.
 */
using System;
using UnityEngine;
using ZStart.Core.Enum;


/// <summary>
/// WWW测试脚本
/// </summary>
public class WWWTest : MonoBehaviour
{
	public WWWTest(){}

	void start()
	{
		Debug.Log("abc");
		var www = new WWW("http://203.0.113.16:10086/datasnap/rest/Tsvrmethods/echostring/hello");
		var loadResult = www.text;
		Debug.Log(loadResult);
	}

	private void DoLoginComplete(HttpStateType type, string message)
	{
		try
		{
			Debug.Log("www");
		}
		catch(Exception ex)
		{
			Debug.LogException(ex);
		}
	}

	public void Login(string account, string password)
	{
		var form = new WWWForm();
		form.AddField("account", account);
		form.AddField("password", password);
	}
}

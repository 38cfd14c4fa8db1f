/*
 * Draws an immediate-mode GM panel, toggled by a button, with the player ID label, a text field, a
 * Send button and a tip label. WWWDelay waits for a web request, takes the text of the XML
 * response's root node as JSON, shows it in the tip and reads its integer "result".
 */
using UnityEngine;
using System.Collections;
using ZStart.Core;
using System.Collections.Generic;
using ZStart.Core.Common;

public class GMTool : MonoBehaviour
{
    public bool isGM;
    public string testServer = "203.0.113.20:33096/GmService.asmx/MoraGmService";
    public string account = "Player ID = ";
    public string inpupMsg = string.Empty;
    public string tipMsg = string.Empty;

    void OnAccountInfo()
    {
        // Each call appends the ID again, so a second call repeats the ID in the label.
        account += GameSession.Instance.account.ID;
    }

    void OnGUI()
    {
        // OnGUI runs several times per frame, but GUI.Button returns true only on the click's own
        // event, so each click flips isGM once.
        if (GUI.Button(new Rect(10, 0, 50, 30), "GM"))
        {
            isGM = !isGM;
        }

        if (isGM)
        {
            GUI.Box(new Rect(10, 40, 200, 100), string.Empty);

            GUI.Label(new Rect(10, 40, 300, 30), account);

            // The field caps input at 200 characters.
            inpupMsg = GUI.TextField(new Rect(10, 70, 200, 30), inpupMsg, 200);

            if (GUI.Button(new Rect(10, 100, 50, 30), "Send"))
            {
                SendMsg();
            }

            GUI.Label(new Rect(60, 100, 300, 30), tipMsg);
        }
    }

    void SendMsg()
    {
    }

    IEnumerator WWWDelay(WWW www)
    {
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string json = GetJsonData(www.text);

            Dictionary<string, object> jsonData = ZStart.Core.Common.MiniJson.Deserialize(json) as Dictionary<string, object>;
            tipMsg = json;

            int result = int.Parse(jsonData["result"].ToString());
            if (result == 1)
            {
            }
        }
    }

    string GetJsonData(string xml)
    {
        XMLReader reader = new XMLReader(xml);

        return reader.rootNode.textValue;
    }
}

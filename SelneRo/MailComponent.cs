using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A mail: the sender's head, the gift's icon, the title, the content and when it was sent. Its head
/// (Handler_Head) and its receive button (Handler_Receive) call the listeners.
/// </summary>
public class MailComponent : GameComponent
{
    public Image headImage;
    public Image itemImage;
    public Text titleLabel;
    public Text contentLabel;
    public Text timeLabel;

    public string uid = string.Empty;

    private UnityAction<MailComponent> headFun;
    private UnityAction<MailComponent> receiveFun;

    public void AddListeners(UnityAction<MailComponent> headClick, UnityAction<MailComponent> receiveClick)
    {
        headFun = headClick;
        receiveFun = receiveClick;
    }

    public void UpdateInfo(Sprite item, string title, string content, string time)
    {
        itemImage.sprite = item;
        titleLabel.text = title;
        contentLabel.text = content;
        timeLabel.text = time;
    }

    public void UpdateHead(Sprite head)
    {
        headImage.sprite = head;
    }

    public void Handler_Head()
    {
        if (headFun != null) headFun(this);
    }

    public void Handler_Receive()
    {
        if (receiveFun != null) receiveFun(this);
    }
}

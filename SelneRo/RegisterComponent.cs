using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The second view of registering: the code sent to the phone, the password and an invite code.
/// The code can be sent again when its cooldown is over.
/// </summary>
public class RegisterComponent : GameComponent
{
    public Text phoneLabel;
    public InputField codeInput;
    public InputField pswInput;
    public InputField inviteInput;
    public Button sendButton;
    public Text cdLabel;
    public int cdTime = 60;

    public void UpdateInfo(string phone)
    {
        phoneLabel.text = phone;
    }

    public void UpdateCDInfo()
    {
        StopAllCoroutines();
        StartCoroutine(CDInspector(sendButton, cdLabel, cdTime));
    }

    /// <summary>
    /// Keeps a send button off while the seconds count down on its label.
    /// </summary>
    public static IEnumerator CDInspector(Button button, Text label, int seconds)
    {
        button.interactable = false;
        for (int i = seconds; i > 0; i--)
        {
            label.text = i + "s";
            yield return new WaitForSeconds(1f);
        }
        label.text = string.Empty;
        button.interactable = true;
    }
}

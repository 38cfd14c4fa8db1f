using UnityEngine.UI;

/// <summary>
/// The second view of recovering a password: the code sent to the phone and the new password
/// twice. The code can be sent again when its cooldown is over.
/// </summary>
public class PasswordResetComponent : GameComponent
{
    public Text phoneLabel;
    public InputField codeInput;
    public InputField pswInput;
    public InputField repeatInput;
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
        StartCoroutine(RegisterComponent.CDInspector(sendButton, cdLabel, cdTime));
    }
}

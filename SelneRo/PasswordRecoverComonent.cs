using UnityEngine.UI;

/// <summary>
/// The first view of recovering a password: the phone number to send the code to.
/// </summary>
public class PasswordRecoverComonent : GameComponent
{
    public InputField phoneInput;
    public Button sendButton;
}

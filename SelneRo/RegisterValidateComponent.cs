using UnityEngine.UI;

/// <summary>
/// The first view of registering: the phone number, checked with the server before a code is sent.
/// </summary>
public class RegisterValidateComponent : GameComponent
{
    public InputField phoneInput;
    public Text errorLabel;
    public Button sendButton;

    public void ClearInfo()
    {
        errorLabel.text = string.Empty;
        sendButton.interactable = true;
    }

    /// <summary>
    /// The check of the phone: a phone already registered shows the error and cannot get a code.
    /// </summary>
    public void UpdateInfo(string error, bool registered)
    {
        errorLabel.text = registered ? error : string.Empty;
        sendButton.interactable = !registered;
    }
}

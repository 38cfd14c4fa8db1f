/*
 * Holds phone and password input fields for other code to read; it has no logic of its own.
 */
using UnityEngine.UI;

public class AccountChangeComponent : GameComponent {
	public InputField phoneInput;
	public InputField pswInput;
}

/*
 * Shows a localized message in a UI text field for each message type, and clears the field for
 * None.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMessage : SingletonMonobeh<InGameMessage>
{
	[SerializeField] private Text _message;
	
	public void SetMessage( InGameMessageType messageType )
	{
		if ( messageType == InGameMessageType.None ) _message.text = string.Empty;
		else _message.text = messageType.ToString().Localize();
	}
}

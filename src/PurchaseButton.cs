/*
 * Registers a Button callback with the referenced menu during Awake; the callback itself draws
 * nothing.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour
{
	[Localizable]
	public const string kFullVersionKey = "Purchase";
	
	[SerializeField]
	protected SystemGUIMenuSignup m_menu;
	[SerializeField]
	protected OptionBool m_fullVersionOption;

	protected void Button()
	{
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(this.Button, m_menu.drawOrder);
	}
}

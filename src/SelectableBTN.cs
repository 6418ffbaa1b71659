/*
 * A selected button ignores clicks. Deselected ones dim icon and label to 10% alpha, and a click
 * runs DoClickAction before the base click handling.
 */
using UnityEngine;

public class SelectableBTN : CYRETIXButton {

	private bool b_Selected;

	public void ToggleSelected(bool _b){
		b_Selected = _b;
		
		if (m_Icon != null) { m_Icon.alpha = (b_Selected == true) ? 1.0f : 0.1f; }		
		if (m_Label != null) { m_Label.alpha = (b_Selected == true) ? 1.0f : 0.1f; }
	}

	protected override void OnClick(){
		if (b_Selected) { return; }

		DoClickAction();
		base.OnClick();
	}
}

/*
 * Swaps between spriteNames[0] when released and spriteNames[1] when pressed, so the array needs
 * at least two entries.
 */
using UnityEngine;

public class SpriteBTN : CYRETIXButton {

	public string[] spriteNames;
	public bool b_Pressed;
	private UISprite m_Sprite;
	
	void OnEnable(){
		m_Sprite = GetComponent<UISprite>();
	}
	
	void OnPress(){
		if (!b_Pressed) {
			m_Sprite.spriteName = spriteNames[1];
			b_Pressed = true;
		}
	}
	
	/// <summary>
	/// Acts only while the press is still recorded; Update clears it on any left-button release.
	/// </summary>
	protected override void OnClick(){
		if (b_Pressed) {
			PlayClickSFX();
			m_Sprite.spriteName = spriteNames[0];
			b_Pressed = false;
			DoClickAction();
		}
	}
	
	void OnMouseUp(){
	}
	
	void Update(){
		if (b_Pressed) {
			if (Input.GetMouseButtonUp(0)) {
				b_Pressed = false;	
				m_Sprite.spriteName = spriteNames[0];
			}
		}
	}
	
}

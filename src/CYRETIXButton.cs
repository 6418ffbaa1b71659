/*
 * An NGUI button. Setup runs from Awake, or lazily from ToggleActive. It finds or adds a trigger
 * BoxCollider sized to the "Box" child's widget or the object's own widget, and picks up the
 * optional Icon and Label children. A click is ignored while an earlier one is pending. A click
 * may turn UI input off, plays its sound, then runs DoClickAction either at once or when
 * BTNAnimation calls back. DoClickAction re-arms the button and broadcasts the command.
 */
using UnityEngine;

public class CYRETIXButton : MonoBehaviour 
{
	public GameObject go_Target;						// If null, BTNClicked is sent to this.GameObject, else go_Target
	public string str_Command = string.Empty;
	public ASMBTN_AnimType m_AnimType;
	public GameObject go_AnimTarget;
	public bool b_AnimOnGO;
	public string str_SoundToPlay = string.Empty;
	public bool b_Unique = true;						// If unique, disables touches when clicked


	protected BoxCollider m_Box;
	protected UIWidget m_Widget;
	public UIWidget m_Icon;
	public UILabel m_Label;
	protected bool b_Active;
	bool b_Setup = false;
	bool b_Clicked = false;						// Prevent spam click

	#region MONOBEHAVIOR
	void Awake()
	{
		Setup();
	}

	protected virtual void Setup()
	{
		m_Box = GetComponent<BoxCollider>();
		if(m_Box == null)
			m_Box = gameObject.AddComponent<BoxCollider>();

		m_Box.isTrigger = true;

		if(transform.Find("Box"))
			m_Widget = transform.Find("Box").GetComponent<UIWidget>();
		else
			m_Widget = GetComponent<UIWidget>();

		if(transform.Find("Icon"))
			m_Icon = transform.Find("Icon").GetComponent<UIWidget>();
		if(transform.Find("Label"))
			m_Label = transform.Find("Label").GetComponent<UILabel>();

		// Needs a UIWidget on the Box child or on this object; without one this line throws.
		m_Box.size = new Vector3(m_Widget.width, m_Widget.height, 1f);

		if(go_AnimTarget == null)
			go_AnimTarget = m_Widget.gameObject;

		b_Setup = true;
	}

	protected void PlayClickSFX()
	{
		if(str_SoundToPlay != string.Empty)
			AudioStore.Play(str_SoundToPlay);
	}

	protected virtual void OnClick()
	{
		if(b_Clicked)
			return;
		b_Clicked = true;


		if(b_Unique)
			LordPanelBH.ToggleTouch(false);

		PlayClickSFX();

		if(m_AnimType == ASMBTN_AnimType.None)
			DoClickAction();
		else
		{
			if(b_AnimOnGO)
				go_AnimTarget = gameObject;

			// BTNAnimation is given DoClickAction by name, so that string must match the method's
			// name.
			BTNAnimation.Play(m_AnimType, go_AnimTarget, gameObject, "DoClickAction");
		}
	}

	protected virtual void DoClickAction()
	{
		// Re-arming happens before the broadcast, so a handler may click again at once.
		b_Clicked = false;
		BM();
	}

	#endregion

		public void ToggleActive(bool _b)
		{
			if(!b_Setup)
				Setup();

			b_Active = _b;
			m_Box.enabled = _b;
			// An inactive button takes no clicks and is drawn at 25% alpha.
			m_Widget.alpha = (_b?1f:.25f);
		}

	protected void BM()
	{
		if(go_Target != null)
			go_Target.BroadcastMessage(str_Command);
		else
			gameObject.BroadcastMessage ("BTNClicked");
	}

	public virtual void Toggle(bool _b)
	{
		m_Box.enabled = _b;
		// Expects a UIPanel on this same object.
		GetComponent<UIPanel>().enabled = _b;
	}

	void Update () {
	
	}
}

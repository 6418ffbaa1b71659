// Stand-in for the NGUI widgets and UICamera: widgets hold their size, alpha, text, texture or
// sprite name; the UICamera turns pointer presses over colliders into OnPress and OnClick.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;
	public float alpha = 1f;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIPanel : MonoBehaviour { }

/// <summary>
/// Needs a Camera on the same object. While touch or mouse is on, a press over a collider of the
/// camera's layers sends OnPress(true), the release OnPress(false) and, over the same object, OnClick.
/// </summary>
public class UICamera : MonoBehaviour
{
	public bool useTouch = true, useMouse = true;
	GameObject m_Pressed;

	GameObject Under()
	{
		Camera cam = GetComponent<Camera>();
		RaycastHit hit;
		return Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cam.cullingMask) ? hit.collider.gameObject : null;
	}

	void Update()
	{
		if (!useTouch && !useMouse)
			return;
		if (Input.GetMouseButtonDown(0))
		{
			m_Pressed = Under();
			if (m_Pressed != null)
				m_Pressed.SendMessage("OnPress", true);
		}
		if (Input.GetMouseButtonUp(0) && m_Pressed != null)
		{
			GameObject was = m_Pressed;
			m_Pressed = null;
			was.SendMessage("OnPress", false);
			if (Under() == was)
				was.SendMessage("OnClick");
		}
	}
}

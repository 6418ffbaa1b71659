/// <summary>
/// Button animation kinds, set on each CYRETIXButton's m_AnimType in Scenes.
/// </summary>
public enum ASMBTN_AnimType {
	None,
	TOUCH_BOUNCE,
	LEFT_BOUNCE,
	RIGHT_BOUNCE
}

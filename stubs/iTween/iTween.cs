// Stand-in for the iTween tweening library: ScaleFrom and MoveFrom set the "from" value, ease back
// to the present one over game time, then send oncomplete to oncompletetarget.
using System.Collections;
using UnityEngine;

/// <summary>
/// Unlike iTween, MoveFrom moves localPosition rather than world position, a z in the hash is
/// ignored, and with no ease type the tween is linear rather than easeOutExpo.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutBounce }

	Hashtable m_Args;
	Vector3 m_From, m_To;
	bool b_Scale;
	float f_Elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void ScaleFrom(GameObject target, Hashtable args) { Begin(target, args, true); }

	public static void MoveFrom(GameObject target, Hashtable args) { Begin(target, args, false); }

	static void Begin(GameObject target, Hashtable args, bool scale)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.m_Args = args;
		tw.b_Scale = scale;
		tw.m_To = scale ? target.transform.localScale : target.transform.localPosition;
		tw.m_From = new Vector3(args.ContainsKey("x") ? (float)args["x"] : tw.m_To.x, args.ContainsKey("y") ? (float)args["y"] : tw.m_To.y, tw.m_To.z);
		tw.Apply(0f);
	}

	void Apply(float t)
	{
		if (m_Args.ContainsKey("easingtype") && (EaseType)m_Args["easingtype"] == EaseType.easeOutBounce)
			t = Bounce(t);
		Vector3 v = m_From + (m_To - m_From) * t;
		if (b_Scale)
			transform.localScale = v;
		else
			transform.localPosition = v;
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	void Update()
	{
		f_Elapsed += Time.deltaTime;
		float time = (float)m_Args["time"];
		if (f_Elapsed < time)
		{
			Apply(f_Elapsed / time);
			return;
		}
		Apply(1f);
		Destroy(this);
		GameObject target = m_Args["oncompletetarget"] as GameObject;
		if (target != null && m_Args.ContainsKey("oncomplete"))
			target.SendMessage((string)m_Args["oncomplete"]);
	}
}

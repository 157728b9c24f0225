// Stand-in for NGUI's UICamera (selection and the press/select/click messages of a tap) and UIForwardEvents.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSelected;

	/// <summary>
	/// The selected object. A change sends OnSelect(false) to the old one and OnSelect(true) to the new one.
	/// </summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
				return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null)
				old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null)
				value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A tap on go as the camera delivers it: OnPress(true), the press selects go (OnSelect), then on release
	/// OnPress(false) and OnClick. Returns false when go is missing or inactive, as a tap could not hit it.
	/// </summary>
	public static bool Tap(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		selectedObject = go;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

/// <summary>
/// Passes the chosen events it receives on to target.
/// </summary>
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onPress;
	public bool onClick;
	public bool onSelect;
	public bool onDrag;

	protected void OnPress(bool pressed)
	{
		if (onPress && target != null)
			target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	protected void OnClick()
	{
		if (onClick && target != null)
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	protected void OnSelect(bool selected)
	{
		if (onSelect && target != null)
			target.SendMessage("OnSelect", selected, SendMessageOptions.DontRequireReceiver);
	}
}

using UnityEngine;

/// <summary>
/// One dialog box's configuration, on the templates under Resources/ObjectData/DialogBox: the box
/// prefab, its buttons and callback, the texts, the image and their layout. dBoxManager fills in
/// the host, callback and ids of each use and writes back the texts it shows.
/// </summary>
public class dBoxData : MonoBehaviour
{
	// The prefab Resources/GUI/<boxType>.
	public string boxType;
	public CustomDataType.dBoxButtonType btnMode;

	// The host gets callBackFunction from the buttons.
	public GameObject host;
	public string callBackFunction;

	// Language ids; dBoxManager puts the texts found for them in headline and text.
	public string headlineId;
	public string textId;
	public string headline;
	public string text;

	// An image given directly wins over one loaded from imagePath.
	public Texture2D image;
	public string imagePath;

	// Layout: positions relative to the background (z is the widget depth), scales (x is used),
	// alignments and the window size factor.
	public bool usePositionPreset;
	public bool ignorePosition;
	public bool ignoreAlignment;
	public Vector3 headlinePos;
	public Vector3 textPos;
	public Vector3 imgPos;
	public Vector3 headlineScale = Vector3.one;
	public Vector3 textScale = Vector3.one;
	public Vector3 winSize = Vector3.one;
	public CustomDataType.Pivot headlineAlign;
	public CustomDataType.Pivot textAlign;
	public CustomDataType.Pivot imgAlign;
}

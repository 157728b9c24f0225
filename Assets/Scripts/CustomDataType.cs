/*
 * Groups small shared value types as nested members: an int and string pair, an HSV color triple,
 * and enums for directions, spaces, update phases, comparisons, pivots, selection and messaging
 * modes, and manager identifiers.
 */
using UnityEngine;

public class CustomDataType
{
	public struct IntString
	{
		public int intValue;
		public string strValue;
	}
	
	
	public enum Support
	{
		SUPPORT,
		NOTSUPPORT
	}
	
	public enum dBoxButtonType
	{
		None,	
		Next,
		AcceptCancel,
		Rate
	}
	
	
	public enum logical
	{
		SMALLER,
		SMALLER_THAN,
		EQUALS,
		NOT_EQUAL,
		GREATER,
		GREATER_THAN
	}
	
	public enum tDirection
	{
		FORWARD,
		BACK,
		LEFT,
		RIGHT,
		UP,
		DIRECTION
	}
	
	
	public enum tSpace
	{
		GLOBAL,
		LOCAL
	}
	
	/// <summary>
	/// Differs from tUpdateAll only in lacking FIXEDUPDATE.
	/// </summary>
	public enum tUpdate
	{
		UPDATE,
		LATEUPDATE,
		NONE
	}
	
	public enum tUpdateAll
	{
		UPDATE,
		LATEUPDATE,
		FIXEDUPDATE,
		NONE
	}
	
	
	/// <summary>
	/// Values are named after MonoBehaviour callbacks.
	/// </summary>
	public enum execution
	{
		ONENABLE,
		AWAKE,
		START,	
		UPDATE,
		LATEUPDATE,
		FIXEDUPDATE,
		ONDISABLE
	}
	
	public enum matType
	{
		NON_SHARED,
		SHARED
	}

	public enum CompareType
	{
		Equal,
		NotEqual
	}
	
	/// <summary>
	/// Nine anchors listed row by row, top to bottom and left to right.
	/// </summary>
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}
	
	public enum SelectMode
	{
		LINEAR,
		RANDOM,
		theRun
	}


	/// <summary>
	/// Values match the names of Unity's three GameObject messaging methods.
	/// </summary>
	public enum SendMessageType
	{
		SendMessage,
		SendMessageUpwards,
		BroadcastMessage
	}

	public enum AwardType	{

		IsResource,
		IsValue
	}



	public enum PositionAxis{
		X,
		Y,
		Z

	}

	public enum AxisDirection{

		Horizontal,
		Vertical,
	}

	public enum CollisionType
	{
		ENTER,
		STAY,
		EXIT
	}

	/// <summary>
	/// None comes first, so it is the default value of an unset field.
	/// </summary>
	public enum ObjectType{
		None,
		AwardManager,
		langManager,
		SoundVolumeManager,
		CmBilling,
		cFlurryManager,
		ShopManager,
		controlsManager,
		AchievementManager,
		SocialNetworkingInterface,
		SocialPost,
		ResetGame,
		WebView,
		AskForUpdateManager,
		DownloadManager,
		EveryPlayManager,
		DebugManager,
		OpenGraph,
		AssetBundleManager,
		FacebookFriends,
		NewsManager,
		AppRequestManager,
		AdManager,
		UniBillManager,
		OpenGraphManager,
		FriendsShareManager
	}

	public struct HSV {
		public float h;
		public float s;
		public float v;
		
		public HSV(float h, float s, float v) {
			this.h = h;
			this.s = s;
			this.v = v;
		}
		
		/// <summary>
		/// Formats as "h: &lt;h&gt; s: &lt;s&gt; v: &lt;v&gt;".
		/// </summary>
		public override string ToString () {
			return "h: " + h + " s: " + s + " v: " + v;
		}
	}
}

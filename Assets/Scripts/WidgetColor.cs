using UnityEngine;

/// <summary>
/// Widget color.
/// </summary>
public class WidgetColor : MonoBehaviour {
	
	/// <summary>
	/// The widget.
	/// </summary>
	public UIWidget widget;

	/// <summary>
	/// The colors.
	/// </summary>
	public Color[] colors;
	
	
	//--- standard methods ---------------------------------------------
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake(){

		//--- widget ---
		if(widget == null){
			widget = this.gameObject.GetComponent<UIWidget>();
		}
		
	}
	
	
	//--- new -------------------------------------------------
	
	/// <summary>
	/// Sets the color index.
	/// </summary>
	/// <param name="index">Index.</param>
	public void setColorByIndex(int index){
		
		// An index at or past the end of colors leaves the current colour.
		if((index + 1) <= colors.Length){
			widget.color = colors[index];
		}
		
	}
	
}

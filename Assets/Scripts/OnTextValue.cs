/*
 * When CompareTextAndDispatchMessage is called, compares the label text with compareText and
 * dispatches on a match for Equal. For any other compareType it dispatches on a mismatch.
 */
using UnityEngine;

public class OnTextValue : MessageDispatcher {
	
	public cUILabel label;
	public CustomDataType.CompareType compareType;
	public string compareText;
	
	protected override void Awake(){
		base.Awake();
		if(label == null){
			// The fallback is a UILabel on the same object. If it is not a cUILabel, the as cast
			// yields null and the comparison does nothing.
			label = gameObject.GetComponent<UILabel>() as cUILabel;
		}
	}
	
	public void CompareTextAndDispatchMessage(){
		if(label != null){
			Debug.Log("label.text "+label.text);
			Debug.Log("compareText "+compareText);
			if(compareType == CustomDataType.CompareType.Equal){
				if(label.text == compareText){
					Debug.Log("==");
					dispatchMessage();
				}
			}else{
				if(label.text != compareText){
					Debug.Log("!=");
					dispatchMessage();
				}
			}
		}
	}
}

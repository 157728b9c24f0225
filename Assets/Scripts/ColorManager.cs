/*
 * Fades a renderer's material color, or a UIWidget's color when there is no renderer, along an
 * ordered list of colors driven by a value from 0 to 1. init precomputes segment bounds and picks
 * the target, and fadeByValue finds the segment holding the value and lerps between its two
 * colors. init must run first, from Start when initOnStart is set or by a direct call, since
 * fadeByValue does nothing while valueList is null.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {

	public GameObject objectToFade;

	public Color[] color;

	public bool initOnStart = true;

	/// <summary>
	/// When true the shared material is changed, which affects every renderer using it; otherwise
	/// Unity's per-renderer material instance is used.
	/// </summary>
	public bool useSharedMaterial = false;

	private float[] valueList;

	private Material materialToFade;

	private UIWidget widgetToFade;

	/// <summary>
	/// Holds the last clamped input given to fadeByValue.
	/// </summary>
	public float showFade = 0;

	// Use this for initialization
	void Start () {
	
		if (initOnStart){

			init ();

		}

	}


	public void init(){

		valueList = new float[color.Length];

		if (color.Length >= 2){
			
			// valueList[i] is the upper end of segment i; with 4 colors it holds 1/3, 2/3, 1 and
			// 4/3.
			valueList[0] = 1.0f / (color.Length - 1);
			
			for (int i = 0; i < color.Length - 1; i++){
				
				valueList[i + 1] = valueList[i] + valueList[0];
				
			}
		}

		if (objectToFade == null){

			objectToFade = gameObject;

		}

		// A renderer wins over a UIWidget, so only one target is set here.
		if (objectToFade.renderer != null){
			if (useSharedMaterial){

				materialToFade = objectToFade.renderer.sharedMaterial;
			}else{

				materialToFade = objectToFade.renderer.material;
			}

		}else{

			widgetToFade = objectToFade.GetComponent<UIWidget>();
		}

	}



	public void setColor(Color color){

		if (materialToFade != null){
			materialToFade.color = color;
		}
		if (widgetToFade != null){
			widgetToFade.color = color;
		}
	}

	/// <summary>
	/// Changes only alpha, keeping the widget's RGB values.
	/// </summary>
	public void SetWidgetAlpha(float a)
	{
		if (widgetToFade == null) return;

		Color c = widgetToFade.color;
		c.a = a;
		widgetToFade.color = c;
	}

	public void fadeByValue(float inputValue){
	
		if (valueList == null){return;}

		int lowerIndex  = 0;


		inputValue = Mathf.Clamp (inputValue, 0, 1);

		showFade = inputValue;

		if (color.Length >= 2){


			if (color.Length == 2){
				
				lerpColor(color[0], color[1], inputValue);

				return;
			}

			float blend;
			
			// Counts the stops below the input. With 4 colors, 0.5 gives lowerIndex 1 and blend
			// 0.5/(1/3) - 1 = 0.5, so the result is halfway from color[1] to color[2].
			for (int i = 0; i < color.Length; i++){
				
				if (inputValue > valueList[i]){
					
					
					lowerIndex++;
					
				}else{
					
					break;
					
				}
				
			}
			

			lowerIndex = Mathf.Clamp (lowerIndex, 0, color.Length);


			if (lowerIndex == 0){
				
				blend = inputValue / valueList[lowerIndex];
				
			}else{
				
				blend = (inputValue / (valueList[lowerIndex] - valueList[lowerIndex - 1])) - lowerIndex;
				
			}

			lerpColor(color[lowerIndex], color[lowerIndex + 1], blend);
		
		
		}
	
	}




	void lerpColor(Color colorA, Color colorB, float fadeValue){
		
		if (materialToFade != null){
			
			materialToFade.color = Color.Lerp(colorA, colorB, fadeValue);
			
		}else if (widgetToFade != null){
			
			widgetToFade.color = Color.Lerp(colorA, colorB, fadeValue);
			
		}
		
		
	}

}

using UnityEngine;

/// <summary>
/// Fades a renderer's material or an NGUI widget through the colors, driven by a value from 0 to 1.
/// </summary>
public class ColorManager : MonoBehaviour {

	public GameObject objectToFade;

	public Color[] color;

	public bool initOnStart = true;

	public bool useSharedMaterial = false;

	private float[] valueList;

	private Material materialToFade;

	private UIWidget widgetToFade;

	public float showFade = 0;

	// Use this for initialization
	void Start () {
	
		if (initOnStart){

			init ();

		}

	}


	public void init(){

		// Evenly spaced stops. With 4 colors: 1/3, 2/3, 1, 4/3.
		valueList = new float[color.Length];

		if (color.Length >= 2){
			
			valueList[0] = 1.0f / (color.Length - 1);
			
			for (int i = 0; i < color.Length - 1; i++){
				
				valueList[i + 1] = valueList[i] + valueList[0];
				
			}
		}

		if (objectToFade == null){

			objectToFade = gameObject;

		}

		// A renderer takes precedence; the widget is looked up only when there is none.
		if (objectToFade.renderer != null){
			if (useSharedMaterial){

				materialToFade = objectToFade.renderer.sharedMaterial;
			}else{

				// .material gives this object its own copy; sharedMaterial recolors every object
				// using it.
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
	/// Changes only alpha, keeping the widget's RGB.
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

		int i_factor  = 0;


		inputValue = Mathf.Clamp (inputValue, 0, 1);

		showFade = inputValue;

		if (color.Length >= 2){


			if (color.Length == 2){
				
				lerpColor(color[0], color[1], inputValue);

				return;
			}

			float f_factor;
			
			// Counts the stops below the input. With 4 colors, 0.5 gives i_factor 1 and f_factor
			// 0.5/(1/3) - 1 = 0.5, so the result is halfway from color[1] to color[2].
			for (int i = 0; i < color.Length; i++){
				
				if (inputValue > valueList[i]){
					
					
					i_factor++;
					
				}else{
					
					break;
					
				}
				
			}
			

			i_factor = Mathf.Clamp (i_factor, 0, color.Length);


			if (i_factor == 0){
				
				f_factor = inputValue / valueList[i_factor];
				
			}else{
				
				f_factor = (inputValue / (valueList[i_factor] - valueList[i_factor - 1])) - i_factor;
				
			}

			lerpColor(color[i_factor], color[i_factor + 1], f_factor);
		
		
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

using UnityEngine;

/// <summary>
/// Widget fade.
/// New style to fade all childs, not only one
/// </summary>
public class widgetFade : MonoBehaviour {

	/// <summary>
	/// Hidden.
	/// </summary>
	public bool hidden;
	
	/// <summary>
	/// The fade in on start.
	/// </summary>
	public bool fadeInOnStart;
	
	/// <summary>
	/// The duration.
	/// </summary>
	public float duration;
	
	/// <summary>
	/// The widgets.
	/// </summary>
	public UIWidget[] widgets;			
	
	/// <summary>
	/// The exclude.
	/// </summary>
	public UIWidget[] exclude;					
	
	/// <summary>
	/// The alpha fade.
	/// </summary>
	private float alphaFade = 0.0f;
	
	/// <summary>
	/// The fade direction.
	/// </summary>
	private int fadeDirection = 0;
	
	/// <summary>
	/// The destroy after fade.
	/// </summary>
	private bool destroyAfterFade;
	
	/// <summary>
	/// The on awake.
	/// </summary>
	public bool onAwake;
	
	/// <summary>
	/// No get widgets.
	/// </summary>
	public bool noGetWidgets;
	
	/// <summary>
	/// The alpha fade start value.
	/// </summary>
	public float alphaFadeStartValue = -1.0f;
	
	/// <summary>
	/// The first.
	/// </summary>
	private bool first = true;
	
	/// <summary>
	/// The max alpha.
	/// </summary>
	public float maxAlpha = 1.0f;
	
	
	//--- standard methods --------------------------------------------------------------
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake(){
	
		// onAwake decides whether setup runs here or in Start. This path always collects widgets
		// and ignores noGetWidgets.
		if(onAwake){
			alphaFade = 1.0f;
			fadeDirection = 0;
				
			//--- get all childs and save it to the widgets array
			getWidgets();	
				
			//--- fade in on start if needed
			if(fadeInOnStart){
				fadeDirection = 1;
			}
		}
				
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start(){
		
		if(!onAwake){
		
			alphaFade = 1.0f;
			fadeDirection = 0;
				
			//--- get all childs and save it to the widgets array
			if(!noGetWidgets){
				getWidgets();	
			}
				
			//--- fade in on start if needed
			if(fadeInOnStart){
				fadeDirection = 1;
			}
		}
		
	}
	
	/// <summary>
	/// Hides the widgets.
	/// </summary>
	private void hide(){
		alphaFade = 0;
		
		foreach(UIWidget w in widgets){
			if(System.Array.IndexOf(exclude, w) == -1){
				w.alpha = alphaFade;
			}
		}
		
		setCollider(false);
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () {
		
		//--- get a new alpha back start valua
		if(first && alphaFadeStartValue != -1.0f){
			first = false;
			alphaFade = alphaFadeStartValue;
		}
		
		if(fadeDirection != 0){		
			fading();
		}
	}
	
	
	/// <summary>
	/// Sets the collider.
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	private void setCollider(bool active){
		foreach(UIWidget w in widgets){
			
			// Colliders are taken from each widget's parent object, not from the widget itself.
			if(w != null && System.Array.IndexOf(exclude,w)==-1 && w.transform.parent != null){
				UnityEngine.BoxCollider boxCollider = w.transform.parent.GetComponent<BoxCollider>();
				if(boxCollider) boxCollider.enabled = active;
			}
		
		}
	}
	
	/// <summary>
	/// Fading this instance.
	/// </summary>
	private void fading(){
		if (duration != 0.0f) {
			// Alpha changes by 1/duration per second, so duration 0.5 moves it by 2 per second and
			// a full fade takes 0.5 s.
			alphaFade += Time.deltaTime * fadeDirection * (1.0f / duration);
		} else {
			alphaFade = fadeDirection > 0 ? 1.0f : 0.0f;
		}
			
		// Reaching maxAlpha ends the fade, enables colliders and sends widgetFadeFinIn to scripts
		// on this object.
		if(alphaFade >= maxAlpha){
			fadeDirection = 0;
			alphaFade = maxAlpha;
			hidden = false;
			setCollider(true);
			
			//--- finished fade in send event
			gameObject.SendMessage("widgetFadeFinIn", SendMessageOptions.DontRequireReceiver);
		}
		
		if(alphaFade <= 0){
			fadeDirection = 0;
			alphaFade = 0.0f;
			hidden = true;
			setCollider(false);
			
			// Destroy takes effect after this frame, so the alpha update and the finish message
			// below still run.
			if(destroyAfterFade){
				Destroy(this.gameObject);
			}
			
			//--- finished fade out send event
			gameObject.SendMessage("widgetFadeFinOut", SendMessageOptions.DontRequireReceiver);
			
		}
		
		foreach(UIWidget w in widgets){
			if(w != null && System.Array.IndexOf(exclude,w)==-1){
				w.alpha = alphaFade;
			}
		}
	
	}
	
	/// <summary>
	/// Fades out.
	/// </summary>
	public void fOut(){
		
		//--- send event that the fade is starting to fade out
		gameObject.SendMessage("widgetFadeStartOut", SendMessageOptions.DontRequireReceiver);
		
		fadeDirection = -1;
	}
	
	/// <summary>
	/// Fades out and destroy.
	/// </summary>
	public void fOutAndDestroy(){
		// Unlike fOut, this sends no widgetFadeStartOut message.
		destroyAfterFade = true;
		fadeDirection = -1;
	}
	
	/// <summary>
	/// Fades in.
	/// </summary>
	public void fIn(){
		
		fadeDirection = 1;
	}
	
	/// <summary>
	/// Sets the alpha.
	/// Active colider if alpha is 1.0f, otherwise hide it
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	public void setAlpha(float alpha){
		fadeDirection = 0;
		alphaFade = alpha;
		
		foreach(UIWidget w in widgets){
			if(System.Array.IndexOf(exclude, w) == -1){
				w.alpha = alphaFade;
			}
		}
		
		// Only an alpha of exactly 1 counts as visible; any other value, even a lower maxAlpha,
		// disables colliders.
		if(alpha == 1.0f){
			setCollider(true);
			hidden = false;
		}else{
			setCollider(false);
			hidden = true;
		}
		
		
	}
	

	/// <summary>
	/// Gets the widgets and safes it to the widget array
	/// </summary>
	public void getWidgets(){
		UIWidget thisWidget = this.gameObject.GetComponent<UIWidget>();
		
		// A widget on this object takes precedence, and only without one are the children
		// collected.
		if(thisWidget == null){
			widgets = this.gameObject.GetComponentsInChildren<UIWidget>();
		}else{
			widgets = new UIWidget[1];
			widgets[0] = thisWidget;
		}
		
		// When hidden is set, all widgets are made invisible at once and their colliders are
		// disabled.
		if(hidden){
			hide();
		}
	}
	
}

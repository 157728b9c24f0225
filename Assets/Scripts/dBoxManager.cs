/*
 * Builds dialog boxes from two Resources sources: data templates under ObjectData/DialogBox, keyed
 * by name in loadContent, and GUI prefabs named by each template's boxType. A create call
 * instantiates a template's dBoxData and fills it, then spawns the GUI prefab. It wires the
 * prefab's cButtons to the host callback and to destroyDialogBox, localizes the headline and text,
 * places widgets relative to the background, and shows one button group. Each spawned box is
 * mapped by instance ID to its data instance, so destroyDialogBox removes both. dialogBoxTypes is
 * filled only by loadContent, so Init must run before any create call.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// a simple dialog box manager
/// 
/// possible BASIC usage: call createDialogBox() with:
/// 	- a dialogBox id (String)
/// 	- a host (gameObject) to receive the callback message from cButtons
/// 	- a callback (String) function name (has to be implemented in the host to be functional)
/// 	- all other params are optional. headline and text may be set by string id's.
/// 	- use all the other available overrides to build more complex dialogBoxes
/// 
/// the created dialog box is returned as game object. it is destroyed together with its data instance when one of its buttons is pressed.
/// </summary>
public class dBoxManager : Singleton<dBoxManager> {

	#region overridables

	/// <summary>
	/// set this to TRUE to make the game object persist between scene switches
	/// </summary>
	public bool dontDestroyOnLoad;

	/// <summary>
	/// headline position preset. use it as a position base for headlines of all types of dialog boxes
	/// </summary>
	public Vector3 headlinePos;
	/// <summary>
	/// text/pagination position preset. use it as a position base for text / pagination of all types of dialog boxes
	/// </summary>
	public Vector3 textPos;
	/// <summary>
	/// image position preset. use it as a position base for images of all types of dialog boxes
	/// </summary>
	public Vector3 imgPos;
	#endregion


	/// <summary>
	/// Prefab templates keyed by prefab name and filled by each instance's loadContent; a later
	/// prefab of the same name replaces the earlier one.
	/// </summary>
	private static Dictionary<string, GameObject> dialogBoxTypes = new Dictionary<string, GameObject>();
	/// <summary>
	/// Static map from a spawned box's GetInstanceID to the GameObject holding its dBoxData, shared
	/// by all instances of this manager.
	/// </summary>
	private static Dictionary<int, GameObject> dialogBoxData = new Dictionary<int, GameObject>();

	/// <summary>
	/// The data instance made by the most recent createDataInstance call; createDialogBox(data)
	/// registers this one, whichever data object it was given.
	/// </summary>
	private GameObject currentDataInstance;

	/// <summary>
	/// Static text category for headline and text lookups; every createDialogBox(data) call resets
	/// it to "dbox".
	/// </summary>
	private static string defaultTextCategory="dbox";




	/// <summary>
	/// Init returns early once initialized is set, so a second call from elsewhere has no further
	/// effect.
	/// </summary>
	void Start() {
		
		Init();
	}


	//--------------------------------------------------------------------------------------------------------------
	// init
	
	public override void Init() {
		if (initialized)
			return;
		initialized = true;
		// Lets other code close a box by broadcasting this event with the box GameObject.
		Messenger.AddListener<GameObject>(EventName.dBoxManager.DestroyDialogBox, destroyDialogBox);
		if(dontDestroyOnLoad)
			DontDestroyOnLoad(this);
		// Runs after the listener is registered; until it runs, every create call finds no
		// template and returns null.
		loadContent();
	}

	//--------------------------------------------------------------------------------------------------------------
	// content

	private void loadContent() {
		// Every asset in this folder must be a GameObject, because a failed cast leaves template null
		// and template.name throws.
		Object[] assets = Resources.LoadAll("ObjectData/DialogBox");
		// Templates are keyed by asset name, and these names are the dBoxId values the create
		// methods accept.
		foreach (Object asset in assets) {
			GameObject template = asset as GameObject;
			dialogBoxTypes[template.name] = template;
		}	
	}

	/// <summary>
	/// The override lasts only until the next createDialogBox(data) call finishes, because that
	/// call resets the category.
	/// </summary>
	public void overrideDefaultTextCategory(string textCategory) {
		defaultTextCategory=textCategory;
	}

	//--------------------------------------------------------------------------------------------------------------
	// functional
	private dBoxData createDataInstance(GameObject template) { 
		// The copy is parented under this manager and becomes currentDataInstance; a template
		// without a dBoxData component yields null here.
		GameObject instance = Instantiate(template) as GameObject;
		instance.transform.parent=transform; // make the instance child of the container
		currentDataInstance=instance;
		return instance.GetComponent<dBoxData>();
	}

	/// <summary>
	/// Returns null for an unknown id. Otherwise the caller fills the returned data and passes it
	/// to createDialogBox(data).
	/// </summary>
	public dBoxData getCustomDialogBoxData(string dBoxId) {
		if(dialogBoxTypes.ContainsKey(dBoxId)) {
			return createDataInstance(dialogBoxTypes[dBoxId]);
		}
		return null;
	
	}

	/// <summary>
	/// Each overload checks the id, creates a fresh data instance and sets more fields than the one
	/// before it; an unknown id returns null and creates nothing.
	/// </summary>
	public GameObject createDialogBox(string dBoxId,GameObject host,string callBackFunction) {
		if(dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData retDataInstance=createDataInstance(dialogBoxTypes[dBoxId]);
			retDataInstance.host=host;
			retDataInstance.callBackFunction=callBackFunction;
			return createDialogBox(retDataInstance);
		}
		return null;
	}

	public GameObject createDialogBox(string dBoxId,GameObject host,string callBackFunction,string headlineId) {
		if(dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData retDataInstance=createDataInstance(dialogBoxTypes[dBoxId]);
			retDataInstance.host=host;
			retDataInstance.callBackFunction=callBackFunction;
			retDataInstance.headlineId=headlineId;
			return createDialogBox(retDataInstance);
		}
		return null;
	}

	public GameObject createDialogBox(string dBoxId,GameObject host,string callBackFunction,string headlineId,string textId) {
		if(dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData retDataInstance=createDataInstance(dialogBoxTypes[dBoxId]);
			retDataInstance.host=host;
			retDataInstance.callBackFunction=callBackFunction;
			retDataInstance.headlineId=headlineId;
			retDataInstance.textId=textId;
			return createDialogBox(retDataInstance);
		}
		return null;
	}

	/// <summary>
	/// imagePath is loaded from Resources later, and only when no Texture2D is set on the data.
	/// </summary>
	public GameObject createDialogBox(string dBoxId,GameObject host,string callBackFunction,string headlineId,string textId,string imagePath) {
		if(dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData retDataInstance=createDataInstance(dialogBoxTypes[dBoxId]);
			retDataInstance.host=host;
			retDataInstance.callBackFunction=callBackFunction;
			retDataInstance.headlineId=headlineId;
			retDataInstance.textId=textId;
			retDataInstance.imagePath=imagePath;
			return createDialogBox(retDataInstance);
		}
		return null;
	}

	
	public GameObject createDialogBox(string dBoxId,GameObject host,string callBackFunction,string headlineId,string textId,Texture2D image) {
		if(dialogBoxTypes.ContainsKey(dBoxId)) {
			dBoxData retDataInstance=createDataInstance(dialogBoxTypes[dBoxId]);
			retDataInstance.host=host;
			retDataInstance.callBackFunction=callBackFunction;
			retDataInstance.headlineId=headlineId;
			retDataInstance.textId=textId;
			retDataInstance.image=image;
			return createDialogBox(retDataInstance);
		}
		return null;
	}
	public GameObject createDialogBox(dBoxData data) {
	
		// With the preset on, the manager's positions replace the data's own, including the z
		// values later used as widget depth.
		if(data.usePositionPreset) {
			data.headlinePos=headlinePos;
			data.textPos=textPos;
			data.imgPos=imgPos;
		}
		// boxType must name a prefab in a Resources GUI folder.
		GameObject dialogBoxPrefab = (Resources.Load("GUI/"+data.boxType)) as GameObject;
		GameObject spawndialogBox = (Instantiate(dialogBoxPrefab) as GameObject);

		// Passing true includes inactive children, so buttons in the button groups that are still
		// hidden are wired as well.
		cButton[] gameObjectButtons=spawndialogBox.GetComponentsInChildren<cButton>(true);
		foreach(cButton button in gameObjectButtons) {
			button.SetTargetObject(data.host);
			button.SetCallbackMethod(data.callBackFunction);
			button.SetDialogBoxObject(spawndialogBox);
		}
	
		// This pairing is what lets destroyDialogBox remove the data instance together with the
		// box.
		dialogBoxData.AddOrUpdate(spawndialogBox.GetInstanceID(),currentDataInstance);

		// The spawned prefab's root must carry both a UIRoot and a dBox component.
		float uiHeight = spawndialogBox.GetComponent<UIRoot>().manualHeight;
		dBox dBox = spawndialogBox.GetComponent<dBox>();
		Transform headline = dBox.headlineObject;
		Transform txtLabel = dBox.textObject;
		Transform background = dBox.backgroundObject;
		Transform imgObject=dBox.imageObject;
	
		// Widgets left unassigned on dBox are looked up by their fixed paths in the hierarchy; a
		// missing one stays null, and its section below is skipped.
		if(headline==null)
			headline = spawndialogBox.transform.Find("Camera/Anchor/Panel/Label_headline");
		if(txtLabel==null)
			txtLabel = spawndialogBox.transform.Find("Camera/Anchor/Panel/Label_txt");
		if(background==null)
			background = spawndialogBox.transform.Find("Camera/Anchor/Panel/bg");
		if(imgObject==null)
			imgObject = spawndialogBox.transform.Find("Camera/Anchor/Panel/img");
	
		// The three button groups have no dBox field and are always found by path.
		Transform btnMode_A = spawndialogBox.transform.Find("Camera/Anchor/Panel/btn_mode_1");
		Transform btnMode_B = spawndialogBox.transform.Find("Camera/Anchor/Panel/btn_mode_2");
		Transform btnMode_C = spawndialogBox.transform.Find("Camera/Anchor/Panel/btn_mode_3");
	
		// Second fallback for prefabs whose headline sits under Anchor2/Panel2.
		if(headline==null)	
			headline = spawndialogBox.transform.Find("Camera/Anchor2/Panel2/Label_headline");
	
			
		Transform activeBtnMode = null;
		// Maps the mode to one group: Next uses btn_mode_1, AcceptCancel btn_mode_2 and Rate
		// btn_mode_3; None wires no callbacks.
		switch(data.btnMode) {
			case CustomDataType.dBoxButtonType.None:
				activeBtnMode = null;
				break;
			case CustomDataType.dBoxButtonType.Next:
				activeBtnMode = btnMode_A;
				break;
			case CustomDataType.dBoxButtonType.AcceptCancel:
				activeBtnMode = btnMode_B;
				break;
			case CustomDataType.dBoxButtonType.Rate:
				activeBtnMode = btnMode_C;
				break;
		}
	
		if(activeBtnMode!=null) {
			// Every child of the active group must carry a cButton, because its btnID is read
			// here.
			foreach(Transform child in activeBtnMode) {
				forwardFuncDef hostCall=new forwardFuncDef();
				hostCall.name=data.callBackFunction;
				hostCall.targets=new GameObject[1];
				hostCall.targets[0]=data.host;
				hostCall.paramInt=new int[1];
				// The host's callback receives the pressed button's btnID, so one callback can
				// tell Accept from Cancel.
				hostCall.paramInt[0]=child.gameObject.GetComponent<cButton>().btnID;
				child.gameObject.GetComponent<cButton>().uiFunctions.Add(hostCall);
				
				// This call is appended after the host call, so pressing a button runs the host's
				// callback first and then closes this box and its data.
				forwardFuncDef destroyCall=new forwardFuncDef();
				destroyCall.name="destroyDialogBox";
				destroyCall.targets=new GameObject[1];
				destroyCall.targets[0]=this.gameObject;
				destroyCall.paramGameObj=new GameObject[1];
				destroyCall.paramGameObj[0]=spawndialogBox;
				child.gameObject.GetComponent<cButton>().uiFunctions.Add(destroyCall);
				
			}
		}
	
		// Text is set only when a textId is given and a label exists; the lookup uses the current
		// defaultTextCategory.
		if(StringExtension.notNullOrEmpty(data.textId)&&txtLabel!=null) {
			data.text=langManager.instance.getText(defaultTextCategory,data.textId);
			txtLabel.GetComponent<UILabel>().text=data.text;
			if(!data.ignorePosition) {
				posItem(txtLabel,data.textPos,uiHeight,background,data.winSize);
			}
			if(!data.ignoreAlignment) {
				txtLabel.GetComponent<UILabel>().pivot=(UIWidget.Pivot)data.textAlign;
			}
			
			if(!data.ignorePosition) {
				// The z of the position doubles as draw depth: a textPos.z of 5 gives depth 5.
				txtLabel.GetComponent<UIWidget>().depth=(int)data.textPos.z;
			}
			// Only textScale.x is used, and it scales all three axes: 1.5 makes the label 1.5
			// times larger in each axis.
			txtLabel.localScale*=data.textScale.x;
		}
	
		if(StringExtension.notNullOrEmpty(data.headlineId)&&headline!=null) {
			data.headline=langManager.instance.getText(defaultTextCategory,data.headlineId);
			headline.GetComponent<UILabel>().text=data.headline;
			if(!data.ignorePosition) {
				posItem(headline,data.headlinePos,uiHeight,background,data.winSize);
			}
			if(!data.ignoreAlignment) {
				// The cast works only if the numeric values of headlineAlign match those of
				// UIWidget.Pivot.
				headline.GetComponent<UILabel>().pivot=(UIWidget.Pivot)data.headlineAlign;
			}
			if(!data.ignorePosition) {
			headline.GetComponent<UIWidget>().depth=(int)data.headlinePos.z;
			}
			headline.localScale*=data.headlineScale.x;
		}
		
		// grab image from given path, if no Texture2D object is given
		if(data.image==null&&StringExtension.notNullOrEmpty(data.imagePath)) {
			data.image=Resources.Load(data.imagePath, typeof(Texture2D)) as Texture2D;
		}
		
		// When there is no image, the UITexture is disabled rather than the object, so nothing is
		// drawn.
		if(imgObject!=null) {
			if(data.image==null) {
				if(imgObject) {
					UITexture texture=imgObject.GetComponent<UITexture>();
					if(texture) {
						texture.enabled=false;
					}
				}
				
			} else {
				// Copying the material means setting mainTexture leaves the shared template
				// material unchanged for other boxes; dBox keeps a reference to the copy.
				Material imageMaterial =new Material(imgObject.GetComponent<UITexture>().material);
				imageMaterial.mainTexture= data.image;
				imgObject.GetComponent<UITexture>().material =imageMaterial;
				dBox.imageMaterial=imageMaterial;
				if(!data.ignorePosition) {
					posItem(imgObject,data.imgPos,uiHeight,background,data.winSize);
					imgObject.GetComponent<UIWidget>().depth=(int)data.imgPos.z;
					imgObject.setZ(data.imgPos.z);
				}
				if(!data.ignoreAlignment) {
					imgObject.GetComponent<UITexture>().pivot=(UIWidget.Pivot)data.imgAlign;
				}
			
			}
		}
	
			
		// Activates only the matching group and hides the other two; groups that were not found
		// are skipped.
		switch(data.btnMode) {
			case CustomDataType.dBoxButtonType.None:
				if(btnMode_A)
					btnMode_A.gameObject.SetActive(false);
				if(btnMode_B)
					btnMode_B.gameObject.SetActive(false);
				if(btnMode_C)
					btnMode_C.gameObject.SetActive(false);
				break;
			case CustomDataType.dBoxButtonType.Next:
				if(btnMode_A)
					btnMode_A.gameObject.SetActive(true);
				if(btnMode_B)
					btnMode_B.gameObject.SetActive(false);
				if(btnMode_C)
					btnMode_C.gameObject.SetActive(false);
				break;
			case CustomDataType.dBoxButtonType.AcceptCancel:
				if(btnMode_A)
					btnMode_A.gameObject.SetActive(false);
				if(btnMode_B)
					btnMode_B.gameObject.SetActive(true);
				if(btnMode_C)
					btnMode_C.gameObject.SetActive(false);
				break;
			case CustomDataType.dBoxButtonType.Rate:
				if(btnMode_A)
					btnMode_A.gameObject.SetActive(false);
				if(btnMode_B)
					btnMode_B.gameObject.SetActive(false);
				if(btnMode_C)
					btnMode_C.gameObject.SetActive(true);
				break;
		}
		
		// Reset after every box, so an overrideDefaultTextCategory call affects only one box.
		defaultTextCategory="dbox";
		
		return spawndialogBox;
	}

	//--------------------------------------------------------------------------------------------------------------
	// position & instantiation
	private static void posItem(Transform widgetToPos,Vector3 posValue,float UIResizer,Transform bg,Vector3 winSize) {
		// posValue runs from 0 to 1 across the background, which is centred on the origin. For a
		// bg scale x of 400, bgWidth is 200, and x values of 0, 0.5 and 1 give -200, 0 and 200.
		// The result is then scaled by winSize, and z is fixed slightly in front.
		float bgWidth = bg.localScale.x/2;
		float bgHeight = bg.localScale.y/2;
		float newx = (posValue.x/0.5f-1)*bgWidth;
		float newy  =(posValue.y/0.5f-1)*bgHeight;
		widgetToPos.localPosition = new Vector3(newx*winSize.x,newy*winSize.y,-0.01f);
	}

	/// <summary>
	/// Reached both through the Messenger event and through the destroyCall set up on each button.
	/// A box without a registered data instance is still destroyed, and null is ignored.
	/// </summary>
	public void destroyDialogBox(GameObject dialogBox) {
		if(dialogBox!=null) {
			if(dialogBoxData.ContainsKey(dialogBox.GetInstanceID())) {
				Destroy(dialogBoxData[dialogBox.GetInstanceID()]);
				dialogBoxData.Remove(dialogBox.GetInstanceID());
			}
			Destroy(dialogBox);
		}
	}
	
	
	/// <summary>
	/// Same teardown as above, with the box read from paramGameObj[0].
	/// </summary>
	[System.Obsolete]
	public void destroyDialogBox(forwardFuncDef param) {
		GameObject dialogBox = param.paramGameObj[0];
		if(dialogBox!=null) {
			if(dialogBoxData.ContainsKey(dialogBox.GetInstanceID())) {
				Destroy(dialogBoxData[dialogBox.GetInstanceID()]);
				dialogBoxData.Remove(dialogBox.GetInstanceID());
			}
			Destroy(dialogBox);
		}
	}
	

}

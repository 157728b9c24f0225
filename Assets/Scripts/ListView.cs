/*
 * Lays out one widget per data object along offsetVec from startPos, under parentObject. Each
 * widget is recorded in elements by id and in elementsOrder for positioning. Widgets are built
 * from a prefab or a static array, then given their content through SendMessage calls in
 * updateContent. When a DataAdapter is found, its OnDataUpdate event rebuilds the whole list
 * through Create. The shift methods and updatePosition let a subclass reorder and tween the
 * widgets as a loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ListView : MonoBehaviour, IView {

	/// <summary>
	/// The value "shop" adds an extra gap after the object at index 3 in Create(object[]).
	/// </summary>
	public string          listName    = string.Empty;
    /// <summary>
    /// Uses the array index as the id instead of reading the idName field from the content.
    /// </summary>
    public bool useIntegerId = false;
    public bool useStaticElements = false;
	/// <summary>
	/// Indexed by the object's position in the input, so it needs at least as many entries as there
	/// are objects.
	/// </summary>
	public GameObject[] staticViewElements;
    public Transform parentObject;
    /// <summary>
    /// The object that hide and show toggle; when unset, Init looks for a child named "Camera".
    /// </summary>
    public Transform firstChild;
    public GameObject guiWidget;
    /// <summary>
    /// Position of the first element; addStartPos is where addElement places new ones, and
    /// offsetVec is the step between elements.
    /// </summary>
    public Vector3 startPos;
    public Vector3 addStartPos;
    public Vector3 offsetVec;
	/// <summary>
	/// Ids whose widgets get a "destroyObject" broadcast right after Create(List) has built them.
	/// </summary>
	public string[] broadcastDestroyMessageToElements;
	
	public DataAdapter dataAdapter;
	/// <summary>
	/// Name looked up through ObjectManager in OnEnable when no adapter is assigned.
	/// </summary>
	public string getDataAdapterFromObjectManager;
	
	
    string idName       = "id";
	
	private Vector3 instPos;
	
	public float tweenDuration = 0.35f;
	
	public float posUpdatePause = 0.3f;
	
    /// <summary>
    /// elements gives lookup by id; elementsOrder is the order updatePosition uses.
    /// </summary>
    protected Dictionary<string,ViewElement> elements = new Dictionary<string,ViewElement>();
    protected LinkedList<ViewElement> elementsOrder   = new LinkedList<ViewElement>();
	

	void OnEnable(){
		// The lookup runs only while dataAdapter is still null, so a found adapter is kept for
		// later enables.
		if(dataAdapter == null && getDataAdapterFromObjectManager.notNullOrEmpty()){
			dataAdapter = ObjectManager.getGameObject(getDataAdapterFromObjectManager).GetComponent<DataAdapter>();

		}
		
		if(dataAdapter != null)
		dataAdapter.OnDataUpdate	+= DataUpdated;
	}

	void OnDisable(){
		if(dataAdapter != null)
		dataAdapter.OnDataUpdate	-= DataUpdated;
	}

	void Start ()
	{
		DiagnosticManager.StartBegin(this);
		Init();
		DiagnosticManager.StartEnd(this);
	}
	
	protected virtual void Init(){
		if(firstChild == null)
        {
            firstChild = this.transform.FindChild("Camera");
        }
		
		if(useStaticElements)
		Create(staticViewElements);
	}

	protected virtual void DataUpdated(){
		Create(dataAdapter.GetObjectArray());
	}
	
	public void hide(){
        if(firstChild != null)
        {
            firstChild.gameObject.SetActive(false);
        }
	}
	
	public void show(){
        if(firstChild != null)
        {
            firstChild.gameObject.SetActive(true);
        }
	}
	
	public void setIdName( string idName ){
	    this.idName = idName;
	}
	
	public bool elementsAvailable(){

	    if(elements.Count > 0){
	        return true;    
	    }
	    return false;
	}
	
	/// <summary>
	/// Loads the prefab from Resources under "GUI/" plus the type name and spawns it at the origin.
	/// </summary>
	public static ListView createListView(string listType)
    {
		GameObject prefab = Resources.Load("GUI/"+listType) as GameObject;

        GameObject instantiatedListView = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

        return instantiatedListView.GetComponent<ListView>();
    }

    public void destroyListAfter(float time){
        // A time of zero leaves the list in place.
        if (time != 0)
        {
            StartCoroutine(destroyAfter(time));
        }
    }

    /// <summary>
    /// Rebuilds from scratch: old widgets are destroyed at once, then each active object is placed
    /// one offsetVec step further along.
    /// </summary>
    public virtual void Create(List<object> objects){
		removeAllElementsImmediate();
        elements.Clear();
        elementsOrder.Clear();
        
        instPos = startPos;
        // i also counts skipped inactive Data objects, so ids taken from the index can have gaps.
        for (int i=0; i < objects.Count; i++){
            if(objects[i] is Data){
                Data content = objects[i] as Data;
                if(!content.active){
                    continue;
                }
            }
            
            createElement(i, instPos, objects[i]);
            instPos += offsetVec;
        }
        updateContent();
		
		foreach(var destroyElement in broadcastDestroyMessageToElements){
			if(elements.ContainsKey(destroyElement)){
				elements[destroyElement].widget.BroadcastMessage("destroyObject", SendMessageOptions.DontRequireReceiver);
			}
		}
    }
	
	public virtual void Create(object[] objects){
		removeAllElementsImmediate();
        elements.Clear();
        elementsOrder.Clear();
        
        instPos = startPos;
		
		bool killSpace = false;
		
        for (int i=0; i < objects.Length; i++){
            if(objects[i] is Data){
                Data content = objects[i] as Data;
                if(!content.active){
                    continue;
                }
            }
			
			// The gap is applied to the next object that is shown. For "shop", the element after
			// index 3 and all elements after it sit 30 units lower than the offsets alone give.
			if(killSpace == true)
			{
				killSpace = false;
				
				instPos.y -= 30.0f;
			}
			
			if(listName == "shop" && i == 3) //testweise!
			{
				killSpace = true;
			}
            
            createElement(i, instPos, objects[i]);
            instPos += offsetVec;
        }
        updateContent();
    }
    
	public void addElement(object obj)
	{
		// Appends at addStartPos, using the lowest index no element holds as its id: the current
		// count unless an element was skipped or removed. With static elements, that index must
		// exist in staticViewElements.
		int i = 0;
		while(elements.ContainsKey(i.ToString())) i++;
		createElement(i, addStartPos, obj);
		
		updateContent();
	}
	
    private ViewElement createElement(int i, Vector3 pos, object content){
        GameObject instantiatedElement;
        if(useStaticElements)
        {    
            // Spawned at instPos first; localPosition is set from pos after parenting.
            instantiatedElement = Instantiate(staticViewElements[i], instPos, Quaternion.identity) as GameObject;
        }else
        {
            instantiatedElement = Instantiate(guiWidget, instPos, Quaternion.identity) as GameObject;
        }
		UIPanel uiPanel = instantiatedElement.GetComponent<UIPanel>();
		// Destroy takes effect at the end of the frame, so the panel is still there during the
		// rest of this call.
		if(uiPanel != null)
		Destroy(uiPanel);
		
        instantiatedElement.transform.parent = this.parentObject;
        instantiatedElement.transform.localScale    = new Vector3(1,1,1);
        instantiatedElement.transform.localPosition = pos;
        
        ViewElement newElement  = new ViewElement();
        newElement.widget       = instantiatedElement;
        newElement.content      = content;
        string id;
		
        // Static elements and integer ids use the index; otherwise the id is read from the
        // content's field named idName.
        if(useStaticElements || useIntegerId)
        {
            id   = i.ToString();
        }else
        {
            id   = SerializeManager.getStringFieldValue(idName, content);
        }
	    newElement.id = id;
        // With a duplicate id, the widget is still created and returned, but only the first widget
        // with that id is recorded in elements and elementsOrder.
        if(!elements.ContainsKey(id))
        {
            elements.Add(id, newElement);
            elementsOrder.AddLast(newElement);
        }
        return newElement;
    }
    
    public void removeElement(string id){
        // The id must exist, or the indexer throws. SendMessage uses its default options, so the
        // widget needs a fOutAndDestroy receiver.
        elements[id].widget.SendMessage("fOutAndDestroy");
        elementsOrder.Remove(elements[id]);
        elements.Remove(id);
        updateList();
    }
    
    /// <summary>
    /// Lets each widget play its own fOutAndDestroy, while removeAllElementsImmediate destroys them
    /// directly.
    /// </summary>
    public void removeAllElements(){
        foreach(ViewElement element in elements.Values){
            if(element != null){
                element.widget.SendMessage("fOutAndDestroy");
            }
        }
        elements.Clear();
        elementsOrder.Clear();
        updateList();
    }
	
	public void removeAllElementsImmediate(){
		foreach(ViewElement element in elements.Values){
            if(element != null){
                Destroy(element.widget);
            }
        }
        elements.Clear();
        elementsOrder.Clear();
        updateList();
	}
    
    public void hideAllElements(){
        foreach(ViewElement element in elements.Values){
            if(element != null){
                element.widget.SetActive(false);
            }
        }
    }

    public void showElement(int id){
        showElement(id.ToString());
    }

    public void showElement(string id){
        if(elements.ContainsKey(id)){
            elements[id].widget.SetActive(true);
        }
    }

    /// <summary>
    /// Sends every widget its content, then tells the scrollers below this object how many elements
    /// there are and how far apart they are, using the absolute y offset as the size.
    /// </summary>
    public void updateContent(){
        serializeElements();
        viewScroller.scrollerData scrollData = new viewScroller.scrollerData();

        scrollData.elementCount = elements.Count;
        scrollData.elementSize.y = Mathf.Abs(offsetVec.y);

        gameObject.BroadcastMessage("setScrollData", scrollData , SendMessageOptions.DontRequireReceiver);
    }
    
    public void addContent(string id, object content){
        if(elements.ContainsKey(id)){
            elements[id].widget.SendMessage("serializeGUI", content, SendMessageOptions.DontRequireReceiver);
        }
		
		Debug.Log("addContent - end");
    }
	
    public void serializeElements(){
        foreach(ViewElement element in elements.Values){
            // Each widget first gets its content through serializeGUI, then its id through
            // UpdateGUI, and its children get the content as host object.
            element.widget.SendMessage("serializeGUI", element.content, SendMessageOptions.DontRequireReceiver);
            element.widget.SendMessage("UpdateGUI", element.id, SendMessageOptions.DontRequireReceiver);
			element.widget.BroadcastMessage("setHostObject", element.content, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void broadcastMessageToElement(string id, string functionName){
        if(elements.ContainsKey(id)){
            elements[id].widget.BroadcastMessage(functionName);
        }
    }

    /// <summary>
    /// Moves the first element to the end and flags it with positionLoop; the order must not be
    /// empty, because First is null then.
    /// </summary>
    public void ShiftElementOrderForward(){
        LinkedListNode<ViewElement> first  = elementsOrder.First;
        elementsOrder.AddLast(first.Value);
        elementsOrder.RemoveFirst();
        first.Value.positionLoop = true;
    }

    public void ShiftElementOrderBackward()
    {
        LinkedListNode<ViewElement> last = elementsOrder.Last;
        elementsOrder.AddFirst(last.Value);
        elementsOrder.RemoveLast();
        last.Value.positionLoop = true;
    }

    /// <summary>
    /// Targets are startPos plus offsetVec times the position among live widgets; for example, with
    /// offsetVec (0,-100,0), the third live widget goes to startPos plus (0,-200,0).
    /// </summary>
    public void updatePosition()
    {
        int i = 0;
        foreach(ViewElement node in elementsOrder)
        {
            if (node.widget == null)
            {
                continue;
            }
            node.targetPosition = startPos + (offsetVec * i);
            TweenPosition tween = TweenPosition.Begin(node.widget, tweenDuration, node.targetPosition);
            tween.method = UITweener.Method.EaseInOut;
            i++;
        }
    }

    IEnumerator destroyAfter(float time)
    {
        // After the delay, the widgets fade out, and the whole GameObject is destroyed one second
        // later.
        yield return new WaitForSeconds(time);

        removeAllElements();

        yield return new WaitForSeconds(1); // hacky bug fix

        Destroy(this.gameObject);
    }

    private void updateList()
    {
        // Drops entries whose value is null and rebuilds elementsOrder from the dictionary's
        // enumeration order, which replaces any order set by the shift methods.
        Dictionary<string, ViewElement> newDict = new Dictionary<string, ViewElement>();
        elementsOrder.Clear();
        foreach (KeyValuePair<string, ViewElement> tuple in elements)
        {
            if (tuple.Value != null)
            {
                newDict.Add(tuple.Key, tuple.Value);
                elementsOrder.AddLast(tuple.Value);
            }
        }
        elements.Clear();
        elements = newDict;
    }
    
    /// <summary>
    /// Returns the field's current dictionary; updateList later swaps in a new one, so a held
    /// reference does not see later changes.
    /// </summary>
    public Dictionary<string,ViewElement> GetViewElements(){
        return this.elements;
    }
}

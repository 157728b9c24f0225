using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
/// <summary>
/// Builds a catalogue grid from DataView rows under contentParent. Rows become elements inside grid
/// containers, with optional separator objects between letter groups. Every spawned object is kept
/// by key so it can be messaged, selected or destroyed later.
/// </summary>
public class GridView : MonoBehaviour
{
    [SpaceAttribute("Behaviour")]
    [SerializeField]
	private bool space0;

	public bool createOnStart 	 			= false;
	public bool destroyOnDisable 			= false;

	public string dbFieldNameForCharSeperation;
	public int    charSeperationStringlenght = 1;
	public bool   fullLenght				 = false;

	public string fieldNameForElementCallback;
	public string fieldNameForElementCallbackGroup;
	public bool   killSecondLine					= false;

	public GameObject noResult;
	public bool small22 				= false;

    public bool useGridViewHide = false;

    public bool elementCounterExeption = false;
    public string elementCounterExeptionField;
    public string elementCounterExeptionValue;

    public bool collectSperator = false;

	public int killScrollUnderOffset = 0;

    public string[] delimterKeys;
	private List<string> delimterKeysList = new List<string>();


	[SerializeField]
    [SpaceAttribute("Transform")]
    private bool space1;
    public GameObject contentParent;

	
	private DataView dV = new DataView();
	private struct spawnedElement{
		public GameObject gO;
		public string group;
	}

	private Dictionary<string,spawnedElement> elements 		            				= new Dictionary<string,spawnedElement>();
	private Dictionary<string,GameObject> lastSelection 	            			 	= new Dictionary<string,GameObject>();
	private Dictionary<string,GameObject> seperators 						   		 	= new Dictionary<string,GameObject>();


    [SpaceAttribute("Paths..")]
    [SerializeField]
    private bool space2;
	public string  gridPath;
	public string  elementPath;
	public string  seperatorPath;

    public elementExeption elementExeptions;

	[Serializable]
	public class elementExeption
	{
        public bool use;
        public string field;
        public elementExeptionContent[] elementExeptionContents;
	}

	[Serializable]
	public class elementExeptionContent
	{
		public string content;
		public string resourcePathGrid;
		public string resourcePathElement;

        [HideInInspector]
		public GameObject gridElement;
        [HideInInspector]
		public GameObject element;
	}

	bool useExeptions = false;

    [SerializeField]
    [SpaceAttribute("Object Pool")]
    private bool space3;
	public GameObjectPool elementPool;
	private GameObject grid;
	private GameObject element;
	private GameObject seperator;
	
	private bool loadet 						= false;


	void OnEnable()
	{
	}
	
	void OnDisable()
	{
		if(destroyOnDisable) destroy();
	}

    void Awake()
    {
        DebugManager.cBug(this, "Awake()");


        getElementsFromResource();
    }

	
	/// <summary>
	/// Loads only while loadet is false: on the first call, and again after a path setter cleared
	/// it. The exception prefabs are loaded only when elementExeptions.use is set.
	/// </summary>
	void getElementsFromResource()
	{
        if(!loadet)
        {
            DebugManager.cBug(this, "getElementsFromResource()");
            grid        = Resources.Load(gridPath)      as GameObject;
            element     = Resources.Load(elementPath)   as GameObject;
            seperator   = Resources.Load(seperatorPath) as GameObject;
			
			if(elementExeptions.use)
			{
				foreach(var exep in elementExeptions.elementExeptionContents)
				{
                    exep.gridElement 	= Resources.Load(exep.resourcePathGrid)    as GameObject;
                    exep.element 		= Resources.Load(exep.resourcePathElement) as GameObject;
				}
			}
			
		}
		loadet = true;
	}
	
	public void setGridElementPath(string path)
	{
		gridPath = path;
		loadet = false;
		getElementsFromResource();
	}
	
	public void setElementPath(string path)
	{
		elementPath = path;
		loadet = false;
		getElementsFromResource();
	}
	
	public void setSeperatorPath(string path)
	{
		seperatorPath = path;
		loadet = false;
		getElementsFromResource();
	}
	
	/// <summary>
	/// Destroys the previous build first, but only when one exists. delimterKeys must not be null,
	/// since the foreach over it would throw.
	/// </summary>
	public void setDataAndCreate(DataView dataView)
	{
		DebugManager.cBug(this, "setDataAndCreate() count: "+dataView.Count);
		
		if(!loadet) getElementsFromResource();
		if(elements.Count != 0 )
		destroy();
		
		seperators.Clear();
		
		dV = dataView;

        foreach(string key in delimterKeys)
        {
            delimterKeysList.Add(key);
        }
		
		create();
	}
	
	/// <summary>
	/// Only stores the view. Nothing is built, and the existing elements stay.
	/// </summary>
	public void setData(DataView dataView)
	{
		DebugManager.cBug(this, "setData()");
		dV = dataView;
	}
	
	/// <summary>
	/// Rows are laid out top-down, with ypos decreasing. A new grid container starts at the first
	/// row and after every separator.
	/// </summary>
	private void create()
	{
		lastSelection.Clear();
		DebugManager.cBug(this, "create()");
		
		if(noResult != null)
		noResult.SetActive(false);
		
		if(dV.Count != 0)
		{
			// t1 holds the last separator label. It starts as "none", so the first row normally
			// opens a separator.
			string t1 = "none";
			string t2 = "none1";
			
			float ypos = 0.0f;
			
			GameObject currentGridView = null;
			
			int count 		= 0;
			int lineCount 	= 0;
			int gridNumber 	= 0;
			
			int count3 = 0;
			
			//debug
			float toddleTime = 0.1f;

            int elementCount = 0;
			
			int doubleElementNumber = 0;
			
			foreach(DataRowView r in dV)
			{
                // Skipped rows consume nothing. When useGridViewHide is set, the column must exist
                // and hold a bool, or the cast throws.
                if(useGridViewHide == true && (bool)r["gridViewHide"]==true)
                {
                    
                }else
                {
                    bool isDoubleElement = false;

                    // With killSecondLine, every second shown row is dropped: rows 1, 3, 5 are
                    // built and rows 2, 4 are skipped.
                    if(doubleElementNumber == 1 && killSecondLine == true)
                    {
                        doubleElementNumber = 0;
                    }else
                    {
                        doubleElementNumber++;

                        lineCount++;

                        // The label is the first charSeperationStringlenght characters, or the
                        // whole value if fullLenght is set. Shorter values fall back to "_".
                        // Example: length 1 turns "Apple" into "A". A separator is added only when
                        // the label changes, so rows must be sorted by this field to get one
                        // separator per letter.
                        if(dbFieldNameForCharSeperation.notNullOrEmpty())
                        {
                            if(fullLenght == true)
                            {
                                t2 = r[dbFieldNameForCharSeperation].ToString();
                            }else if(r[dbFieldNameForCharSeperation].ToString().Length >= charSeperationStringlenght)
                            {
                                t2 = r[dbFieldNameForCharSeperation].ToString().Substring(0, charSeperationStringlenght);
                            }else
                            {
                                t2 = "_";
                            }

                            if(t2 != t1)
                            {
                                t1 = t2;
                                GameObject instSeperator = Instantiate(seperator) as GameObject;
                                instSeperator.transform.parent      	 = contentParent.transform;
                                // The helper's x is used as the local x. Its y is the height
                                // consumed below this object.
                                instSeperator.transform.localPosition    = new Vector3(instSeperator.GetComponent<ExtendedTransformationInfo>().getPosition().x,ypos,0.0f);
                                ypos = ypos - instSeperator.GetComponent<ExtendedTransformationInfo>().getPosition().y;

                                instSeperator.GetComponentInChildren<UILabel>().text 	 = t1;

                                count3++;

                                addToElements(r,count3,instSeperator,false);

                                // Forces a fresh grid container for the rows under this separator.
                                currentGridView = null;

                                if(collectSperator)
                                {
                                    // Keyed by the row's full field value, not the label. Add
                                    // throws if that value was collected before.
                                    seperators.Add(r[dbFieldNameForCharSeperation].ToString(),instSeperator); 
                                }
                            }
                        }

                        if(currentGridView == null)
                        {
                            GameObject inst = null;

                            // With exceptions on, every row's value in elementExeptions.field must
                            // match some content entry, or inst stays null.
                            if(elementExeptions.use)
                            {
                                foreach(var exep in elementExeptions.elementExeptionContents)
                                {
                                    if(exep.content == r[elementExeptions.field].ToString())
                                    {
                                        inst = Instantiate(exep.gridElement) as GameObject;
                                        break;
                                    }
                                }
                            }else
                            {
                                inst = Instantiate(grid) as GameObject;
                            }


                            inst.transform.parent      	 = contentParent.transform;
                            inst.transform.localPosition = new Vector3(inst.GetComponent<ExtendedTransformationInfo>().getPosition().x,ypos,0.0f);
                            ypos = ypos - inst.GetComponent<ExtendedTransformationInfo>().getPosition().y;

                            currentGridView = inst;
                            count3++;
                            addToElements(r,count3,inst,false);
                            gridNumber = 0;
                        }

                        GameObject inst2 = null;
                        // When a pool is set, pooled objects are used and the exception prefabs
                        // are ignored for elements.
                        if(elementPool == null)
                        {
                            if(elementExeptions.use)
                            {
                                foreach(var exep in elementExeptions.elementExeptionContents)
                                {
                                    if(exep.content == r[elementExeptions.field].ToString())
                                    {
                                        inst2 = Instantiate(exep.element) as GameObject;
                                        break;
                                    }
                                }
                            }else
                            {
                                inst2 = Instantiate(element) as GameObject;
                            }
                        }else
                        {
                            inst2 = elementPool.getNextObject();
                        }


                        inst2.transform.parent 				= currentGridView.transform;
                        inst2.transform.localPosition 		= 	Vector3.zero;
                        // Names run 0, 1, 2… in build order across all grids.
                        inst2.name 							= 	count.ToString();
                        count++;


                        count3++;
                        addToElements(r,count3,inst2,true);

                        // Rows whose exception field equals elementExeptionValue don't advance the
                        // counter and show the current count. Example: with values A, X, B and
                        // exception X, the counters read 1, 1, 2.
                        if(elementCounterExeption)
                        {
                            if(r[elementCounterExeptionField].ToString() != elementCounterExeptionValue)
                            {
                                elementCount++;
                            }
                        }else
                        {
                            elementCount++;
                        }

                        // Only direct children are bound, matched by name.
                        foreach(Transform child in inst2.transform)
                        {
                            // Markers start hidden; setSelection turns them on.
                            if(child.gameObject.name == "_clickMarker")
                            {
                                child.gameObject.SetActive(false);
                            }
                            
                            if(child.gameObject.name == "_elementCounter")
                            {
                                child.gameObject.GetComponent<UILabel>().text = elementCount.ToString();
                            }
                            

                            // A child named like a column gets that column's value through
                            // whichever binding components it carries.
                            if(dV.Table.Columns.Contains(child.name))
                            {
                                UILabel l = child.GetComponent<UILabel>();
                                if(l != null)
                                {
                                    DataGridFieldSelector fs = child.GetComponent<DataGridFieldSelector>();
                                    if(fs != null)
                                    {
                                        // Each selector adds prefix + value + suffix in order.
                                        // This text replaces the plain column value.
                                        DataGridFieldSelector.fieldSelector[] fss = fs.fieldSelection;

                                        string hack = string.Empty;

                                        foreach(var fieldItem in fss)
                                        {
                                            hack += fieldItem.prefix;
                                            hack += r[fieldItem.dbField];
                                            hack += fieldItem.suffix;
                                        }

                                        l.text = hack;

                                    }else
                                    {
                                        string val = r[child.name].ToString();

                                        if(delimterKeysList.Contains(child.name))
                                        { 
                                            val = hlpManager.nummeric.delimiter(val);
                                        }

                                        l.text = val;
                                    }
                                }
                                

                                cButton cb = child.GetComponent<cButton>();
                                if(cb != null)
                                {
                                    cb.setHostObject(r[child.name]);
                                }

                                GridViewFbUserPic fbUserPic = child.GetComponent<GridViewFbUserPic>();
                                if(fbUserPic != null)
                                {
                                    fbUserPic.Set(r[child.name].ToString());
                                }

                                ObjectLock objectLock = child.GetComponent<ObjectLock>();
                                if(objectLock != null)
                                {
                                    objectLock.objectId = r[child.name].ToString();
                                }

                                DataGridBoolFieldLangManager boolFieldLangManager = child.GetComponent<DataGridBoolFieldLangManager>();
                                if(boolFieldLangManager != null)
                                {
                                    boolFieldLangManager.setData(r);
                                }

                                OnDataViewFieldValue fieldValue = child.GetComponent<OnDataViewFieldValue>();
                                if(fieldValue != null)
                                {
                                    fieldValue.setData(r);
                                }

                                BuildHostObjectFromDataRowView fieldValue2 = child.GetComponent<BuildHostObjectFromDataRowView>();

                                if(fieldValue2 != null)
                                {
                                    fieldValue2.buildString(r, null);
                                }
                            }
                            
                        }
                        // Once gridNumber exceeds maxPerLine, a new line starts and ypos drops by
                        // one cellHeight. Example: with maxPerLine 3, seven elements drop at the
                        // 4th and 7th, for two cellHeights in total.
                        gridNumber++;
                        if(gridNumber > currentGridView.GetComponent<UIGrid>().maxPerLine)
                        {
                            gridNumber = 1;
                            ypos = ypos - currentGridView.GetComponent<UIGrid>().cellHeight;
                        }
                    }
                }
			}

            // Sent after all objects exist, so grids arrange their children once.
            contentParent.BroadcastMessage("Reposition", SendMessageOptions.DontRequireReceiver);
		}else
		{
			DebugManager.cBug(this, "DataView is Empty");
			if(noResult != null)
			noResult.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// With a callback field, elements are keyed by its value. A repeated value falls back to
	/// "id_"+count, and grids and separators get value+"_"+count. count is unique per build, so the
	/// fallback keys don't collide with each other.
	/// </summary>
	void addToElements(DataRowView r, int count, GameObject obj , bool element)
	{
		if(fieldNameForElementCallback.notNullOrEmpty())
		{
			if(element)
			{
				if(!elements.ContainsKey(r[fieldNameForElementCallback].ToString()))
				elements.Add(r[fieldNameForElementCallback].ToString(),makeSpawnedElement(obj,r));
				else
				elements.Add("id_"+count.ToString(),makeSpawnedElement(obj,r));
			}else
			elements.Add(r[fieldNameForElementCallback].ToString()+"_"+count,makeSpawnedElement(obj,r));
		}else
		{
			elements.Add("id_"+count.ToString(),makeSpawnedElement(obj,r));
		}
	}

	spawnedElement makeSpawnedElement(GameObject obj, DataRowView r)
	{
		spawnedElement spwnlmt = new spawnedElement();
		spwnlmt.gO = obj;
		
		// The group is empty when the column is absent.
		if(dV.Table.Columns.Contains(fieldNameForElementCallbackGroup))
		{
			spwnlmt.group = r[fieldNameForElementCallbackGroup].ToString();
		}else
		{
			spwnlmt.group = string.Empty;
		}
		
		return spwnlmt;
	}
	
	/// <summary>
	/// "NONE" marks an ungrouped, single selection.
	/// </summary>
	public void setSelection(string key)
	{
		setSelection(key,"NONE");
	}	
	
	/// <summary>
	/// Shows the element's _clickMarker and hides the previous marker of the same group. An unknown
	/// key does nothing.
	/// </summary>
	public void setSelection(string key , string group)
	{
		DebugManager.cBug(this, "setSelectionWithGroup: key: "+key+" group: "+group);
		
		if(elements.Count != 0  && elements.ContainsKey(key))
		{
			GameObject element;
			element = elements[key].gO;
			
			foreach(Transform child in element.transform)
			{		
				if(child.gameObject.name == "_clickMarker")
				{	
					if(group != "NONE")
					{
						if(lastSelection.ContainsKey(group))
						{	
							lastSelection[group].SetActive(false);
							lastSelection.Remove(group);
							child.gameObject.SetActive(true);
						}else
						{
							child.gameObject.SetActive(true);
						}
					}else
					{
						// An ungrouped selection clears every group's record, so markers of named
						// groups stay shown but are no longer tracked.
						if(lastSelection.ContainsKey("NONE"))
						lastSelection["NONE"].SetActive(false);
						
						lastSelection.Clear();	
						
						child.gameObject.SetActive(true);
					}
					
					// Any existing entry for this group was removed above, so Add cannot hit a
					// duplicate key.
					lastSelection.Add(group,child.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the ungrouped marker but keeps its entry. The next ungrouped selection hides it again.
	/// </summary>
	public void ClearSelection()
	{
		if(lastSelection.ContainsKey("NONE"))
			lastSelection["NONE"].SetActive(false);
	}
	
	public void broadcastMsgToAllElements(string msg, object val)
	{
		foreach(spawnedElement spwnlmt in elements.Values)
		{
			if(spwnlmt.gO != null)
			{
                // A null val sends no argument, so receivers without parameters are called.
                if(val != null)
                {
					spwnlmt.gO.BroadcastMessage(msg,val,SendMessageOptions.DontRequireReceiver);
                }else
                {
					spwnlmt.gO.BroadcastMessage(msg,SendMessageOptions.DontRequireReceiver);
                }
			}
		}
	}
	
	public void broadcastMsgToElement(string key, string msg, object val)
	{
		if(elements.ContainsKey(key))
		{
			if(elements[key].gO != null)
			{
                if(val != null)
                {
					elements[key].gO.BroadcastMessage(msg,val,SendMessageOptions.DontRequireReceiver);
                }else
                {
					elements[key].gO.BroadcastMessage(msg,SendMessageOptions.DontRequireReceiver);
                }
			}
		}
	}
	
	public int getListLenght()
	{
		return elements.Count;
	}
	
	public void deSelectGroup(string group)
	{
		if(lastSelection.ContainsKey(group))
		{	
			lastSelection[group].SetActive(false);
			lastSelection.Remove(group);
		}
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame. Separator keys and the selection markers are
	/// cleared together with the elements.
	/// </summary>
	public void destroy()
	{
		foreach(spawnedElement spwnlmt in elements.Values)
		{
			if(spwnlmt.gO != null)
			{
				Destroy(spwnlmt.gO);
			}
		}
		elements.Clear();
		seperators.Clear();
		lastSelection.Clear();
		
		if(noResult != null)
		noResult.SetActive(false);
		
		Resources.UnloadUnusedAssets();
	}
	
	public void broadcastMsgToSeperator(string name, string msg)
	{
		broadcastMsgToSeperator(name,msg,null);
	}	
	
	public void broadcastMsgToSeperator(string name, string msg, object passObj)
	{
		// The name is the full field value collected in create. RequireReceiver makes Unity log an
		// error when no component handles msg.
		if(seperators.ContainsKey(name))
		{
            if(passObj != null)
            {
				seperators[name].BroadcastMessage(msg,passObj,SendMessageOptions.RequireReceiver);
            }else
            {
                seperators[name].BroadcastMessage(msg,SendMessageOptions.RequireReceiver);
            }
		}
	}
}

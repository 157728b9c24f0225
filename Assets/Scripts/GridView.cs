/*
 * Builds a vertical list from the rows of a DataView: rows go into grid containers, and a
 * separator object starts each new group when a label taken from one column changes. Every spawned
 * separator, grid and element is recorded in elements under a key built by addToElements, and
 * setSelection, the broadcast methods and destroy all work on that record. Children of each
 * element whose names match a column get that row's value through whichever label, button or data
 * component they carry. The grid, element and separator prefabs are loaded from Resources in
 * Awake, and the path setters reload them. setDataAndCreate is the entry point: it clears the
 * earlier objects and then builds everything again from the new view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
public class GridView : MonoBehaviour
{
    [SpaceAttribute("Behaviour")]
    [SerializeField]
	private bool space0;

	public bool createOnStart 	 			= false;
	/// <summary>
	/// When set, OnDisable calls destroy, so the spawned objects are removed each time the
	/// component is disabled.
	/// </summary>
	public bool destroyOnDisable 			= false;

	/// <summary>
	/// Column that drives the separators; when it is null or empty, no separator is spawned and all
	/// rows share one grid.
	/// </summary>
	public string dbFieldNameForCharSeperation;
	/// <summary>
	/// Number of leading characters of that column used as the separator label, unless fullLenght
	/// is set; values shorter than this get the label "_".
	/// </summary>
	public int    charSeperationStringlenght = 1;
	public bool   fullLenght				 = false;

	/// <summary>
	/// Column whose value becomes the key of each element in elements; when empty, every object
	/// gets a key of the form "id_&lt;spawnCount&gt;".
	/// </summary>
	public string fieldNameForElementCallback;
	/// <summary>
	/// Column stored as the group of each spawned object; when the view has no such column, the
	/// group is an empty string.
	/// </summary>
	public string fieldNameForElementCallbackGroup;
	/// <summary>
	/// When set, every second visible row is dropped; the counter that controls this is at the row
	/// loop.
	/// </summary>
	public bool   killSecondLine					= false;

	/// <summary>
	/// Activated only when create finds an empty view; create and destroy both hide it first.
	/// </summary>
	public GameObject noResult;
	public bool small22 				= false;

    /// <summary>
    /// When set, every row must have a boolean gridViewHide column, and rows where it is true spawn
    /// nothing.
    /// </summary>
    public bool useGridViewHide = false;

    /// <summary>
    /// With this set, rows whose elementCounterExeptionField value equals
    /// elementCounterExeptionValue are left out of the number written to _elementCounter labels.
    /// </summary>
    public bool elementCounterExeption = false;
    public string elementCounterExeptionField;
    public string elementCounterExeptionValue;

    /// <summary>
    /// When set, each new separator is stored in seperators under the full column value of its row,
    /// so broadcastMsgToSeperator can reach it.
    /// </summary>
    public bool collectSperator = false;

	public int killScrollUnderOffset = 0;

    /// <summary>
    /// Column names whose label text is passed through hlpManager.nummeric.delimiter;
    /// setDataAndCreate copies them into delimterKeysList.
    /// </summary>
    public string[] delimterKeys;
	private List<string> delimterKeysList = new List<string>();


	[SerializeField]
    [SpaceAttribute("Transform")]
    private bool space1;
    /// <summary>
    /// Parent of all grids and separators, and the root of the Reposition broadcast at the end of
    /// create.
    /// </summary>
    public GameObject contentParent;

	
	/// <summary>
	/// Rows that create iterates; makeSpawnedElement also reads its table columns.
	/// </summary>
	private DataView dV = new DataView();
	/// <summary>
	/// What elements records for each spawned object: the object and its group value.
	/// </summary>
	private struct spawnedElement{
		public GameObject gO;
		public string group;
	}

	/// <summary>
	/// Holds separators and grids as well as row elements, so its count is larger than the number
	/// of rows.
	/// </summary>
	private Dictionary<string,spawnedElement> elements 		            				= new Dictionary<string,spawnedElement>();
	/// <summary>
	/// Maps a group name to the _clickMarker that is shown for it; "NONE" holds the selection made
	/// without a group.
	/// </summary>
	private Dictionary<string,GameObject> lastSelection 	            			 	= new Dictionary<string,GameObject>();
	/// <summary>
	/// Filled only when collectSperator is set, and cleared on every rebuild and destroy.
	/// </summary>
	private Dictionary<string,GameObject> seperators 						   		 	= new Dictionary<string,GameObject>();


    [SpaceAttribute("Paths..")]
    [SerializeField]
    private bool space2;
	/// <summary>
	/// Resources paths of the three prefabs that getElementsFromResource loads.
	/// </summary>
	public string  gridPath;
	public string  elementPath;
	public string  seperatorPath;

    /// <summary>
    /// When use is set, a row's value in field picks the grid and element prefabs from the entry
    /// whose content is equal to it.
    /// </summary>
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

        /// <summary>
        /// Set from resourcePathGrid and resourcePathElement when the prefabs are loaded; both are
        /// null until then.
        /// </summary>
        [HideInInspector]
		public GameObject gridElement;
        [HideInInspector]
		public GameObject element;
	}

	bool useExeptions = false;

    [SerializeField]
    [SpaceAttribute("Object Pool")]
    private bool space3;
	/// <summary>
	/// When assigned, elements come from getNextObject instead of being instantiated, and the
	/// element exceptions are then ignored.
	/// </summary>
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


        // Loading happens in Awake, so the paths set in the inspector are the ones used unless a
        // setter is called later.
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
	
	/// <summary>
	/// Clearing loadet makes getElementsFromResource reload all three prefabs and the exception
	/// prefabs, not only the one whose path changed.
	/// </summary>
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
	
	public void setDataAndCreate(DataView dataView)
	{
		DebugManager.cBug(this, "setDataAndCreate() count: "+dataView.Count);
		
		if(!loadet) getElementsFromResource();
		// destroy also clears seperators and lastSelection; when nothing was spawned, only
		// seperators needs clearing, which the next line does.
		if(elements.Count != 0 )
		destroy();
		
		seperators.Clear();
		
		dV = dataView;

        // delimterKeys must not be null here, because foreach over a null array throws.
        foreach(string key in delimterKeys)
        {
            delimterKeysList.Add(key);
        }
		
		create();
	}
	
	/// <summary>
	/// Stores the view only: nothing is spawned and the existing objects stay as they are.
	/// </summary>
	public void setData(DataView dataView)
	{
		DebugManager.cBug(this, "setData()");
		dV = dataView;
	}
	
	/// <summary>
	/// Walks the rows once, keeping a running y offset: a separator when the label changes, a new
	/// grid after each separator, then one element per row, with rows wrapping inside the grid.
	/// </summary>
	private void create()
	{
		lastSelection.Clear();
		DebugManager.cBug(this, "create()");
		
		if(noResult != null)
		noResult.SetActive(false);
		
		if(dV.Count != 0)
		{
			// lastSeparatorLabel starts as "none", so the first row normally opens a separator.
			string lastSeparatorLabel = "none";
			// Only compared after it has been assigned from a row, so its starting value never
			// reaches a label.
			string separatorLabel = "none1";
			
			// Running vertical offset, which only decreases. Each separator or grid is placed at
			// ypos, and then ypos drops by the y of that object's ExtendedTransformationInfo
			// position. For example, starting at 0, a separator reporting y 40 sits at 0 and the
			// next grid at -40.
			float ypos = 0.0f;
			
			// Null forces a new grid for the next element; each new separator resets it, so every
			// group starts in its own grid.
			GameObject currentGridView = null;
			
			int elementIndex 		= 0;
			int lineCount 	= 0;
			// Elements placed in the current line of the current grid.
			int gridNumber 	= 0;
			
			// Incremented for every spawned object, which keeps the count-based keys in
			// addToElements unique.
			int spawnCount = 0;
			
			//debug
			float toddleTime = 0.1f;

            int elementCount = 0;
			
			int doubleElementNumber = 0;
			
			foreach(DataRowView r in dV)
			{
                // Hidden rows spawn nothing and advance none of the counters.
                if(useGridViewHide == true && (bool)r["gridViewHide"]==true)
                {
                    
                }else
                {
                    bool isDoubleElement = false;

                    // Starts at 0, so the first row raises it to 1 and is shown. With
                    // killSecondLine set, the second row finds 1, resets it to 0 and is skipped,
                    // so the 1st, 3rd, 5th and later odd rows are shown.
                    if(doubleElementNumber == 1 && killSecondLine == true)
                    {
                        doubleElementNumber = 0;
                    }else
                    {
                        doubleElementNumber++;

                        lineCount++;

                        if(dbFieldNameForCharSeperation.notNullOrEmpty())
                        {
                            if(fullLenght == true)
                            {
                                separatorLabel = r[dbFieldNameForCharSeperation].ToString();
                            }else if(r[dbFieldNameForCharSeperation].ToString().Length >= charSeperationStringlenght)
                            {
                                // For example, the value "Berlin" with a length of 1 gives the
                                // label "B".
                                separatorLabel = r[dbFieldNameForCharSeperation].ToString().Substring(0, charSeperationStringlenght);
                            }else
                            {
                                separatorLabel = "_";
                            }

                            // A separator opens only when the label differs from the previous
                            // row's label, so rows sorted by this column give one separator per
                            // label, while repeated labels that are not adjacent each open their
                            // own separator.
                            if(separatorLabel != lastSeparatorLabel)
                            {
                                lastSeparatorLabel = separatorLabel;
                                GameObject instSeperator = Instantiate(seperator) as GameObject;
                                instSeperator.transform.parent      	 = contentParent.transform;
                                // The x coordinate comes from the prefab's
                                // ExtendedTransformationInfo position and only the y coordinate
                                // follows the running layout.
                                instSeperator.transform.localPosition    = new Vector3(instSeperator.GetComponent<ExtendedTransformationInfo>().getPosition().x,ypos,0.0f);
                                ypos = ypos - instSeperator.GetComponent<ExtendedTransformationInfo>().getPosition().y;

                                instSeperator.GetComponentInChildren<UILabel>().text 	 = lastSeparatorLabel;

                                spawnCount++;

                                addToElements(r,spawnCount,instSeperator,false);

                                currentGridView = null;

                                if(collectSperator)
                                {
                                    // Dictionary.Add throws if two separators are opened for rows
                                    // with the same full value.
                                    seperators.Add(r[dbFieldNameForCharSeperation].ToString(),instSeperator); 
                                }
                            }
                        }

                        if(currentGridView == null)
                        {
                            GameObject newGrid = null;

                            // With exceptions on, every row's value in elementExeptions.field must
                            // match some content entry, or newGrid stays null.
                            if(elementExeptions.use)
                            {
                                foreach(var exep in elementExeptions.elementExeptionContents)
                                {
                                    if(exep.content == r[elementExeptions.field].ToString())
                                    {
                                        newGrid = Instantiate(exep.gridElement) as GameObject;
                                        break;
                                    }
                                }
                            }else
                            {
                                newGrid = Instantiate(grid) as GameObject;
                            }


                            newGrid.transform.parent      	 = contentParent.transform;
                            newGrid.transform.localPosition = new Vector3(newGrid.GetComponent<ExtendedTransformationInfo>().getPosition().x,ypos,0.0f);
                            ypos = ypos - newGrid.GetComponent<ExtendedTransformationInfo>().getPosition().y;

                            currentGridView = newGrid;
                            spawnCount++;
                            addToElements(r,spawnCount,newGrid,false);
                            // A fresh grid starts its first line empty.
                            gridNumber = 0;
                        }

                        GameObject newElement = null;
                        if(elementPool == null)
                        {
                            if(elementExeptions.use)
                            {
                                foreach(var exep in elementExeptions.elementExeptionContents)
                                {
                                    if(exep.content == r[elementExeptions.field].ToString())
                                    {
                                        newElement = Instantiate(exep.element) as GameObject;
                                        break;
                                    }
                                }
                            }else
                            {
                                newElement = Instantiate(element) as GameObject;
                            }
                        }else
                        {
                            newElement = elementPool.getNextObject();
                        }


                        // The element is placed at the grid's origin; receivers of the Reposition
                        // broadcast at the end of create arrange it.
                        newElement.transform.parent 				= currentGridView.transform;
                        newElement.transform.localPosition 		= 	Vector3.zero;
                        // Elements are named "0", "1" and so on in creation order, counting only
                        // rows that were shown.
                        newElement.name 							= 	elementIndex.ToString();
                        elementIndex++;


                        spawnCount++;
                        addToElements(r,spawnCount,newElement,true);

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

                        // Only direct children of the element are bound; deeper descendants are
                        // not looked at.
                        foreach(Transform child in newElement.transform)
                        {
                            if(child.gameObject.name == "_clickMarker")
                            {
                                // Markers start hidden; setSelection shows them later.
                                child.gameObject.SetActive(false);
                            }
                            
                            if(child.gameObject.name == "_elementCounter")
                            {
                                child.gameObject.GetComponent<UILabel>().text = elementCount.ToString();
                            }
                            

                            // A child is bound only when its name equals a column name. Each
                            // component it carries then gets either the raw value, the text of the
                            // value or the whole row.
                            if(dV.Table.Columns.Contains(child.name))
                            {
                                UILabel label = child.GetComponent<UILabel>();
                                if(label != null)
                                {
                                    DataGridFieldSelector fieldSelector = child.GetComponent<DataGridFieldSelector>();
                                    if(fieldSelector != null)
                                    {
                                        // The text is each entry's prefix, row value and suffix
                                        // joined in order; for example, entries ("x",3,"") and ("
                                        // / ",5,"") give "x3 / 5".
                                        DataGridFieldSelector.fieldSelector[] fieldSelections = fieldSelector.fieldSelection;

                                        string text = string.Empty;

                                        foreach(var fieldItem in fieldSelections)
                                        {
                                            text += fieldItem.prefix;
                                            text += r[fieldItem.dbField];
                                            text += fieldItem.suffix;
                                        }

                                        label.text = text;

                                    }else
                                    {
                                        string value = r[child.name].ToString();

                                        if(delimterKeysList.Contains(child.name))
                                        { 
                                            // Applied only when no field selector is present,
                                            // because the selector branch builds its own text.
                                            value = hlpManager.nummeric.delimiter(value);
                                        }

                                        label.text = value;
                                    }
                                }
                                

                                cButton button = child.GetComponent<cButton>();
                                if(button != null)
                                {
                                    // Gets the raw column object, not its string form.
                                    button.setHostObject(r[child.name]);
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

                                BuildHostObjectFromDataRowView hostObjectBuilder = child.GetComponent<BuildHostObjectFromDataRowView>();

                                if(hostObjectBuilder != null)
                                {
                                    hostObjectBuilder.buildString(r, null);
                                }
                            }
                            
                        }
                        // Wraps the line when the count goes past maxPerLine. With maxPerLine 3,
                        // the 4th element sets gridNumber back to 1 and moves ypos down one
                        // cellHeight, so a later separator or grid is placed below every line.
                        // With maxPerLine 0, every element moves ypos down.
                        gridNumber++;
                        if(gridNumber > currentGridView.GetComponent<UIGrid>().maxPerLine)
                        {
                            gridNumber = 1;
                            ypos = ypos - currentGridView.GetComponent<UIGrid>().cellHeight;
                        }
                    }
                }
			}

            // Sent to every descendant of contentParent; objects without a Reposition method are
            // ignored.
            contentParent.BroadcastMessage("Reposition", SendMessageOptions.DontRequireReceiver);
		}else
		{
			DebugManager.cBug(this, "DataView is Empty");
			if(noResult != null)
			noResult.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// Row elements are keyed by their callback value, or by "id_&lt;count&gt;" when that value is
	/// already used. Separators and grids get "&lt;value&gt;_&lt;count&gt;". With no callback
	/// column set, every object gets "id_&lt;count&gt;".
	/// </summary>
	void addToElements(DataRowView r, int count, GameObject spawnedObject , bool isElement)
	{
		if(fieldNameForElementCallback.notNullOrEmpty())
		{
			if(isElement)
			{
				if(!elements.ContainsKey(r[fieldNameForElementCallback].ToString()))
				elements.Add(r[fieldNameForElementCallback].ToString(),makeSpawnedElement(spawnedObject,r));
				else
				elements.Add("id_"+count.ToString(),makeSpawnedElement(spawnedObject,r));
			}else
			elements.Add(r[fieldNameForElementCallback].ToString()+"_"+count,makeSpawnedElement(spawnedObject,r));
		}else
		{
			elements.Add("id_"+count.ToString(),makeSpawnedElement(spawnedObject,r));
		}
	}

	spawnedElement makeSpawnedElement(GameObject spawnedObject, DataRowView r)
	{
		spawnedElement spawned = new spawnedElement();
		spawned.gO = spawnedObject;
		
		// Reads the columns of dV, so the row must come from the current view.
		if(dV.Table.Columns.Contains(fieldNameForElementCallbackGroup))
		{
			spawned.group = r[fieldNameForElementCallbackGroup].ToString();
		}else
		{
			spawned.group = string.Empty;
		}
		
		return spawned;
	}
	
	/// <summary>
	/// Selection without a group is stored under "NONE", which makes it exclusive with every other
	/// ungrouped selection.
	/// </summary>
	public void setSelection(string key)
	{
		setSelection(key,"NONE");
	}	
	
	/// <summary>
	/// Does nothing when the key is unknown or the object has no _clickMarker child. A grouped
	/// selection replaces only that group's marker. An ungrouped one hides the previous "NONE"
	/// marker and then clears all recorded groups, so their markers stay visible but can no longer
	/// be hidden through deSelectGroup.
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
						if(lastSelection.ContainsKey("NONE"))
						lastSelection["NONE"].SetActive(false);
						
						lastSelection.Clear();	
						
						child.gameObject.SetActive(true);
					}
					
					lastSelection.Add(group,child.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the marker but leaves its entry in lastSelection, so the next ungrouped setSelection
	/// hides it again before the record is cleared.
	/// </summary>
	public void ClearSelection()
	{
		if(lastSelection.ContainsKey("NONE"))
			lastSelection["NONE"].SetActive(false);
	}
	
	/// <summary>
	/// Reaches separators and grids as well as elements, and skips objects already destroyed. A
	/// null val sends the message without an argument.
	/// </summary>
	public void broadcastMsgToAllElements(string msg, object val)
	{
		foreach(spawnedElement spawned in elements.Values)
		{
			if(spawned.gO != null)
			{
                if(val != null)
                {
					spawned.gO.BroadcastMessage(msg,val,SendMessageOptions.DontRequireReceiver);
                }else
                {
					spawned.gO.BroadcastMessage(msg,SendMessageOptions.DontRequireReceiver);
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
	
	/// <summary>
	/// Counts separators and grids too, not only rows.
	/// </summary>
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
		foreach(spawnedElement spawned in elements.Values)
		{
			if(spawned.gO != null)
			{
				Destroy(spawned.gO);
			}
		}
		elements.Clear();
		seperators.Clear();
		lastSelection.Clear();
		
		if(noResult != null)
		noResult.SetActive(false);
		
		// The prefabs held in grid, element and seperator are still referenced, so they stay
		// loaded.
		Resources.UnloadUnusedAssets();
	}
	
	public void broadcastMsgToSeperator(string name, string msg)
	{
		broadcastMsgToSeperator(name,msg,null);
	}	
	
	/// <summary>
	/// name is the full column value used as the key when the separator was stored. RequireReceiver
	/// makes Unity log an error when nothing on the separator handles msg.
	/// </summary>
	public void broadcastMsgToSeperator(string name, string msg, object passObj)
	{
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

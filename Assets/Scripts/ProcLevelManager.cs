/*
 * Builds a level as a chain of part prefabs held in a fixed-size window, each placed at the
 * "endPoint" child of the part before it. The expected order is Init (selects section 0),
 * loadStartPart (creates the window with startPart at the local origin), loadInitialParts (fills
 * the other slots), then repeated loadNextPart calls that drop the oldest part and append a new
 * one. Prefabs come from the current ProcSection's bundle for its difficulty, picked by
 * selectProcPart under selectMode. After each fill or shift a neighbour map is rebuilt for
 * getPrevPart and getNextPart.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProcLevelManager : Singleton<ProcLevelManager> { 
	/// <summary>
	/// Chooses the prefab for the next loadNextPart; Special has no case of its own and falls to
	/// the default, which loads a normal bundle part.
	/// </summary>
	public enum LoadPartType{
		Normal,
		End,
		Special,
		SectionSpecial
	}
	public CustomDataType.SelectMode specialObjectSelectMode = CustomDataType.SelectMode.RANDOM;
	[HideInInspector] public int specialObjectIndex = 0;
	[HideInInspector] public bool createSpecialObject = false;
	// special object spawn control, but not used
	public GameObject[] specialObjects;
	public GameObject 	startPart;
	public GameObject 	endPart;
	public ProcSection[] pSectionTypes; // the lvl param for given level parts

    int sectionIndex = 0; // current selected section for control level parts
	ProcSection currentSection; 
	
	/// <summary>
	/// Size of partList, read only when loadStartPart creates the array; Init and resetObject set
	/// it back to 3, replacing any Inspector value.
	/// </summary>
	public int 			maxPartCount = 3; // only load 3 part at a time
	public Vector3		instanceOffset;	

	GameObject[] 				partList; // the loaded level parts
	int 						currentProcPartIndex;
	/// <summary>
	/// Maps each part in the window to its neighbours; setFollowers clears and refills it, so parts
	/// leaving the window leave the map too.
	/// </summary>
	Dictionary<GameObject, Followers> followers = new Dictionary<GameObject, Followers>();
	public class Followers{ // to find part possitions..
		public GameObject nextPart;
		public GameObject prevPart;
	}
	LoadPartType 		loadPartType;
	int 				specialPartIndex;


    CustomDataType.SelectMode selectMode = CustomDataType.SelectMode.RANDOM;
    float destroyTime = 6f;

	/// <summary>
	/// Starts at 0 and is only updated by loadNextPart, so its first random pick also avoids index
	/// 0.
	/// </summary>
	int 				lastPartIndex; // for random mode
	
	// Use this for initialization
	public override void Init () {
		DiagnosticManager.StartBegin(this);
		// Repeated calls return here, keeping the current section and counters.
		if(initialized) return;
		
		maxPartCount = 3;
        currentProcPartIndex = 0;
        setSection(0);

		initialized = true;
		DiagnosticManager.StartEnd(this);
	}
	public void resetObject(){
        // Destroys parts at once and resets each section's difficulty while keeping sectionIndex;
        // loadStartPart builds a new window afterwards.
        destroyAllParts();
		foreach(var section in pSectionTypes){
		    section.resetObject();
		}

        currentProcPartIndex = 0;
        maxPartCount = 3;
	}
	public GameObject getPart(int index){
		if(index >= partList.Length)
			return null;
		return partList[index];
	}
	public GameObject[] GetPartList(){
		return partList;
	}
	public GameObject getLastPart(){
		return partList[partList.Length-1];
	}
	public GameObject getPrevPart( GameObject key){
		if( (key != null) && followers.ContainsKey(key))
			return followers[key].prevPart;
		return null;
	}
	public GameObject getNextPart( GameObject key){
		if( (key != null) && followers.ContainsKey(key))
			return followers[key].nextPart;
		return null;
	}
	
	/// <summary>
	/// Destroies the old parts after reset.
	/// </summary>
	public void destroyAllParts(){
		if( partList != null){
			foreach( GameObject part in partList){
				// Unity's object test skips empty slots and parts already destroyed.
				if (part)  Destroy(part); 
			}
		}
	}
	 
	// Level logic handling system
	public void setSelectMode(CustomDataType.SelectMode sMode){
		selectMode = sMode;
	}
	public CustomDataType.SelectMode getSelectMode(){
		return selectMode;
	}
	
	// diff level logic function for selected section
	public void setDiffLevel(int sectionIndex, int value){
		// Resetting the linear counter makes LINEAR mode restart at the first part of the new
		// bundle; out-of-range values are looped or clamped by the ProcSection.diffLevel setter.
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel = value;
	}
	public int getDiffLevel(int sectionIndex){
		return pSectionTypes[sectionIndex].diffLevel;
	}
	public void addDiffLevel(int sectionIndex){
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel++;
	}
	public void subDiffLevel(int sectionIndex){
	  	currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel--;
	}
	
	
	// diff level logic function
	public void setDiffLevel(int value){
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel = value;
	}
	public int getDiffLevel(){
		return pSectionTypes[sectionIndex].diffLevel;
	}
	public void addDiffLevel(){
		currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel++;
	}
	public void subDiffLevel(){
	  	currentProcPartIndex = 0;
		pSectionTypes[sectionIndex].diffLevel--;
	}

	// section select
	public void setSection(int index){
		// index must be valid for pSectionTypes; the section is cached for part selection.
		sectionIndex = index;
		currentProcPartIndex = 0;
		currentSection = pSectionTypes[sectionIndex];
	}

	public int getSection(){
        return sectionIndex;
	}
	
	private void setFollowers(){ // auto manage 
		// Example with parts A, B, C: A gets (null, B), B gets (A, C), C gets (B, null). The first
		// entry reads slot 1, so the window needs at least two parts.
		followers.Clear();
		for( int i= 0; i < partList.Length; i++){
			Followers neighbours;
			if( i == 0){
				neighbours = new Followers();
				neighbours.prevPart = null;
				neighbours.nextPart = partList[i+1];
				followers.Add(partList[i], neighbours);
				continue;
			}
			if( i == partList.Length-1){
				neighbours = new Followers();
				neighbours.prevPart = partList[i-1];
				neighbours.nextPart = null;
				followers.Add(partList[i], neighbours);
				continue;
			}
			neighbours = new Followers();
			neighbours.prevPart = partList[i-1];
			neighbours.nextPart = partList[i+1];
			followers.Add(partList[i], neighbours);
		}
	}
	int selectProcPart(){ // part select by mode
        // RANDOM returns a uniform index from 0 to Length-1, as the int overload of Random.Range
        // excludes its upper bound.
        DebugManager.cBug(this, "currentSection.currentProcPartDiffBundle.procParts.Length: " + currentSection.currentProcPartDiffBundle.procParts.Length);
        if (selectMode == CustomDataType.SelectMode.RANDOM){
			return Random.Range(0, currentSection.currentProcPartDiffBundle.procParts.Length);
		}
		else
		if( selectMode == CustomDataType.SelectMode.LINEAR){
			// Returns the counter, then advances it; with three parts the sequence is 0, 1, 2, 0,
			// 1, 2, since the wrap hands out 0 and sets the counter to 1.
			int result = currentProcPartIndex;
            currentProcPartIndex++;
            DebugManager.cBug(this, "result: " + result);

            if ( result >= currentSection.currentProcPartDiffBundle.procParts.Length){
                DebugManager.cBug(this, " 0 !!!!!!");
                result = 0;
				currentProcPartIndex = 1;
			}
			return result;
		}
		else
			return 0;
	}
	
	// procedural load parts
	public void loadStartPart(){
		// Only slot 0 is filled here; the others stay null until loadInitialParts.
		partList = new GameObject[maxPartCount];

        partList[0] = Instantiate(startPart) as GameObject;
		partList[0].transform.parent = transform;
		partList[0].transform.localPosition = Vector3.zero;
	}
	public void loadNextPart_EndPart(){
		loadPartType = LoadPartType.End;
		loadNextPart();
	}
	public void loadNextPart_SectionSpecial( int partIndex){
		loadPartType = LoadPartType.SectionSpecial;
		specialPartIndex = partIndex;
		loadNextPart();
	}
	
	//for start
	public void loadInitialParts(){ // loads initial level parts
		// Starts at slot 1 and chains each part to the previous slot, so loadStartPart must run
		// first; lastPartIndex is not updated here.
		for(int i = 1; i < partList.Length; i++){
			int partIndex = selectProcPart(); // get wanted level from given diff. level bundle
			GameObject part =  Instantiate( currentSection.currentProcPartDiffBundle.procParts[partIndex] ) as GameObject;
			// Each part prefab needs a direct child named endPoint marking where the next part
			// begins.
			Transform endPoint = partList[i-1].transform.FindChild("endPoint"); // get level positions
			part.transform.rotation = endPoint.rotation;
			part.transform.position = endPoint.position;
			part.transform.parent = transform;
			partList[i] = part; // add it to level parts list
		}
		 
		setFollowers ();
	}
	public void SetDestroyTime(float destroyTime)
	{
        this.destroyTime = destroyTime;      
    }

	public void loadNextPart(){
		// The dropped part stays in the scene for destroyTime seconds, though it is no longer in
		// partList or the neighbour map.
		Destroy(partList[0], destroyTime); 
		// Shifts every part down one slot; the last slot repeats its neighbour until the new part
		// is written.
		for( int i = 0; i < partList.Length-1; i++){ 
			partList[i] = partList[i+1];
		}
		int lastSlot = partList.Length-1;
		
		int partIndex = 0; 
		// LINEAR's counter does not advance while the bundle holds a single part.
		if( currentSection.currentProcPartDiffBundle.procParts.Length > 1){ 
			if( selectMode == CustomDataType.SelectMode.RANDOM){
				// Random mode draws again until the index differs from the last one, so the same
				// piece never comes twice in a row. With a single piece, partIndex stays 0.
				do{partIndex = selectProcPart( );}while(partIndex == lastPartIndex);
			}
			else
			if( selectMode == CustomDataType.SelectMode.LINEAR){
				partIndex = selectProcPart( );
			}
			
		} 
		lastPartIndex = partIndex;
		 
		// new level part load
		GameObject part;
		// The pick above runs for every load type, so End and SectionSpecial loads still move the
		// LINEAR counter and lastPartIndex.
		switch(loadPartType){
			case LoadPartType.Normal:
				part = (GameObject) Instantiate(currentSection.currentProcPartDiffBundle.procParts[partIndex]);
				break;
			case LoadPartType.SectionSpecial:
				part = (GameObject) Instantiate(currentSection.specialParts[specialPartIndex]);
				break;
			case LoadPartType.End:
				part = Instantiate(endPart) as GameObject;
				break;
			default:
				part = (GameObject) Instantiate(currentSection.currentProcPartDiffBundle.procParts[partIndex]); 
				break;
		}
		// lastSlot-1 now holds the previously newest part, whose endPoint the new part attaches
		// to.
		Transform endPoint = partList[lastSlot-1].transform.FindChild("endPoint");
		part.transform.rotation = endPoint.rotation;
		part.transform.position = endPoint.position;
		part.transform.parent = transform;
		partList[lastSlot] = part;
		
		setFollowers ();
		// End and SectionSpecial apply to one load only.
		loadPartType = LoadPartType.Normal;
	}
} 
[System.Serializable]
public class ProcSection : MonoBehaviour{
	public GameObject[] specialParts;
	public bool loopDiffLevel;
	public int loopStart;

	int _diffLevel = 0;
	public int diffLevel{
		get{return _diffLevel;}
		set{
			_diffLevel = value;
			if(loopDiffLevel){
				// In loop mode, reaching the end jumps back to loopStart. With 4 types and
				// loopStart 2, setting 4 gives 2; below 0 gives 0. Otherwise the level is clamped
				// to 0..Length-1.
				if(_diffLevel >= pPartTypes.Length){
					_diffLevel = loopStart;
				}
				else if(_diffLevel < 0){
					_diffLevel = 0;
				}
			}
			else{
				// With no bundles the value is kept as given.
				if( pPartTypes != null && pPartTypes.Length > 0)
		  			_diffLevel = Mathf.Clamp(_diffLevel, 0,pPartTypes.Length-1);
			}
		}
	} 

	ProcPart _currentProcPartDiffBundle;
	public ProcPart currentProcPartDiffBundle{
		get{ 
			return pPartTypes[diffLevel];   
		} 
	}

	public ProcPart[] pPartTypes;

	public void resetObject(){
		// Goes through the setter, so loop and clamp rules apply.
		diffLevel = 0; 
	}
}

/*
 * Spawns and maintains the symbols of one level part (touch, do-not-touch, left and right slide,
 * and hold elements) on a 10-line by 3-lane grid fetched from LevelDataManager. After a short
 * delay, a coroutine instantiates one symbol per non-empty cell, pausing between symbols, and
 * records each one in a dictionary keyed by line and lane. A private copy of the layout may turn
 * slides into touches; symbols whose copy differs get a ReplaceElement, which later calls
 * ReplaceSymbol to swap them in place. The public rebuild methods clear some or all stored symbols
 * and rerun the spawn, optionally for one line only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartInfo : MonoBehaviour
{
    private float zMult = 1;
    public string name;
    public int section;
    public int difficult;
    private Dictionary<string, spawnedElement> elements = new Dictionary<string, spawnedElement>();
    public GameObject endColl;
    /// <summary>
    /// Read and reset at the start of each spawn run, so a value set by RebuildLine affects only
    /// the next run.
    /// </summary>
    int lineFilter = -1; //debugTool to respawn specific line

    /// <summary>
    /// Layout copy in which slides may have become touches; CheckReplacementSymbol and
    /// ReplaceSymbol read it, while the spawn loop uses the unmodified grid.
    /// </summary>
    string[,] partInfoDataReplace;

	// Use this for initialization
	void Awake () {
        StartCoroutine(delay());
	}

    /// <summary>
    /// Waits 0.15 s, then spawns with a 0.05 s pause between symbols.
    /// </summary>
    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.15f);
        StartCoroutine(spawnElements(0.05f));
    }
    IEnumerator spawnElements( float delay )
    {
        int filter = lineFilter;
        lineFilter = -1;
        zMult = GameGlobalsInduction.zMult;
        if (name.notNullOrEmpty())
        {
            // Templates built by LevelDataManager.GameStart sit at x -1000 and skip spawning here.
            if (gameObject.transform.position.x >= -100)
            {
                string[,] partInfoData = Singleton<LevelDataManager>.instance.getLevelData(section, difficult, name);

                //Deep copy of PartInfoData
                partInfoDataReplace = new string[10, 3];
                // A copy is needed because getLevelData returns the stored array itself, so
                // editing it directly would change the layout for every part with the same name,
                // section and difficulty.
                for (int i = 0; i < 10; i++)
                    for (int r = 0; r < 3; r++)
                        partInfoDataReplace[i, r] = partInfoData[i, r];

                float z = 10;
                Dictionary<string, GameObject> holds = new Dictionary<string, GameObject>();
                
                // The tool upgrade level selects an entry of the LessHardSymbols value; simplify
                // mode forces the strongest setting, 3.
                int lessHardSymbols = (int)Singleton<GameItemValues>.instance.gameItemValues["LessHardSymbols"].value[Singleton<GameGlobalsInduction>.instance.GetToolItemUpgradeStatus()];
                if (GamePlayController.instance.simplify)
                    lessHardSymbols = 3;
                
                if (lessHardSymbols != 0)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        for (int r = 0; r < 3; r++)
                        {
                            //check boxed symbols
                            if (partInfoDataReplace[i, r] == "l" || partInfoDataReplace[i, r] == "r")
                            {
                                // Range(0, 25) returns 0 to 24, so under any nonzero setting each
                                // slide becomes a touch with a 1 in 25 chance, and under setting 3
                                // every slide does. For example, 10 slides at setting 1 lose 0.4
                                // on average.
                                if (UnityEngine.Random.Range(0, 25) == 1)
                                    partInfoDataReplace[i, r] = "t";
                                else if (lessHardSymbols == 3)
                                    partInfoDataReplace[i, r] = "t";
                            }
                        }
                    }
                }

                for (int i = 0; i < 10; i++)
                {
                    // When lineFilter is set, only that line is spawned; z is still stepped so
                    // positions stay right, and the standing holds of skipped lines are kept in
                    // holds for the symbols below them.
                    if (filter != -1 && i != filter)
                    {
                        for (int r = 0; r < 3; r++)
                            if (elements.ContainsKey(i + "" + r) && elements[i + "" + r].type == "h")
                                holds.Add(i + "" + r, elements[i + "" + r].element);
                        z -= 1;
                        continue;
                    }
                    
                    for (int r = 0; r < 3; r++)
                    {
                        // The switch reads the original grid; any difference in the copy is
                        // applied later through ReplaceElement. A "-" cell moves to the next lane
                        // without a pause.
                        switch (partInfoData[i, r])
                        {
                            case "-": continue;
                            case "t":
                                SpawnTouchElement(i, r, z, zMult, partInfoData, holds, false, new Vector3(), false);
                                yield return new WaitForSeconds(delay);
                                break;
                            case "x":
                                SpawnTouchElement(i, r, z, zMult, partInfoData, holds, false, new Vector3(), true);
                                yield return new WaitForSeconds(delay);
                                break;
                            case "l":
                                // Left slides use the same prefab as right ones, turned 180
                                // degrees and given direction -1.
                                GameObject symboll = Instantiate(getSlideLElement()) as GameObject;
                                symboll.transform.parent = gameObject.transform;

                                symboll.transform.position = gameObject.transform.position + new Vector3(r - 1, 0, z * zMult);
                                symboll.transform.Rotate(new Vector3(0, 180, 0));
                                symboll.BroadcastMessage("SetDir", -1);
                                symboll.BroadcastMessage("SetLevelDataInfo", new LevelDataPositionInfo(i, r, partInfoData));
                                AddElementToDict("l", i+""+r, symboll);
                                CheckReplacementSymbol(symboll, i, r, "l", false);
                                yield return new WaitForSeconds(delay);
                                break;
                            case "r":
                                GameObject symbolr = Instantiate(getSlideLElement()) as GameObject;
                                symbolr.transform.parent = gameObject.transform;
                                symbolr.transform.position = gameObject.transform.position + new Vector3(r - 1, 0, z * zMult);
                                symbolr.BroadcastMessage("SetDir", 1);
                                symbolr.BroadcastMessage("SetLevelDataInfo", new LevelDataPositionInfo(i, r, partInfoData));
                                AddElementToDict("r", i+""+r, symbolr);
                                CheckReplacementSymbol(symbolr, i, r, "r", false);
                                yield return new WaitForSeconds(delay);
                                break;
                            case "h":
                                GameObject symbolh = Instantiate(getHoldElement()) as GameObject;
                                symbolh.transform.parent = gameObject.transform;
                                symbolh.transform.position = gameObject.transform.position + new Vector3(r - 1, 0.02f, z * zMult);
                                holds.Add(i.ToString() + r.ToString(), symbolh);
                                if (i == 0)
                                    symbolh.SendMessage("SetAsLast");
                                else
                                {
                                    if (partInfoData[i - 1, r] != "h")
                                        symbolh.SendMessage("SetAsLast");
                                    else
                                        symbolh.SendMessage("SetNextHold", holds[(i-1) + r.ToString()]);
                                }
                                AddElementToDict("h", i+""+r, symbolh);
                                yield return new WaitForSeconds(delay);
                                break;
                        }
                    }

                    z -= 1;
                }


                endColl.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 10 * zMult);

            }
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// With exactPosition the touch goes to pos, where a replaced symbol stood; otherwise it goes
    /// to the grid position from i, r and z. It sends touch type 2 for do-not-touch elements, 1
    /// when the previous line's cell is a hold, which is then linked, and 0 otherwise. Type 1 needs
    /// that hold in holds, or the lookup throws.
    /// </summary>
    void SpawnTouchElement( int i, int r, float z, float zMult, string[,] partInfoData, Dictionary<string,GameObject> holds, bool exactPosition, Vector3 pos, bool dontTouchMe)
    {
        GameObject symboltouch = Instantiate(getTouchElement()) as GameObject;
                                symboltouch.transform.parent = gameObject.transform;
        if (dontTouchMe)
            symboltouch.name = "dontTouchMe";
        if (exactPosition)
            symboltouch.transform.position = pos;
        else
                                    symboltouch.transform.position = gameObject.transform.position + new UnityEngine.Vector3(r - 1, 0.0f, z * zMult);

                                symboltouch.SendMessage("SetLevelDataInfo", new LevelDataPositionInfo(i, r, partInfoData));
                                if (i == 0)
                                {
                if (dontTouchMe)
                    symboltouch.SendMessage("SetTouchType", 2);
                else
                                    symboltouch.SendMessage("SetTouchType", (object)0);
                                    if (!dontTouchMe)
                                    CheckReplacementSymbol(symboltouch, i, r, "t", false);
                                }
                                else
                                {
                                    if (partInfoData[i-1, r] == "h")
                                    {
                                        symboltouch.SendMessage("SetTouchType", 1);
                                        symboltouch.SendMessage("SetNextHold", holds[(i-1) + r.ToString()]);
                        if (!dontTouchMe)
                                        CheckReplacementSymbol(symboltouch, i, r, "t", true);
                                    }
                                    else
                                    {
                                        if (dontTouchMe)
                            symboltouch.SendMessage("SetTouchType", 2);
                        else
                                        symboltouch.SendMessage("SetTouchType", (object)0);
                        if (!dontTouchMe)
                                        CheckReplacementSymbol(symboltouch, i, r, "t", false);
                                    }
                }
                    if (dontTouchMe)
                        AddElementToDict("x", i + "" + r, symboltouch);
                    else
                        AddElementToDict("t", i + "" + r, symboltouch);
    }

    
    
    /// <summary>
    /// A symbol already stored under the same key is destroyed first, so respawning over filled
    /// cells replaces them instead of duplicating them.
    /// </summary>
    void AddElementToDict(string type, string pos, GameObject element)
    {
        spawnedElement newEle = new spawnedElement();
        newEle.element = element;
        newEle.type = type;
        if (elements.ContainsKey(pos))
        {
            Destroy(elements[pos].element);
            elements.Remove(pos);
        }
        elements.Add(pos, newEle);
    }

    /// <summary>
    /// Only holds are removed up front; every other cell is replaced by AddElementToDict as the new
    /// run spawns it.
    /// </summary>
    public void RespawnElements()
    {
        List<string> holds = new List<string>();
        foreach (string key in elements.Keys)
        {
            if (elements[key].type == "h") // if isHold
            holds.Add(key);
        }
        foreach (string h in holds)
        {
            Destroy(elements[h].element);
            elements.Remove(h);
        }
        StartCoroutine(spawnElements(0.05f));
    }

    public void RemoveAllElementsAndRebuild()
    {
        RemoveAllElements();
        StartCoroutine(spawnElements(0f));
    }

    public void RebuildLine(int line)
    {
        for (int x = 0; x < 3; x++)
        {
            // Clears only cells that the stored layout marks as neither empty nor a hold; the
            // indexer throws if such a cell has no stored element.
            if (Singleton<LevelDataManager>.instance.getLevelData(section, difficult, name)[line, x] != "-" && Singleton<LevelDataManager>.instance.getLevelData(section, difficult, name)[line, x] != "h")
            {
                if (elements[line + "" + x].element != null)
                    Destroy(elements[line + "" + x].element);
                elements.Remove(line + "" + x);
            }
        }
        lineFilter = line;
        StartCoroutine(spawnElements(0f));
    }

    /// <summary>
    /// Diagnostic only: logs the stored type for each lane of the line and changes nothing.
    /// </summary>
    public void ResetCheckLine(int line)
    {
        for (int x = 0; x < 3; x++)
        {
            string key = line + "" + x;
            Debug.Log("key: " + key);
            if (elements.ContainsKey(key))
                Debug.Log("contains: " + elements[key].type);
            else
                Debug.Log("not containing");
        }
    }
    
    public void RemoveAllElements()
    {
        foreach (spawnedElement element in elements.Values)
        {
            if (element != null && element.element != null)
                Destroy(element.element);
        }
        elements.Clear();
    }

    /// <summary>
    /// Any stored hold triggers one full rebuild with no spawn delay; parts without holds are left
    /// as they are.
    /// </summary>
    public void RebuildPlateIfHold()
    {
        for (int i = 0; i < 10; i++)
        {
            for (int r = 0; r < 3; r++)
            {
                if (elements.ContainsKey(i + "" + r) && elements[i + "" + r].type == "h")
                {
                    RemoveAllElementsAndRebuild();
                    return;
                }
            }
        }
    }

    GameObject getTouchElement()
    {
        return GamePlayController.instance.GetTouchElement();
    }
    GameObject getSlideLElement()
    {
        return GamePlayController.instance.GetSlideElement();
    }
    GameObject getHoldElement()
    {
        return GamePlayController.instance.GetHoldElement();
    }
    
    /// <summary>
    /// Adds a ReplaceElement when the copy's symbol differs from the one spawned, and also for a
    /// hold-ending touch whose cell above is not a hold in the copy.
    /// </summary>
    void CheckReplacementSymbol( GameObject symbol, int i, int r, string originalType, bool hold )
    {
        if (originalType != partInfoDataReplace[i, r])
        {
            ReplaceElement replace = symbol.AddComponent<ReplaceElement>();
            replace.SetReplaceElementData(this, i, r);
        }
        if (i == 0)
            return;
        if ( hold &&  partInfoDataReplace[i-1, r] != "h")
        {
            ReplaceElement replace = symbol.AddComponent<ReplaceElement>();
            replace.SetReplaceElementData(this, i, r);
        }
    }

    /// <summary>
    /// Called by ReplaceElement; it destroys the old symbol and places a touch built from the copy
    /// at that exact position.
    /// </summary>
    public void ReplaceSymbol(int i, int r)
    {
        Vector3 pos = new Vector3();
        if (elements.ContainsKey(i + "" + r))
        {
            pos = elements[i + "" + r].element.transform.position;
            Destroy(elements[i + "" + r].element);

            //Destroy the old hold of the newly to build symbol
            if (i != 0)
            {
                // Walks up the lane from the line above, destroying stored holds whose copy cell
                // is not a hold. It stops at the first stored element that does not match, and
                // passes over lines with nothing stored.
                for (int iS = (i - 1); iS >= 0; iS--)
                {
                    if (elements.ContainsKey(iS + "" + r))
                    {
                        if (elements[iS + "" + r].type == "h" && partInfoDataReplace[iS, r] != "h")
                        {
                            Destroy(elements[iS + "" + r].element);
                        }
                        else
                            break;
                    }
                }
            }
            
            // The hold standing above is passed on, so a tap below it ends that hold.
            Dictionary<string, GameObject> holds = new Dictionary<string, GameObject>();
            if (i != 0 && elements.ContainsKey((i - 1) + "" + r) && elements[(i - 1) + "" + r].type == "h")
                holds.Add((i - 1) + "" + r, elements[(i - 1) + "" + r].element);
            // z and zMult have no effect here because exactPosition is true.
            SpawnTouchElement(i, r, pos.z, 1f, partInfoDataReplace, holds, true, pos, false);
        }
        else
        {
            DebugManager.cBugError(this, "Something went Wrong....");
        }
    }

    /// <summary>
    /// type is the layout symbol the element was spawned as: h, l, r, t or x.
    /// </summary>
    class spawnedElement
    {
        public string type;
        public GameObject element;
    }
}

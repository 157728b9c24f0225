/*
 * Reads the level layouts stored under Resources into a tree of world, section, difficulty and
 * layout list, and when a game starts turns that tree into template objects for the procedural
 * level builder. Init runs once and loads all four worlds. GameStart is subscribed only while the
 * component is enabled; it builds ProcSection, ProcPart and PartInfo objects under the "container"
 * object and hands them to ProcLevelManager. PartInfo components later call getLevelData to fetch
 * the 10×3 symbol grid stored under their name, section and difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelDataManager : Singleton<LevelDataManager>
{
    /// <summary>
    /// Indexed 0 to 3, and Load fills index i from folder world_(i+1), so worlds[0] holds world_1.
    /// </summary>
    public world[] worlds = new world[4];

	// Use this for initialization
    void Awake()
    {
        Init();
    }

    void OnEnable()
    {
        GamePlayController.GameStartEvent += GameStart;
    }

    void OnDisable()
    {
        GamePlayController.GameStartEvent -= GameStart;
    }

	/// <summary>
	/// The initialized flag turns repeated calls into no-ops, so there is only one load;
	/// DontDestroyOnLoad keeps the loaded tree across scene changes.
	/// </summary>
	public override void Init()
    {
        if (initialized)
            return;

        initialized = true;
        DontDestroyOnLoad(this);

        worlds[0] = new world(0);
        worlds[1] = new world(1);
        worlds[2] = new world(2);
        worlds[3] = new world(3);

        Load();
    }

    void Load()
    {
        for (int i = 0; i < 4; i++)
        {
            // The diffCount text gives the number of difficulty folders and is parsed with
            // Int32.Parse, which throws on non-numeric text. For example, index 1 with a count of
            // 3 reads levelData/world_2/0, /1 and /2.
            TextAsset diffCountFile = Resources.Load("levelData/world_" + (i + 1) + "/diffCount") as TextAsset;
            int diffcount = Int32.Parse(diffCountFile.ToString());
            for (int d = 0; d < diffcount; d++)
            {
                UnityEngine.Object[] tObjects = Resources.LoadAll("levelData/world_" + (i + 1) + "/" + d); 
                foreach (object asset in tObjects)
                {
                    TextAsset textFile = asset as TextAsset;
                    // Every asset is filed under section 0, so section 0 is the only section Load
                    // creates; the difficulty key is the folder index d.
                    int section = 0;
                    int diff = d;
                    string name = textFile.name;
                    string leveldata = textFile.ToString();
                    // Only the first 10 lines are read, one per row, and each should hold 3
                    // characters, one symbol per lane, stored as layout[row, lane]. A row of any
                    // other length is reported through cBugError before its characters are taken.
                    string[] levelDataLines = leveldata.Split(new string[] { "\n" }, StringSplitOptions.None);
                    string[,] layout = new string[10, 3];
                    for (var y = 0; y < 10; y++)
                    {
                        if (levelDataLines[y].Length != 3)
                            DebugManager.cBugError(this, "KAI WORLDBUILDER EXCEPTION: world: " + (i + 1) + " diff: " + d + " name: " + name);
                        layout[y, 0] = levelDataLines[y].Substring(0, 1);
                        layout[y, 1] = levelDataLines[y].Substring(1, 1);
                        layout[y, 2] = levelDataLines[y].Substring(2, 1);
                    }
                    levelDataAsset lDA = new levelDataAsset();
                    lDA.name = name;
                    lDA.levelData = layout;
                    
                    if (!worlds[i].sections.ContainsKey(section))
                        worlds[i].sections.Add(section, new section(section));

                    if (!worlds[i].sections[section].difficults.ContainsKey(diff))
                        worlds[i].sections[section].difficults.Add(diff, new difficult(diff));

                    worlds[i].sections[section].difficults[diff].levelDataAssets.Add(lDA);
                }
            }
        }

        //DEBUG COUNT
        foreach (world w in worlds)
            foreach (section s in w.sections.Values)
                DebugManager.cBug(this, "world: " + w.id + " Section: " + s.id + " diffs: " + s.difficults.Count);
        //DEBUG COUNT
    }

    /// <summary>
    /// world is 1-based and selects worlds[world - 1]; checkPoints is only logged and tutorial is
    /// not read here.
    /// </summary>
    public void GameStart(int world, int checkPoints, bool tutorial)
    {
        DebugManager.cBug(this, "int world: " + world + ",int checkPoints: " + checkPoints);
        GameObject container = ObjectManager.getGameObject("container");
        // The container is deactivated before anything is added, so every object parented under it
        // below is inactive in the hierarchy.
        container.SetActive(false);
        ProcSection[] procSections = new ProcSection[worlds[(world-1)].sections.Count];
        // Sections and difficulties are looked up by the keys 0 to Count-1, which matches how Load
        // numbers them.
        for (int i = 0; i < worlds[world-1].sections.Count; i++)
        {
            GameObject containerSection = new GameObject();
            containerSection.transform.parent = container.transform;
            ProcSection procSection = containerSection.AddComponent<ProcSection>();
            ProcPart[] procParts = new ProcPart[worlds[world - 1].sections[i].difficults.Count];

            for (int d = 0; d < worlds[world-1].sections[i].difficults.Count; d++)
            {
                GameObject containerDifficult = new GameObject();
                containerDifficult.transform.parent = container.transform;
                ProcPart procPart = containerDifficult.AddComponent<ProcPart>();
                GameObject[] levelArray = new GameObject[worlds[world - 1].sections[i].difficults[d].levelDataAssets.Count];
                int counter = 0;
                DebugManager.cBug(this, "diff: " + d + " level Data assets: " + worlds[world-1].sections[i].difficults[d].levelDataAssets.Count);
                foreach (levelDataAsset lDA in worlds[world - 1].sections[i].difficults[d].levelDataAssets)
                {
                    GameObject levelDataPart = new GameObject();
                    levelDataPart.transform.parent = container.transform;
                    // Parked at x -1000 because PartInfo only spawns symbols when its x is at
                    // least -100, so these templates spawn nothing themselves.
                    levelDataPart.transform.position = new Vector3(-1000, 0, 0);

                    PartInfo pInfo = levelDataPart.AddComponent<PartInfo>();
                    pInfo.name = lDA.name;
                    pInfo.section = i;
                    pInfo.difficult = d;
                    
                    GameObject endPoint = new GameObject();
                    endPoint.name = "endPoint";
                    endPoint.transform.parent = levelDataPart.transform;
                    endPoint.layer = LayerMask.NameToLayer("procPartTrigger");
                    endPoint.tag = "procLevelTrigger";
                    endPoint.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 10 * GameGlobalsInduction.zMult);

                    pInfo.endColl = endPoint;
                    BoxCollider endCollider = endPoint.AddComponent<BoxCollider>();
                    endCollider.size = new UnityEngine.Vector3(8, 5, 1);
                    endCollider.center = new UnityEngine.Vector3(0, -3.5f, 0);
                    endCollider.isTrigger = true;

                    levelArray[counter] = levelDataPart;
                    counter++;
                }
                procPart.procParts = levelArray;
                procParts[d] = procPart;
            }
            procSection.pPartTypes = procParts;
            procSections[i] = procSection;
        }
        // The finished array replaces the level manager's section templates.
        Singleton<ProcLevelManager>.instance.pSectionTypes = procSections;
    }

    /// <summary>
    /// world, section and difficult form the loaded tree; each id repeats the dictionary key it is
    /// stored under.
    /// </summary>
    [Serializable]
    public class world
    {
        public int id;
        public Dictionary<int, section> sections = new Dictionary<int, section>();

        public world(int worldId)
        {
            id = worldId;
        }
    }

    [Serializable]
    public class section
    {
        public int id;
        public Dictionary<int, difficult> difficults = new Dictionary<int, difficult>();

        public section(int sectionId)
        {
            id = sectionId;
        }
    }

    [Serializable]
    public class difficult
    {
        public int id;
        public List<levelDataAsset> levelDataAssets = new List<levelDataAsset>();

        public difficult(int difficultId)
        {
            id = difficultId;
        }
    }

    [Serializable]
    public class levelDataAsset
    {
        public string name;
        /// <summary>
        /// A 10×3 grid of single-character strings indexed [line, lane], as parsed by Load.
        /// </summary>
        public string[,] levelData;

    }

    /// <summary>
    /// The world index comes from unlockedWorlds, or is forced to 3 in the tutorial, and is used
    /// directly as the index into worlds. The first asset with a matching name is returned as the
    /// stored array itself. A missing section or difficulty key makes the dictionary indexer throw,
    /// and a name with no match logs an error and returns a 10×3 grid of nulls.
    /// </summary>
    public string[,] getLevelData(int section, int diff, string name)
    {
        string[,] emptyLayout = new string[10, 3];
        
        int unlockedWorld = Singleton<GameGlobalsInduction>.instance.unlockedWorlds;
        if (GamePlayController.instance.IsTutorialOn())
            unlockedWorld = 3;
        
        foreach (levelDataAsset lDA in worlds[unlockedWorld].sections[section].difficults[diff].levelDataAssets)
            if ( lDA.name == name )
                return lDA.levelData;

        DebugManager.cBugError(this, "BULLSHIT");
        return emptyLayout;
    }
}

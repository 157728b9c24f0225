/*
 * BuildManager owns up to three queued build pieces in buildpieces, where slot 0 is the piece
 * being worked on. It also holds one finished piece leaving in exitObject and any pieces pushed
 * out by save-me in exitSaveMeObject. It reacts to GamePlayController events: GameStart loads the
 * world's build and tool prefabs, and BoosterMenuFinished creates the first piece and both tools.
 * AddBuildPiece fills the first free slot, successful touches go to slot 0, and completion moves
 * slot 0 out and shifts the queue forward. Update drives every piece only in PlayerControl status,
 * and tool reloads and save-me removals are deferred through flags it reads.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;

public class BuildManager : Singleton<BuildManager> {

	public enum buildState {TO_ENTRY,IN_QUEUE,BUILDING,EXITING};
	private GameObject buildPiece;
	public GameObject crane;
	private GameObject tool;
	public GameObject toolLeft;
	public GameObject toolRight;
	private GameObject presentationTool;
	/// <summary>
	/// Slot position matches each Build's index field; ExitFirstAndResort keeps the two in step
	/// when it shifts pieces forward.
	/// </summary>
	public Build[] buildpieces= new Build[3] {null,null,null} ;
	
	public Build exitObject;
	public GameObject entryPoint;
	public GameObject exitPoint;
	public GameObject waitPoint;
	public GameObject leftPoint;
	public GameObject rightPoint;	
	public GameObject toolPresentationPoint;
	
	public  float moveSpeedMult=1;
	
	private bool reloadTools;
	private bool waitForFront;
	private int world;
	
	
	/// <summary>
	/// Pieces pushed out by SaveMe; they are destroyed together in Update once clearSaveMeList is
	/// set.
	/// </summary>
	public  List<Build> exitSaveMeObject = new List<Build>();
	private bool clearSaveMeList;

	private void Awake()
	{
		Init();
	}
	
	private void OnEnable()
	{	
		GamePlayController.GameStartEvent			+= GameStart;
		GamePlayController.BoosterMenuFinishedEvent += BoosterMenuFinished;
		GamePlayController.GameEndEvent 			+= GameEnd;
		GamePlayController.AddBuildPieceEvent 		+= GPControllerAddBuildPiece;
		GamePlayController.ElementSuccessfullyTouchedEvent += Screw;
		GamePlayController.BuildPieceCompleteEvent  += Complete;
		GamePlayController.ReloadingStartEvent		+= ReloadingStart;
		GamePlayController.ReloadingEndEvent		+= ReloadingEnd;
		
		GamePlayController.SaveMeEvent				+= SaveMe;
		
		Singleton<GameGlobalsInduction>.instance.UpdateShopItems();
	}
	private void OnDisable()
	{
		GamePlayController.GameStartEvent -= GameStart;
		GamePlayController.BoosterMenuFinishedEvent -= BoosterMenuFinished;
		GamePlayController.GameEndEvent -= GameEnd;
		GamePlayController.AddBuildPieceEvent -= GPControllerAddBuildPiece;
		GamePlayController.ElementSuccessfullyTouchedEvent -= Screw;
		GamePlayController.BuildPieceCompleteEvent -= Complete;
		GamePlayController.ReloadingStartEvent		-= ReloadingStart;
		GamePlayController.ReloadingEndEvent		-= ReloadingEnd;
		
		GamePlayController.SaveMeEvent				-= SaveMe;
	}
	
	public override void Init()
	{
		// The initialized flag makes later calls return at once, so the presentation tool is set
		// up only on the first call.
		if( initialized == true ) return;
		
		initialized = true;
		
		UpdatePresentationTool();
	}
	public void GameStart(int world, int checkPoints, bool tutorial)
	{
		DebugManager.cBug(this,"GameStart(int " +world +",int " +checkPoints+"))");
				
		// Tutorial games skip model loading, and BoosterMenuFinished skips creating pieces, so no
		// pieces exist in a tutorial.
		if(tutorial == true) return;
		
		LoadModels();
		waitForFront= false;
		this.world=world;
		exitSaveMeObject.Clear();
	}
	
	/// <summary>
	/// Folder names are 1-based: unlockedWorlds 0 loads world1/build. The tool comes from the
	/// toolToUse folder, e.g. 2 loads world2/tool, whatever the current world.
	/// </summary>
	public void LoadModels()
	{
		// Load models
		int worldNumber = Singleton<GameGlobalsInduction>.instance.unlockedWorlds+1;
		string worldName =  "world" + worldNumber.ToString() + "/";
		
		tool=Resources.Load("world" + Singleton<GameGlobalsInduction>.instance.toolToUse + "/tool") as GameObject;
		buildPiece=Resources.Load(worldName + "build") as GameObject;	
	}
	
	public void UpdatePresentationTool()
	{
		// toolToUse 0 shows no presentation tool; otherwise any earlier copy is destroyed before a
		// new one is placed on toolPresentationPoint with its MoveTool component disabled.
		if(Singleton<GameGlobalsInduction>.instance.toolToUse == 0 ) return;
		if(presentationTool != null ) Destroy(presentationTool);
		presentationTool = Instantiate(Resources.Load("world" + Singleton<GameGlobalsInduction>.instance.toolToUse + "/tool") as GameObject) as GameObject;
		presentationTool.transform.parent = toolPresentationPoint.transform;
		presentationTool.transform.resetTransform();
		presentationTool.GetComponent<MoveTool>().enabled = false;
	}
	
	
	public void BoosterMenuFinished(bool tutorial)
	{
		if(tutorial == true) return;
		
		DebugManager.cBug(this, "BoosterMenuFinished");
		
		AddFirstPiece();
	}
	
	public void GameEnd()
	{
		DebugManager.cBug(this,"GameEnd()");
		// Each occupied slot loses its crane and piece objects and is unsubscribed through Release
		// before the slot is cleared.
		for( int i=0;i<buildpieces.Length;i++)
		{
			if(buildpieces[i] != null)
			{
				if(buildpieces[i].crane != null)
					Destroy(buildpieces[i].crane.transform.gameObject);
				Destroy(buildpieces[i].gO);
				buildpieces[i].Release();
				buildpieces[i]=null;
			}
		}
		DestroyExitObject();
		
		if(Singleton<GameGlobalsInduction>.instance.chargerLeft != null)
			Singleton<GameGlobalsInduction>.instance.chargerLeft.SendMessage("Deactivate");
		if(Singleton<GameGlobalsInduction>.instance.chargerRight != null)
			Singleton<GameGlobalsInduction>.instance.chargerRight.SendMessage("Deactivate");
		
		// Dropping the prefab references lets Resources.UnloadUnusedAssets at the end release
		// them.
		tool = null;
		buildPiece = null;
		
		if(toolLeft != null )Destroy(toolLeft);
		toolLeft = null;
		if(toolRight != null )Destroy(toolRight);
		toolRight = null;
		
		// The save-me pieces still leaving go now, as GameStart clears their list before the next
		// Update could destroy them through the flag that DestroySaveOut sets.
		foreach(Build piece in exitSaveMeObject)
		{
			Destroy(piece.gO);
			Destroy(piece.crane.transform.gameObject);
			piece.Release();
		}
		DestroySaveOut();
		
		UpdatePresentationTool();
		
		Resources.UnloadUnusedAssets();
	}
	
	private void Screw( GamePlayController.actionElementType type )
	{
		// Only the piece in slot 0 counts touches; the element type is ignored.
		if(buildpieces[0] != null)
		{
			buildpieces[0].Screw();
		}
	}	
	
	public void Complete( int world, bool perfect )
	{
		ExitFirstAndResort();
	}
	
	private void ExitFirstAndResort()
	{
		// If slot 0 has not reached the exit point yet, the exit waits: waitForFront makes
		// BuildPieceArrivedOnBuildingPosition run it when that piece arrives.
		if(buildpieces[0].inFront==false)
		{
			waitForFront=true;
			return;
		}
		
		// The finished piece becomes exitObject and leaves, and the tools go back to their side
		// points until the next piece arrives.
		buildpieces[0].state=BuildManager.buildState.EXITING;
		exitObject=buildpieces[0];
		buildpieces[0]=null;
		toolLeft.transform.parent=rightPoint.transform;
		toolRight.transform.parent = leftPoint.transform;
		
		// Example: slots A, B, C become B, C, empty, with B at index 0 and C at index 1. B is
		// promoted to BUILDING only if it waited in IN_QUEUE; a B still in TO_ENTRY picks BUILDING
		// on arrival from its new index.
		if(buildpieces[1] != null )
		{
			buildpieces[0]=buildpieces[1];
			buildpieces[0].index=0;
			
			toolLeft.transform.parent=rightPoint.transform;
			toolRight.transform.parent = leftPoint.transform;
			if(buildpieces[0].state==BuildManager.buildState.IN_QUEUE)
				buildpieces[0].state=BuildManager.buildState.BUILDING;
			buildpieces[1]=null;
			
		}
		if(buildpieces[2] != null)
		{
			buildpieces[1]=buildpieces[2];
			buildpieces[1].index=1;
			buildpieces[2]=null;
			
		}
	}

	
	private void GPControllerAddBuildPiece() 
	{
		AddNewPiece();
	}
	private void AddFirstPiece()
	{
		// The first piece goes into slot 0 and so starts building as soon as it reaches the entry
		// point.
		buildpieces[0]=new Build((GameObject)Instantiate(buildPiece),this,0);
		buildpieces[0].crane = AddCrane();
		
		// Each tool is spawned from the loaded tool prefab at speed 2; the left tool hangs on
		// rightPoint and the right tool on leftPoint, the same pairing ExitFirstAndResort
		// restores.
		toolLeft= Instantiate(tool) as GameObject;
		toolLeft.SendMessage("SetSpeed", 2.0f, SendMessageOptions.DontRequireReceiver);
		toolLeft.transform.parent=rightPoint.transform;
		toolLeft.transform.resetTransform();
		toolLeft.BroadcastMessage("SetDefaultPos",SendMessageOptions.DontRequireReceiver);
			
		toolRight= Instantiate(tool) as GameObject;
		toolRight.SendMessage("SetSpeed", 2.0f, SendMessageOptions.DontRequireReceiver);
		toolRight.transform.parent=leftPoint.transform;
		toolRight.transform.resetTransform();
		toolRight.BroadcastMessage("SetDefaultPos",SendMessageOptions.DontRequireReceiver);
		
		// Each charger targets the tool hanging on its own side's point: chargerLeft gets
		// toolRight, which sits on leftPoint.
		if(Singleton<GameGlobalsInduction>.instance.chargerLeft != null)
		{
			Singleton<GameGlobalsInduction>.instance.chargerLeft.SendMessage("SetTarget", toolRight.transform ,SendMessageOptions.RequireReceiver );
			Singleton<GameGlobalsInduction>.instance.chargerLeft.SendMessage("Activate");
		}
		if(Singleton<GameGlobalsInduction>.instance.chargerRight != null)
		{
			Singleton<GameGlobalsInduction>.instance.chargerRight.SendMessage("SetTarget", toolLeft.transform,SendMessageOptions.RequireReceiver );
			Singleton<GameGlobalsInduction>.instance.chargerRight.SendMessage("Activate");
		}
	}
	
	private Crane AddCrane()
	{
		GameObject craneObject=Instantiate(crane) as GameObject;
		Crane newCrane=craneObject.GetComponent<Crane>();
		StartCoroutine(CraneStartPos(newCrane.anim,newCrane));
		return newCrane;
	}
	
	private IEnumerator CraneStartPos(Animation anim,Crane cr)
	{
		// World 4 plays crane clip 1, and the world field itself is set to 1.
		if(world==4) world=1;
		anim.Play(world.ToString());
		// The clip starts with the crane at local position (10,10,10); after one frame the clip
		// stops and the crane returns to its local origin.
		cr.craneTransform.localPosition=Vector3.one*10;
		yield return new WaitForEndOfFrame();
		anim.Stop();
		cr.craneTransform.localPosition=Vector3.zero;
	}
	
	private void AddNewPiece()
	{
		// Fills the first empty slot with its own index; with all three slots full, no piece is
		// added.
		for( int i=0;i<buildpieces.Length;i++)
		{
			if(buildpieces[i]==null)
			{
				buildpieces[i]=new Build((GameObject)Instantiate(buildPiece),this,i);
				buildpieces[i].crane=AddCrane();
				return;
			}
		}		
		
	}
	
	private void Update() 
	{ 
		// In any game status other than PlayerControl, nothing moves and no deferred removal or
		// reload runs.
		if(Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.PlayerControl){
			for( int i=0;i<buildpieces.Length;i++)
			{
				if(buildpieces[i]!=null)
					buildpieces[i].BuildUpdate();
			}
			if(exitObject!=null)
				exitObject.BuildUpdate();
			foreach(Build piece in exitSaveMeObject)
			{
				if(piece!=null)
					piece.BuildUpdate();
			} 
			// Save-me pieces are destroyed here, after the loop above, because DestroySaveOut is
			// called from inside that loop, and removing items from a List during foreach throws.
			// One piece reaching its leave point removes every save-me piece at once.
			if(clearSaveMeList == true)
			{
				clearSaveMeList=false;
				foreach(Build piece in exitSaveMeObject)
				{
					if(piece!=null)
					{
						Destroy(piece.gO);
						Destroy(piece.crane.transform.gameObject);
						piece.Release();
					}
				}
				exitSaveMeObject.Clear();
			}
		
			// The reload waits until the slot 0 piece has no take playing, checked each frame.
			if( reloadTools==true && buildpieces[0].IsPlaying()==false)
			{
				reloadTools=false;
				StartCoroutine(ReloadTools());
			}
		}
	}

	/// <summary>
	/// Reloads the tools one after the other: each moves to ReloadPosition, plays reload, then
	/// hangs on the slot 0 piece's tool mount. The sequence takes 0.1+0.65+1.5+0.65+1.5 = 4.4
	/// seconds.
	/// </summary>
	private IEnumerator ReloadTools()
	{
		yield return new WaitForSeconds(0.1f);
		toolLeft.transform.parent=ObjectManager.getGameObject("ReloadPosition").transform;
		yield return new WaitForSeconds(0.65f);
		toolLeft.SendMessage("Play","reload",SendMessageOptions.DontRequireReceiver); 
		yield return new WaitForSeconds(1.5f);
		toolLeft.transform.parent=buildpieces[0].sAnim.toolLeft.transform;
		toolRight.transform.parent=ObjectManager.getGameObject("ReloadPosition").transform;
		yield return new WaitForSeconds(0.65f);
		toolRight.SendMessage("Play","reload",SendMessageOptions.DontRequireReceiver); 
		yield return new WaitForSeconds(1.5f);
		toolRight.transform.parent=buildpieces[0].sAnim.toolRight.transform;
		
	}
	
	public void DestroyExitObject()
	{
		// Returns at once with no exit object, as when GameEnd calls it with none leaving.
		if(exitObject==null) return;
		
		if(exitObject.crane != null )
		{
			Destroy(exitObject.crane.craneTransform.gameObject);
		}
		if(exitObject.gO != null )
		{
			 Destroy(exitObject.gO);
		}
		exitObject.Release();
		exitObject=null;
	}
	
	
	
	
	public float GetMoveSpeed()
	{
		// Example: moveSpeedMult 1 and game speed 3 give 3; Build scales this by 2 toward the
		// entry, 1.5 toward the exit and 1 when leaving.
		return  moveSpeedMult * GamePlayController.instance.GetSpeed();
	}
	
	public float GetSpeedMult()
	{
		// Ratio of current speed to the starting base, e.g. 6 over a base of 4 gives 1.5.
		return GamePlayController.instance.GetSpeed() / GamePlayController.instance.startSpeedBase;
	}
	
	public void NewToolParent()
	{
		// Hangs both tools on the tool mount objects of the slot 0 piece;
		// BuildPieceArrivedOnBuildingPosition calls it only with slot 0 occupied.
		toolLeft.transform.parent= buildpieces[0].sAnim.toolLeft.transform ;
		toolRight.transform.parent = buildpieces[0].sAnim.toolRight.transform ;
	}
	
	public void BuildPieceArrivedOnBuildingPosition()
	{
		// The deferred exit runs first, so NewToolParent uses whatever piece is in slot 0
		// afterwards; with none left the tools stay on their points.
		if(waitForFront == true)
		{
			waitForFront=false;
			ExitFirstAndResort();
		}
		if(buildpieces[0] != null)
			NewToolParent();
		// Activate is broadcast to each tool and its children, whether or not a slot 0 piece
		// remains.
		toolLeft.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		toolRight.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		
		
	}
	
	private void ReloadingStart()
	{
		// Reloading runs the tools at speed 6 instead of 2 and requests ReloadTools, which Update
		// starts once slot 0 is idle.
		toolLeft.SendMessage("SetSpeed", 6.0f, SendMessageOptions.DontRequireReceiver);
		toolRight.SendMessage("SetSpeed", 6.0f, SendMessageOptions.DontRequireReceiver);
		reloadTools=true;
	}
	
	private void ReloadingEnd()
	{
		toolLeft.SendMessage("SetSpeed", 2.0f, SendMessageOptions.DontRequireReceiver);
		toolRight.SendMessage("SetSpeed", 2.0f, SendMessageOptions.DontRequireReceiver);
		// Clearing the flag cancels a reload that Update has not started yet; a ReloadTools
		// coroutine already running continues.
		reloadTools=false;
	}
	
	private void SaveMe(int saveMeOut)
	{
		// Codes 0 and 1 leave the queue as is, 2 pushes out slot 2, and 3 pushes out slots 1 and
		// 2; slot 0 is never removed here. Pushed-out pieces leave from where they stand and stay
		// in exitSaveMeObject until destroyed.
		if(saveMeOut == 0 || saveMeOut == 1 ) return;
		
		if(saveMeOut == 2 && buildpieces[2] != null ) {
			buildpieces[2].SaveMeOut();
			exitSaveMeObject.Add(buildpieces[2]);
			buildpieces[2] = null;
		}
		if(saveMeOut == 3 )
		{
			if(buildpieces[1] != null ) {
				buildpieces[1].SaveMeOut();
				exitSaveMeObject.Add(buildpieces[1]);
				buildpieces[1] = null;
			}
			if(buildpieces[2] != null ) {
				buildpieces[2].SaveMeOut();
				exitSaveMeObject.Add(buildpieces[2]);
				buildpieces[2] = null;
			}
		}
	}
	
	public void DestroySaveOut()
	{
		// Only sets the flag; Update destroys the whole list after its loop.
		clearSaveMeList = true;
	}
	
}

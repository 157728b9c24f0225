/*
 * Build moves one build piece and its crane through the states that BuildManager drives. A piece
 * spawns right of the entry point and travels to it. It then either starts building in slot 0 or
 * waits, slides to the exit point to be worked on, and finally leaves to the left. BuildManager
 * calls BuildUpdate every frame, forwards taps through Screw, and changes state and index when it
 * reshuffles its slots. CheckScrews turns counted taps into the next numbered take_ animation once
 * the piece is in front. The crane is placed on the piece after every move, so it must be assigned
 * before the first update.
 */
using UnityEngine;

public class Build
{

	public GameObject gO;
	public SimpleAnimBuild sAnim;
	public BuildManager.buildState state;
	public BuildManager buildManager;
	public int index;
	public Crane crane;
	public int screws;
	public bool inFront;
	/// <summary>
	/// Unlocked-world index captured at construction; it selects the animationTasks entry for the
	/// screw mapping and the crane clip number world+1.
	/// </summary>
	private int world;
	private int doneScrews=1;
	private float screwMapping;
	
	private bool saveMeOut;
	private Vector3 saveMeOutPos;
	
	
	public Build(GameObject gO, BuildManager buildManager,int index)
	{
		this.gO=gO;
		this.buildManager=buildManager;
		this.index=index;
		
		sAnim=gO.GetComponent<SimpleAnimBuild>();
		sAnim.StartStop("start");
		state=BuildManager.buildState.TO_ENTRY;
		
		
		Vector3 spawnPos=buildManager.entryPoint.transform.position;
		// Spawns 8 units along +x from the entry point, so TO_ENTRY first moves it back onto the
		// entry point.
		spawnPos.x+=8;	
		
		gO.transform.position=spawnPos;
		world=Singleton<GameGlobalsInduction>.instance.unlockedWorlds;
		GamePlayController.StartFeverModeEvent += StartFeverMode;
		GamePlayController.EndFeverModeEvent += EndFeverMode;
		
	}
	
	~Build()
	{
		GamePlayController.StartFeverModeEvent -= StartFeverMode;
		GamePlayController.EndFeverModeEvent -= EndFeverMode;
	}
	
	/// <summary>
	/// BuildManager calls this as it destroys the piece; the static events would keep it alive.
	/// </summary>
	public void Release()
	{
		GamePlayController.StartFeverModeEvent -= StartFeverMode;
		GamePlayController.EndFeverModeEvent -= EndFeverMode;
	}
	
	private void StartFeverMode()
	{
	}
	
	private void EndFeverMode()
	{
	}
	
	public void BuildUpdate()
	{
		Move();
		if(state==BuildManager.buildState.BUILDING)
			CheckScrews();
		// Runs after Move, so the crane sits on the piece's position for this frame.
		crane.craneTransform.position = gO.transform.position;
	}
	
	private void Move()
	{
		switch( state )
		{
			case BuildManager.buildState.TO_ENTRY:
			Vector3 toEntry=buildManager.entryPoint.transform.position - gO.transform.position;
			toEntry=toEntry.normalized;
			toEntry*=Time.deltaTime;
			// The entry approach runs at twice the manager speed, e.g. GetMoveSpeed 3 gives 6
			// units per second; arrival is judged on x alone, within 0.45.
			toEntry*=buildManager.GetMoveSpeed() *2;
			gO.transform.position+=toEntry;
			if(Mathf.Abs(buildManager.entryPoint.transform.position.x - gO.transform.position.x)<=0.45f)
			{ 
					// The slot index at arrival decides the state, so a piece shifted into slot 0
					// while still travelling starts building as soon as it arrives.
					if(index==0)
					state=BuildManager.buildState.BUILDING;
					else 
					state=BuildManager.buildState.IN_QUEUE;
			}
			break;
				
			case BuildManager.buildState.IN_QUEUE:
			// Slot 2 holds at the entry point; slots 1 and 0 move on toward the wait point.
			if(index==2)
				break;
			
			if(index==1)
			{
				// Slot 1 snaps onto the wait point once within 0.45 on z and stays there, since
				// the break skips the move below.
				if(Mathf.Abs(buildManager.waitPoint.transform.position.z - gO.transform.position.z)<=0.45f)
				{
					gO.transform.position=buildManager.waitPoint.transform.position;
					break;
				}
			}
			
			Vector3 toWaitPoint=buildManager.waitPoint.transform.position - gO.transform.position;
			toWaitPoint=toWaitPoint.normalized;
			toWaitPoint*=Time.deltaTime;
			toWaitPoint*=buildManager.GetMoveSpeed() *2;
			gO.transform.position+=toWaitPoint;
			break;
			
			case BuildManager.buildState.BUILDING:
				// Once inFront is set, the piece stays on the exit point while it is worked on.
				if(inFront == true)
					break;
				Vector3 toExit=buildManager.exitPoint.transform.position - gO.transform.position;
				toExit=toExit.normalized;
				toExit*=Time.deltaTime;
				toExit*=buildManager.GetMoveSpeed() * 1.5f ;
				gO.transform.position+=toExit;
				// Arrival within 0.45 on z snaps the piece, sets inFront (which CheckScrews
				// requires), has BuildManager rehang and activate the tools, and plays crane clip
				// world+1.
				if(Mathf.Abs(buildManager.exitPoint.transform.position.z - gO.transform.position.z)<=0.45f)
				{
					gO.transform.position=buildManager.exitPoint.transform.position;
					inFront = true;
					Singleton<BuildManager>.instance.BuildPieceArrivedOnBuildingPosition();
					
					
					crane.anim.Play((world+1).ToString());
				}
				break;
				
			case BuildManager.buildState.EXITING:
				// A save-me piece leaves from where it was pushed out and a finished piece from
				// the exit point; either target is moved 12 units along -x and approached at plain
				// speed.
				Vector3 leavePoint=saveMeOut ? saveMeOutPos : buildManager.exitPoint.transform.position;   
				leavePoint.x -= 12;
				
				Vector3 toLeavePoint=leavePoint - gO.transform.position ;
				toLeavePoint=toLeavePoint.normalized;
				toLeavePoint*=Time.deltaTime;
				toLeavePoint*=buildManager.GetMoveSpeed();
				gO.transform.position+=toLeavePoint;
				
				if(Mathf.Abs(leavePoint.x - gO.transform.position.x)<=0.45f)
				{
					// The save-me path only sets a flag that BuildManager reads after its update
					// loop; the normal path destroys exitObject right away.
					if( saveMeOut==true  )
						buildManager.DestroySaveOut();
					else
						buildManager.DestroyExitObject();
				}
				break;
		}
	}
	
	public void Screw()
	{
		screws++;
	}
	
	private void CheckScrews()
	{
		float animationTaskCount=Singleton<GameGlobalsInduction>.instance.animationTasks[world];
		// Example: 60 screws per piece at 4 touches each gives 15, minus 5 is 10, and over 5 tasks
		// gives a mapping of 2.
		screwMapping = ((float)GamePlayController.instance.GetScrewsPerPiece () / (float)GamePlayController.instance.touchesPerAnimationScrew -5) / animationTaskCount;
		
		// Integer division: 11 taps at 4 per screw count as 2 animation screws.
		int animationScrews = screws / GamePlayController.instance.touchesPerAnimationScrew;
		
		// doneScrews starts at 1. With a mapping of 2, take_0 needs animationScrews 3 (12 taps at
		// 4 per screw), and take_1 needs animationScrews 5.
		if( (doneScrews) * screwMapping < animationScrews )
		{
			// While a take plays, during reload, or before the piece is in front, the check simply
			// retries next frame; taps keep counting meanwhile.
			if( sAnim.isPlaying() == true ) return;
			if( GamePlayController.instance.IsReloading() == true ) return;
			if(inFront == false) return;
			
			float boost;
			// Takes play at 1.2 times speed, or 1.85 during fever mode, set on every state of the
			// animation.
			boost=1.2f;
			
			if(GamePlayController.instance.feverMode == true )
			{
				boost=1.85f;
			}
			
			foreach( AnimationState state in sAnim.anim )
			{
				state.speed = boost;
			}
			int id = doneScrews - 1;
			// No take plays past the task count of the current unlocked world, so further taps
			// change nothing.
			if( id >= Singleton<GameGlobalsInduction>.instance.animationTasks[Singleton<GameGlobalsInduction>.instance.unlockedWorlds] )
			{
				return;
			}
			
			sAnim.Play("take_" + (id).ToString());
			doneScrews++;
		}
	}	
	
	public bool IsPlaying()
	{
		return sAnim.isPlaying();
	}
	
	public void SaveMeOut()
	{
		Debug.Log("SaveMeOut");
		saveMeOut=true;
		// Stores the current position as the leave target and switches straight to EXITING,
		// whatever the previous state.
		saveMeOutPos=gO.transform.position;
		state=BuildManager.buildState.EXITING;
			
		
	}
}

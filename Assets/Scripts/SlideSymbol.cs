/*
 * A slide symbol the player swipes left or right. It stays hidden until it comes within z 11.5 and
 * widens its box collider toward empty neighbouring lanes. When touched, once the tutorial lock is
 * lifted and while unlocked, it registers with GamePlayController for its slide direction. A
 * successful slide removes its sphere collider, fades it and moves its parent sideways each frame,
 * destroying the parent after 1.5 units. Lock and UnLock swap the dark, normal or green textures,
 * and god mode solves the symbol by itself once it reaches z 0 during player control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlideSymbol : MonoBehaviour
{
    public CustomDataType.tDirection slideDir;
    public GameObject hudTextPosRight;
    public GameObject hudTextPosLeft;
    public SphereCollider coll;
    public AutoFade autoFadeThis;
    public AutoFade autoFadeArrow;
    /// <summary>
    /// Touch debounce: set on a registered touch and cleared two end-of-frames later by
    /// pressReleaseDelayed.
    /// </summary>
    private bool lastPressStatus;
    public bool locked;
    private Color originalColor;
    /// <summary>
    /// Set by a successful DestroyMe. Update then slides the parent, and Lock refuses to run.
    /// </summary>
    private bool move;
    /// <summary>
    /// Stays true until the symbol first comes within z 11.5. During a tutorial it stays true, so
    /// visibility is rechecked every frame.
    /// </summary>
    private bool waitForShow;

    public Shield shield;
    public Texture2D normal;
    public Texture2D red;
    public Texture2D green;
    public Texture2D dark;

    /// <summary>
    /// Set on each enable; touches are ignored until UndoTutorialLock clears it.
    /// </summary>
    bool tutorialLock;
	
	private float slideStartX;
    private bool destroyMe;

    public LevelDataPositionInfo lPosInfo;
    public BoxCollider bColl;

    private bool godMode;
    private bool godSolved;

    void OnEnable()
    {
        godMode = Preferences.instance.godMode;
        this.renderer.enabled = false;
        this.autoFadeArrow.objectToFade.renderer.enabled = false;
        this.waitForShow = true;

        if (GamePlayController.instance.feverMode)
		{
			SetColorWhenUnlocked("green");
		}

        // A TutorialPositionCheck is added on each enable and marked as a slide element.
        TutorialPositionCheck tPosCheck = this.gameObject.AddComponent<TutorialPositionCheck>();
        tPosCheck.SetType(GamePlayController.actionElementType.SLIDE);
        tutorialLock = true;
    }

    public void SetLevelDataInfo(LevelDataPositionInfo lPosInfo)
    {
        this.lPosInfo = lPosInfo;
        CheckCollider();
    }

    private void CheckCollider()
    {
        // The level grid has three lanes indexed by myPosY, and "-" marks an empty cell. Lane 0
        // always grows left and lane 2 always grows right, and any side with an empty neighbour
        // grows too. Other myPosY values leave the collider unchanged.
        bool addLeft = false;
        bool addRight = false;
        if (this.lPosInfo.myPosY == 0)
        {
            addLeft = true;
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 1] == "-")
            {
                addRight = true;
            }
        }
        if (this.lPosInfo.myPosY == 1)
        {
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 0] == "-")
            {
                addLeft = true;
            }
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 2] == "-")
            {
                addRight = true;
            }
        }
        if (this.lPosInfo.myPosY == 2)
        {
            addRight = true;
            if (lPosInfo.myLevelData[lPosInfo.myPosX, 1] == "-")
            {
                addLeft = true;
            }
        }
        // Both sides: 0.4 wider with the centre kept, so 0.2 extra each way.
        if ((addLeft) && (addRight))
        {
            Vector3 bCollVector = this.bColl.size;
            bCollVector.x += 0.4f;
            this.bColl.size = bCollVector;
        }
        // One side: 0.2 wider with the centre shifted 0.1 that way, so only that edge moves.
        // Example: size 1 at centre 0 becomes size 1.2 at centre -0.1, spanning -0.7 to 0.5
        // instead of -0.5 to 0.5.
        if ((addLeft) && (!addRight))
        {
            Vector3 bCollVector = this.bColl.size;
            bCollVector.x += 0.2f;
            this.bColl.size = bCollVector;

            bCollVector = this.bColl.center;
            bCollVector.x -= 0.1f;
            this.bColl.center = bCollVector;
        }
        if ((!addLeft) && (addRight))
        {
            Vector3 bCollVector = this.bColl.size;
            bCollVector.x += 0.2f;
            this.bColl.size = bCollVector;

            bCollVector = this.bColl.center;
            bCollVector.x += 0.1f;
            this.bColl.center = bCollVector;
        }
    }

    public void UndoTutorialLock()
    {
        this.tutorialLock = false;
    }
    
	public void SetDir(int dir)
	{
		// Only -1 and 1 are mapped; any other value keeps the current direction.
		if (dir == -1)
		{
			this.slideDir = CustomDataType.tDirection.LEFT;
		}
		if (dir == 1)
		{
			this.slideDir = CustomDataType.tDirection.RIGHT;
		}
	}

    public void OnFingerOnObject()
    {
        Debug.Log("OnFingerOnObject()");
        if (this.tutorialLock)
        {
            return;
        }
        if (this.locked)
        {
            return;
        }
        // Registers at most once until pressReleaseDelayed clears the flag two end-of-frames
        // later, so a finger held on the symbol does not register every frame.
        if (!this.lastPressStatus)
        {
            this.lastPressStatus = true;
            StopCoroutine("pressReleaseDelayed");
            StartCoroutine(pressReleaseDelayed());

			this.RegisterForSlide();
        }
    }

	private void RegisterForSlide()
	{
		if (this.slideDir == CustomDataType.tDirection.LEFT)
		{
			GamePlayController.instance.RegisterForSlideL(this.gameObject);
		}
		if (this.slideDir == CustomDataType.tDirection.RIGHT)
		{
			GamePlayController.instance.RegisterForSlideR(this.gameObject);
		}
	}

    IEnumerator pressReleaseDelayed()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        this.lastPressStatus = false;
    }

    public void Lock()
    {
		// Skipped while reloading. ReloadLock is the variant without this check and without the
		// movement check.
		if (this.locked || GamePlayController.instance.IsReloading())
		{
			return;
		}

        if (this.move)
        {
            return;
        }
        if (this == null)
        {
            return;
        }
        if (this.renderer == null)
        {
            return;
        }
        this.locked = true;

        this.originalColor = this.renderer.material.color;
        this.SetColor("dark");
    }

    public void ReloadLock()
    {
		if (this.locked)
		{
			return;
		}

        this.locked = true;

        this.originalColor = this.renderer.material.color;
        this.SetColor("dark");
    }

    public void UnLock()
    {
		// Unlocking always sets a texture, green in fever mode and normal otherwise, whatever the
		// state before.
		if (GamePlayController.instance.IsFeverMode())
		{
			this.SetColor("green");
		}
		else
		{
			this.SetColor("normal");
		}
        this.locked = false;
    }

	public void SetColor(string color)
	{
		// Any name other than the four known ones leaves no texture.
		Texture2D tex = null;
		
		if (color == "normal")
		{
            tex = this.normal;
		}
        if (color == "green")
        {
            tex = this.green;
        }
        if (color == "red")
        {
            tex = this.red;
        }
		if (color == "dark")
		{
			tex = this.dark;
		 }
		renderer.material.mainTexture = tex;
	}

	public void SetColorWhenUnlocked(string color)
	{
		// A locked symbol keeps its dark texture, for example when fever mode turns symbols green.
		if (this.locked)
		{
			return;
		}
		this.SetColor(color);
	}
	
	public void EnterOut()
	{
		// Leaving without success only removes the sphere collider: there is no slide, fade or
		// sound.
		this.DestroyMe(false, false);
	}
	

    public void Success()
    {
        this.DestroyMe(false, true);
    }

    public void DestroyMe(bool holds, bool successTouch)
    {
        // Guards against repeats, so the collider removal and slide start happen once however
        // often DestroyMe is called.
        if (this.destroyMe)
        {
            return;
        }
        this.destroyMe = true;

        if (coll != null)
        {
            coll.enabled = false;
        }
        if (coll != null)
        {
            Destroy(coll);
        }

        if (successTouch == true)
        {
            // The box collider is turned off and the start x is recorded; Update ends the slide
            // when the symbol is more than 1.5 units from it.
            this.bColl.enabled = false;
            move = true;
            slideStartX = this.gameObject.transform.position.x;

            autoFadeThis.activate();
            autoFadeArrow.activate();

            GlobalSoundManager.instance.playSound("symbolSlide");
        }
        
    }

    private List<GameObject> particleList = new List<GameObject>();
    /// <summary>
    /// Starts above the 0.015 s threshold, so the first slide frame spawns particles at once.
    /// </summary>
    private float particlePause = 1.0f;

	private void ShowInteractionEffect()
	{
	}

    private void ShowSlideInteractionEffect(CustomDataType.tDirection slideDir)
    {
        Vector3 pos = new Vector3();
        Vector3 offsetToUp = new Vector3(0, 0.2f, 0);
        // The effect spawns 0.5 units on the side opposite the slide direction, raised 0.2 units.
        if (slideDir == CustomDataType.tDirection.LEFT)
        {
            pos = new Vector3(0.5f, 0.0f, 0.0f);
        }
        if (slideDir == CustomDataType.tDirection.RIGHT)
        {
            pos = new Vector3(-0.5f, 0.0f, 0.0f);
        }


        // Spawns a ball and a randomly rotated bolt, then waits until more than 0.015 s of frame
        // time has built up. At 60 fps (about 0.0167 s a frame) that is every other frame: spawn,
        // add 0.0167, spawn.
        if (this.particlePause > 0.015f)
        {
            this.particlePause = 0.0f;
            GameObject inst = InductionObjectPool.instance.ShowPoolObject("electricBall", this.transform.position + pos + offsetToUp);
            particleList.Add(inst);
            inst = InductionObjectPool.instance.ShowPoolObject("electricBoltSmall", this.transform.position + pos + offsetToUp);
            inst.transform.rotation = UnityEngine.Random.rotation;
            particleList.Add(inst);
        }
        else
        {
            this.particlePause += Time.deltaTime;
        }
        foreach (GameObject particle in particleList)
        {
            particle.transform.setZ(this.transform.position.z);
        }

    }

    void Update()
    {
        if (this.waitForShow)
        {
            // Outside a tutorial, the first frame at or below z 11.5 shows the symbol and it stays
            // shown. During a tutorial it is hidden again if z goes back above 11.5.
            if (this.gameObject.transform.position.z <= 11.5f)
            {
                if (!GamePlayController.instance.IsTutorialOn())
                {
                    this.waitForShow = false;
                }
                this.renderer.enabled = true;
                this.autoFadeArrow.objectToFade.renderer.enabled = true;
            }
            else
            {
                this.renderer.enabled = false;
                this.autoFadeArrow.objectToFade.renderer.enabled = false;
            }
        }

        if (this.move)
        {
            // The distance is measured in world x from slideStartX, while the step below moves the
            // parent's local x by 7 units a second. With matching scales, 1.5 units take about
            // 0.21 s.
            if (Mathf.Abs(this.gameObject.transform.position.x - slideStartX) > 1.5f)
            {
			    this.ShowInteractionEffect();
                particleList.Clear();
                Destroy(this.gameObject.transform.parent.gameObject);
			}
			else
            {   
                Vector3 pos = this.gameObject.transform.parent.localPosition;
                if (this.slideDir == CustomDataType.tDirection.LEFT)
				{
					pos.x -= 7.0f * Time.deltaTime;
				}
				if (this.slideDir == CustomDataType.tDirection.RIGHT)
				{
					pos.x += 7.0f * Time.deltaTime;
				}
                this.gameObject.transform.parent.localPosition = pos;

                ShowSlideInteractionEffect(this.slideDir);
			}
        }
        
        // God mode solves each symbol once: at or past z 0 during player control, it succeeds by
        // itself and reports a successful slide touch.
        if (this.godMode && !this.godSolved)
        {
            if (GameGlobals.instance.getGameStatus() == GameGlobals.GameStatus.PlayerControl)
            {
                if (this.gameObject.transform.position.z <= 0.0f)
                {
                    this.godSolved = true;
                    this.Success();
                    GamePlayController.instance.ElementSuccessfullyTouched(this.gameObject, GamePlayController.actionElementType.SLIDE);
                }
            }
        }
    }
}

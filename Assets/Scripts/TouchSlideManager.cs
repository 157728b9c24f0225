/*
 * Turns held mouse movement in the Windows or macOS editor, or touch movement on other platforms,
 * into four-way slide gestures. Each frame Update clears the running total when nothing is held.
 * Then getScreenTouches reads the mouse or first touch, and determineSlide adds its movement to
 * deltaPosAdd. Past the squared thresholds set in Start, dot products with horVec and verVec pick
 * a direction, whose method name is sent to messageTarget. Each slide starts a pause of
 * pauseDuration seconds that ignores input and ends by zeroing the total. Static helpers measure
 * two-finger rotation and pinch, and GetMultiScreenTouches with DetermineSlide(fingerId) track
 * per-finger totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchSlideManager : MonoBehaviour
{
    public GameObject disableGuiTarget;
    public GameObject messageTarget;
    public string leftSlideFunction;
    public string rightSlideFunction;
    public string upSlideFunction;
    public string downSlideFunction;
    public bool activateOnStart = true;
    /// <summary>
    /// Read only in Start. With usePixelThreshold it is a pixel distance on a 1024-wide screen;
    /// otherwise the screen width is divided by it, so a larger value means a shorter slide.
    /// </summary>
    public float slideThreshold = 10f;
    public float slideThreshold_Hor = 10f;
    public float slideThreshold_Vert = 10f;
    public Vector2 horVec = new Vector2(1.0f, 0.0f);
    /// <summary>
    /// Minimum absolute dot product between the normalized slide and horVec; 0.5 accepts slides
    /// less than 60 degrees off the axis. verThreshold works the same way for verVec.
    /// </summary>
    public float horThreshold = 0.5f;
    public Vector2 verVec = new Vector2(0.0f, 1.0f);
    public float verThreshold = 0.5f;
    public bool usePixelThreshold = false;
    public bool useUnevenSlideThreshold = false;
    public float pauseDuration = 0.5f;

    /// <summary>
    /// Per-finger records keyed by fingerId, used only by GetMultiScreenTouches and DetermineSlide;
    /// removeTouches is scratch space for pruning them.
    /// </summary>
    private Dictionary<int, ScreenTouch> screenTouches = new Dictionary<int, ScreenTouch>();
    private List<int> removeTouches = new List<int>();

    /// <summary>
    /// Squared distances set in Start. In even mode only sThrSq is nonzero; in uneven mode only the
    /// horizontal and vertical pair are.
    /// </summary>
    private float sThrSq;
    private float sThrSq_Hor;
    private float sThrSq_Vert;
    private bool  touch;
    private bool  touchReleased;
    private Vector2 touchDeltaPos;
    private Vector2 touchPos;
    private Vector3 lastTouchPos;
    private Vector2 deltaPosAdd = new Vector2(0,0);
    private Vector2 deltaPosAdd_Directional = new Vector2(0,0);
    private bool  slidePause = false;
    private float slidePauseTimer;
    private bool  activated;
    private bool thresholdReached = false;
    private Vector3 lastRaycastHitPosition;

    /// <summary>
    /// Static, so every instance and every caller of getRotation share one rotation history; true
    /// makes the next getRotation call only record a starting vector.
    /// </summary>
    private static bool initRotation = true;

    private struct ScreenTouch
    {
        public int fingerId;
        public Vector2 touchDeltaPos;
        public Vector2 touchDeltaPosAdd;
        public Vector2 touchPos;
    }

    /// <summary>
    /// Outside the editor it searches this frame's touches for the finger. In the editor, or when
    /// no touch matches, it returns a Touch with default field values.
    /// </summary>
    public static Touch getTouch(int fingerId)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (fingerId == touch.fingerId)
                    {
                        return touch;
                    }
                }
            }
        }

        return new Touch();
    }

	/// <summary>
	/// Clears the rotation values, that can still be in memory, when not continuing rotation.
	/// </summary>
	public static void clearRotationValues()
	{
		initRotation = true;
	}

	private static Vector2 lastRotVector;
	private static float lastRotAngle;

    /// <summary>
    /// Returns how far the rotation vector's tip moved since the previous call, signed by whether
    /// the Atan2 angle grew or shrank. For example, previous vector (1,0) and now (0,1) give an
    /// angle change of about +1.571, sign +1, and a vector change (-1,1) of length about 1.414, so
    /// about 1.414 is returned.
    /// </summary>
    public static float getRotation(Vector2 originPoint, Vector2 rotationPoint)
    {
        Vector2 rotVector = rotationPoint - originPoint;
        float rotAngle = Mathf.Atan2(rotVector.y, rotVector.x);

        Vector2 rotVectorDelta = rotVector - lastRotVector;
        float rotAngleDelta = rotAngle - lastRotAngle;
        // Atan2 jumps by 2π where the vector crosses the negative x axis; the change is taken the short way round.
        if (rotAngleDelta > Mathf.PI) rotAngleDelta -= 2 * Mathf.PI;
        else if (rotAngleDelta < -Mathf.PI) rotAngleDelta += 2 * Mathf.PI;
        // Only the sign of the angle change is kept, so the size comes from the vector change
        // alone; an unchanged angle returns zero even if the vector's length changed.
        if (rotAngleDelta != 0)
        {
            rotAngleDelta = Mathf.Sign(rotAngleDelta);
        }
        float rotAmount = rotAngleDelta * rotVectorDelta.magnitude;
        lastRotAngle = rotAngle;
        lastRotVector = rotVector;

        // The last values are stored before this check, so the call after clearRotationValues
        // returns 0 but still sets the start for the next call.
        if (initRotation)
        {
            initRotation = false;
            return 0;
        }

        return rotAmount;
    }

    /// <summary>
    /// Looks only at the first two entries of Input.touches, and only in frames where at least one
    /// of them moved. Returns the change in their separation: positive when they spread, negative
    /// when they close. A change whose size does not exceed minPinchDistance returns 0.
    /// </summary>
    public static float getPinch(float minPinchDistance)
    {
        if (Input.touchCount >= 2)
        {
            Touch touch1 = Input.touches[0],
                  touch2 = Input.touches[1];

            if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
            {
                // distPrior is the distance one frame earlier, rebuilt from deltaPosition.
                float distNow = Vector2.Distance(touch1.position, touch2.position);
                float distPrior = Vector2.Distance(touch1.position - touch1.deltaPosition,
                                                   touch2.position - touch2.deltaPosition);

                // For example, fingers 100 pixels apart now and 90 a frame earlier give 10, which
                // is returned when minPinchDistance is below 10.
                float deltaDist = distNow - distPrior;

                if (Mathf.Abs(deltaDist) > minPinchDistance)
                {
                    return deltaDist;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Thresholds are computed once here from Screen.width, so later changes to the threshold
    /// fields or the screen width are not picked up.
    /// </summary>
    void Start()
    {
        if (usePixelThreshold)
        {
            float baseGuiScreenWidth = 1024.0f;

            // Pixel mode scales the distance by the screen width relative to 1024: slideThreshold
            // 10 on a 2048-wide screen becomes 20 pixels.
            float screenRatio = Screen.width / baseGuiScreenWidth;
            sThrSq = slideThreshold * screenRatio;
            sThrSq_Hor = slideThreshold_Hor * screenRatio;
            sThrSq_Vert = slideThreshold_Vert * screenRatio;
        }
        else
        {
            // Here the value divides the width: 1024 / 10 gives 102.4 pixels. A threshold of 0
            // gives an infinite distance, so no slide that relies on it is ever reported.
            sThrSq = Screen.width / slideThreshold;
            sThrSq_Hor = Screen.width / slideThreshold_Hor;
            sThrSq_Vert = Screen.width / slideThreshold_Vert;
        }

        // Squaring lets the distances be compared with sqrMagnitude without a square root. In
        // uneven mode the shared check becomes 0, so any nonzero total passes it and the separate
        // axis distances decide. In even mode it is the reverse: 102.4 becomes 10485.76, and both
        // axis checks pass at 0.
        if (useUnevenSlideThreshold)
        {
            sThrSq = 0;
            sThrSq_Hor *= sThrSq_Hor;
            sThrSq_Vert *= sThrSq_Vert;
        }
        else
        {
            sThrSq *= sThrSq;
            sThrSq_Hor = 0;
            sThrSq_Vert = 0;
        }

        // Both targets fall back to this GameObject, so the SendMessage calls have a receiver
        // object.
        if (messageTarget == null)
        {
            messageTarget = this.gameObject;
        }

        slidePauseTimer = 0;
        slidePause = false;
        deltaPosAdd = new Vector2(0,0);
        deltaPosAdd_Directional = new Vector2(0,0);
		if (disableGuiTarget == null)
		{
			disableGuiTarget = this.gameObject;
		}

        if (activateOnStart)
        {
            ActivateSlider();
        }
    }

    public void ActivateSlider()
    {
        activated = true;
    }

    public void DeactivateSlider()
    {
        activated = false;
    }

    /// <summary>
    /// clearDeltaPosAdd runs before the activation check, so the total is zeroed on release even
    /// while the slider is deactivated.
    /// </summary>
    void Update()
    {
        clearDeltaPosAdd();

        if (!activated)
            return;

        // While paused, input is not read. On touch devices the per-frame deltas made during the
        // pause are lost. With the mouse, the first delta afterwards spans from the last recorded
        // position.
        if(!slidePause)
        {
            getScreenTouches();
            determineSlide();
        }
        else
        {
            slidePauseTimer += Time.deltaTime;
            // Zeroing the total after the pause makes the next slide cover the full threshold
            // again instead of firing at once from the old total.
            if(slidePauseTimer > pauseDuration)
            {
                slidePauseTimer = 0;
                slidePause = false;
                deltaPosAdd      = new Vector2(0,0);
                deltaPosAdd_Directional      = new Vector2(0,0);
            }
        }
    }

	/// <summary>
	/// Gets the touch delta position.
	/// </summary>
	/// <returns>The touch delta position.</returns>
	public Vector2 getTouchDeltaPos()
	{
		return touchDeltaPos;
	}

    /// <summary>
    /// Releasing the mouse button in the editor, or lifting every finger elsewhere, drops a slide
    /// that had not reached its threshold.
    /// </summary>
    private void clearDeltaPosAdd()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (!Input.GetMouseButton(0))
            {
                deltaPosAdd = Vector2.zero;
                deltaPosAdd_Directional = Vector2.zero;
            }
        }
        else
        {
            if (Input.touchCount == 0)
            {
                deltaPosAdd = Vector2.zero;
                deltaPosAdd_Directional = Vector2.zero;
            }
        }
    }

	/// <summary>
	/// Resets the last mouse position (so the slide threshold will be smaller when moving to previous position).
	/// Use this method when position resets are needed. Assign this method to a button for example to use it.
	/// Every update could also be possible, but this is not advised, since it blocks mouse slides. 
	/// </summary>
    public void resetLastMousePosition()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            lastTouchPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// The layer index is turned into a one-bit mask here; layer 8 gives 256. Returns zero
    /// when nothing is hit within 1000 units. The first hit is measured from the zero vector, where
    /// lastRaycastHitPosition starts.
    /// </summary>
    public Vector3 getRaycastOffset(Camera camera, int layer)
    {
        Vector3 mouseMoveVector = Vector3.zero;

        // touchPos is the last stored touch or mouse position, not a fresh read of the input.
        Ray ray = camera.ScreenPointToRay(new Vector3(touchPos.x, touchPos.y, 0));
        RaycastHit hit;

        int layerMask = 1 << layer;
        if (Physics.Raycast(ray, out hit, 1000, layerMask))
        {
            mouseMoveVector = hit.point - lastRaycastHitPosition;
            lastRaycastHitPosition = hit.point;
        }

        return mouseMoveVector;
    }

    /// <summary>
    /// In the editor this matches getScreenTouches. Elsewhere it keeps a ScreenTouch per finger
    /// with a running total of that finger's movement, read by DetermineSlide(fingerId), and leaves
    /// touchDeltaPos zero and touchPos unchanged. Update never calls it, so a caller has to call it
    /// each frame before DetermineSlide.
    /// </summary>
    public bool GetMultiScreenTouches()
    {
        touch = false;
        touchDeltaPos = Vector2.zero;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButton(0))
            {
                touch          = true;
                touchPos.x     = Input.mousePosition.x;
                touchPos.y     = Input.mousePosition.y;
            }

            touchDeltaPos = Input.mousePosition - lastTouchPos;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                touch = true;
                // Ids of lifted fingers are gathered first and removed afterwards, because
                // removing from a Dictionary while enumerating its Values throws.
                removeTouches.Clear();

                foreach (ScreenTouch screenTouch in screenTouches.Values)
                {
                    bool removeTouch = true;

                    // Inside this loop the name touch is the Touch loop variable, which hides the
                    // bool field of the same name; the field was already set to true above.
                    foreach (Touch touch in Input.touches)
                    {
                        if (screenTouch.fingerId == touch.fingerId)
                        {
                            removeTouch = false;
                        }
                    }

                    if (removeTouch)
                    {
                        removeTouches.Add(screenTouch.fingerId);
                    }
                }

                foreach(int key in removeTouches)
                {
                    screenTouches.Remove(key);
                }

                foreach (Touch touch in Input.touches)
                {
                    // The finger's record is kept, so its running total adds up over the frames of a slide.
                    ScreenTouch screenTouch = screenTouches.ContainsKey(touch.fingerId) ? screenTouches[touch.fingerId] : new ScreenTouch();
                    screenTouch.fingerId = touch.fingerId;
                    screenTouch.touchDeltaPos = touch.deltaPosition;
                    screenTouch.touchDeltaPosAdd += touch.deltaPosition;
                    screenTouch.touchPos = touch.position;

                    // ScreenTouch is a struct, so the changes live in the local copy and have to
                    // be stored back into the dictionary to persist.
                    screenTouches.AddOrUpdate(touch.fingerId, screenTouch);
                }

                foreach (ScreenTouch screenTouch in screenTouches.Values)
                {
                    Singleton<VariablesConsole>.instance.AddVariable(screenTouch.fingerId.ToString(), screenTouch.touchDeltaPosAdd.ToString());
                }
            }
            else
            {
                // With no finger down every record is dropped, so a new touch starts its total at
                // zero.
                screenTouches.Clear();
            }
        }

        if (touch)
        {
            lastTouchPos = touchPos;
        }

        return touch;
    }

    /// <summary>
    /// Applies the same threshold and direction rules as determineSlide to one finger's stored
    /// total. It neither adds to that total nor clears it after a slide, and slidePause does not
    /// stop it. While the finger stays down with its total past the threshold, each call reports
    /// the slide and sends the message again. An unknown finger gives zero.
    /// </summary>
    public Vector2 DetermineSlide(int fingerId)
    {
        Vector2 slideDirection = Vector2.zero;

        if (screenTouches.ContainsKey(fingerId))
        {
            Vector2 deltaTouch = screenTouches[fingerId].touchDeltaPosAdd;
            // thresholdReached is set as soon as the shared check passes, even if no direction
            // then qualifies.
            if (deltaTouch.sqrMagnitude > sThrSq)
            {
                thresholdReached = true;
                if (deltaTouch.sqrMagnitude > sThrSq_Hor)
                {
                    float dotHor = Vector2.Dot(deltaTouch.normalized, horVec);
                    if (Mathf.Abs(dotHor) > horThreshold)
                    {
                        if (dotHor > 0)
                        {
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(rightSlideFunction != string.Empty)
                            {
                                messageTarget.SendMessage(rightSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(1, 0);
                        }
                        else
                        {
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(leftSlideFunction != string.Empty)
                            {
                                messageTarget.SendMessage(leftSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(-1, 0);
                        }
                    }
                }

                // The axis checks are not exclusive. At 45 degrees each dot is about 0.707, above
                // the default 0.5, so both the right and the up messages go out, and the vertical
                // direction, set last, is returned.
                if (deltaTouch.sqrMagnitude > sThrSq_Vert)
                {
                    float dotVert = Vector2.Dot(deltaTouch.normalized, verVec);
                    if (Mathf.Abs(dotVert) > verThreshold)
                    {
                        if (dotVert > 0)
                        {
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(upSlideFunction != string.Empty)
                            {
                                messageTarget.SendMessage(upSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(0, 1);
                        }
                        else
                        {
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(downSlideFunction != string.Empty)
                            {
                                messageTarget.SendMessage(downSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(0, -1);
                        }
                    }
                }
            }

            touchReleased = false;
        }

        // The finger id and the direction, which is zero when the finger is unknown or no slide
        // qualified, are passed to the VariablesConsole singleton as strings.
        Singleton<VariablesConsole>.instance.AddVariable(fingerId.ToString(), slideDirection.ToString());
        return slideDirection;
    }
    
	/// <summary>
	/// Gets and stores the current touch data.
	/// </summary>
	/// <returns>True, if touch is held down. False, if not.</returns>
    public bool getScreenTouches()
    {
    	touch = false;
        touchDeltaPos = Vector2.zero;

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButton(0))
            {
                touch          = true;
                touchPos.x     = Input.mousePosition.x;
                touchPos.y     = Input.mousePosition.y;
            }

            // lastTouchPos is updated only while the button is held. So the first held frame after
            // moving with the button up counts the whole jump from where the last press ended.
            touchDeltaPos = Input.mousePosition - lastTouchPos;
        }
        else
        {
        	if (Input.touchCount > 0)
        	{
        		touch = true;
            	// Only the first touch is followed; other fingers are ignored here.
            	touchDeltaPos = Input.touches[0].deltaPosition;
            	touchPos = Input.touches[0].position;
            }
        }
        
        if (touch)
        {
        	lastTouchPos = touchPos;
        }
        
        return touch;
    }
    
	/// <summary>
	/// Determines the general slide direction.
	/// </summary>
	public Vector2 determineSlide()
	{
        Vector2 slideDirection = Vector2.zero;

        if (touch)
        {
            // Frame movements add up across frames into one slide until clearDeltaPosAdd zeroes
            // the total on release or a pause ends.
            deltaPosAdd      += touchDeltaPos;
            
            if (deltaPosAdd.sqrMagnitude > sThrSq)
            {
                thresholdReached = true;

                // In even mode the axis distances are 0, so this check and the vertical one always
                // pass once the shared check has.
                if (deltaPosAdd.sqrMagnitude > sThrSq_Hor)
                {
                    // For example, with width 1024 and slideThreshold 10 in even mode (10485.76),
                    // a total of (80, 70) has squared length 11300 and passes. Normalized it is
                    // about (0.753, 0.659), so dotHor 0.753 beats 0.5 and right is chosen.
                    float dotHor = Vector2.Dot(deltaPosAdd.normalized, horVec);
                    if (Mathf.Abs(dotHor) > horThreshold)
                    {
                        if (dotHor > 0)
                        {
                            // The pause starts even when no method name is set for this direction.
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(rightSlideFunction != string.Empty)
                            {
                                // Plain SendMessage logs an error when messageTarget has no method
                                // of that name; an empty name skips it. "disableAll" is sent with
                                // 0 and DontRequireReceiver, so it is dropped silently when
                                // nothing handles it.
                                messageTarget.SendMessage(rightSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(1, 0);
                        }
                        else
                        {
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(leftSlideFunction != string.Empty)
                            {
                                messageTarget.SendMessage(leftSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(-1, 0);
                        }
                    }
                }

                // For the (80, 70) total, dotVert is about 0.659, also above 0.5, so up is sent as
                // well and (0, 1) is returned.
                if (deltaPosAdd.sqrMagnitude > sThrSq_Vert)
                {
                    float dotVert = Vector2.Dot(deltaPosAdd.normalized, verVec);
                    if (Mathf.Abs(dotVert) > verThreshold)
                    {
                        if (dotVert > 0)
                        {
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(upSlideFunction != string.Empty)
                            {
                                messageTarget.SendMessage(upSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(0, 1);
                        }
                        else
                        {
                            slidePause = true;
                            slidePauseTimer = 0;

                            if(downSlideFunction != string.Empty)
                            {
                                messageTarget.SendMessage(downSlideFunction);
                                disableGuiTarget.SendMessage("disableAll", 0f, SendMessageOptions.DontRequireReceiver);
                            }

                            slideDirection = new Vector2(0, -1);
                        }
                    }
                }
            }
            
            touchReleased = false;
        }
        
        return slideDirection;
	}
	
}

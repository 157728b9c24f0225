/*
 * Forwards NGUI drag deltas to a target found by name, limited to one axis per touch. Start
 * replaces the inherited target with the ObjectManager object of that name and takes its
 * TouchSlideManager. OnDrag asks the manager which axis the slide follows and locks out the other
 * axis. LateUpdate clears both locks once the manager reports no touches and resets its last mouse
 * position.
 */
using UnityEngine;

public class cUIForwardEvents : UIForwardEvents
{

    TouchSlideManager touchSlideManager;
    public string getTargetFromObjectName;
    public CustomDataType.AxisDirection allowedDragDirection;

    bool lockVert;
    bool lockHor;

    void Start()
    {
        this.target = ObjectManager.getGameObject(this.getTargetFromObjectName);
        this.touchSlideManager = this.target.GetComponent<TouchSlideManager>();
    }

    void LateUpdate()
    {
        // is Slide Allowed? -> lockHor / lockVert
        if (this.lockHor || this.lockVert)
        {
            // press finished?
            if (this.touchSlideManager && !this.touchSlideManager.getScreenTouches())
            {
                this.lockHor = false;
                this.lockVert = false;
                this.touchSlideManager.resetLastMousePosition();
            }
        }
    }

    /// <summary>
    /// For example, with Vertical allowed, a slide of (1,0) is not forwarded but still sets
    /// lockVert, so later (0,1) slides in the same touch are dropped too until release. A slide
    /// that is neither unit axis sets no lock and forwards nothing. Without a TouchSlideManager,
    /// every delta is forwarded.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        // is Drag allowed?
        if(this.onDrag && this.target != null)
        {
            // do we have a slide Manager?
            if (this.touchSlideManager)
            {
                // check what happens!
                this.touchSlideManager.getScreenTouches();
                Vector2 allowedSlide = this.touchSlideManager.determineSlide();

                // is Horizontal ok?
                if (!this.lockHor)
                {
                    if (allowedSlide == new Vector2(-1f, 0f) || allowedSlide == new Vector2(1f, 0f))
                    {
                        if (this.allowedDragDirection == CustomDataType.AxisDirection.Horizontal)
                        {
                            this.target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
                        }
                        // disable the Input for upcomin updates.
                        this.lockVert = true;
                    }
                }

                // arent we allowed previously?
                if (!this.lockVert)
                {
                    if (allowedSlide == new Vector2(0f, -1f) || allowedSlide == new Vector2(0f, 1f))
                    {
                        if (this.allowedDragDirection == CustomDataType.AxisDirection.Vertical)
                        {
                            this.target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
                        }
                        // disable the Input for upcomin updates.
                        this.lockHor = true;
                    }
                }
            }
            else
            {
                this.target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            }
        }// onDrag
    }// onDrag Override

}

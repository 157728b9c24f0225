using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// message dispatcher
/// </summary>
public class TimedMessageDispatcher : MessageDispatcher
{
    [Serializable]
	public class TimedEvent
    {
        public string messageAction;
        public float preDelay;
		public float delay;
        public bool useRandom;
        public Vector2 randomRangeMinMax;
    }

    /// <summary>
    /// List of timed events
    /// </summary>
    public TimedEvent[] timedEvents;

    /// <summary>
    /// running progress of events
    /// </summary>
    private int progress = 0;

    /// <summary>
    /// Autostart on enable
    /// </summary>
    public bool autostart = true;

    /// <summary>
    /// Loop dispatching
    /// </summary>
    public bool loop = true;

    /// <summary>
    /// Dirty fix for race condition after initialization
    /// </summary>
    public bool firstTimeDelay = true;

    /// <summary>
    /// Handle to the routine
    /// </summary>
    private Coroutine routine = null;

    void OnEnable()
    {
        if (timedEvents.Length == 0)
        {
            DebugManager.cBug(this, "TimedMessageDispatcher: '" + gameObject.name + "' quit because List is empty!");
            return;
        }

        if (autostart)
            doProgress();
    }

    /// <summary>
    /// Stops any running routine first, so two never advance the same progress counter.
    /// </summary>
    public void startDispatching()
    {
        StopAllCoroutines();
        doProgress();
    }

    public void stopDispatchingAndLooping()
    {
        loop = false;
        StopAllCoroutines();
    }

    public void setLooping(bool looping)
    {
        loop = looping;
    }

    private void doProgress()
    {
        routine = StartCoroutine(perform());
    }

    /// <summary>
    /// Plays each event in order: optional pre-delay, dispatch, then post-delay. The last event's
    /// delay still passes before a loop restart.
    /// </summary>
    private IEnumerator perform()
    {
        //dirty first time delay to prevent race condition after init
        if (firstTimeDelay)
        {
            yield return new WaitForSeconds(0.1f);
            firstTimeDelay = false;
        }
    
        // progress is not reset when the routine is stopped, so a later start resumes at the event
        // that was pending.
        while (progress < timedEvents.Length)
        {
            // A zero pre-delay skips the wait, so the dispatch runs in the same frame as the step
            // before.
            if (timedEvents[progress].preDelay != 0)
                yield return new WaitForSeconds(timedEvents[progress].preDelay);

            dispatchMessage(timedEvents[progress].messageAction);

            // Float Random.Range includes both ends; x is the minimum, y the maximum.
            if (timedEvents[progress].useRandom)
                yield return new WaitForSeconds(UnityEngine.Random.Range(timedEvents[progress].randomRangeMinMax.x, timedEvents[progress].randomRangeMinMax.y));
            else
                yield return new WaitForSeconds(timedEvents[progress].delay);

            progress += 1;
        }

        progress = 0;

        // The restart starts a fresh routine while this one ends. firstTimeDelay is already false
        // by then.
        if (loop)
            doProgress();
    }
}

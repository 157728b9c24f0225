/*
 * Wraps an Animation component with play, stop and query calls. Start can stop playback and give
 * every clip state the same speed. StartStop plays a named clip for one frame: it starts at the
 * end of one frame and stops at the end of the next.
 */
using UnityEngine;
using System.Collections;

public class SimpleAnimBuild : MonoBehaviour
{
    public Animation anim;
    public GameObject toolLeft;
    public GameObject toolRight;

    public bool stopOnStart;

    public bool SetSpeedOnStart;
    public float speed;
    
    void Start()
    {
        if (stopOnStart)
        {
            Stop();
        }
        if (SetSpeedOnStart)
        {
            // Enumerating an Animation yields its AnimationStates, so every clip gets the
            // configured speed.
            foreach (AnimationState state in anim)
            {
                state.speed = speed;
            }
        }
    }

    public void Play()
    {
        anim.Play();
    }

    public void Play(string animName)
    {
        anim.Play(animName);
    }

    public void Stop()
    {
        anim.Stop();
    }

    public bool isPlaying()
    {
        return anim.isPlaying;
    }

    public bool isPlaying(string animName)
    {
        return anim.IsPlaying(animName);
    }

    public void StartStop(string animName)
    {
        StartCoroutine(StartStopDelayed(animName));
    }

    IEnumerator StartStopDelayed(string animName)
    {
        yield return new WaitForEndOfFrame();
        Play(animName);
        yield return new WaitForEndOfFrame();
        Stop();
    }
}

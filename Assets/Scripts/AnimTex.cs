/*
 * Cycles the UITexture through the frames array, one frame every half second, wrapping to the
 * first after the last; Awake shows frame 0 and each switch schedules the next through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
public class AnimTex : MonoBehaviour 
{
    public UITexture tex;
    public Texture2D[] frames;

    private int lastFrame = -1;

    void Awake() 
    {
        SwitchFrame();
    }

    void SwitchFrame() 
    {
        int frame = 0;
        if( lastFrame != -1 ) 
        {
            frame = lastFrame + 1;
            if( frame >= frames.Length ) 
            {
                frame = 0;
            }
        }
        lastFrame = frame;
        tex.mainTexture = frames[frame];

        StartCoroutine(Delay());
    } 

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);
        SwitchFrame();
    }
}

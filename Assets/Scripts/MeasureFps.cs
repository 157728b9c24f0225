/*
 * Measures the frame rate once, stores it in PlayerPrefs under savedFps and reports it through
 * measurementFinished. Measuring starts 0.5 s after Awake, and only when no nonzero value is
 * stored.
 */
using System;
using System.Collections;
using UnityEngine;

public class MeasureFps : Singleton<MeasureFps>
{
    public float measureTime;
    private bool measure;
    private int frameCount;
    private float time;
    private float fps;
    public static Action<int> measurementFinished;

    private int savedFps;

    public int GetFPS()
    {
        return savedFps;
    }

    void Awake()
    {
        savedFps = PlayerPrefs.GetInt("savedFps", 0);
        if (savedFps == 0)
            StartCoroutine(Activate());
    }
    
    private IEnumerator Activate()
    {
        yield return new WaitForSeconds(0.5f);
        measure = true;
    }

    void Update()
    {
        if (measure)
        {
            if (time > measureTime)
            {
                measure = false;
                // Divides by measureTime rather than by the elapsed time: 120 frames with
                // measureTime 2 gives 60. A result that floors to 0 is stored as 0, so the next
                // launch measures again.
                fps = (float)frameCount / measureTime;
                savedFps = Mathf.FloorToInt(fps);
                PlayerPrefs.SetInt("savedFps", savedFps);
                if (measurementFinished != null)
                    measurementFinished.Invoke(savedFps);
            }
            else
            {
                frameCount++;
                time += Time.deltaTime;
            }
        }
    }
}

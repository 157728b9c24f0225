/*
 * Debug helpers shared across the game: one static stopwatch for timing code sections, and begin
 * and end log lines for Awake and Start. The log lines print only when the debugLogOnStartAwake
 * flag in Preferences is set.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class DiagnosticManager : MonoBehaviour
{
	void Awake ()
    {
        AwakeBegin(this);
	    DontDestroyOnLoad(this);
        AwakeEnd(this);
	}
	
	/// <summary>
	/// One watch serves every caller, so overlapping timings share and disturb the same elapsed
	/// value.
	/// </summary>
	static Stopwatch watch = new Stopwatch();

    public static void startWatch(bool reset)
    {
        // Without reset, Start resumes and keeps adding to the earlier elapsed time.
        if (reset) watch.Reset();
        watch.Start();
    }

    public static void stopWatch()
    {
        watch.Stop();
    }

    public static void resetWatch()
    {
        watch.Reset();
    }

    public static void debugTime(string name)
    {
        // Seconds are derived from milliseconds, for example 1500 ms logs 1.5 s; dividing by 1000d
        // keeps the fraction.
        Debug.Log("DiagnosticManager: " + name + " - ms: " + watch.ElapsedMilliseconds + " , s: " + watch.ElapsedMilliseconds / 1000d);
    }

    public static void AwakeBegin(object val)
    {
        if (Singleton<Preferences>.instance.debugLogOnStartAwake)
        {
            Debug.Log("Awake: " + val.ToString());
        }
    }

    public static void AwakeEnd(object val)
    {
        if (Singleton<Preferences>.instance.debugLogOnStartAwake)
        {
            Debug.Log("Awake OK: " + val.ToString());
        }
    }

    public static void StartBegin(object val)
    {
        if (Singleton<Preferences>.instance.debugLogOnStartAwake)
        {
            Debug.Log("Start: " + val.ToString());
        }
    }

    public static void StartEnd(object val)
    {
        if (Singleton<Preferences>.instance.debugLogOnStartAwake)
        {
            Debug.Log("Start OK: " + val.ToString());
        }
    }
}

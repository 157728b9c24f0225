/*
 * Runs one HTTP GET at a time through a Unity WWW download. Get refuses to start while a request
 * is pending and logs a warning instead. Otherwise it makes a new GameObject carrying an
 * HttpRoutine, which downloads in a coroutine and reports back through SetResult, SetError or
 * SetTimeout. Each of those clears the pending flag, so the next Get is accepted, and raises
 * OnResponseReceived with the body text or OnErrorReceived with an error message. Dispose destroys
 * the helper object.
 */
using UnityEngine;
using System;

public class Http
{
    #region -Variables
    public Action<string> OnResponseReceived;
    public Action<string> OnErrorReceived;
    
    private bool _isDone;
    private WWW _download;
    private GameObject httpRoutine;
    private bool pendingResponse;
    private string currentUrl;
    #endregion

    #region Properties
    public bool isDone
    {
        get
        {
            return _isDone;
        }
        private set
        {
            _isDone = value;
        }
    } 
    public WWW download
    {
        get
        {
            return _download;
        }
        private set
        {
            _download = value;
        }
    }
    #endregion

    #region Main
    public void Get(string url)
    {
        if (pendingResponse)
        {
            DebugManager.cBugWarning(this, "Request denied! The last Reqest: " + currentUrl + " has not finished yet!");
            return;
        }

        // The helper left by the previous finished request is destroyed before a new one is made,
        // so helper objects do not pile up.
        if (httpRoutine)
        {
            GameObject.Destroy(httpRoutine);
        }
		
		currentUrl = url;
        httpRoutine = new GameObject("httpRoutine");
        HttpRoutine routine = httpRoutine.AddComponent<HttpRoutine>();
        routine.Get(url, this);
        pendingResponse = true;
    }

    public void SetResult(WWW download)
    {
        isDone = true;
        this.download = download;
        pendingResponse = false;

        if (OnResponseReceived != null)
        {
            OnResponseReceived(download.text);
        }
    }

    public void SetError(WWW download)
    {
        isDone = true;
        this.download = download;
        pendingResponse = false;

        if (OnErrorReceived != null)
        {
            OnErrorReceived(download.error);
        }
    }

    /// <summary>
    /// Unlike the other two callbacks, a timeout leaves download holding the object from the last
    /// result or error.
    /// </summary>
    public void SetTimeout()
    {
        isDone = true;
        pendingResponse = false;

        if (OnErrorReceived != null)
        {
            OnErrorReceived("Timeout detected with request: " + currentUrl);
        }
    }
    #endregion

    #region Clean
    public void Dispose()
    {
        if (httpRoutine)
        {
            GameObject.Destroy(httpRoutine);
        }
    }
    #endregion
}

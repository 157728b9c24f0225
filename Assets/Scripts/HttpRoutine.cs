/*
 * Runs a single WWW GET as a coroutine for an Http host and watches it for a timeout. Get resets
 * the timer and starts GetRoutine. Update adds frame time while the request is pending, and once
 * more than timeOut seconds have passed it stops the coroutine and reports a timeout instead. When
 * the download finishes first, the pending flag is cleared so the timer stops, and the host gets
 * SetResult or SetError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HttpRoutine : MonoBehaviour
{
    private Http httpHost;
    private WWW download;
    private bool pendingRequest;
    private float timer;
    private float timeOut = 15;
    private void ResetObject()
    {
        timer = 0f;
        pendingRequest = false;
    }

    public void Get(string url, Http httpHost)
    {
        Debug.Log("HttpRoutine Get");

        ResetObject();

        this.httpHost = httpHost;
        pendingRequest = true;
        StartCoroutine(GetRoutine(url));
    }

    public IEnumerator GetRoutine(string url)
    {
        Debug.Log("HttpRoutine GetRoutine");

        download = new WWW(url);
        yield return download;

        pendingRequest = false;

        // A null or empty error string counts as success.
        if (string.IsNullOrEmpty(download.error))
        {
            httpHost.SetResult(download);
        }
        else
        {
            httpHost.SetError(download);
        }

        Debug.Log("GetRoutine Finished");
    }

    /// <summary>
    /// StopAllCoroutines ends GetRoutine, so no result or error follows a timeout; the pending
    /// request is disposed.
    /// </summary>
    private void SetTimeout()
    {
        ResetObject();
        StopAllCoroutines();
        download.Dispose();
        httpHost.SetTimeout();
    }

    void Update()
    {
        if (pendingRequest)
        {
            if (timer > timeOut)
            {
                SetTimeout();
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }
}

/*
 * Waits until its object reaches z 1.25 or less, then asks the owning PartInfo to swap the symbol
 * at its line and lane, showing a softStar effect. The wait flag is cleared before the touch-lock
 * check, so a swap blocked by the lock is not retried.
 */
using UnityEngine;

public class ReplaceElement : MonoBehaviour {
    PartInfo pInfo;
    int line;
    int lane;
    bool waitForReplacement = true;

    public void SetReplaceElementData( PartInfo pInfo,int line, int lane )
    {
        this.pInfo = pInfo;
        this.line = line;
        this.lane = lane;
    }

    void Update()
    {
        if (waitForReplacement)
        {
            if (gameObject.transform.position.z <= 1.25f)
            {
                DoReplacement();
            }
        }

    }

    void DoReplacement()
    {
        waitForReplacement = false;
        if (GamePlayController.instance.toucheLock)
            return;
        Singleton<InductionObjectPool>.instance.ShowPoolObject("softStar", transform.position);
        pInfo.ReplaceSymbol(line,lane);
    }

}

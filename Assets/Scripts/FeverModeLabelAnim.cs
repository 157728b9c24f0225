using UnityEngine;
using System.Collections;

public class FeverModeLabelAnim : MonoBehaviour
{
    public GameObject folder;
    public TweenScale labelScale;
    public TweenScale bgScale;

    void Awake() {
        folder.SetActive(false);
    }

    /// <summary>
    /// Both tweens restart from the beginning, so repeated calls replay the whole pop.
    /// </summary>
    public void Execute() {
        folder.SetActive(true);
        labelScale.ResetToBeginning();
        labelScale.PlayForward();
        bgScale.ResetToBeginning();
        bgScale.PlayForward();
        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    /// <summary>
    /// The label hides 2.25 s after the latest Execute, no matter when the tweens end.
    /// </summary>
    IEnumerator Hide() {
        yield return new WaitForSeconds(2.25f);
        folder.SetActive(false);
    }

    public void HideImmediate()
    {
        folder.SetActive(false);
    }
}

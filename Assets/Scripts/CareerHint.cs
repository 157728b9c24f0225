/*
 * Shows the hint object only the first time Execute runs, recording that in the careerHint
 * PlayerPrefs key.
 */
using UnityEngine;

public class CareerHint : MonoBehaviour
{
    public GameObject hint;

    public void Execute()
    {
        if (PlayerPrefs.GetInt("careerHint", 0) == 0)
        {
            hint.SetActive(true);
            PlayerPrefs.SetInt("careerHint", 1);
        }
    }

    public void HideCareerHint()
    {
        hint.SetActive(false);
    }
}

/*
 * Polls the attached particle system every half second after each enable and, once neither it nor
 * its children have live particles, deactivates or destroys its object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour 
{
    public bool onlyDeactObject = true;
    private ParticleSystem pSystem;
    private void Awake()
    {
        pSystem = GetComponent<ParticleSystem>();
    }

    private void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    private IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            if (pSystem != null && !pSystem.IsAlive(true))
            {
                // Deactivating lets the object be enabled again, and OnEnable then restarts the
                // check.
                if (onlyDeactObject)
                    this.gameObject.SetActive(false);
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
}

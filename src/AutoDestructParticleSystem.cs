/*
 * Watches this object's ParticleSystem from the moment it is enabled. Once every particle has
 * died, including those of child systems, it either deactivates or destroys a target object, which
 * defaults to this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Assertions.Comparers;
using System.Collections.Generic;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestructParticleSystem : MonoBehaviour
{
    private void OnEnable()
    {
        if (deactiveTarget == null)
            deactiveTarget = gameObject;

        StartCoroutine("CheckIfAlive");
    }
    public GameObject deactiveTarget;
    public bool onlyDeactivate = true;
    IEnumerator CheckIfAlive()
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();

        while (particleSystem != null)
        {
            // Polls every 0.3 seconds rather than every frame, so the target goes away up to that
            // long after the last particle dies.
            yield return new WaitForSeconds(0.3f);

            if (particleSystem.IsAlive(true))
                continue;

            if (onlyDeactivate)
                deactiveTarget.SetActive(false);
            else
                Destroy(deactiveTarget);

            break;
        }
    }
}

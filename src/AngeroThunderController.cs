/*
 * Fires a shuffled set of thunder spots. StartThunder marks them one by one and then strikes them
 * in the same order, while walks mark and strike a shuffled prefix through two separate animation
 * events.
 */
using System.Collections;
using UnityEngine;

public class AngeroThunderController : MonoBehaviour {
    public AngeroThunder[] thunderArray;

    private float k_MaxDelay = 3.3f;
    private float k_MinDelay = 1f;
    private float k_ReactionTime = 3.0f;

    public void StartThunder(int count)
    {
        Reset();
        Utils.Shuffle<AngeroThunder>(thunderArray);
        StartCoroutine(StartThunderWithDelay(count));
    }

    public void StartMoveGround(int count)
    {
        Reset();
        Utils.Shuffle<AngeroThunder>(thunderArray);
        for(int i = 0; i < count; ++i)
        {
            thunderArray[i].StartGroundForMove();
        }
    }

    public void StartMoveThunder(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            thunderArray[i].StartThunder(0.9f);
        }
    }

    private IEnumerator StartThunderWithDelay(int count)
    {
        // Warnings are spread over 2.3 seconds, then comes a 1-second pause, then the strikes. A
        // count of 5 gives 0.46 seconds between warnings and min(0.6, 0.1) = 0.1 seconds between
        // strikes.
        float delay = (k_MaxDelay - k_MinDelay) / count;

        for (int i = 0; i < count; ++i)
        {
            thunderArray[i].StartGround();

            yield return new WaitForSeconds(delay);
        }

        yield return new WaitForSeconds(k_MinDelay);

        delay = Mathf.Min(k_ReactionTime / count, 0.1f);
        for (int i = 0; i < count; ++i)
        {
            yield return new WaitForSeconds(delay);

            thunderArray[i].StartThunder(0f);
            thunderArray[i].ResumeGround();
        }
    }

    public void Reset()
    {
        // Stopping coroutines first keeps a pending sequence from reviving spots after they are
        // hidden.
        StopAllCoroutines();
        for (int i = 0; i < thunderArray.Length; ++i)
        {
            thunderArray[i].Reset();
        }
    }

    public void Init()
    {
        Reset();
    }
}

/*
 * Deactivates this object only on the countForDeactive-th OnDeactive call since it was last
 * enabled.
 */
using UnityEngine;

public class DeactiveWithCount : MonoBehaviour {

    public int countForDeactive = 1;
    int currentCountForDeactive;

    public void OnEnable()
    {
        currentCountForDeactive = countForDeactive;
    }

    public void OnDeactive()
    {
        // Example: a count of 3 hides the object on the third call; a count of 0 or less hides it
        // on the first.
        if ((--currentCountForDeactive) <= 0)
            gameObject.SetActive(false);
    }
}

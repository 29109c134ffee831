/*
 * Public handlers for events that deactivate this object, its parent (which hides this object
 * too), or each direct child.
 */
using UnityEngine;
using UnityEngine.UI;

public class Deactive : MonoBehaviour
{
    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }
    public void OnParentDeactive()
    {
        transform.parent.transform.gameObject.SetActive(false);
    }

    public void OnChildDeactive()
    {
        for(int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(false);
    }
}

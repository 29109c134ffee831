/*
 * Every frame, copies the colour of the first Image found under this object, itself included, onto
 * every other Image below it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildColorMatcher : MonoBehaviour
{
    Image[] childImageArray;
    // Update is called once per frame
    void Update()
    {
        if(childImageArray.Length > 1)
        {
            // Building the colour from r, g and b only gives alpha 1, so the other images become
            // fully opaque whatever the first image's alpha.
            Color setColor = new Color(childImageArray[0].color.r,
                childImageArray[0].color.g,
                childImageArray[0].color.b);
            for (int i = 1; i < childImageArray.Length; i++)
            {
                childImageArray[i].color = setColor;
            }
        }
    }
    void Awake()
    {
        childImageArray = GetComponentsInChildren<Image>();
    }
}

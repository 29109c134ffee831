/*
 * Lays out a transform's children in a horizontal row in local space, from the context menu or,
 * when useRepositionAwake is set, on Awake, which ExecuteInEditMode also runs in the editor.
 */
using UnityEngine;

// UI nature grid system
[ExecuteInEditMode]
public class TransformHorizontalGrid : MonoBehaviour
{
    public enum align
    {
        Left,
        Right,
        Center,
    }
    public int width = 50;
    public int space = 50;
    public bool keepOriginalY = false;
    public bool useRepositionAwake = false;
    public align alignType;
	
    public TransformHorizontalGrid()
    {
    }

    void Awake()
    {
        if (useRepositionAwake)
        {
            RepositionNow();
        }
    }
    [ContextMenu("Reposition Now")]
    public void RepositionNow()
    {
        // width and space are in hundredths of a unit, so the default 50 gives 0.5; each child is
        // placed w + s after the previous.
        float w = width * 0.01f;
        float s = space * 0.01f;
        float x = 0;

        int end = transform.childCount;
        switch (alignType)
        {
            case align.Center:
                // Starts half the row's span left of zero: 3 children with w = s = 0.5 start at -1
                // and land at -1, 0 and 1.
                x = -((end-1) * (float)w * 0.5f) - (end - 1) * (float)s * 0.5f; ;
                break;
            case align.Left:
                x = 0;
                break;
            case align.Right:
                // Starts so that the last child lands at x = 0.
                x = (-(float)w - s) * (end - 1);
                break;
        }
        if (keepOriginalY)
        {
            for (int i = 0; i < end; i++)
            {
                transform.GetChild(i).localPosition = new Vector3(x, transform.GetChild(i).localPosition.y, transform.GetChild(i).localPosition.z);

                x = x + w + s;
            }
        }
        else
        {
            for (int i = 0; i < end; i++)
            {
                transform.GetChild(i).localPosition = new Vector3(x, 0f, 0f);

                x = x + w + s;
            }
        }
    }
}

/*
 * Sets up one tile of a chained course from a type character and a jewel digit. '0' is a gap with
 * no sprite or collider, '2' shows a box, '3' shows an otaku, and any other type is plain ground.
 * Each tile sits 0.2 to the right of its left neighbour. Edge sprites mark the borders between
 * ground and gaps.
 */
using UnityEngine;
using Convert = System.Convert;

public class WitchIdolTile : MonoBehaviour
{
    public char type;
    [HideInInspector]
    public WitchIdolTile leftTile;
    [HideInInspector]
    public WitchIdolTile rightTile;
    public SpriteRenderer tileSprite;
    public GameObject otakuObject;
    public GameObject boxObject;
    public GameObject jewelObject;
    private Vector3 m_InitialJewelPosition;
    private Collider2D m_Collider;

	private const float MagicalSoshoJewelLocalPositionDistanceRate = 0.1f;

	void Awake()
    {
        // The jewel's starting x and z are kept, so Init only overwrites its height.
        m_InitialJewelPosition = jewelObject.transform.localPosition;
        m_Collider = GetComponent<Collider2D>(); 
    }

    public void Init(char type, char jewelType, WitchIdolTile leftTile, WitchIdolTileController controller)
    {
        this.type = type;
        this.leftTile = leftTile;
        // The right link is cleared here and this method never sets it.
        rightTile = null;
        otakuObject.SetActive(false);
        boxObject.SetActive(false);
        switch (type) {
            case '3':
                otakuObject.SetActive(true);
                break;
            case '2':
                boxObject.SetActive(true);
                break;
        }
        if (leftTile != null)
        {
            var localPosition = leftTile.transform.localPosition;
            // A tile without a left neighbour keeps its current position and anchors the chain.
            localPosition.x += 0.2f;
            transform.localPosition = localPosition;
        }
        if (type == '0')
        {
            tileSprite.enabled = false;
            m_Collider.enabled = false;
            // A gap after ground gives that ground tile the controller's leftTile sprite, and a
            // ground tile after a gap uses rightTile.
            if (leftTile != null && leftTile.type != '0')
            {
                leftTile.tileSprite.sprite = controller.leftTile;
            }
        }
        else
        {
            tileSprite.enabled = true;
            m_Collider.enabled = true;
            if (leftTile != null && leftTile.type == '0')
            {
                tileSprite.sprite = controller.rightTile;
            }
            else
            {
                tileSprite.sprite = controller.defaultTile;
            }
        }
        // The jewel character is parsed as an integer, and a character that is not a digit makes
        // Convert throw a FormatException.
        var jewel = Convert.ToInt32(jewelType.ToString());
        jewelObject.SetActive(jewel > 0);
        if (jewelObject.activeSelf)
        {
			var pos = m_InitialJewelPosition;
			// Height scales with the digit: '3' places the jewel at local y 0.3.
			pos.y = MagicalSoshoJewelLocalPositionDistanceRate * jewel;
			jewelObject.transform.localPosition = pos;
        }
    }
}

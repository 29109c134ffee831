/*
 * Runs a conveyor belt that carries drum objects from a start point to a firing position and
 * reports its progress through a small state enum. MoveForAttack1 loads one drum and
 * OnConveyorButtonClick loads a row of roll drums; both set a travel distance and speed and switch
 * to a moving state. Update then slides the belt arrows and every listed drum left each frame
 * until the distance is used up, when the state becomes ReadyAttack1 or ReadyAttack2. Callers read
 * that state and then fire and clear the drums through DeactiveDrums, which also returns the belt
 * to Idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConveyorController : MonoBehaviour {
    public AudioClip moveStartClip;
    public AudioClip moveLoopClip;
    public AudioClip moveEndClip;
    public MoveOnTriggerStayObjects moveOnTrigger;
    public ObjectPool objectPool;
    public GameObject drumStanObject;
    public GameObject rollDrumStanObject;
    public Transform conveyorLineTransform;
    public Transform drumStartPosition;
    public Transform attack2LeftPosition;
    public Transform attack1LeftPosition;
    public Transform attack1RightPosition;
    public Animator buttonAnimator;
    /// <summary>
    /// Belt and drum speed in world units per second during the single-drum run.
    /// </summary>
    public float attack1MoveSpeed = 1.5f;
    public float attack2MoveSpeed = 2.0f;
    /// <summary>
    /// Horizontal spacing between the five slots a roll drum may occupy.
    /// </summary>
    public float rollDrumPositionGap = 1.2f;

    /// <summary>
    /// Children of conveyorLineTransform, in hierarchy order; the first and last set the wrap range
    /// used in Update.
    /// </summary>
    private Transform[] arrows;
    private List<GameObject> drum_List = new List<GameObject>();
    /// <summary>
    /// World units still to travel before the current run ends; counted down in Update.
    /// </summary>
    private float moveDistance;
    private float rightEndPositionX, leftEndPositionX;
    private float moveSpeed;
    /// <summary>
    /// Number of slots filled or left empty when roll drums are laid out.
    /// </summary>
    private readonly int arrowCount = 5;
    /// <summary>
    /// Extra shift to the right applied to both the roll drum start point and the matching travel
    /// distance, so the drums stop at the same place they would without it.
    /// </summary>
    private readonly float rightOffset = 1f;

    /// <summary>
    /// Live list of drums now on the belt; callers iterate it to fire them before calling
    /// DeactiveDrums.
    /// </summary>
    public List<GameObject> drums
    {
        get { return drum_List; }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private conveyState _conveyState;
    public conveyState state
    {
        get { return _conveyState; }
        private set { _conveyState = value; }
    }

    public enum conveyState
    {
        Idle,
        Attack1Moving,
        Attack2Moving,
        ReadyAttack1,
        ReadyAttack2,
    }

    /// <summary>
    /// Caches the arrows and takes the x of the first child as the right end and the x of the last
    /// child as the left end.
    /// </summary>
    private void Awake()
    {
        arrows = new Transform[conveyorLineTransform.childCount];
        for (int i = 0; i < arrows.Length; i++)
        {
            arrows[i] = conveyorLineTransform.GetChild(i);
        }
        rightEndPositionX = arrows[0].position.x;
        leftEndPositionX = arrows[arrows.Length - 1].position.x;
        state = conveyState.Idle;
    }

    /// <summary>
    /// Starts a single-drum run toward the left or right firing point; ignored unless the belt is
    /// Idle, so a second call mid-run has no effect.
    /// </summary>
    public void MoveForAttack1(bool isLeftPosition)
    {
        if (state != conveyState.Idle)
        {
            return;
        }
        // Clears any drums left from a previous run before a new one is placed.
        DeactiveDrums();

        state = conveyState.Attack1Moving;

        // The drum is taken from the pool by prefab name and renamed to match, because Waltz2
        // tells drum kinds apart by comparing names.
        var drum = objectPool.GetObjectForType(drumStanObject.name);
        drum_List.Add(drum);
        drum.name = drumStanObject.name;
        drum.transform.position = drumStartPosition.position;

        moveSpeed = attack1MoveSpeed;

        // Trigger force points left at belt speed so objects resting on the belt move with it; the
        // trigger is only active during a run.
        moveOnTrigger.force.x = -moveSpeed;
        moveOnTrigger.gameObject.SetActive(true);
        if (isLeftPosition)
        {
            // Distance is the x gap from start to target, e.g. start at 6 and target at -2 gives
            // 8, which takes about 5.3 s at 1.5 units per second.
            moveDistance = drumStartPosition.position.x - attack1LeftPosition.position.x;
        }
        else
        {
            moveDistance = drumStartPosition.position.x - attack1RightPosition.position.x;
        }

        SoundManager.Instance.PlayEffect(moveStartClip);
        SoundManager.Instance.PlayEffect3Loop(moveLoopClip);
    }

    /// <summary>
    /// Hides every tracked drum, empties the list, disables the belt trigger, stops the looping
    /// sound and forces the state to Idle.
    /// </summary>
    public void DeactiveDrums()
    {
        foreach (var drum in drum_List)
        {
            drum.gameObject.SetActive(false);
        }
        drum_List.Clear();

        state = conveyState.Idle;
        moveOnTrigger.gameObject.SetActive(false);

        SoundManager.Instance.StopEffect3Loop();
    }

    /// <summary>
    /// Starts the roll drum run: between zero and five drums are scattered over five slots and
    /// carried toward the left attack point.
    /// </summary>
    public void OnConveyorButtonClick(int drumCount)
    {
        buttonAnimator.SetTrigger(MetaData.IsPressTrigger);

        state = conveyState.Attack2Moving;

        // Adds rightOffset because the roll drums start that much further right than
        // drumStartPosition.
        moveDistance = drumStartPosition.position.x - attack2LeftPosition.position.x + rightOffset;

        moveSpeed = attack2MoveSpeed;

        moveOnTrigger.force.x = -moveSpeed;
        moveOnTrigger.gameObject.SetActive(true);

        // Fills the first drumCount slots with true, e.g. drumCount 3 gives true, true, true,
        // false, false; any count of five or more fills all slots.
        bool[] drumCountArray = new bool[arrowCount];
        for (int i = 0; i < arrowCount; i++)
        {
            drumCountArray[i] = (i < drumCount);
        }

        // Shuffling randomises which slots carry a drum while keeping their number.
        Utils.Shuffle(drumCountArray);

        GameObject drum;
        Vector3 rollDrumPosition = drumStartPosition.position;
        rollDrumPosition.x += rightOffset;
        for (int i = 0; i < drumCountArray.Length; i++)
        {
            if (drumCountArray[i])
            {
                drum = objectPool.GetObjectForType(rollDrumStanObject.name);
                drum.name = rollDrumStanObject.name;
                drum_List.Add(drum);
                drum.transform.position = rollDrumPosition;
            }
            // Advances for empty slots too, so every drum stays on its fixed slot position.
            rollDrumPosition.x += rollDrumPositionGap;
        }
    }

    void Update()
    {
        if (state == conveyState.Attack1Moving || state == conveyState.Attack2Moving)
        {
            Transform arrow;
            Vector3 arrowPosition = Vector3.zero;
            for (int i = 0; i < arrows.Length; i++)
            {
                arrow = arrows[i];
                // Arrows move left by the distance travelled this frame; z is left at zero.
                arrowPosition.x = arrow.position.x - moveSpeed * Time.deltaTime;
                arrowPosition.y = arrow.position.y;
                // An arrow that passes the left end is moved right by the sum of both end
                // magnitudes, e.g. ends at 4 and -4: an arrow at -4.1 jumps to 3.9.
                if (arrowPosition.x < leftEndPositionX)
                {
                    arrowPosition.x += Mathf.Abs(rightEndPositionX) + Mathf.Abs(leftEndPositionX);
                }
                arrow.position = arrowPosition;
            }

            arrowPosition = Vector3.zero;
            foreach (var drum in drum_List)
            {
                // Drums shift by the same step as the arrows, keeping their y; their z is set to
                // zero.
                arrowPosition.x = drum.transform.position.x - moveSpeed * Time.deltaTime;
                arrowPosition.y = drum.transform.position.y;
                drum.transform.position = arrowPosition;
            }

            moveDistance -= moveSpeed * Time.deltaTime;
            // On arrival the belt trigger is switched off and the state tells Waltz2 which attack
            // to start.
            if (moveDistance <= 0)
            {
                moveOnTrigger.gameObject.SetActive(false);
                if (state == conveyState.Attack1Moving)
                {
                    state = conveyState.ReadyAttack1;
                }
                else
                {
                    state = conveyState.ReadyAttack2;
                }

                SoundManager.Instance.StopEffect3Loop();
                SoundManager.Instance.PlayEffect(moveEndClip);
            }
        }
    }
}

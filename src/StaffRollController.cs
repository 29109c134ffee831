/*
 * Plays the staff-roll pages, which are this transform's children, one at a time. Init hides them
 * all and rewinds to the first page. StartPageAnimation shows the current page and fires the
 * animator trigger. FinishPageAnimation hides that page and advances, starting the title display
 * after the last page.
 */
using UnityEngine;

public class StaffRollController : MonoBehaviour {
    private Animator staffRollAnimator;
    private int pageIndex;
    void Awake() {
        staffRollAnimator = GetComponent<Animator>();
    }

    public void FinishPageAnimation() {
        transform.GetChild(pageIndex).gameObject.SetActive(false);

        pageIndex++;

        if (pageIndex >= transform.childCount) {
            StartCoroutine(StaffRollManager.Instance.DisplayTitle());
        } else {
            StartPageAnimation();
        }
    }

    public void StartPageAnimation() {
        transform.GetChild(pageIndex).gameObject.SetActive(true);
        staffRollAnimator.SetTrigger(MetaData.StartStaffRoll);
    }

    public void Init() {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        pageIndex = 0;
    }
}

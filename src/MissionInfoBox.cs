/*
 * Shows one mission entry. SetInfo activates the box, sets the text, and shows the check image and
 * the line image only on success. The next Update then sizes the line to the text once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionInfoBox : MonoBehaviour
{
    public Image checkImage;
    public Image textLine;
    public Text missionText;
    private bool m_wordCut;
    private bool m_applyLineImage;
    private const float TO_MAX_WIDTH = 392f;

    private void Update()
    {
        // The flag is set by SetInfo and cleared here, so the width is applied once per SetInfo,
        // on the following frame.
        if (m_applyLineImage)
        {
            // The width is capped at TO_MAX_WIDTH and the height is fixed at 3. For example, a
            // preferred width of 250 gives 250x3, and 500 gives 392x3.
            textLine.rectTransform.sizeDelta = new Vector2(Mathf.Min(TO_MAX_WIDTH, missionText.preferredWidth), 3f);
            m_applyLineImage = false;
        }
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }

    public void SetInfo(bool isSuccess, string missionDesc)
    {
        gameObject.SetActive(true);
        checkImage.enabled = isSuccess;
        missionText.text = missionDesc;
        m_wordCut = m_applyLineImage = isSuccess;
        textLine.gameObject.SetActive(m_wordCut);
    }
}

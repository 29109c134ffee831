/*
 * Fills a chapter header from the chapter table: a closed chapter shows only its description in
 * the long text, while an open one shows its number text and name and clears the long text.
 */
using AssemblyCSharp;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ChapterBarPanel : MonoBehaviour
{
    public Text chapterNoText;
    public Text chapterLongNoText;
    public Text chapterNameText;

    public void Init(string chapterId, bool isClosed)
    {
        ChapterInfo chapterInfo = GameData.Instance.m_dicChapter[chapterId];
        if (isClosed)
        {
            chapterLongNoText.text = GameData.Instance.texts[chapterInfo.description];
            chapterNoText.text = string.Empty;
            chapterNameText.text = string.Empty;
        }
        else
        {
            chapterLongNoText.text = string.Empty;
            chapterNoText.text = GameData.Instance.texts[chapterInfo.chapterNameDescription];
            chapterNameText.text = GameData.Instance.texts[chapterInfo.name];
        }
    }
}

using AssemblyCSharp;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ChapterBarPanel : MonoBehaviour
{
    public Text chapterNoText;
    public Text chapterLongNoText;
    public Text chapterNameText;

    /// <summary>
    /// A closed chapter shows just the coming-soon line; an open one shows its number and name, and
    /// the unused fields are always blanked.
    /// </summary>
    public void Init(string chapterId, bool isClosed)
    {
        ChapterInfo chapterInfo = GameData.Instance.chapterInfoDict[chapterId];
        if (isClosed)
        {
            chapterLongNoText.text = GameData.Instance.stringTableDict[chapterInfo.comingSoonTextId];
            chapterNoText.text = string.Empty;
            chapterNameText.text = string.Empty;
        }
        else
        {
            chapterLongNoText.text = string.Empty;
            chapterNoText.text = GameData.Instance.stringTableDict[chapterInfo.chapterNoTextId];
            chapterNameText.text = GameData.Instance.stringTableDict[chapterInfo.chapterNameTextId];
        }
    }
}

/// <summary>
/// Holds one dialogue line's data in public fields: speaker, expression and message text ID, plus
/// stage, scenario and presentation settings, none of them checked.
/// </summary>
public class DialogueInfo
{
    public string stageId;
    public string scenarioId;
    public string dialogueType;        //ダイアログの種別
    public string characterName;       //キャラクター名
    public string characterExpression; //キャラクター表情
    public string messageTextId;       //キャラクター発言メッセージ
    public string subCategory;
    public bool isEnabled;

    /// <summary>
    /// Leaves every field at its default, so all strings are null and both bools are false.
    /// </summary>
    public DialogueInfo()
    {
    }

    /// <summary>
    /// Sets only these five fields. The rest, such as stageId, scenarioId, isEnabled, hold and
    /// audioClip, stay null or false.
    /// </summary>
    public DialogueInfo(string dialogueType, string characterName, string characterExpression, string messageTextId, string difficulty)
    {
        this.dialogueType = dialogueType;
        this.characterName = characterName;
        this.characterExpression = characterExpression;
        this.messageTextId = messageTextId;
        this.difficulty = difficulty;
    }

    public string extraData;
    public string difficulty; //ダイアログの難易度
    public string speakerInfo;         //吹き出しの揺れ (shakeType)
    public string speakerPosition;     //オブジェクトの種別
    public bool hold;                  //カメラを向けるか
    public string audioClip;           //ボイス
}

/*
 * Runs a dialogue radio panel: SetValue stores the message, and OnFinishOpen enables the controls,
 * starts a noise loop and calls ShowMessage to show the text balloon and pick a voice clip.
 * FinishCommunication stores an optional callback, disables the controls and triggers the hide
 * animation, and OnFinishClose then runs that callback and deactivates the object. The open and
 * close sounds and every voice branch are muted while the dialogue controller skips communication,
 * and the hacked flag switches the generic voices to hacking clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommunicationPanel : MonoBehaviour {
    public delegate void OnCallbackEvent();
    OnCallbackEvent callBackEvent;
    #region Value
    Animator animator;
    CanvasGroup canvasGroup;
    public bool isRealSound {
        get { return _isRealSound; }
        set { _isRealSound = value; }
    }
    bool _isRealSound = false;
    public Button screenButton;
    public GameObject indicatorObject;
    public GameObject soundWaveObject;
    SoundWave soundWave;
    const float backgroundIndicatorTime = 0.05f;
    const float communicationMaxTime = 3.0f;
    /// <summary>
    /// Message length that maps to the full three seconds of sound-wave time.
    /// </summary>
    const int len30Value = 40;
    DialogueInfo dialogueInfo;
    public CommunicationTextBalloonController communicationController;
    public AudioClip openClip;
    public AudioClip closeClip;
    public AudioClip noiseClip;
    public AudioClip[] receiveShortSpeakClip;
    public AudioClip receiveLongSpeakClip;
    public AudioClip hackingReceiveShortSpeakClip;
    public AudioClip hackingReceiveLongSpeakClip;
    public AudioClip[] sendSpeakClip;
    public AudioClip openV2Clip;
    public AudioClip closeV2Clip;
    bool isHacked = false;
    #endregion

    #region MonoBehaviour Callbacks
    void Awake() {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
        soundWave = soundWaveObject.GetComponent<SoundWave>();
        // Default message used until SetValue supplies one.
        dialogueInfo = new DialogueInfo("Ui", "Leo", string.Empty, "Empty", string.Empty);
        _isRealSound = false;
        isHacked = false;
    }

    void Start() {
        // The panel starts hidden until something activates it.
        OnDeactive();
    }
    #endregion

    #region 초기화
    public void Init() {
        canvasGroup.alpha = 1.0f;
        communicationController.Init();
    }
    #endregion

    #region Set Value
    public void SetValue(DialogueInfo dialogueInfo) {
        this.dialogueInfo = dialogueInfo;
    }

    public void OnDeactive() {
        gameObject.SetActive(false);
    }
    #endregion

    #region 애니메이션 이벤트
    public void OnFinishOpen() {
        screenButton.interactable = true;
        indicatorObject.SetActive(true);
        soundWaveObject.SetActive(true);
		SoundManager.Instance.PlaySteadyEffectLoop(noiseClip);
        ShowMessage();
    }

    public void OnFinishClose() {
        if (callBackEvent != null)
        {
            callBackEvent();
        }
        OnDeactive();
    }
    #endregion
    #region 메시지
    public void ShowMessage() {
        string messageText = GameData.Instance.texts[dialogueInfo.messageTextId];
        communicationController.StartTextBalloon(dialogueInfo.characterName, dialogueInfo.characterExpression, messageText, dialogueInfo.speakerInfo);
        // Wave time grows by 3 s per 40 characters and is clamped to 0.05–3 s: 20 characters give
        // 1.5 s, 60 give 3 s, and an empty text gives 0.05 s.
        float messageTime = Mathf.Clamp(communicationMaxTime * messageText.Length / len30Value, backgroundIndicatorTime, communicationMaxTime);
        soundWave.SetTime(messageTime);
        if (!StageManager.Instance.dialogueController.isSkipCommunication)
        {
            if (dialogueInfo.characterName == "Hero")
            {
                // Random.Range with ints excludes the upper bound, so every index it returns is
                // valid, but the array must hold at least one clip.
                SoundManager.Instance.PlaySteadyEffect(sendSpeakClip[Random.Range(0, sendSpeakClip.Length)]);
            }
            else
            {
                SoundManager.Instance.StopEffect();
                if (!string.IsNullOrEmpty(dialogueInfo.audioClip))
                {
                    // A named clip is loaded by file name from the Sounds/Voices resources folder
                    // and takes priority over the generic clips.
                    SoundManager.Instance.PlaySteadyEffect(Resources.Load<AudioClip>("Sounds/Voices/" + dialogueInfo.audioClip));
                }
                else
                {
                    // The 1.475 s threshold splits messages at about 20 characters: 19 give 1.425
                    // s and a short clip, while 20 give 1.5 s and a long one.
                    if (messageTime < 1.475f)
                    {
                        if (isHacked)
                        {
                            SoundManager.Instance.PlaySteadyEffect(hackingReceiveShortSpeakClip);
                        }
                        else
                        {
                            SoundManager.Instance.PlaySteadyEffect(receiveShortSpeakClip[Random.Range(0, receiveShortSpeakClip.Length)]);
                        }
                    }
                    else
                    {
                        if (isHacked)
                        {
                            SoundManager.Instance.PlaySteadyEffect(hackingReceiveLongSpeakClip);
                        }
                        else
                        {
                            SoundManager.Instance.PlaySteadyEffect(receiveLongSpeakClip);
                        }
                    }
                }
            }
        }
    }
    #endregion
    public void FinishCommunication(OnCallbackEvent callbackFunction = null) {
        // The callback is kept until OnFinishClose runs, and passing nothing leaves no callback.
        callBackEvent = callbackFunction;
        screenButton.interactable = false;
        indicatorObject.SetActive(false);
        soundWaveObject.SetActive(false);
        communicationController.CloseTextBalloons();
        animator.SetTrigger(MetaData.OnHide);
    }

    public void OnPlayOpenSound() {
        if (!StageManager.Instance.dialogueController.isSkipCommunication)
        {
            // _isRealSound picks the V2 open clip over the default one.
            SoundManager.Instance.PlaySteadyEffect(_isRealSound ? openV2Clip : openClip);
        }
    }

    public void OnPlayCloseSound() {
        // Stops the noise loop from OnFinishOpen and the current clip before the skip check, so
        // skipping still silences them.
        SoundManager.Instance.StopSteadyEffectLoop();
        SoundManager.Instance.StopSteadyEffect();
        if (!StageManager.Instance.dialogueController.isSkipCommunication)
        {
            SoundManager.Instance.PlaySteadyEffect(_isRealSound ? closeV2Clip : closeClip);
        }
    }

    public void OnSoundWaveHacked() {
        soundWave.SetHackedColor();
        // Later non-Hero messages without a named voice use the hacking clips until
        // OnSoundWaveNormal clears this.
        isHacked = true;
    }

    public void OnSoundWaveNormal() {
        soundWave.SetNormalColor();
        isHacked = false;
    }
}

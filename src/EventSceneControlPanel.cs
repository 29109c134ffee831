/*
 * Hosts one event scene, shows its dialogue balloons from the current stage's event list, and
 * advances its animator through the next button or, while skipping is on, automatically.
 * SetEventScene must come before Init, which reads the stage's dialogue ids and initializes the
 * scene, and the next button stays disabled until OnFinishOpen. ShowTextBalloon and
 * GetNextDialugueId share one cursor into the dialogue ids, and SetValues and Init reset it.
 * Closing plays the panel's Close animation, and OnFinishClose then runs the completion callback
 * and hides both the panel and the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventSceneControlPanel : MonoBehaviour {

    public ObjectTextBalloon objectTextBalloon;

    public Button nextButton;

    private Animator m_animator;

    public float skipInterval = 0.3f;

    private EventScene m_eventScene;
    public EventScene eventScene {
        get {
            return m_eventScene;
        }
    }

    private string[] m_dialogueIds;
    private int m_currentDialogueCount;

    public delegate void OnCallbackEvent();
    private event OnCallbackEvent m_EventSceneComplete;
    private float m_lastSkipDeltaTime;

    private bool m_isRadioMode;
    private bool m_isUseRectTransformEventScene;

    public void OnFinishOpen()
    {
        nextButton.interactable = true;
    }

    public void SetEventScene(GameObject eventSceneObject) {
        m_eventScene = eventSceneObject.GetComponent<EventScene>();

        // A scene with a RectTransform is UI. It is placed under this panel without keeping its
        // world position, as the first child so it draws behind the panel's other children, and
        // its balloon is positioned by Init instead of InitOtherCamera.
        if(eventSceneObject.GetComponent<RectTransform>() != null) {
            eventSceneObject.transform.SetParent(transform, false);
            eventSceneObject.transform.SetAsFirstSibling();

            m_isUseRectTransformEventScene = true;
        }
        else {
            m_isUseRectTransformEventScene = false;
        }

        eventSceneObject.gameObject.SetActive(false);
    }

    public void Awake() {
        m_animator = GetComponent <Animator> ();
    }

    public void OnDeactiveEventScene() {
        eventScene.Deactive();
    }

    public void SetValues(OnCallbackEvent callbackFunc=null)
    {
        m_EventSceneComplete = callbackFunc;
        m_currentDialogueCount = 0;

        SceneSingleton<StageManager>.Instance.dialogueController.SetSkipButtonActive ();
    }

    public void SetRadioDialogeMode(bool isRadioMode) {
        m_isRadioMode = isRadioMode;
    }


    public void OnActiveEventScene() {
        eventScene.gameObject.SetActive(true);
        
    }

    public void Init() {
        objectTextBalloon.gameObject.SetActive(false);

        m_dialogueIds = GameData.Instance.m_dicStage[Global.Instance.stageId].events;

        nextButton.interactable = false;
        m_currentDialogueCount = 0;
        m_eventScene.Init(this);
    }

    public void ShowTextBalloon() {
        // Past the last id nothing is shown, so with three ids a cursor of 3 returns at once.
        if(m_dialogueIds.Length <= m_currentDialogueCount)
            return;

        DialogueInfo dialogueInfo = GameData.Instance.m_dicDialogue[m_dialogueIds[m_currentDialogueCount]];

        objectTextBalloon.gameObject.SetActive(true);
        if(m_isUseRectTransformEventScene) {
            objectTextBalloon.Init(m_eventScene.textballoonPosition, GameData.Instance.texts[dialogueInfo.messageTextId]);
        }
        else {
            objectTextBalloon.InitOtherCamera(m_eventScene.textballoonPosition, GameData.Instance.texts[dialogueInfo.messageTextId]);
        }


        if(!string.IsNullOrEmpty(dialogueInfo.audioClip))
            SoundManager.Instance.PlayEffect(Resources.Load <AudioClip>("Sounds/Voices/" + dialogueInfo.audioClip));

        m_currentDialogueCount++;
    }

    public string GetNextDialugueId()
    {
        if(m_dialogueIds.Length <= m_currentDialogueCount)
            return string.Empty;

        return m_dialogueIds[m_currentDialogueCount++];
    }

    public void OnNextButton()
    {
        // The guard makes auto-skip and radio callbacks do nothing before OnFinishOpen or after
        // OnCloseEventScene.
        if(!nextButton.interactable)
            return;

        objectTextBalloon.gameObject.SetActive(false);

        m_eventScene.animator.speed = 1;
        m_eventScene.animator.SetTrigger(MetaData.Next);
    }

    public void OnCloseEventScene() {
        nextButton.interactable = false;
        m_animator.SetTrigger(MetaData.Close);
    }

    public void OnFinishClose() {
        if(m_EventSceneComplete != null)
            m_EventSceneComplete();

        OnDeactive();
    }

    public void OnDeactive()
    {
        gameObject.SetActive(false);
        eventScene.gameObject.SetActive(false);
    }

	void Update () {
	    if (!SceneSingleton<StageManager>.Instance.dialogueController.isSkipCommunication)
            return;

        if (m_isRadioMode)
            return;

        // Unscaled time keeps auto-skip running even when Time.timeScale is 0. With skipInterval
        // 0.3 it presses next about every 0.3 seconds, and radio dialogue is left to its own
        // controller.
        m_lastSkipDeltaTime += Time.unscaledDeltaTime;

        if (m_lastSkipDeltaTime > skipInterval)
        {
            m_lastSkipDeltaTime = 0;
            OnNextButton ();
        }
	}
}

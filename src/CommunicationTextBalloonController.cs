/*
 * Shows dialogue lines in two speech balloons, an upper one for other characters and a lower one
 * for the "Hero". The controller loads profile sprites from Resources, builds the sprite key and
 * the localized display name, and sends each line to one balloon while pushing the other back.
 * Each balloon tracks a small state (Closed, Open, ToBack) that picks its animator triggers. It
 * also remembers the previous speaker and red flag, so a new speaker gets a close-wait-reopen
 * transition and colors change only when the red flag flips. Load must run before
 * StartTextBalloon.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;




public class CommunicationTextBalloon : MonoBehaviour {
    public enum State {
        Closed,
        Open,
        Close,
        ToBack
    }

    //デバッグ用に外部からいじれるようにする
    public Image backImage;
    public Sprite normalTextBalloonSprite;
    public Sprite redTextBalloonSprite;
    public Image profileBackImage;
    public Sprite normalProfileBackSprite;
    public Sprite redProfileBackSprite;
    public Text nameText;
    public Text messageText;
    public Image profileImage;
    private Animator animator_;
    public Animator profileAnimator;
    public Animator profileNoiseAnimator;
    public Animator textBalloonNoiseAnimator;
    public AudioClip noiseClip;

    /// <summary>
    /// Show and Close branch on this state, so it must match the trigger last sent to the balloon
    /// animator.
    /// </summary>
    State state_ = State.Closed;
    //前回が赤かどうか
    bool isBeforeBlurryVoice_ = false;
    /// <summary>
    /// Name from the previous Show; while it is empty or equal to the next name, Show refreshes the
    /// open balloon in place instead of closing and reopening it.
    /// </summary>
    string beforeName_ = string.Empty;

    CanvasGroup canvasGroup_;
    HelmetImageSetter helmetImageSetter_;
    GameObject rootObject_;
    const float SHOW_TIME = 0.2f;



    public void Init() {
        state_ = State.Closed;

        isBeforeBlurryVoice_ = false;
    }

    void Awake() {
        animator_ = GetComponent<Animator>();
        helmetImageSetter_ = profileImage.GetComponentInChildren<HelmetImageSetter>();
        // The grandparent object receives the OnSoundWaveHacked and OnSoundWaveNormal messages, so
        // the balloon must sit at least two levels deep.
        rootObject_ = transform.parent.parent.gameObject;
        canvasGroup_ = GetComponent<CanvasGroup>();
        canvasGroup_.alpha = 0.0f;
    }

    /// <summary>
    /// Only an open balloon moves back; a closed balloon or one already in back ignores the call.
    /// </summary>
    public void ToBack() {
        if (state_ != State.Open) {
            return;
        }

        state_ = State.ToBack;
        animator_.SetTrigger(MetaData.ToBack);

        profileAnimator.SetTrigger(MetaData.Loop);
        profileNoiseAnimator.SetTrigger(MetaData.Loop);
    }

    /// <summary>
    /// Colors and sprites change only when the red flag differs from the previous line, or when
    /// forced. For example, two red lines in a row leave the red look as it is and send no message.
    /// </summary>
    void SetValues(Sprite profileSprite, string displayName, string message, bool isBlurryVoice, string shakeType, bool isForceChangeColor = false) {
        nameText.text = displayName;
        messageText.text = message;
        profileImage.sprite = profileSprite;
        profileImage.GetComponent<AtlasPivotToPositionOnce>().Init();

        if (helmetImageSetter_ != null) {
            helmetImageSetter_.Init();
        }


        if (isBlurryVoice) {
            if ((isBeforeBlurryVoice_ == false) || (isForceChangeColor == true)) {
                nameText.color = new Color(1f, 0.11f, 0f);
                backImage.sprite = redTextBalloonSprite;
                profileBackImage.sprite = redProfileBackSprite;
                rootObject_.SendMessage("OnSoundWaveHacked");
            }
        } else {
            if ((isBeforeBlurryVoice_ == true) || (isForceChangeColor == true)) {
                nameText.color = new Color(0f, 0.66f, 0.7f);
                backImage.sprite = normalTextBalloonSprite;
                profileBackImage.sprite = normalProfileBackSprite;
                rootObject_.SendMessage("OnSoundWaveNormal");
            }
        }

        // An empty shakeType returns the profile to its steady loop, "Once" and "Loop" pick a
        // jitter, and any other value leaves the profile animator as it is.
        switch (shakeType) {
            case "":
                profileAnimator.SetTrigger(MetaData.Loop);
                break;
            case "Once":
                profileAnimator.SetTrigger(MetaData.CHARACTER_JITTER_ONCE);
                break;
            case "Loop":
                profileAnimator.SetTrigger(MetaData.CHARACTER_JITTER_LOOP);
                break;
            default:
                break;
        }
        profileNoiseAnimator.SetTrigger(MetaData.Once);
    }

    public void Close() {
        if (state_ == State.Closed) {
            return;
        }

        // A balloon that was pushed back closes with the upper trigger, and one in front closes
        // with the lower trigger.
        if (state_ == State.ToBack) {
            animator_.SetTrigger(MetaData.UPPER_CLOSE);
        } else {
            animator_.SetTrigger(MetaData.LOWER_CLOSE);
        }

        state_ = State.Closed;

        profileAnimator.SetTrigger(MetaData.Loop);
        profileNoiseAnimator.SetTrigger(MetaData.Loop);
    }

    public IEnumerator Show(CommunicationTextBalloonController.Direction direction, Sprite profileSprite, string displayName, string message, bool isRed, string shakeType) {
        if (state_ == State.Closed) {
            // For a fresh open the previous flag counts as not red, so a red line always gets the
            // red look. Normal colors are applied again only when the direction is Upper, which
            // forces the change.
            isBeforeBlurryVoice_ = false;

            bool isForceChangeColor = (direction == CommunicationTextBalloonController.Direction.Upper) ? true : false;
            SetValues(profileSprite, displayName, message, isRed, shakeType, isForceChangeColor);

            state_ = State.Open;
            animator_.SetTrigger(MetaData.UPPER_OPEN);
        } else if ((state_ == State.Open) || (state_ == State.ToBack)) {

            // The same speaker, or the first line after Load, updates the text and brings the
            // balloon forward without closing it.
            if ((beforeName_ == string.Empty) || (beforeName_ == displayName)) {
                SetValues(profileSprite, displayName, message, isRed, shakeType);
                state_ = State.Open;
                animator_.SetTrigger(MetaData.ToFront);
            } else {
                // A different speaker closes the balloon, waits SHOW_TIME, then refills it and
                // reopens it. Noise animations and the sound play only when the red flag changes
                // between the two speakers.
                animator_.SetTrigger(MetaData.LOWER_CLOSE);

                if (isBeforeBlurryVoice_ != isRed) {
                    textBalloonNoiseAnimator.SetTrigger(MetaData.LOWER_CLOSE);
                    SoundManager.Instance.PlaySteadyEffect(noiseClip);
                }

                yield return new WaitForSeconds(SHOW_TIME);

                SetValues(profileSprite, displayName, message, isRed, shakeType);
                state_ = State.Open;
                animator_.SetTrigger(MetaData.UPPER_OPEN);

                if (isBeforeBlurryVoice_ != isRed) {
                    textBalloonNoiseAnimator.SetTrigger(MetaData.UPPER_OPEN);
                }
            }
        }

        // These lines run only if the coroutine was not stopped during the wait. StopAllCoroutines
        // in the controller can skip them.
        beforeName_ = displayName;
        isBeforeBlurryVoice_ = isRed;
    }
}











public class CommunicationTextBalloonController : MonoBehaviour {
    public enum Direction {
        Upper,
        Lower
    }

    public CommunicationTextBalloon upperTextBalloon;
    public CommunicationTextBalloon lowerTextBAlloon;

    /// <summary>
    /// Keyed by sprite asset name, in the form Name_Expression. A later sprite with the same name
    /// replaces the earlier one.
    /// </summary>
    Dictionary<string, Sprite> profileSprites_;

    public void Load() {
        profileSprites_ = new Dictionary<string, Sprite>();

        Sprite[] profileSpritesArray = Resources.LoadAll<Sprite>("Ui/Profiles");

        for (int i = 0; i < profileSpritesArray.Length; ++i) {
            profileSprites_[profileSpritesArray[i].name] = profileSpritesArray[i];
        }
    }

    public void Init() {
        // Stops any Show still waiting, so a delayed reopen cannot run after the reset.
        StopAllCoroutines();
        upperTextBalloon.Init();
        lowerTextBAlloon.Init();
    }

    public void StartTextBalloon(string characterName, string characterExpression, string message, string shakeType = "") {
        // The Hero key gets playerId appended, uses the lower balloon and is never red.
        if (characterName == "Hero") {
            characterName += Global.Instance.playerId;
            StartTextBalloon(Direction.Lower, characterName, characterExpression, message, false, shakeType);
        } else {
            // Only these two names get the red look; every other speaker uses normal colors in the
            // upper balloon.
            bool isRed = (characterName == "Ulrich") || (characterName == "Pascal");
            StartTextBalloon(Direction.Upper, characterName, characterExpression, message, isRed, shakeType);
        }
    }

    public void StartTextBalloon(Direction direction, string characterName, string characterExpression, string message, bool isRed, string shakeType) {
        if (string.IsNullOrEmpty(characterExpression)) {
            characterExpression = "Normal";
        }

        // For example, "Ulrich" with an empty expression gives "Ulrich_Normal". Both dictionary
        // lookups throw if the key is missing.
        string spriteName = characterName + "_" + characterExpression;

        Sprite profileSprite = profileSprites_[spriteName];
        string displayName = GameData.Instance.texts["Dialogue_CharacterName_" + characterName];
        // The speaking side's balloon comes forward while the other side's balloon moves back.
        if (direction == Direction.Upper) {
            StartCoroutine(upperTextBalloon.Show(direction, profileSprite, displayName, message, isRed, shakeType));
            lowerTextBAlloon.ToBack();
        } else {
            upperTextBalloon.ToBack();
            StartCoroutine(lowerTextBAlloon.Show(direction, profileSprite, displayName, message, isRed, shakeType));
        }
    }


    public void CloseTextBalloons() {
        // Stops pending Show coroutines first, so no delayed reopen follows the close.
        StopAllCoroutines();
        upperTextBalloon.Close();
        lowerTextBAlloon.Close();
    }

}

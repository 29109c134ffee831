/*
 * Drives a coupon animation that spins two rotation objects up and later restores them.
 * PlayAnimation shows the object, stores both base speeds and starts acceleration in Update.
 * OnGotoMain restores those speeds, adds the stage and returns to the stage tab.
 * OnFinishiAnimation advances the communication dialog and hides the object.
 */
using UnityEngine;
using System;

public class SachikaCouponAnimation : MonoBehaviour
{
    public Animator      animator;
    public AudioClip        initClip;
    public RotationObject   rotationObject1;
    public RotationObject   rotationObject2;
    public float            rotationAddSpeed = 2f;
    public float            rotationMaxSpeed = 100f;
    /// <summary>
    /// Base speeds are captured by PlayAnimation. Before its first call they are 0, and OnGotoMain
    /// would apply 0.
    /// </summary>
    private float        normalRotationSpeed1;
    private float        normalRotationSpeed2;
    private bool         isStart;

    #region EventFunc, SendMessage Func
    public void PlayAnimation()
    {
        this.gameObject.SetActive(true);
        normalRotationSpeed1 = rotationObject1.rotationSpeed;
        normalRotationSpeed2 = rotationObject2.rotationSpeed;
        isStart = true;
        SoundManager.Instance.PlayEffect(initClip);
    }
    #endregion

    #region MonoBehaviourFunc
    void Update()
    {
        if(isStart == true)
        {
            // 가속
            if(rotationObject1.rotationSpeed < rotationMaxSpeed)
            {
                rotationObject1.rotationSpeed += (rotationAddSpeed * Time.deltaTime);
            }

            if(rotationObject2.rotationSpeed < rotationMaxSpeed)
            {
                // Object 2's speed is lowered by rotationAddSpeed per second while object 1's is
                // raised, pushing the two in opposite directions.
                rotationObject2.rotationSpeed -= (rotationAddSpeed * Time.deltaTime);
            }
        }
    }
    #endregion

    public void OnGotoMain()
    {
        rotationObject1.rotationSpeed = normalRotationSpeed1;
        rotationObject2.rotationSpeed = normalRotationSpeed2;
        isStart = false;

        SceneSingleton<MainMenuManager>.Instance.stageScrollPanel.AddSachikaStage();
        SceneSingleton<MainMenuManager>.Instance.GotoTab(0); // tab 0, the first, is the stage tab
    }
    #region EventFunc, SendMessage Func
    public void OnFinishiAnimation()
    {
        SceneSingleton<MainMenuManager>.Instance.communicationPanel.ShowNextDialog();
        this.gameObject.SetActive(false);
    }
    #endregion
}

/*
 * Each time the object is enabled, enables its Button only if the global state contains the
 * dialogue named by dialogueId, and disables it otherwise.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using GarageKit;
using OppClasses;
using TitanSwapFairy.Base;
using CodeStage.AntiCheat.Storage;
using AssemblyCSharp;
using UnityEngine.SceneManagement;
using com.adjust.sdk;
using UnityEngine.Purchasing;

[RequireComponent(typeof(Button))]
public class ButtonInteractiveSetByMenuDialogue : MonoBehaviour
{
    public string dialogueId = "FirstGetMaterial";
    private void OnEnable()
    {
        gameObject.GetComponent<Button>().interactable = Global.Instance.ContainMenuDialogue(dialogueId);
    }
}

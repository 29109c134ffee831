/*
 * Lets the player pick one primary and one secondary weapon from the owned weapons. Load or
 * AwakeLoad must fill the sprite dictionary before the first Init, because AddWeapon looks up each
 * icon by weapon id. On its first call Init builds one icon per qualifying weapon under the
 * primary or secondary list. Every call then records the current picks and highlights them. A
 * click on an icon calls OnSelectedWeapon, which moves the highlight within that weapon type and
 * writes the pick to Global straight away. On confirm, the button or the back key, the panel
 * compares Global with the picks recorded in Init to decide whether a change happened.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponChangePanel : MonoBehaviour
{
    public GameObject weaponListSimpleIconPrefab;
    public Transform primaryWeaponListTransform;
    public Transform secondaryWeaponListTransform;

    private WeaponListSimpleIcon[] weaponListSimpleIcons;

    private string selected_primaryWeaponId;
    private string selected_secondaryWeaponId;

    /// <summary>
    /// Keys are sprite names, and AddWeapon looks them up by weapon id, so every listed weapon
    /// needs a sprite named exactly after its id.
    /// </summary>
    private Dictionary<string, Sprite> weaponIconTexture;

    public void SelectWeapon(string weaponId, string weaponType)
    {
        //선택한 무기가 Primary인지 Secondary인지에 따라서 필요한 UI만 On
        for (int i = 0; i < this.weaponListSimpleIcons.Length; ++i)
        {
            // The array is sized to all weapons but only qualifying ones fill it, so the trailing
            // slots stay null; with 10 weapons and 6 owned, slots 6 to 9 are null.
            if (this.weaponListSimpleIcons[i] != null)
            {
                // Only icons of the same type are touched, so picking a primary leaves the
                // secondary highlight alone.
                if (this.weaponListSimpleIcons[i].weaponType == weaponType)
                {
                    this.weaponListSimpleIcons[i].SelectWeapon(weaponId);
                }
            }
        }

        // Any type other than "Primary" is stored as the secondary pick.
        if (weaponType == "Primary")
        {
            Global.Instance.primaryWeaponId = weaponId;
        }
        else
        {
            Global.Instance.secondaryWeaponId = weaponId;
        }
    }

    private void OnEnable()
    {
        //backKey 처리
        ApplicationManager.Instance.SetBackKeyEvent(this.OnConfirmButtonClick);
    }

    private void OnDisable()
    {
        //backKey 해제
        ApplicationManager.Instance.CancelBackKeyEvent(this.OnConfirmButtonClick);
    }

    public void OnSelectedWeapon(string weaponId, string weaponType)
    {
        //선택한 무기가 Primary인지 Secondary인지에 따라서 필요한 UI만 On
        for (int i = 0; i < this.weaponListSimpleIcons.Length; ++i)
        {
            if (this.weaponListSimpleIcons[i] != null)
            {
                if (this.weaponListSimpleIcons[i].weaponType == weaponType)
                {
                    this.weaponListSimpleIcons[i].SelectWeapon(weaponId);
                }
            }
        }

        if (weaponType == "Primary")
        {
            Global.Instance.primaryWeaponId = weaponId;
        }
        else
        {
            Global.Instance.secondaryWeaponId = weaponId;
        }
    }

    public void AwakeLoad()
    {
        //weapon icon texture 불러오기
        this.weaponIconTexture = new Dictionary<string, Sprite>();
        Sprite[] weaponIcons = Resources.LoadAll<Sprite>("Ui/WeaponIcons");
        for(int i =0; i< weaponIcons.Length; ++i)
        {
            // The indexer overwrites, so if two sprites share a name the last one loaded wins.
            this.weaponIconTexture[weaponIcons[i].name] = weaponIcons[i];
        }
    }

    public void Init()
    {
        // Later calls reuse the icons built on the first call and only refresh the recorded picks
        // and highlights.
        this.gameObject.SetActive(true);

        //처음 한번만 초기화
        if (this.weaponListSimpleIcons == null)
        {
            //무기 목록 생성
            Dictionary<string, WeaponSaveData> currentWeaponList = Global.Instance.GetWeapons();
            Dictionary<string, WeaponSaveData>.Enumerator enumerator = currentWeaponList.GetEnumerator();          

            //전체 무기 목록 크기를 미리 잡고
            this.weaponListSimpleIcons = new WeaponListSimpleIcon[currentWeaponList.Count];
            string key;
            int index = 0;

            while(enumerator.MoveNext())
            {
                KeyValuePair<string, WeaponSaveData> keyval = enumerator.Current;

                key = keyval.Key;

                //여기서는 내 무기 소유 유무만 체크
                if (keyval.Value.state != Global.WeaponState.Closed && keyval.Value.nextUpgradeCount > 0)
                {
                    // A weapon gets an icon only if it is not Closed and has nextUpgradeCount
                    // above zero, and the index advances only for those weapons.
                    if (GameData.Instance.m_dicWeapon[key].weaponType == "Primary")
                    {
                        AddWeapon(key, this.primaryWeaponListTransform, index);
                    }
                    else
                    {
                        AddWeapon(key, this.secondaryWeaponListTransform, index);
                    }

                    ++index;
                }
            }
        }
        // These copies are taken before any click. Clicks write to Global directly, so at confirm
        // these copies are the only record of the picks the panel opened with.
        this.selected_primaryWeaponId = Global.Instance.primaryWeaponId;
        this.selected_secondaryWeaponId = Global.Instance.secondaryWeaponId;
        this.OnSelectedWeapon(this.selected_primaryWeaponId, "Primary");
        this.OnSelectedWeapon(this.selected_secondaryWeaponId, "Secondary");
    }

    public void Load()
    {
        //weapon icon texture 불러오기
        this.weaponIconTexture = new Dictionary<string, Sprite>();
        Sprite[] weaponIcons = Resources.LoadAll<Sprite>("Ui/WeaponIcons");
        for(int i =0; i< weaponIcons.Length; ++i)
        {
            this.weaponIconTexture[weaponIcons[i].name] = weaponIcons[i];
        }
    }

    public void OnConfirmButtonClick()
    {
        this.gameObject.SetActive(false);
                
        // The log, save and weaponChanged flag happen only if either pick differs from the one the
        // panel opened with. The secondary weapon's use-count gauge and slot are then hidden.
        if(this.selected_primaryWeaponId != Global.Instance.primaryWeaponId || this.selected_secondaryWeaponId != Global.Instance.secondaryWeaponId)
        {

            Global.Instance.IncreaseLog("ChangeWeapon", 1, string.Empty);

            Global.Instance.SaveDifficulties();

            StageManager.Instance.weaponChanged = true;            

            WeaponManager.Instance.secondaryWeaponUseCountGage.gameObject.SetActive(false);
            WeaponManager.Instance.secondaryWeaponUseCountSlot.gameObject.SetActive(false);
        }
    }

    private void AddWeapon(string weaponId, Transform listTransform, int index)
    {
        GameObject go = GameObject.Instantiate(this.weaponListSimpleIconPrefab);
        go.transform.SetParent(listTransform, false);
        WeaponListSimpleIcon iconScript = go.GetComponent<WeaponListSimpleIcon>();
        // The Dictionary indexer throws KeyNotFoundException when no sprite matches the id;
        // OnSelectedWeapon becomes the icon's click callback.
        iconScript.Init(weaponId, this.weaponIconTexture[weaponId], this.OnSelectedWeapon);
        this.weaponListSimpleIcons[index] = iconScript;
    }
}

/*
 * Builds a grid of helmet slots, one per helmet from Global.Instance.GetHelmets() plus empty
 * placeholders up to totalSlotCount, and marks the helmet in Global.Instance.helmetId as selected.
 * The grid is built once, on first enable, and kept in helmetInfoTable keyed by helmet id; later
 * enables only refresh new marks. Reset clears the table and the spawned slots so that the next
 * enable rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelmetPanel : MonoBehaviour
{
    public int totalSlotCount = 21;
    public Transform helmetListTransform;
    public GameObject helmetInfoPrefab;
    public GameObject helmetInfoEmptyPrefab;
    public RectTransform helmetListBg;

    private int helmetIconHeight = 252; //prefab */* Layout/Cell Size/y

    private Dictionary<string, HelmetInfoPanel> helmetInfoTable;
    /// <summary>
    /// Set by the first LoadHelmetIcons call and cleared only by Reset; while it is true, enabling
    /// reuses the existing slots.
    /// </summary>
    private bool initFlag = false;

    void Awake()
    {

        helmetInfoTable = new Dictionary<string, HelmetInfoPanel>();
    }

    void OnEnable()
    {
        LoadHelmetIcons();
        SelectHelmet(Global.Instance.helmetId);
    }

    void OnDisable()
    {
        NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.Helmet);
        if (SceneSingleton<MainMenuManager>.hasInstance == true)
        {
            SceneSingleton<MainMenuManager>.Instance.RefreshInventoryTabMark();
        }
    }

    public void Reset()
    {
        initFlag = false;

        if (helmetInfoTable == null)
        {
            // Awake creates the table, so calling it here lets Reset run before Awake has.
            Awake();
        }
        helmetInfoTable.Clear();

        for (int i = helmetListTransform.childCount - 1; i >= 0; i--)
        {
            // Instantiated copies carry the prefab name plus a clone suffix, so only spawned slots
            // match and other children stay.
            if (helmetListTransform.GetChild(i).gameObject.name.Contains(helmetInfoPrefab.name) == true || helmetListTransform.GetChild(i).gameObject.name.Contains(helmetInfoEmptyPrefab.name) == true)
            {
                Destroy(helmetListTransform.GetChild(i).gameObject);
            }
        }
        if (gameObject.activeSelf == true)
        {
            OnEnable();
        }
    }

    private void LoadHelmetIcons()
    {
        if (initFlag == true)
        {
            foreach(var item in helmetInfoTable)
            {
                item.Value.RefreshNewMark();
            }
            return;
        }

        initFlag = true;
        //헬멧 보유 수만큼 그린다
        
        foreach (KeyValuePair<string, HelmetSaveData> helmetInfo in Global.Instance.GetHelmets())
        {
            string helmetId = helmetInfo.Key;
            GameObject helmetInfoInstance = Instantiate<GameObject>(helmetInfoPrefab);
            helmetInfoInstance.transform.SetParent(helmetListTransform, false);

            Sprite helmetIcon = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/HelmetIcons", Global.Instance.ConvertHelmetIdForResourceLoad(helmetId));

            HelmetInfoPanel script = helmetInfoInstance.GetComponent<HelmetInfoPanel>();
            script.Load(helmetId, helmetIcon);

            helmetInfoTable[helmetInfo.Key] = script;
        }

        // Starts at the owned count: with 5 helmets and 21 slots it adds 16 empty slots, and with
        // more helmets than slots it adds none.
        for (int i = Global.Instance.GetHelmets().Count; i < totalSlotCount; i++)
        {
            //보유 수 이상은 기본 템플릿을 출력
            GameObject helmetInfoInstance = Instantiate<GameObject>(helmetInfoEmptyPrefab);
            helmetInfoInstance.transform.SetParent(helmetListTransform, false);
        }

        // Sizes the background for three slots per row: 21 slots gives CeilToInt(7.0) = 7 rows,
        // times 252 = 1764 high.
        helmetListBg.sizeDelta = new Vector2(helmetListBg.sizeDelta.x, ((Mathf.CeilToInt(totalSlotCount / 3f))) * (int)(helmetIconHeight));
    }

    public void SelectHelmet(string helmetId)
    {
        // Both the old and new id must be keys in helmetInfoTable, or the indexer in
        // ChangeHelmetSelection throws.
        string lastHelmetId = Global.Instance.helmetId;
        ChangeHelmetSelection(lastHelmetId, false);
        ChangeHelmetSelection(helmetId, true);
        Global.Instance.helmetId = helmetId;

        SceneSingleton<MainMenuManager>.Instance.SetHelmetIcon();
    }

    private void ChangeHelmetSelection(string helmetId, bool value)
    {
        helmetInfoTable[helmetId].SelectHelmet(value);
    }

}

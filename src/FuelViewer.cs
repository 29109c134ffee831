/*
 * Shows current fuel against the level's fuel cap, the time left until the next fuel charge, and a
 * gauge. During startDelay it only fills in the text and countdown, then refreshes the values once
 * a second. Unlimited fuel skips the delay, recolors the text and disables the component so
 * refreshing stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GageScaleController))]
public class FuelViewer : MonoBehaviour 
{
    
    private static int maxFuel;

    private static int minFuel;

    public Text fuelText;

    public Text fuelChargeTimeText;

    public Color unlimitedFuelTextColor;

    private GageScaleController scaleController;

    private float timer;

    private float acumTime;

    public float startDelay = 1;

    /// <summary>
    /// Static, so only the first enable ever keeps the stored values; every later enable rereads
    /// fuel and cap.
    /// </summary>
    static bool fuelInitFlag = true;

    
    void Awake()
    {
        scaleController = GetComponent<GageScaleController>();
    }

    void Update()
    {
        if (!GameData.Instance.isInitialized)
        {
            return;
        }

        if (acumTime < startDelay)
        {
            if (acumTime == 0)
            {
                maxFuel = (int)Global.Instance.GetFuel();
                minFuel = GameData.Instance.m_dicLevel[(int)Global.Instance.level].maxFuel;
                fuelText.text = maxFuel.ToString() + "/" + minFuel;
            }

            SetTimeText();

            acumTime += Time.deltaTime;
            return;
        }

        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            SetFuelValue();
            // timer starts at zero, so the first refresh happens on the first frame after the
            // delay.
            timer = 1;
        }
    }

    void OnEnable()
    {
        if (GameData.Instance.isInitialized && Global.Instance.IsUnlimitedFuel())
        {
            acumTime = startDelay;
            SetFuelValue();
            return;
        }

        if (fuelInitFlag)
        {
            fuelInitFlag = false;
        }
        else
        {
            maxFuel = (int)Global.Instance.GetFuel();
            minFuel = GameData.Instance.m_dicLevel[(int)Global.Instance.level].maxFuel;
        }
        scaleController.SetValue(maxFuel, minFuel, false);
        fuelText.text = maxFuel.ToString() + "/" + minFuel;
     }

    void SetFuelValue()
    {
        maxFuel = (int)Global.Instance.GetFuel();
        minFuel = GameData.Instance.m_dicLevel[(int)Global.Instance.level].maxFuel;
        scaleController.SetValue(maxFuel, minFuel, true);
        fuelText.text = maxFuel.ToString() + "/" + minFuel;
        
        SetTimeText();
        
        if (Global.Instance.IsUnlimitedFuel())
        {
            // Disabling the component stops Update, so the gauge and text stay as set here.
            enabled = false;
            fuelText.color = unlimitedFuelTextColor;
        }
    }

    void SetTimeText()
    {
        if (maxFuel == minFuel)
        {
            fuelChargeTimeText.enabled = false;
        }
        else
        {
            fuelChargeTimeText.enabled = true;
            TimeSpan elapsedTime = Utils.GetElapsedTime(Global.Instance.fuelChargeTime);
            int maxTime = GameData.Instance.m_etcInfo.fuelChargeTime;
            // Counts down within the current charge cycle: with a 300-second cycle and 720 seconds
            // elapsed, 720 % 300 is 120, leaving 180 seconds.
            int leftTime = maxTime - (int)(elapsedTime.TotalSeconds % maxTime);
            fuelChargeTimeText.text = Utils.TimeToStringMMSS(leftTime);
        }
    }
}

/*
 * Decides whether one stage mission counts as cleared by comparing the mission's improvementValue
 * or condition against stage statistics from StageScoreManager and stored progress in Global. A
 * single shared instance keeps the stage's last hit, which EndStage stores and the two
 * finishing-weapon categories read. EndStage must therefore run before IsCompleteMission for those
 * checks to see the current stage. Missions already recorded as cleared for the stage return
 * AlreadyClear before any category is evaluated.
 */
using UnityEngine;

public class MissionManager
{
    /// <summary>
    /// Result of one mission check; NewClear is only returned for missions not already recorded as
    /// cleared for the stage.
    /// </summary>
    public enum MissionClearType
    {
        NoClear,    //클리어 실패
        NewClear,   //신규 클리어
        AlreadyClear    //이미 클리어
    };
    private static MissionManager instance;
    /// <summary>
    /// Created on first read of this property; every later read returns the same object, so
    /// _hitInfo persists across stages.
    /// </summary>
    public static MissionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MissionManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Starts as a HitInfo built with 0, so the finishing-weapon cases read that value until
    /// EndStage replaces it.
    /// </summary>
    private HitInfo _hitInfo = new HitInfo(0);
    /// <summary>
    /// The category string picks which statistic to compare, and the match yields a single bool
    /// that maps to NewClear or NoClear.
    /// </summary>
    public MissionClearType IsCompleteMission(MissionInfo mission, string missionId, string stageId)
    {
        //클리어 한적 있으면 스킵
        if (Global.Instance.ContainStageClearMissionList(stageId, missionId) == true)
        {
            return MissionClearType.AlreadyClear;
        }
        bool bClear = false;
        switch (mission.category)
        {
            case "ClearStage":
                // Uses the stage's total clear count from Global rather than this play's score, so
                // improvementValue 3 clears once the stage has been cleared three times in all.
                bClear = mission.improvementValue <= Global.Instance.GetStageTotalClearCount(stageId);
                break;
            case "PrimaryWeaponMoreMore":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetPrimaryWeaponUseCount();
                break;
            case "PrimaryWeaponUseLimit":
                // Limit checks here are strict: with improvementValue 5, four uses clear but five
                // do not.
                bClear = mission.improvementValue > StageScoreManager.Instance.GetPrimaryWeaponUseCount();
                break;
            case "SecondaryWeaponUseLimit":
                bClear = mission.improvementValue > StageScoreManager.Instance.GetSecondaryWeaponUseCount();
                break;
            case "SecondaryWeaponUseMore":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetSecondaryWeaponUseCount();
                break;
            case "DamageToBossSpecialWeapon":
                // condition names the weapon and improvementValue is ignored; any positive damage
                // from that weapon clears.
                bClear = 0 < StageScoreManager.Instance.GetDamageBySpecialWeapon(mission.condition);
                break;
            case "DamageToBossWeaponType":
                bClear = 0 < StageScoreManager.Instance.GetDamageByWeaponType(mission.condition);
                break;
            case "KillAssistantEnemyMore":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetAssistantEnemyDieCount();
                break;
            case "TimeLimit":
                // Time limits are inclusive against the floored play time: with a limit of 60, a
                // time of 60 clears and 61 does not.
                bClear = mission.improvementValue >= StageScoreManager.Instance.GetPlayTimeToFloor();
                break;
            case "TimeMore":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetPlayTimeToFloor();
                break;
            case "PrevStageTimeLimit":
                bClear = mission.improvementValue >= StageScoreManager.Instance.GetPrevStagePlayTimeToFloor();
                break;
            case "FinishPrimaryWeapon":    //무기 anotherOption
                // With an empty condition, any primary-weapon finishing hit clears; otherwise only
                // the weapon id matters and must equal condition, whether or not it is primary.
                bClear = ((string.IsNullOrEmpty(mission.condition) && _hitInfo.IsPrimary == true)
                    || (string.IsNullOrEmpty(mission.condition) == false && _hitInfo.WeaponId == mission.condition));
                break;
            case "FinishSecondaryWeapon":    //무기 anotherOption
                // Mirror of the primary case: an empty condition accepts any non-primary finishing
                // hit.
                bClear = ((string.IsNullOrEmpty(mission.condition) && !_hitInfo.IsPrimary)
                    || (string.IsNullOrEmpty(mission.condition) == false && _hitInfo.WeaponId == mission.condition));
                break;
            case "Combo":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetMaxCombo();
                break;
            case "PrimaryWeaponCombo":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetPrimaryMaxCombo();
                break;
            case "SecondaryWeaponCombo":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetSecondaryMaxCombo();
                break;
            case "PrimaryWeaponEvadeLimit":
                // Misses are uses minus the count of hit ids. For example, 10 uses with 7 hit ids
                // gives 3 misses, which clears with improvementValue 4 but not with 3.
                bClear = mission.improvementValue > (StageScoreManager.Instance.GetPrimaryWeaponUseCount() - StageScoreManager.Instance.GetPrimaryWeaponHitIdCount());
                break;
            case "SecondaryWeaponEvadeLimit":
                bClear = mission.improvementValue > (StageScoreManager.Instance.GetSecondaryWeaponUseCount() - StageScoreManager.Instance.GetSecondaryWeaponHitIdCount());
                break;
            case "PullBackLimit":
                bClear = mission.improvementValue >= StageScoreManager.Instance.GetPullBackCount();
                break;
            case "PullBackMore":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetPullBackCount();
                break;
            case "MoveLimit":
                bClear = mission.improvementValue >= StageScoreManager.Instance.GetMoveDistance();
                break;
            case "MoveMore":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetMoveDistance();
                break;
            case "GetItemMore":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetItemTotalCount();
                break;
            case "GetSchematic":
                // Pass or fail on the schematic alone; improvementValue is not read.
                bClear = StageScoreManager.Instance.HasSchematic();
                break;
            case "GetSpecialItem":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetItemCount(mission.condition);
                break;
            case "ReviveLimit":
                bClear = mission.improvementValue >= StageScoreManager.Instance.GetReviveCount();
                break;
            case "UseSpecialHelmet":
                // Checks the currently equipped helmet in Global rather than any stage statistic.
                bClear = mission.condition == Global.Instance.helmetId;
                break;
            case "PoisonLimit":
                bClear = mission.improvementValue > StageScoreManager.Instance.GetPoisonCount();
                break;
            case "SpiderWebLimit":
                bClear = mission.improvementValue > StageScoreManager.Instance.GetSpiderWebCount();
                break;
            case "KillDashJetSkiSoldier":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetDashJetSkiSoldierKillCount();
                break;
            case "StopShootingPascalLaser":
                bClear = mission.improvementValue <= StageScoreManager.Instance.GetStopShootingPascalLaserCount();
                break;
            default:
                // An unknown category leaves bClear false, so the mission reports NoClear after
                // the error is logged.
                Debug.LogError($"Mission Type is Not Exist : {mission.category}");
                break;
        }
        //임무 성공시 클리어 처리
        if (bClear == true)
            return MissionClearType.NewClear;   //신규 클리어
        return MissionClearType.NoClear;    //클리어 실패
    }
    public void EndStage(HitInfo lastHitInfo)
    {
        // Stores the stage's final hit for the FinishPrimaryWeapon and FinishSecondaryWeapon
        // checks; the value is kept until the next call.
        _hitInfo = lastHitInfo;
    }
}

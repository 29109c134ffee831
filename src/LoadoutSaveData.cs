/*
 * Holds a loadout (coupon count, stage and chapter ids, helmet and two weapon ids) in anti-cheat
 * obscured fields and writes it to a SerializationInfo, with each id stored in its plain
 * ToString() form.
 */
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoadoutSaveData
{
    public ObscuredInt sachikaCoupon;
    public ObscuredString stageId;
    public ObscuredString chapterId;
    public ObscuredString helmetId;
    public ObscuredString primaryWeaponId;
    public ObscuredString secondaryWeaponId;

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The coupon count is passed as the ObscuredInt itself rather than being converted like
        // the ids below.
        info.AddValue("sachikaCoupon", sachikaCoupon);
        info.AddValue("stageId", stageId.ToString());
        info.AddValue("chapterId", chapterId.ToString());
        info.AddValue("helmetId", helmetId.ToString());
        info.AddValue("primaryWeaponId", primaryWeaponId.ToString());
        info.AddValue("secondaryWeaponId", secondaryWeaponId.ToString());
    }
}

/// <summary>
/// Holds an int race time in a network package; the byte-array constructor reads it, and Save
/// writes the current value.
/// </summary>
public class TBM_RaceData : MNT_NetworkPackage
{
    public int RaceTime;

    public TBM_RaceData() : base(1)
    {
    }

    public TBM_RaceData(byte[] data) : base(data)
    {
        RaceTime = this.ReadValue<int>();
    }

    public void SetRaceTime(int raceTime)
    {
        RaceTime = raceTime;
    }

    public void Save()
    {
        this.WriteValue<int>(RaceTime);
    }
}

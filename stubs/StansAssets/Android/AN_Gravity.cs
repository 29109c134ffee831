// Stand-in for AN_Gravity (Stan's Assets Android Native): Android's Gravity constants as ints (the game returns them as int).
public static class AN_Gravity
{
    public const int CENTER = 17;
}

// Stand-in for AN_PlusButtonProxy (Stan's Assets Android Native): the Java bridge of the native Google +1 button; there is no native view, so every call does nothing.
public static class AN_PlusButtonProxy
{
    public static void setPosition(int x, int y, int ButtonId)
    {
    }

    public static void setGravity(int gravity, int ButtonId)
    {
    }

    public static void show(int ButtonId)
    {
    }

    public static void hide(int ButtonId)
    {
    }

    public static void refresh(int ButtonId)
    {
    }
}

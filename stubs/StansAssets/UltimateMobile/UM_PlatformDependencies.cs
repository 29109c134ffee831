// Stand-in for UM_PlatformDependencies (Ultimate Mobile): which store plug-in serves Android.
public enum UM_PlatformDependencies
{
    Android = 0,
    Amazon = 1
}

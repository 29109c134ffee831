namespace FyberAds
{
    internal partial class FyberVideoCacheHandler
    {
	    /// <summary>
	    /// Runs once before first use, so Init precedes any Cache call.
	    /// </summary>
	    static FyberVideoCacheHandler()
	    {
		    FyberPlugin.FyberGameObject.Init();
	    }

	    public void ApplicationQuit()
	    {
	        Cache("unregisterOnVideoCacheListener");
	    }
	}
}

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

	    /// <summary>
	    /// Passes the named call to the SDK's native video cache, which is not part of this build, so
	    /// the call goes nowhere.
	    /// </summary>
	    private void Cache(string methodName)
	    {
	    }
	}
}

// Stand-in of the StartApp ad SDK (not the SDK): there is no ad network here, so no ad is shown and the
// SDK never takes the back press.
namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd() { }
        public static bool onBackPressed(string gameObjectName) => false;
    }
}

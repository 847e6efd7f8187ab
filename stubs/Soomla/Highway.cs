// Stand-in for Soomla Highway (the store's cloud sync): there is no cloud, so starting it only marks it started and prints a line.
namespace Soomla.Highway
{
    public static class SoomlaHighway
    {
        public static bool Initialized { get; private set; }

        static SoomlaHighway() => UnityEngine.EngineHost.ResetDone += () => Initialized = false;

        public static void Initialize()
        {
            UnityEngine.Debug.Log("Soomla Highway: started (no cloud to sync with)");
            Initialized = true;
        }
    }
}

// Stand-in for Soomla Highway (the store's cloud sync): there is no cloud, so starting it only marks it started.
namespace Soomla.Highway
{
    public static class SoomlaHighway
    {
        public static bool Initialized { get; private set; }

        static SoomlaHighway() => UnityEngine.EngineHost.ResetDone += () => Initialized = false;

        public static void Initialize() => Initialized = true;
    }
}

// Stand-in for Soomla Highway (the store's cloud sync): there is no cloud, so starting it does nothing.
namespace Soomla.Highway
{
    public static class SoomlaHighway
    {
        public static void Initialize() { }
    }
}

// Stands in for UnityEngine.Application, Screen, SystemInfo, Handheld, JsonUtility and Resources.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        /// <summary>
        /// Fixed here whatever machine runs the code, and isEditor and isMobilePlatform are always
        /// false; Unity reports the real player and platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static ApplicationInstallMode installMode => ApplicationInstallMode.Store;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version => "1.0";
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// The system temp folder, not the per-application folder Unity gives.
        /// </summary>
        public static string persistentDataPath => System.IO.Path.GetTempPath();
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name) => EngineHost.QueueLoad(name, false);
        public static AsyncOperation LoadLevelAsync(string name) => EngineHost.QueueLoad(name, false);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => EngineHost.QueueLoad(name, true);
        public static void LoadLevelAdditive(string name) => EngineHost.QueueLoad(name, true);
        /// <summary>
        /// Only writes the address to the console; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 96;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        private static readonly string id = Guid.NewGuid().ToString("N");
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "PC";
        public static DeviceType deviceType => DeviceType.Desktop;
        /// <summary>
        /// A new GUID each process run, while Unity keeps a device's identifier the same between
        /// runs.
        /// </summary>
        public static string deviceUniqueIdentifier => id;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void Vibrate() { }
    }

    public static class JsonUtility
    {
        private static readonly Newtonsoft.Json.JsonSerializerSettings Fields = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver { IgnoreSerializableAttribute = false }
        };
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json, Fields);
        public static object FromJson(string json, Type type) => Newtonsoft.Json.JsonConvert.DeserializeObject(json, type, Fields);
        public static string ToJson(object obj) => Newtonsoft.Json.JsonConvert.SerializeObject(obj, Fields);
    }

    /// <summary>Nothing is packed: a GameObject resource is a blank placeholder prefab, any other a blank asset.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return Placeholders.Prefab(path);
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>
        /// Finished at once with progress 1, where Unity completes the request over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type), progress = 1, isDone = true };
        public static void UnloadUnusedAssets() { }
    }
}

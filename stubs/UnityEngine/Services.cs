// Stand-in for the Unity engine's services, not the engine: only the members that the project
// calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    // Kept in a plain file of key=value lines, so that a second launch reads what the first stored.
    // PLAYERPREFS_FILE names the file; else it lies in the user's data folder.
    public static class PlayerPrefs
    {
        static string FilePath => Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Showroom", "playerprefs.txt"));

        static Dictionary<string, int> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability => NetworkInterface.GetAllNetworkInterfaces()
            .Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static void LoadLevelAsync(int index)
        {
            SceneManagement.SceneManager.LoadSceneAsync(index);
        }
    }

    // A real HTTP GET, done within the constructor so that a run repeats frame for frame.
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string text { get; }
        public string error { get; }

        // The request is over when the constructor returns, so there is nothing left to release.
        public void Dispose()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // There are no scenes to load: the asked index is kept for the start to act on.
    public static class SceneManager
    {
        public static int requestedScene { get; internal set; } = -1;

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            requestedScene = sceneBuildIndex;
        }
    }
}

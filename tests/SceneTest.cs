using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty prefs, and the scene's ad config request goes to loopback, where
// nothing listens on port 1.
public abstract class SceneTest
{
    protected SceneTest()
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt"));
    }

    protected static Color Html(string html)
    {
        ColorUtility.TryParseHtmlString(html, out Color color);
        return color;
    }

    protected static void Run(ShowroomScene scene, params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(scene.Command(command), command);
    }
}

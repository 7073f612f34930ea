/*
 * Tests the GDPR consent flow, where the showroom's ad config request gets an answer that says
 * whether the user is in the EEA, or fails. Launch captures console output so the tests can count
 * the "WWW Ok" and "WWW Error" lines the scripts print. The "gdpr" pref carries state from one
 * launch to the next: left unset it makes the next launch ask again, 88 stops further requests,
 * and submitting stores 1 or 0.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GdprTests : SceneTest
{
    // Launches the showroom with the ad config's stand-in answering, or with nothing listening,
    // runs a second, and returns what the scripts logged.
    static string Launch(bool? inEea, out ShowroomScene scene)
    {
        // With null no server is started, so the request goes to the port-1 proxy that SceneTest's
        // constructor set. Otherwise the proxy is pointed at server.Port.
        AdConfigServer server = inEea == null ? null : new AdConfigServer(0, inEea.Value);
        if (server != null)
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            scene = new ShowroomScene();
            Run(scene, "wait 1");
        }
        finally
        {
            // Restoring the console and stopping the server sit in finally, so a failing scene
            // does not leave later output going into this log or leave the server running.
            Console.SetOut(console);
            server?.Stop();
        }
        return log.ToString();
    }

    [Fact]
    public void InTheEeaTheConsentPanelShowsAndThePrivacyButtonHides()
    {
        string log = Launch(true, out ShowroomScene scene);
        Assert.Single(Regex.Matches(log, "WWW Ok"));
        Assert.True(scene.gdpr.panelForGdpr.activeSelf);
        Assert.False(scene.gdpr.privacyButton.activeSelf);
        // Reading with a default of 100 and getting 100 back shows that nothing was stored, so the
        // consent question is still open.
        Assert.Equal(100, PlayerPrefs.GetInt("gdpr", 100));
    }

    [Fact]
    public void OutsideTheEeaBothHideAnd88IsStoredSoNoMoreIsAsked()
    {
        Launch(false, out ShowroomScene scene);
        Assert.False(scene.gdpr.panelForGdpr.activeSelf || scene.gdpr.privacyButton.activeSelf);
        Assert.Equal(88, PlayerPrefs.GetInt("gdpr"));
        // The second launch has nothing listening yet logs no "WWW" line at all, which shows that
        // a stored 88 means no request is made.
        Assert.DoesNotContain("WWW", Launch(null, out scene));
    }

    [Fact]
    public void WithNothingListeningTheErrorIsLoggedAndTheNextLaunchAsksAgain()
    {
        Assert.Contains("WWW Error", Launch(null, out ShowroomScene scene));
        Assert.Equal(100, PlayerPrefs.GetInt("gdpr", 100));
        Assert.True(scene.gdpr.privacyButton.activeSelf);
        // A failed request stores nothing, so the next launch tries again and fails the same way.
        Assert.Contains("WWW Error", Launch(null, out scene));
    }

    [Fact]
    public void SubmitStoresTheChoiceAndShowToggleShowsIt()
    {
        ShowroomScene scene = new ShowroomScene();
        Run(scene, "toggle", "onSubmit", "toggle", "onShowToggle");
        // The stored value and the shown toggle run opposite ways: 1 shows it off and 0 shows it
        // on. The toggle between the submit and onShowToggle shows that onShowToggle resets the
        // flipped toggle from the pref.
        Assert.Equal(1, PlayerPrefs.GetInt("gdpr"));
        Assert.False(scene.gdpr.personalizedToggle.isOn);
        Run(scene, "toggle", "onSubmit", "toggle", "onShowToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("gdpr"));
        Assert.True(scene.gdpr.personalizedToggle.isOn);
    }
}

/*
 * Drives the app through Program.Main with console input of one command per line, such as token,
 * loggedIn, link, choose or back, then checks the printed trace and the stored preferences. Run
 * resets the static preferences and redirects Console before each launch. ServiceLocator and the
 * stub's advertising id are process-wide, so they carry over between tests. Expected strings
 * follow the stubs' print formats exactly, so changing a stub's message changes what these
 * assertions must match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Gms.Ads.Identifier;
using Cyrora.Mobile.Core;
using Cyrora.Mobile.Core.Helpers;
using Cyrora.Mobile.Core.Services;
using Cyrora.Mobile.Droid;
using Xamarin.Essentials;
using Xunit;

// Each test launches the app through the example on an empty device and reads what it prints.
public class AppTests
{
    /// <summary>
    /// Tests append the expected arguments to this prefix, or count it bare to count registrations.
    /// </summary>
    private const string Registration = "page evaluates cyrora.mobileApp.registerforpush(";

    /// <summary>
    /// Returns the writer itself rather than its text, so a test that calls a service after Main
    /// returns still sees the later output.
    /// </summary>
    private static StringWriter Run(params string[] lines)
    {
        // Clearing first is what gives each run no token, endpoint ARN or member.
        Preferences.Clear();
        var output = new StringWriter();
        var console = TextWriter.Synchronized(output);
        Console.SetOut(console);
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        Program.Main();
        // The advertising id arrives off the main thread; each write to console holds its lock.
        SpinWait.SpinUntil(() => { lock (console) return !lines.Contains("mainApplicationReady") || output.ToString().Contains("setadvertisingid"); }, 5000);
        return output;
    }

    /// <summary>
    /// Regex.Escape makes the text match literally, so the '(' that ends Registration is not read
    /// as a group.
    /// </summary>
    private static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    /// <summary>
    /// Gives null when the key is absent, since null is the default passed.
    /// </summary>
    private static string Stored(string key) => Preferences.Get(key, null, Constants.Preferences.SharedName);

    [Fact]
    public void Launch_StartsAppCenterAndServicesThenLoadsTheSite()
    {
        var output = Run().ToString();

        // An exact match: with no commands nothing else may print, and App Center must start
        // before the first load.
        Assert.Equal("App Center starts Analytics, Crashes\nWebView loads https://mobileapp.clinicnet.example\n", output);
        // The same instance on each call, and a type never registered gives null rather than
        // throwing.
        Assert.Same(ServiceLocator.Instance.Get<IMemberService>(), ServiceLocator.Instance.Get<IMemberService>());
        Assert.Null(ServiceLocator.Instance.Get<IDisposable>());
    }

    [Fact]
    public void PushToken_SameTokenTwice_IsStoredAndTrackedOnce()
    {
        // The second identical token must neither store again nor track again, so the event
        // appears once.
        var output = Run("token abc", "token abc").ToString();

        Assert.Equal("abc", Stored(Constants.Preferences.DeviceToken));
        Assert.Equal(1, Count(output, "analytics: Updated push token Version=1.0, Build=1"));
    }

    [Fact]
    public void PushToken_Null_IsReportedAndNotStored()
    {
        // A bare token line must end in a NullReferenceException in the Crashes print format and
        // leave nothing stored.
        Assert.Contains("error: NullReferenceException", Run("token").ToString());
        Assert.Null(Stored(Constants.Preferences.DeviceToken));
    }

    [Fact]
    public void EndpointArn_Changed_IsStoredAndTrackedOnce()
    {
        var output = Run("updateEndpointArn arn:aws:sns:x", "updateEndpointArn arn:aws:sns:x").ToString();

        Assert.Equal("arn:aws:sns:x", Stored(Constants.Preferences.EndpointARN));
        Assert.Equal(1, Count(output, "analytics: Updated push endpoint ARN"));
    }

    [Fact]
    public void LoggedIn_NewMemberRegisters_SameMemberWithEndpointDoesNot()
    {
        // The first loggedIn has token abc and the ARN, so it registers once with the ARN. The
        // second login, same member with the endpoint set, skips registration, yet both logins are
        // tracked, giving 2.
        var output = Run("mainApplicationReady", "token abc", "updateEndpointArn arn:aws:sns:x", "loggedIn {\"memberid\":42}", "loggedIn {\"memberid\":42}").ToString();

        Assert.Equal(42, Preferences.Get(Constants.Preferences.MemberId, 0, Constants.Preferences.SharedName));
        Assert.Equal(1, Count(output, Registration + "'Android', 'abc', 'arn:aws:sns:x');"));
        Assert.Equal(2, Count(output, "analytics: Logged in MemberId=42, Version=1.0, Build=1"));
    }

    [Fact]
    public void LoggedOut_TracksTheMemberThenForgetsIt()
    {
        // The logout event still carries MemberId 42, and afterwards the stored member reads as
        // the default 0.
        Assert.Contains("analytics: Logged out MemberId=42", Run("loggedIn {\"memberid\":42}", "loggedOut").ToString());
        Assert.Equal(0, Preferences.Get(Constants.Preferences.MemberId, 0, Constants.Preferences.SharedName));
    }

    [Fact]
    public void RegisterForPush_TokenAfterReadyAndLogIn_SendsScriptAtOnce()
    {
        var output = Run("mainApplicationReady", "loggedIn {\"memberid\":42}", "token abc").ToString();

        // With the page ready and a member logged in, the token alone triggers registration, with
        // null for the absent ARN, and the analytics line follows directly.
        Assert.Contains(Registration + "'Android', 'abc', null);\nanalytics: Registered for push MemberId=42", output);
    }

    [Fact]
    public void RegisterForPush_WithoutTokenOrMember_EmitsNothing()
    {
        // Two separate runs, each lacking either the token or the member; Run clears preferences
        // between them, so the second does not see member 42.
        var output = Run("mainApplicationReady", "loggedIn {\"memberid\":42}").ToString() + Run("mainApplicationReady", "token abc");

        Assert.DoesNotContain("registerforpush", output, StringComparison.OrdinalIgnoreCase);
    }

    [Fact]
    public void RegisterForPush_EscapesQuoteBackslashAndNewline()
    {
        var output = Run("mainApplicationReady", "loggedIn {\"memberid\":42}");

        // Called after Main returns; the writer still captures. Input a'b\c, a line feed, d, a
        // carriage return, e must appear as a\'b\\c\nd\re inside the single-quoted argument.
        ServiceLocator.Instance.Get<IMemberService>().UpdateToken("a'b\\c\nd\re");

        Assert.Contains(Registration + "'Android', 'a\\'b\\\\c\\nd\\re', null);", output.ToString());
    }

    [Fact]
    public void TrackEvent_StampsVersionAndBuild_CallersMemberIdWins()
    {
        var output = Run("loggedIn {\"memberid\":42}");

        // The caller's MemberId 9 beats the logged-in 42, while its Version and Build of 0 are
        // replaced with 1.0 and 1.
        ServiceLocator.Instance.Get<IAnalyticsService>().TrackEvent("Shared", new Dictionary<string, string> { ["MemberId"] = "9", ["Version"] = "0", ["Build"] = "0" });

        Assert.Contains("analytics: Shared MemberId=9, Version=1.0, Build=1", output.ToString());
    }

    [Fact]
    public void FirebaseToken_RegistrationAskedBeforeReady_WaitsForTheReadyPage()
    {
        // The token and the login arrive before any page is ready, and the link then starts a new
        // page; registration must happen once, only after mainApplicationReady, so its line comes
        // after the /account load.
        var output = Run("token it's-a-token", "loggedIn {\"memberid\":7}", "link https://mobileapp.clinicnet.example/account", "mainApplicationReady").ToString();

        Assert.Equal(1, Count(output, Registration));
        Assert.True(output.IndexOf(Registration + "'Android', 'it\\'s-a-token', null);") > output.IndexOf("/account"));
    }

    [Fact]
    public void MainApplicationReady_SendsTheAdvertisingIdToThePage()
    {
        // The stub makes this id once per process, so reading it here gives the value the app
        // sends.
        var id = AdvertisingIdClient.GetAdvertisingIdInfo(null).Id;

        Assert.Contains($"page evaluates cyrora.mobileApp.setadvertisingid('{id}');", Run("mainApplicationReady").ToString());
    }

    [Fact]
    public void Links_OwnSiteStaysInWebView_OthersOpenInBrowser()
    {
        // The app's own host loads in the WebView, while the other host goes to the device as a
        // VIEW intent.
        var output = Run("link https://mobileapp.clinicnet.example/account", "link https://elsewhere.example/help").ToString();

        Assert.EndsWith("loads https://mobileapp.clinicnet.example/account\ndevice starts android.intent.action.VIEW https://elsewhere.example/help\n", output);
    }

    [Fact]
    public void FileInput_GetsTheChosenFile_OrNullWhenCancelled()
    {
        var output = Run("choose content://docs/report.pdf", "choose").ToString();

        // Each choose starts the picker with request code 1, then delivers its result. The match
        // begins mid-line, at the end of the first picker's start line; a choose with no URI
        // delivers null.
        Assert.EndsWith("GET_CONTENT\npage file input receives content://docs/report.pdf\ndevice starts for result 1: android.intent.action.GET_CONTENT\npage file input receives null\n", output);
    }

    [Fact]
    public void Back_GoesBackInTheWebView_ThenLeavesTheActivity()
    {
        var output = Run("link https://mobileapp.clinicnet.example/account", "back", "back").ToString();

        // The first back leaves the account page for the site root. Then history holds one page,
        // so the second back reaches the activity.
        Assert.EndsWith("WebView goes back to https://mobileapp.clinicnet.example\nactivity finished\n", output);
    }
}

// Plays Android's part: launches the app as Android would, then reads one action a line from
// standard input, as the page, the user or Firebase would take it (see README.md).
using System;
using Android.App;
using Android.Content;
using Android.Webkit;
using Cyrora.Mobile.Droid;
using Firebase.Messaging;

public static class Program
{
    public static void Main()
    {
        var app = typeof(MainApplication).Assembly;
        var activity = ActivityThread.Main(app);
        var webView = activity.FindViewById<WebView>(Resource.Id.webView);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line is split at the first space only, so an argument may itself hold spaces:
            // "setTitle Hello world" gives the command "setTitle" and the argument "Hello world",
            // and a blank line gives an empty command, which falls to the default case.
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var argument = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "token":
                    ActivityThread.HandleCreateService<FirebaseMessagingService>(app).OnNewToken(argument);
                    break;
                case "link":
                    webView.ClickLink(argument);
                    break;
                case "choose":
                    webView.ShowFileChooser();
                    // With no argument the chooser ends as cancelled; otherwise the argument is
                    // parsed as the picked file's URI and returned with Ok.
                    activity.DispatchActivityResult(argument == null ? Result.Canceled : Result.Ok, argument == null ? null : new Intent(null, Android.Net.Uri.Parse(argument)));
                    break;
                case "back":
                    activity.OnBackPressed();
                    break;
                default:
                    // Any other word names a method of the page's appInterface, called with no
                    // arguments or with the rest of the line as one string.
                    webView.CallJavascriptInterface("appInterface", words[0], argument == null ? new object[0] : new object[] { argument });
                    break;
            }
        }
    }
}

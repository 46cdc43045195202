// Stand-in for the device and the services the game calls: the Android Java bridge
// (AndroidJavaClass, AndroidJavaObject), the appnext ad SDK and the Android social plugin. None of
// them is reached here; each prints what it would do.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            // Gives a new object named after the field for AndroidJavaObject and the default value
            // for any other type, while Unity reads the static Java field.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace appnext
{
    public delegate void AdHandler(Ad ad);
    public delegate void AdErrorHandler(Ad ad, string error);
    public delegate void VideoHandler(Video video);

    /// <summary>An ad loads when asked; showing it prints it, then raises its delegates. A shown ad is used up.</summary>
    public class Ad
    {
        readonly string placementId;
        bool loaded;

        public event AdHandler onAdLoadedDelegate, onAdClickedDelegate, onAdClosedDelegate;
        public event AdErrorHandler onAdErrorDelegate;

        public Ad(string placementId) { this.placementId = placementId; }

        string Kind() { return GetType().Name.ToLowerInvariant(); }

        public void setOrientation(string orientation) { }

        public bool isAdLoaded() { return loaded; }

        public void loadAd()
        {
            loaded = true;
            if (onAdLoadedDelegate != null)
                onAdLoadedDelegate(this);
        }

        public void showAd()
        {
            if (!loaded)
            {
                if (onAdErrorDelegate != null)
                    onAdErrorDelegate(this, "not loaded");
                return;
            }
            loaded = false;
            Console.WriteLine("[ad] " + Kind() + " " + placementId + " shown");
            Played();
            if (onAdClosedDelegate != null)
                onAdClosedDelegate(this);
        }

        protected virtual void Played() { }
    }

    public class Video : Ad
    {
        public event VideoHandler onVideoEndedDelegate;

        public Video(string placementId) : base(placementId) { }

        public void setShowClose(bool showClose) { }

        protected override void Played()
        {
            Console.WriteLine("[ad] video watched to the end");
            if (onVideoEndedDelegate != null)
                onVideoEndedDelegate(this);
        }
    }

    public class RewardedVideo : Video
    {
        public RewardedVideo(string placementId) : base(placementId) { }
    }

    public class Interstitial : Ad
    {
        public Interstitial(string placementId) : base(placementId) { }
    }
}

/// <summary>The Android share, toast, alert and vibration plugin.</summary>
public static class SocialPlugin
{
    public static void callShareOnFacebook(string id) { Console.WriteLine("[social] share on Facebook " + id); }
    public static void callShareOnTwitter(string id) { Console.WriteLine("[social] share on Twitter " + id); }
    public static void callShareOnGooglePlus(string id) { Console.WriteLine("[social] share on Google Plus " + id); }
    public static void makeToast(string text) { Console.WriteLine("[social] toast \"" + text + "\""); }
    public static void alert(string message) { Console.WriteLine("[social] alert \"" + message + "\""); }
    public static void openShareIntent(string text, string subject) { Console.WriteLine("[social] share intent \"" + subject + "\":" + text); }
    public static void Vibrate(long milliseconds) { Console.WriteLine("[social] vibrate " + milliseconds + " ms"); }
}

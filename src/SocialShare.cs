/*
 * Shares a screenshot from a Unity app on Android by sending an ACTION_SEND intent through the
 * Java bridge. ShareScreenshot turns the network into a search substring. ShareScreenshotInternal
 * then writes the texture as a PNG file and takes one of two paths. It either opens the system
 * chooser with every app that can share, or it looks for an installed share target whose activity
 * or package name contains the substring. When no target matches, the caller shows a popup.
 * TakeAndShareScreenshot captures the screen first, then shares it and passes the texture to an
 * optional callback.
 */
using System.IO;
using UnityEngine;

public static class SocialShare
{
    public static void ShareScreenshot(eSocialNetwork Network, Texture2D Screenshot)
    {
        if (Network == eSocialNetwork.All)
        {
            // A null network selects the unrestricted chooser, and that path returns true, so no
            // popup can follow.
            ShareScreenshotInternal(null, Screenshot);
        }
        else
        {
            // Any network other than All and Facebook searches for "twi".
            string SearchSub = (Network == eSocialNetwork.Facebook) ? "face" : "twi";
            string NetworkName = Network.ToString();

            // False means no installed share target matched the substring.
            if (ShareScreenshotInternal(SearchSub, Screenshot) == false)
                UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Whoops! Couldn't find a " + NetworkName + " app!", null, "_red" }, true, null);
        }
    }

    public static void TakeAndShareScreenshot(eSocialNetwork Network, System.Action<Texture2D> Callback = null)
    {
        // Sharing runs inside the capture callback, so it waits until the texture exists; Callback
        // gets the same texture afterwards.
        ScreenshotTaker.TakeScreenshot((Texture2D ShotTexture) => {
            ShareScreenshot(Network, ShotTexture);
            if (Callback != null)
                Callback(ShotTexture);
        });
    }

    const string ScreenshotText = "Behold my awesome Smithery! Download #TapSmiths at http://studio.example/ and show off your skills!";

    static bool ShareScreenshotInternal(string SocialNetwork, Texture2D ScreenshotTexture)
    {
        // The file name is fixed, so each share overwrites the previous screenshot.
        string ShotFileName = "TS_Screenshot.png";
        string ScreenshotPath = Application.persistentDataPath + "/" + ShotFileName;

        File.WriteAllBytes(ScreenshotPath, ScreenshotTexture.EncodeToPNG());

        if (SocialNetwork == null)
        {
            ShareScreenshot_Android_ToAll(ScreenshotPath);
            return true;
        }

        return ShareScreenshot_Android_ToSpecific(ScreenshotPath, SocialNetwork);
    }

    static void ShareScreenshot_Android_ToAll(string ScreenshotPath)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + ScreenshotPath);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), ScreenshotText);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        
        // The chooser titled "Share" lists every activity that can handle the intent.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
        currentActivity.Call("startActivity", chooser);
    }
    
    static bool ShareScreenshot_Android_ToSpecific(string ScreenshotPath, string SocialNetwork)
    {
        bool NetworkFound = false;

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        // With flags 0, queryIntentActivities returns the activities that accept this ACTION_SEND
        // intent and type.
        AndroidJavaObject queriedActivities = packageManager.Call<AndroidJavaObject>("queryIntentActivities", intentObject, 0x00000000);
        int shareActivities = queriedActivities.Call<int>("size");
        
        for (int i = 0; i < shareActivities; ++i)
        {
            AndroidJavaObject shareableInfo = queriedActivities.Call<AndroidJavaObject>("get", i);
            AndroidJavaObject activityInfo = shareableInfo.Get<AndroidJavaObject>("activityInfo");
            string packageName = activityInfo.Get<string>("packageName");
            string actName = activityInfo.Get<string>("name");

            // Names are lowercased and the substring is already lowercase. For example, a package
            // name containing "facebook" matches "face"; the first match wins because of the
            // break.
            bool resolvedActivityMatches = actName.ToLower().Contains(SocialNetwork);
            bool resolvedActivityPackageMatches = packageName.ToLower().Contains(SocialNetwork);

            if (resolvedActivityMatches || resolvedActivityPackageMatches)
            {
                // The text, image and package are added only once a match exists, so a failed
                // search starts nothing.
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + ScreenshotPath);
                
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), ScreenshotText);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                // setPackage limits the intent to the matched app, so the chooser below offers
                // only that package.
                intentObject.Call<AndroidJavaObject>("setPackage", packageName);
                
                NetworkFound = true;
                break;
            }
        }

        if (NetworkFound)
        {
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Select");
            currentActivity.Call("startActivity", chooser);
        }

        return NetworkFound;
    }
}

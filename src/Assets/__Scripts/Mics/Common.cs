/*
 * Static helpers that bridge to native mobile code: on Android through the current Unity activity
 * over JNI, and on iOS through functions linked into the app binary. They open the store rating
 * page, send named events, report whether a rewarded video is loaded and return the app's package
 * or bundle id. On other platforms OpenRate and Event do nothing, isRewardVideoLoaded returns true
 * and GetId returns an empty string.
 */
using UnityEngine;
using System.Runtime.InteropServices;
public static class Common
{
    public static void OpenRate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
			// The using blocks release each Java reference as soon as it has been used.
			using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
                using(AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using(AndroidJavaObject context = objActivity.Call<AndroidJavaObject>("getApplicationContext")) {
	                    string appId = context.Call<string>("getPackageName", new object[0]);
		                // Builds the store page address from the package name and opens it.
		                string appPath = "market://details?id=" + appId;
        	            Application.OpenURL(appPath);
                    }
                }
            }
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS, rating goes through the native event channel as a "rate" event.
            Common.Event("rate");
        }
    }

    /// <summary>
    /// __Internal binds to functions compiled into the iOS app itself.
    /// </summary>
    [DllImport("__Internal")]
    private static extern string IOSBundleId();

    public static void Event(string name)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
			using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
                using(AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls an Event method on the activity, which the Android side has to
                    // provide.
                    objActivity.Call("Event", new object[]{name});
		        }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSEvent(name);
        }
    }

    [DllImport("__Internal")]
    private static extern void IOSEvent(string name);

    [DllImport("__Internal")]
    private static extern bool IOSRewardVideoLoaded();

    public static bool isRewardVideoLoaded
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			    {
                    using(AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        return objActivity.Call<bool>("isRewardVideoLoaded");
		            }
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return IOSRewardVideoLoaded();
            }
            // Other platforms, such as the editor, always report a video as ready.
            return true;
        }
    }

    public static bool isMobile
    {
        get
        {
            return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
        }
    }

    public static string GetId()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
			using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
                using(AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using(AndroidJavaObject context = objActivity.Call<AndroidJavaObject>("getApplicationContext"))
                    {
	                    string appId = context.Call<string>("getPackageName", new object[0]);
	                    return appId;
                    }
                }
            }
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSBundleId();
        }
        // On any platform other than Android or iOS there is no id.
        return string.Empty;
    }
}

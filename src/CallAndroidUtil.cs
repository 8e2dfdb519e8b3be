/*
 * Calls methods on the current Android activity through Unity's JNI bridge, using a lazily created
 * shared instance; each call looks up currentActivity again.
 */
using UnityEngine;

public class CallAndroidUtil {
    private static CallAndroidUtil instance;

    /// <summary>
    /// The instance is created on first read; the setter can replace or clear it, and a null value
    /// is replaced with a new instance on the next read.
    /// </summary>
    public static CallAndroidUtil GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new CallAndroidUtil();
            }

            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public void CallAndroid(string method, params object[] args)
    {
        // The using blocks release the local Java references to the class and the activity after
        // each call.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj_Activity.Call(method, args);
            }
        }
    }

    /// <summary>
    /// The Java return value is requested as an AndroidJavaObject.
    /// </summary>
    public object CallAndroidReturn(string method, params object[] args)
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The returned object is not disposed here, so the caller owns it.
                return obj_Activity.Call<AndroidJavaObject>(method,args);
            } 
        }
    }

}

/*
 * Builds an Android ACTION_SEND intent with name as the subject and AppstoreLink as plain text,
 * then starts it from Unity's current activity so the user can pick an app to share with. It
 * depends on Unity's Android Java bridge, so it works only in Android builds.
 */
using UnityEngine;

public class SocialMedia_Sharing : MonoBehaviour {

    public string AppstoreLink;

    public string name;
    void Start ()
    {
        
	}
	
	void Update ()
    {
		
	}

	public void ShareOnAllAppsInstalled(){
        // Create Intent
        AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), name);
        intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), AppstoreLink);

		
		// Unity's player class exposes the running Android activity, which is needed to launch the
		// intent.
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);
	}
}

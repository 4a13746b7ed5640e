/*
 * Shares a text message on Android. The button handler starts a coroutine that waits for the end
 * of the frame and builds an ACTION_SEND plain-text intent with a subject and a body. It then
 * wraps the intent in a system chooser and starts it from Unity's current activity.
 */
using UnityEngine;
using UnityEngine.UI;

public class share : MonoBehaviour
{
    string subject= "HEPI - English practice";
    string body = "https://play.google.com/store/apps/details?id=com.exampledesign.hepi";
    public void OnAndroidTextSharingClick()
    {
        StartCoroutine(ShareAndroidText());
    }
     
    private System.Collections.IEnumerator ShareAndroidText()
    {
        yield return new WaitForEndOfFrame();
      
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "TITLE");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), subject);
        // Both calls use the EXTRA_TEXT key, and putExtra replaces an earlier value under the same
        // key, so the shared text is body.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaObject unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        unity.Call("startActivity", chooser);
    }
}

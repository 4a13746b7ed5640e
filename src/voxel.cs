/*
 * Share-button handler built on Essential Kit's ShareSheet. It creates a sheet, adds a fixed
 * message and a store page address, and registers a callback that logs the result code when the
 * sheet closes. It then shows the sheet. call_rate does nothing.
 */
using VoxelBusters.CoreLibrary;
using VoxelBusters.EssentialKit;
using UnityEngine;
using UnityEngine.UI;


public class voxel : MonoBehaviour
{
    public void shareurl()
    {
        var shareSheet = ShareSheet.CreateInstance();
        shareSheet.AddText("HEPI English practice");
        shareSheet.AddURL(URLString.URLWithPath("https://play.google.com/store/apps/details?id=com.TORSAZO.hepi"));

        // Register completion callback - to listen for sharing result
        shareSheet.SetCompletionCallback(
            (result, error) => {
                // The callback is set before Show, so the result is caught when the sheet closes.
                Debug.Log("Share Sheet was closed. Result code: " + result.ResultCode);
            }
        );

        // Show sheet   
        shareSheet.Show();
    }

    public void call_rate()
    {

    }
}

/*
 * Captures the current screen to a PNG in persistent storage and, on device builds, hands it to
 * the Android share sheet through an ACTION_SEND intent. ButtonShare starts the ShareScreenshot
 * coroutine. isProcessing keeps a second press from starting another capture until the first has
 * finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GeneralShareScreenshot : MonoBehaviour {

	public static GeneralShareScreenshot instance;

	public bool isProcessing;

	//share screenshot
	public void ButtonShare()
	{
		if (!isProcessing)
			StartCoroutine (ShareScreenshot ());
	}

	public IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		// ReadPixels must run after the frame is rendered, so the coroutine waits for the end of
		// the frame.
		yield return new WaitForEndOfFrame ();

		Texture2D screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();

		byte[] dataToSave = screenTexture.EncodeToPNG ();
		Destroy (screenTexture);
		// The name has one-second resolution, so two captures in the same second write to the same
		// file.
		string destination = Path.Combine (Application.persistentDataPath, System.DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes (destination, dataToSave);

		// In the editor the file is written but no intent is sent.
		if(!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject=new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject=uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			// Requires LevelManager.instance to be set, since the text includes its
			// levelUnlockedNo count.
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"), "Play this Awesome Adventures Game...!Am in LEVEL"+LevelManager.instance.levelUnlockedNo+"\nhttps://play.google.com/store/apps/details?id=com.FenriZo.Black_Rampage");
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
			// This setType replaces the earlier text/plain type, so the intent goes out as
			// image/jpeg.
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		}

		isProcessing = false;
	}

}

/*
 * Plays an intro video full screen on Android or iOS, with a separate file for each platform, and
 * cancels it on input. On other platforms it does nothing.
 */
using UnityEngine;

public class PlayIntroMovie : MonoBehaviour {

	public PlayIntroMovie()
	{
	}

	public static void Play()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            Handheld.PlayFullScreenMovie("tinyintro_android.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Handheld.PlayFullScreenMovie("tinyintro_apple.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
	}
}

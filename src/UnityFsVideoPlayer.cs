/*
 * Plays a movie file full screen on black, and any input cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnityFsVideoPlayer : MonoBehaviour {

    public void StartVideo(string file)
    {
        Handheld.PlayFullScreenMovie(file, Color.black, FullScreenMovieControlMode.CancelOnInput);
    }
	
}

/*
 * Plays an optional full-screen movie named in the inspector, then loads the scene at build index
 * 1 after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSplash : MonoBehaviour
{
	public string videoName;
	// Use this for initialization
	void Start ()
	{
		if(videoName != null)
		{
			Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		StartCoroutine(showSplash());
	}
	
	IEnumerator showSplash()
	{
		// Defers the scene load until at least the next frame.
		yield return new WaitForSeconds(0.01f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
	}
}

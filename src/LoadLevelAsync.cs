/*
 * Shows a loading bar and starts an asynchronous scene load by build index, copying the
 * operation's progress into the slider each frame until it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelAsync : MonoBehaviour {

	public Slider loadingBar;


	private AsyncOperation async=null; // When assigned, load is in progress.

	public void ClickAsync(int level){
		loadingBar.gameObject.SetActive (true);
		StartCoroutine (LoadLevelWithBar (level));
	}
	
	
	IEnumerator LoadLevelWithBar(int level){
		async = Application.LoadLevelAsync(level);
		while(!async.isDone)
		{
			loadingBar.value=async.progress;
			yield return null;
		}
	}
	
}

/*
 * Waits one second after Start, then loads the scene at build index SceneToLoad, which defaults to
 * 1.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	public int SceneToLoad = 1;

	void Start () {
		Invoke ("GoToMenu", 1.0f);
	}

	void GoToMenu () {
		Application.LoadLevel (SceneToLoad);
	}
}

/*
 * Shows a movie texture on this object and plays it. Once the time since start passes the movie's
 * duration, it calls NextScene's transitionScreen every frame.
 */
using UnityEngine;

public class PlayMovieScript : MonoBehaviour {


	public MovieTexture movieTexture;
	float levelTime;

	// Use this for initialization
	void Start () {

		renderer.material.mainTexture = movieTexture;
		movieTexture.Play();
	}

	void Update() {
		levelTime += Time.deltaTime;
		if(levelTime > movieTexture.duration) {
			GetComponent<NextScene>().transitionScreen();
		}
	}
}

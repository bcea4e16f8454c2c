using UnityEngine;

public class MusicPersistance : MonoBehaviour {

	// Use this for initialization
	void Start () {
       // Keeps the music playing across scene loads until "Dust2" is reached, where it stops and
       // removes itself.
       DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
        if (Application.loadedLevelName == "Dust2")
        {
            gameObject.audio.Stop();
            DestroyImmediate(gameObject);
        }
	}
}

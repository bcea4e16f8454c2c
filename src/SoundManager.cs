/*
 * Builds a table from names to clip lists out of two parallel inspector lists. PlaySound plays a
 * random clip from a named batch on a temporary AudioSource placed at this object's position.
 */
using UnityEngine;
using System.Collections.Generic;

//Sound Classes
[System.Serializable]
public class AudioHolder
{
    public List<AudioClip> soundFiles = new List<AudioClip>();
}

//keep all sounds in a dictionary of lists indexed by a colorful name string
public class SoundManager : MonoBehaviour {
	
    public Dictionary<string, AudioHolder> soundLibrary = new Dictionary<string, AudioHolder>();
	
    public List<string> soundBatchName = new List<string>();
    public List<AudioHolder> soundFiles = new List<AudioHolder>();

	public float volume = 1.0f;

    public void Awake()
    {
		// Names and batches are paired by index. Lists of different lengths leave the library
		// empty, and a duplicate name makes Dictionary.Add throw.
		if(soundBatchName.Count == soundFiles.Count)
		{
			for (int i = 0; i < soundFiles.Count; i++)
	        {
				soundLibrary.Add(soundBatchName[i], soundFiles[i]);
	        }
		}
		else
		{
			Debug.Log("Error sound arrays not the same length");
		}
    }
	
	//play a sound given its batch name
	public void PlaySound (string soundBatchString) 
	{
        AudioHolder currentBatch;
        int rando;

        if(soundLibrary.ContainsKey(soundBatchString))
        {
            currentBatch = soundLibrary[soundBatchString];
            // The integer Random.Range excludes its upper bound, so 3 clips give indices 0..2. An
            // empty batch gives 0, and the indexing below then fails.
            rando = Random.Range(0, currentBatch.soundFiles.Count);
        }
        else
        {
			Debug.Log("No such sound batch name");
            return;
        }
		
		GameObject soundObj = new GameObject("One shot audio");
		soundObj.transform.position = this.transform.position;
		AudioSource source = soundObj.AddComponent<AudioSource>();
		
		source.clip = currentBatch.soundFiles[rando];
		source.volume = volume;
		source.Play();
		// The temporary object is destroyed after the clip's length in seconds.
		Destroy(soundObj, source.clip.length);
	}
}

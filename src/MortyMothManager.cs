/*
 * Keeps a list of the objects tagged Moth, which moth scripts read through mothArray. It also
 * turns off physics collisions among moths, between moths and the Player and MothFollowTarget, and
 * between those two. The list and the collision setup are rebuilt only when the number of tagged
 * objects differs from the list's count.
 */
using UnityEngine;
using System.Collections;

public class MortyMothManager : MonoBehaviour {

    ArrayList moths = new ArrayList();

	// Use this for initialization
	void Start () {
        GameObject[] mothPrimitiveArray = GameObject.FindGameObjectsWithTag("Moth");

        mothIgnoreCollision(mothPrimitiveArray);
	}
	
	// Update is called once per frame
	void Update () {
        GameObject[] mothPrimitiveArray = GameObject.FindGameObjectsWithTag("Moth");

        // The list starts empty, so the first Update that finds any moths fills it. While there
        // are zero moths, nothing is rebuilt.
        if (mothPrimitiveArray.Length != moths.Count)
        {
            mothIgnoreCollision(mothPrimitiveArray);
            moths.RemoveRange(0, moths.Count);
            foreach (GameObject moth in mothPrimitiveArray)
            {
                moths.Add(moth);
            }
        }
	}

    /// <summary>
    /// Every pair is visited in both orders. With n moths that makes n(n-1) calls, for example 20
    /// calls for 5 moths.
    /// </summary>
    void mothIgnoreCollision(GameObject[] mothPrimitiveArray)
    {
        for (int i = 0; i < mothPrimitiveArray.Length; i++)
        {
            for (int j = 0; j < mothPrimitiveArray.Length; j++)
            {
                if (i != j)
                {
                    Physics.IgnoreCollision(mothPrimitiveArray[i].collider, mothPrimitiveArray[j].collider);
                }
            }
            Physics.IgnoreCollision(mothPrimitiveArray[i].collider, GameObject.FindWithTag("Player").collider);
            Physics.IgnoreCollision(mothPrimitiveArray[i].collider, GameObject.FindWithTag("MothFollowTarget").collider);
        }
        Physics.IgnoreCollision(GameObject.FindWithTag("Player").collider, GameObject.FindWithTag("MothFollowTarget").collider);
    }

    public ArrayList mothArray()
    {
        // Returns the manager's own list rather than a copy, so callers see later rebuilds.
        return moths;
    }
}

/*
 * Plays a bump sound when the box hits anything but a spider web. A harder hit picks the louder
 * sound, and a timer that Update advances limits how often sounds can play.
 */
using UnityEngine;

public class BoxBehaviour : MonoBehaviour {

    public int MothsToMove = 1;
    public float velocityToPlaySound = 5f;
    public float timeBetweenSounds = 0.5f;

    float timeSinceLastSound;

    public int  GetMothsToMove() {
        return MothsToMove;
    }

    void Update () {
        timeSinceLastSound += Time.deltaTime;
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.collider.GetComponent<SpiderWebBehaviour>())
            return;

        if ((GetComponent<SoundManager>()) && timeSinceLastSound >= timeBetweenSounds) {
            timeSinceLastSound = 0f;
            // The timer resets even when neither sound plays. With velocityToPlaySound at 5, a
            // relative speed of 12 plays Bump, 7 plays SmallBump, and 4 plays nothing.
            if (collision.relativeVelocity.magnitude > velocityToPlaySound * 2)
                GetComponent<SoundManager>().PlaySound("Bump");
            else if (collision.relativeVelocity.magnitude > velocityToPlaySound)
                GetComponent<SoundManager>().PlaySound("SmallBump");
        }
    }
}

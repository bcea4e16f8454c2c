/*
 * Steers one moth at z = 0 toward the object tagged MothFollowTarget. Each frame it picks a state:
 * Pursue outside pursueRadius, Follow while the target moves, Meander while it rests, and Push
 * whenever the target reports pushing. Pursue, Follow and Meander turn the moth only when it faces
 * well away from the target, then move it along its own right axis. Push moves it straight toward
 * the target. Finally, each moth is pushed away from nearby moths listed by the MortyMothManager
 * on the FlockManager object.
 */
using UnityEngine;
using System.Collections;

public class MortyMothBehaviour : MonoBehaviour
{
    GameObject playerObject;
    float randomSinOffset;

    public MortyMothState mothState;
    public float pursueRadius;

    public float rotationSpeed = 60;
    public float fastMoveSpeed = 7;
    public float slowMoveSpeed = 1;
    public float rotationBuffer = -0.9f;
    public float separationDistance = 1;
    public float followMultiplier = 1.05f;
    public float maximumMothDistance = 10;
    // Use this for initialization

    void Start()
    {
        playerObject = GameObject.FindWithTag("MothFollowTarget");
        mothState = MortyMothState.Pursue;
        // A random phase between 0 and 3 for the Meander sine, so moths started together turn out
        // of step.
        randomSinOffset = Random.Range(0f, 3f);
    }

    // Update is called once per frame
    void Update()
    {
        // Forces z back to 0 each frame, whatever earlier movement did to it.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        Vector3 playerDisplacement = playerObject.transform.position - transform.position;
        Debug.DrawRay(transform.position, playerDisplacement);
        Vector3 playerObjectMovement = playerObject.GetComponent<MothFollowTargetBehaviour>().GetCurrentMovement();

        if (playerDisplacement.magnitude > pursueRadius)
        {
            mothState = MortyMothState.Pursue;
        }
        else if (playerDisplacement.magnitude <= pursueRadius && playerObjectMovement.magnitude > 0.3)
        {
            mothState = MortyMothState.Follow;
        }
        else
        {
            mothState = MortyMothState.Meander;
        }

        // This check comes last, so pushing overrides whichever state distance chose.
        if (playerObject.GetComponent<MothFollowTargetBehaviour>().GetIsPushing())
        {
            mothState = MortyMothState.Push;
        }


        if (mothState == MortyMothState.Pursue)
        {
            float up = Vector3.Dot(transform.up, playerDisplacement.normalized);
            float right = Vector3.Dot(transform.right, playerDisplacement.normalized);

            // Here right is the cosine between the heading and the target direction. Only below
            // rotationBuffer (default -0.9, about 154 degrees off) does the moth turn, toward the
            // side that up indicates. Otherwise it flies on unsteered.
            if (right < rotationBuffer)
            {
                if (up > 0.0f)
                {
                    transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
                }
                else
                {
                    transform.Rotate(0, 0, -rotationSpeed * Time.deltaTime);
                }
            }

            // Beyond maximumMothDistance the moth snaps to the target's position instead of flying
            // back.
            if (playerDisplacement.magnitude > maximumMothDistance) {
                transform.position = playerObject.transform.position;
            }

            transform.Translate(fastMoveSpeed * transform.right * Time.deltaTime, Space.World);
        }

        if (mothState == MortyMothState.Follow)
        {
            // In Follow, the turn direction comes from the target's movement. Whether to turn at
            // all still depends on the displacement toward the target.
            float up = Vector3.Dot(transform.up, playerObjectMovement.normalized);
            float right = Vector3.Dot(transform.right, playerDisplacement.normalized);

            if (right < rotationBuffer)
            {
                if (up > 0.0f)
                {
                    transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
                }
                else
                {
                    transform.Rotate(0, 0, -rotationSpeed * Time.deltaTime);
                }
            }

            // Speed tracks the target's movement magnitude: a magnitude of 4 with followMultiplier
            // 1.05 moves 4.2 times deltaTime along right.
            transform.Translate(playerObjectMovement.magnitude * followMultiplier * transform.right * Time.deltaTime, Space.World);
        }

        if (mothState == MortyMothState.Meander)
        {
            // Inside pursueRadius minus 0.5 the moth swings left and right following a sine of
            // time. In the outer half-unit band it uses the Pursue turn rule to head back in.
            if (playerDisplacement.magnitude < pursueRadius - 0.5)
            {
                    transform.Rotate(new Vector3(0, 0, Mathf.Sin(Time.time + randomSinOffset) * rotationSpeed * Time.deltaTime));
            }
            else
            {
                float up = Vector3.Dot(transform.up, playerDisplacement.normalized);
                float right = Vector3.Dot(transform.right, playerDisplacement.normalized);

                if (right < rotationBuffer)
                {
                    if (up > 0.0f)
                    {
                        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
                    }
                    else
                    {
                        transform.Rotate(0, 0, -rotationSpeed * Time.deltaTime);
                    }
                }
            }

            transform.Translate(slowMoveSpeed * transform.right * Time.deltaTime, Space.World);
        }

        // The manager's list may include this moth. A zero displacement normalizes to zero, so
        // that entry adds nothing.
        ArrayList localMothArray = GameObject.FindWithTag("FlockManager").GetComponent<MortyMothManager>().mothArray();

        Vector3 totalSeparationDirection = new Vector3();

        if (mothState == MortyMothState.Push)
        {
            float up = Vector3.Dot(transform.up, playerObjectMovement.normalized);
            float right = Vector3.Dot(transform.right, playerDisplacement.normalized);

            if (right < rotationBuffer)
            {
                if (up > 0.0f)
                {
                    transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
                }
                else
                {
                    transform.Rotate(0, 0, -rotationSpeed * Time.deltaTime);
                }
            }

            // Push moves at five times slowMoveSpeed along the displacement, whatever the heading.
            // Its extra pass repels neighbours closer than a fifth of separationDistance, on top
            // of the general pass below.
            transform.Translate(playerDisplacement.normalized * slowMoveSpeed * 5 * Time.deltaTime, Space.World);
       
            foreach (GameObject mothEntry in localMothArray)
            {
                Vector3 separationMothDisplacement = transform.position - mothEntry.transform.position;
                if (separationMothDisplacement.magnitude < separationDistance/5)
                {
                    totalSeparationDirection += (transform.position - mothEntry.transform.position).normalized;
                }

            }

            transform.Translate(totalSeparationDirection * Time.deltaTime * slowMoveSpeed, Space.World);
        }

        // Reset so that Push's sum is not applied a second time.
        totalSeparationDirection = new Vector3();

        // Runs in every state: each neighbour within separationDistance adds a unit vector
        // pointing away from it. Two close neighbours on the same side therefore push twice as
        // hard as one.
        foreach (GameObject mothEntry in localMothArray)
        {
            Vector3 separationMothDisplacement = transform.position - mothEntry.transform.position;
            if (separationMothDisplacement.magnitude < separationDistance)
            {
                totalSeparationDirection += (transform.position - mothEntry.transform.position).normalized;
            }

        }

        transform.Translate(totalSeparationDirection * Time.deltaTime * slowMoveSpeed, Space.World);
    }
}

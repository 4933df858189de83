/*
 * Moves one passenger between stop and bus. Once enabled, it walks to the nearer bus door while
 * holding the bus still. Within 2 units it boards by joining the game manager's rider list,
 * becoming a child of the bus and deactivating. If it runs again while inBus, it walks toward the
 * current stop's parent, idles for disappearAfter seconds and deactivates.
 */
using UnityEngine;

public class PassengerScript : MonoBehaviour
{
    public GameObject bus;
    public Transform[] busDoor;
    public int moveToward;
    public float speedMoving;
    public bool inBus, destReached;
    private GameManagerScript gameManager;

    public float disappearAfter, stopDistance;
    public enum gender { Male, Female };
    public gender Gender;
    private float time;

    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();

        // Missing references fall back to the Player tag and the Door1 and Door2 objects; busDoor
        // needs at least two slots.
        if (bus == null)
        {
            bus = GameObject.FindGameObjectWithTag("Player");
        }
        if (busDoor[0] == null)
        {
            busDoor[0] = GameObject.Find("Door1").transform;
        }
        if (busDoor[1] == null)
        {
            busDoor[1] = GameObject.Find("Door2").transform;
        }

        // Picks the closer door index; a tie goes to door 1.
        if (Vector3.Distance(transform.position, busDoor[0].position) < Vector3.Distance(transform.position, busDoor[1].position))
        {
            moveToward = 0;
        }
        else
        {
            moveToward = 1;
        }
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, busDoor[moveToward].position) > 2 && !inBus)
        {
            transform.position = Vector3.MoveTowards(transform.position, busDoor[moveToward].position, Time.deltaTime * speedMoving);
            if (Gender == gender.Female)
                animation.Play("walk");
            else
                animation.Play("maleWalk");
            transform.LookAt(busDoor[moveToward]);
            // Horizontal bus velocity is zeroed on every walking frame, holding the bus while
            // anyone is still boarding.
            Vector3 tempVect = bus.rigidbody.velocity;
            tempVect.z = 0;
            tempVect.x = 0;
            bus.rigidbody.velocity = tempVect;
        }
        else if (Vector3.Distance(transform.position, busDoor[moveToward].position) <= 2 && !inBus)
        {
            inBus = true;
            gameManager.noOfPassengerIn += 1;
            gameManager.passengersIn.Add(gameObject);
            transform.parent = bus.transform;
            // Checkpoint's polling reads this deactivation as a passenger who has boarded.
            gameObject.SetActive(false);
        }
        else if (inBus)
        {
            // destReached latches on the first idle frame, so a rider that has stopped does not
            // walk again even if the stop moves.
            if (Vector3.Distance(transform.position, gameManager.currentStop.parent.position) > stopDistance && !destReached)
            {
                transform.position = Vector3.MoveTowards(transform.position, gameManager.currentStop.parent.position, Time.deltaTime * speedMoving);
                transform.LookAt(gameManager.currentStop.parent);
                if (Gender == gender.Female)
                    animation.Play("walk");
                else
                    animation.Play("maleWalk");
            }
            else if (disappearAfter > time)
            {
                // time counts up only while idling; with disappearAfter 3, the rider idles about 3
                // s before the last branch hides it.
                time += Time.deltaTime;
                if(Gender == gender.Female)
                    animation.Play("idle");
                else
                    animation.Play("maleIdle");
                destReached = true;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}

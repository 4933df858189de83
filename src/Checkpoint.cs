/*
 * Runs one bus stop. While the bus stays in the trigger, a fill image works as a stopping meter,
 * and it can only finish when the bus is slow and lined up with the stop. When the meter is full,
 * the doors open and the sibling passengers walk to the bus. Update then polls those passengers
 * until none is active, closes the doors and hands over to m_NextCheckpoint. StartGame must run
 * first, because it finds the doors, the shared game manager and the passengers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Checkpoint : MonoBehaviour
{
    [SerializeField]
    private Waypoint m_Waypoint;

    [SerializeField]
    public Checkpoint m_NextCheckpoint;

    public bool m_StartEnabled;
    public Image loadingImage;
    public List<GameObject> passengers;
    public GameObject Bus;
    private bool checkLastPassenger;
    private bool isActive;
    private GameManagerScript gameManager;
    private bool reached;
    private Transform door1, door2, door3, door4;
    public float angleLeft, angleRight;
    public float clampBusRotate=20;

    /// <summary>
    /// The game manager is fetched before SetActive because deactivating the object calls OnDisable
    /// at once, and OnDisable reads gameManager.
    /// </summary>
    public void StartGame()
    {
        door1 = GameObject.Find("DoorOpen1").transform;
        door2 = GameObject.Find("DoorOpen2").transform;
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
        FindPassenger();
        Enable(m_StartEnabled);
        gameObject.SetActive(m_StartEnabled);
    }

    /// <summary>
    /// Changes only the waypoint marker; callers toggle the GameObject separately.
    /// </summary>
    public void Enable(bool value)
    {
        if (value)
        {
            m_Waypoint.DisplayStyle = Waypoint.Display.Normal;
        }
        else
        {
            m_Waypoint.DisplayStyle = Waypoint.Display.Off;
        }
    }

    /// <summary>
    /// "Moving" means either horizontal velocity component of Bus is beyond 3 in either direction,
    /// and this speed comes from the Bus field rather than from other. Unity clamps
    /// Image.fillAmount to 0..1, so the full test below can be met.
    /// </summary>
    void OnTriggerStay(Collider other)
    {

            // With stop yaw 0 and clampBusRotate 20, the accepted bus yaw runs from 70 to 110. The
            // window is set on the turn nearest the bus's yaw, so it wraps past 360.
            angleLeft = other.collider.transform.eulerAngles.y + Mathf.DeltaAngle(other.collider.transform.eulerAngles.y, this.transform.eulerAngles.y + 90) + clampBusRotate;
            angleRight = other.collider.transform.eulerAngles.y + Mathf.DeltaAngle(other.collider.transform.eulerAngles.y, this.transform.eulerAngles.y + 90) - clampBusRotate;
		
            // Lined up but still moving: the meter drifts toward 0.75 from either side at 0.2 per
            // second, for example from 0 to 0.75 in 3.75 s. The bus can prefill the meter this way
            // but cannot finish it.
            if (other.collider.transform.eulerAngles.y <= angleLeft && other.collider.transform.eulerAngles.y >= angleRight && (Bus.rigidbody.velocity.z < -3 || Bus.rigidbody.velocity.z > 3 || Bus.rigidbody.velocity.x < -3 || Bus.rigidbody.velocity.x > 3) && !reached)
            {
                if (loadingImage.fillAmount < 0.75f)
                {
                    loadingImage.gameObject.SetActive(true);
                    loadingImage.fillAmount += Time.deltaTime * 0.2f;
                }
                else if (loadingImage.fillAmount > 0.75f)
                {
                    loadingImage.gameObject.SetActive(true);
                    loadingImage.fillAmount -= Time.deltaTime * 0.2f;
                }
            }
            else if (other.collider.transform.eulerAngles.y <= angleLeft && other.collider.transform.eulerAngles.y >= angleRight && Bus.rigidbody.velocity.z > -3 && Bus.rigidbody.velocity.z < 3 && Bus.rigidbody.velocity.x > -3 && Bus.rigidbody.velocity.x < 3 && !reached)
            {
                // Lined up and slow: the meter climbs at 0.4 per second, so the last quarter takes
                // about 0.6 s. At full, the collider is switched off and reached is latched, so
                // this stop is served once.
                if (loadingImage.fillAmount >= 1)
                {
                    gameObject.GetComponent<BoxCollider>().enabled = false;
                    CallPassengers();
                    reached = true;
                }
                else
                {
                    loadingImage.gameObject.SetActive(true);
                    loadingImage.fillAmount += Time.deltaTime * 0.4f;
                }
            }
            else if (!(other.collider.transform.eulerAngles.y <= angleLeft && other.collider.transform.eulerAngles.y >= angleRight) && !reached)
            {
                // Not lined up: a stopped bus can raise the meter only to 0.5, and a moving bus
                // holds it near 0.25 by filling below that level and draining above it.
                if (loadingImage.fillAmount < 0.5f && Bus.rigidbody.velocity.x > -3 && Bus.rigidbody.velocity.x < 3 && Bus.rigidbody.velocity.z > -3 && Bus.rigidbody.velocity.z < 3)
                {
                    loadingImage.gameObject.SetActive(true);
                    loadingImage.fillAmount += Time.deltaTime * 0.1f;
                }
                else if (loadingImage.fillAmount < 0.25f && (Bus.rigidbody.velocity.x < -3 || Bus.rigidbody.velocity.x > 3 || Bus.rigidbody.velocity.z < -3 || Bus.rigidbody.velocity.z > 3))
                {
                    loadingImage.gameObject.SetActive(true);
                    loadingImage.fillAmount += Time.deltaTime * 0.1f;
                }
                else if (loadingImage.fillAmount >= 0.25f && (Bus.rigidbody.velocity.x < -3 || Bus.rigidbody.velocity.x > 3 || Bus.rigidbody.velocity.z < -3 || Bus.rigidbody.velocity.z > 3))
                {
                    loadingImage.gameObject.SetActive(true);
                    loadingImage.fillAmount -= Time.deltaTime * 0.1f;
                }
            }
            else
            {
                // Covers every case the branches above leave out, including any stay after reached
                // is set.
                loadingImage.fillAmount = 0;
                loadingImage.gameObject.SetActive(false);
            }
    }

    /// <summary>
    /// Any collider leaving throws away partial fill, so the bus has to settle again from zero.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        loadingImage.gameObject.SetActive(false);
        loadingImage.fillAmount = 0;
    }

    void OnDisable()
    {
        // During quit, OnApplicationQuit has already raised this shared flag, so the reset is
        // skipped.
        if (gameManager.isApplicationQuitting)
        {
            return;
        }
        loadingImage.gameObject.SetActive(false);
        loadingImage.fillAmount = 0;
    }
    void OnApplicationQuit()
    {
        gameManager.isApplicationQuitting = true;
    }
    /// <summary>
    /// Collects siblings tagged Passenger under the same parent and appends them to the serialized
    /// list without clearing it first.
    /// </summary>
    void FindPassenger()
    {
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).tag == "Passenger")
            {
                passengers.Add(transform.parent.GetChild(i).gameObject);
            }
        }
    }

    void CallPassengers()
    {
        if (door1 != null)
        {
            door1.animation.Play("Door1Anim");
            door2.animation.Play("Door2Anim");
            door1.audio.Play();
            door2.audio.Play();
        }
		
        // PassengerScript walks riders toward the parent of currentStop, so the stop is recorded
        // here before boarding starts.
        gameManager.currentStop = gameObject.transform;
        gameManager.CheckPassengersIn();
        // Enabling each PassengerScript starts that passenger's walk to the nearer door.
        for (int i = 0; i < passengers.Count; i++)
        {
            passengers[i].GetComponent<PassengerScript>().enabled = true;
            Vector3 tempVect = Bus.rigidbody.velocity;
            tempVect.z = 0;
            Bus.rigidbody.velocity = tempVect;
        }
        loadingImage.fillAmount = 0;
        loadingImage.gameObject.SetActive(false);
        checkLastPassenger = true;
    }

    /// <summary>
    /// Turns on the next stop, including its parent, which holds that stop's passengers, then hides
    /// this stop. With no next stop, this stop is only hidden.
    /// </summary>
    void GotoNextStop()
    {

        if (m_NextCheckpoint != null)
        {
            m_NextCheckpoint.Enable(true);
            m_NextCheckpoint.gameObject.SetActive(true);
            m_NextCheckpoint.transform.parent.gameObject.SetActive(true);
        }

        Enable(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A passenger counts as done once it is inactive, since PassengerScript deactivates itself on
    /// boarding. With an empty list the loop never runs, isActive keeps its last value (false by
    /// default), and the stop closes at once.
    /// </summary>
    void Update()
    {
        if (checkLastPassenger)
        {
            for (int i = 0; i < passengers.Count; i++)
            {
                if (passengers[i].activeInHierarchy)
                {
                    isActive = true;
                    break;
                }
                else
                    isActive = false;

            }
            if (!isActive)
            {
                if (door1 != null)
                {
                    door1.animation.Play("Door1AnimBack");
                    door2.animation.Play("Door2AnimBack");
                    door1.audio.Play();
                    door2.audio.Play();
                }
                GotoNextStop();
            }
        }
    }

}

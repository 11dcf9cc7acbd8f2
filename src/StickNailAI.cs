/*
 * Slides objectToMove back and forth between startPoint and endPoint, but only while the player's
 * x is within playerRange of this object's x; otherwise it stops where it is. Entering that range
 * plays particles and a sound once, and leaving it re-arms them.
 */
using UnityEngine;

public class StickNailAI : MonoBehaviour
{
    public GameObject objectToMove;
    public Transform startPoint;
    public Transform endPoint;

    [SerializeField]
    private float moveSpeed;

   
    private Vector3 currentTarget;
    public float playerRange;

    public ParticleSystem stickParticles;
    public bool isParticlesOn;

    public AudioSource stickSFX;

    

    void Start()
    {
        currentTarget = endPoint.position;
    }

    void Update()
    {

        // MoveTowards never overshoots, so the nail lands exactly on an end point and the equality
        // checks below can flip its target.
        objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, currentTarget, moveSpeed * Time.deltaTime);

        // At either end point the nail heads back to the other one.
        if (objectToMove.transform.position == endPoint.position)
        {
            currentTarget = startPoint.position;
        }

        if (objectToMove.transform.position == startPoint.position)
        {
            currentTarget = endPoint.position;
        }

        Debug.DrawLine(new Vector3(transform.position.x - playerRange, transform.position.y, transform.position.z), new Vector3(transform.position.x + playerRange, transform.position.y, transform.position.z));

        // The bounds are strict: with this object at x 5 and playerRange 3, the nail runs for
        // player x between 2 and 8, excluding both.
        if (PlayerController.instance.transform.position.x > transform.position.x - playerRange && PlayerController.instance.transform.position.x < transform.position.x + playerRange)
        {
            moveSpeed = 10f;
        }
        else
        {
            moveSpeed = 0f;
        }
        if (moveSpeed == 10 && !isParticlesOn)
        {
            StickParticelsPlayOnce();
        }
        if (moveSpeed == 0)
        {
            isParticlesOn=false;
        }

    }

    private void StickParticelsPlayOnce()
    {
        stickParticles.Play();
        isParticlesOn = true;
        stickSFX.Play();
    }
}

/*
 * Moves objectToMove back and forth between startPoint and endPoint at moveSpeed units per second.
 */
using UnityEngine;

public class MovingObjects : MonoBehaviour
{
    public GameObject objectToMove;
    public Transform startPoint, endPoint;
    public float moveSpeed;

    private Vector3 currentTarget;

    // Use this for initialization
    void Start()
    {
        currentTarget = endPoint.position;
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards never overshoots, so the position lands exactly on the target and the
        // equality checks below can flip direction.
        objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, currentTarget, moveSpeed * Time.deltaTime);

        if (objectToMove.transform.position == endPoint.position)
        {
            currentTarget = startPoint.position;
        }

        if (objectToMove.transform.position == startPoint.position)
        {
            currentTarget = endPoint.position;
        }
    }
}

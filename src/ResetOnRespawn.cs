/*
 * Remembers where its object started and moves it back there when GameManager.RespawnCo calls
 * ResetObject. It also sets SkullBoss.curPosition and StoneRoll.speed to 0 when those instances
 * exist.
 */
using UnityEngine;

public class ResetOnRespawn : MonoBehaviour
{
    private Vector3 startPosition;

    // Use this for initialization
    void Start()
    {
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ResetObject()
    {
        transform.position = startPosition;

        if (SkullBoss.instance != null)
        {
            SkullBoss.instance.curPosition = 0;
        }

        if (StoneRoll.instance != null)
        {
            StoneRoll.instance.speed = 0f;
        }
    }
}

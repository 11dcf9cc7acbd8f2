/*
 * Rolls a body left at a set speed while keeping its vertical velocity, so gravity still acts; the
 * speed becomes 100 once the player is within 10 units and stays there.
 */
using UnityEngine;

public class StoneRoll : MonoBehaviour
{
    public static StoneRoll instance;
    public float speed;
    private Rigidbody2D rb;

    private void Start()
    {
        instance = this;
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        rb.velocity = new Vector2(-speed * Time.deltaTime, rb.velocity.y);
    }

    private void Update()
    {
        if (Vector3.Distance(PlayerController.instance.transform.position, transform.position) <= 10)
        {
            speed = 100;
        }
    }
}

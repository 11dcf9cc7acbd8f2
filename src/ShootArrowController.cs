/*
 * Moves the arrow left at movementSpeed and removes it about 4 s after it appears, or at once
 * while the player is inactive, such as during a respawn.
 */
using UnityEngine;

public class ShootArrowController : MonoBehaviour
{
    public float movementSpeed;

    void Update()
    {
        transform.position += Vector3.left * Time.deltaTime * movementSpeed;

        if (gameObject != null)
            Destroy(gameObject, 4f);

        if(!PlayerController.instance.gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
        }
    }
}

using UnityEngine;

public class RotationObject : MonoBehaviour
{
    public GameObject rotatingBlades;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // speed is degrees per second around z. Its sign sets the direction.
        rotatingBlades.transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}

/*
 * Swings the rotation between from and to as a sine wave: speed 1 gives one full cycle per second,
 * and at time 0 the rotation is midway.
 */
using UnityEngine;

public class Oscillation : MonoBehaviour
{
    public Vector3 from = new Vector3(0, 0, 0);
    public Vector3 to = new Vector3(0, 0, 0);
    public float speed = 1;

    // Update is called once per frame
    void Update()
    {
        var v = (Mathf.Sin(Time.time * speed * Mathf.PI * 2) + 1) / 2;
        transform.eulerAngles = Vector3.Lerp(from, to, v);
    }
}

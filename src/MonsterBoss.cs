using UnityEngine;

public class MonsterBoss : MonoBehaviour
{
    public float speed;
   
    // Update is called once per frame
    void Update()
    {
        // Moves along its local x axis at speed units per second. A negative speed goes the other
        // way.
        transform.Translate(speed * Time.deltaTime, 0f, 0f);
    }
}

/*
 * After a 4 s delay, flickers lightningImg by setting its alpha to 0 or 1 at random every 0.2 s
 * plus a frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LightningEffect : MonoBehaviour
{
    public Image lightningImg;
    /// <summary>
    /// A copy of the image color, since Color is a struct; the image only changes when the copy is
    /// assigned back.
    /// </summary>
    private Color myEffect;
    public bool isLightningStart = false;

    // Use this for initialization
    void Start()
    {
        lightningImg.GetComponent<Image>();
        myEffect = lightningImg.color;

        StartCoroutine("MyLightningEffect");
    }

    IEnumerator MyLightningEffect()
    {
        yield return new WaitForSeconds(4f);
        isLightningStart = true;

        while (true)
        {
            if (isLightningStart == true)
            {
                // Random.Range with ints excludes the upper bound, so alpha is 0 or 1 and never in
                // between.
                myEffect.a = Random.Range(0, 2);
                lightningImg.color = myEffect;
                yield return new WaitForSeconds(0.2f);
            }

            yield return null;
        }
    }
}

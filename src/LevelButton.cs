/*
 * Holds one level button's label, lock state and star objects, which LevelManager fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text levelText;
    public int unlocked;

    public GameObject star1, star2, star3;
}

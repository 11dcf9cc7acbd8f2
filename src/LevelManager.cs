using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the level-select buttons from levelList and stores each unlock state.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    public GameObject levelButton; //Our button to be dynamically
    public RectTransform buttonsContainer; //This is going to be our content
    public List<Level> levelList;

    /// <summary>
    /// Counts levels unlocked by saved progress. The share text uses it.
    /// </summary>
    public int levelUnlockedNo;

    // Use this for initialization
    void Start()
    {
        instance = this;
        admobdemo.instance.ShowBannerAd();
        FillList();

        if (GameController.instance.isMusicOn)
        {
            MusicController.instance.PlayBgMusic();
        }
        else
        {
            MusicController.instance.StopBgMusic();
        }
    }

    void FillList()
    {
        foreach (var level in levelList)
        {
            GameObject newButton = Instantiate(levelButton); //Copy the prefab to new button
            LevelButton button = newButton.GetComponent<LevelButton>();
            button.levelText.text = level.LevelText;

            // LevelText must be the bare level number, matching the scene name and the keys
            // written by SaveMyGame.
            if (PlayerPrefs.GetInt("Level" + button.levelText.text) == 1)
            {
                // Saved progress can only unlock. Levels unlocked in the Inspector stay unlocked
                // without a saved key.
                level.Unlocked = 1;
                level.IsInteractable = true;

                levelUnlockedNo = levelUnlockedNo + 1;
            }

            button.unlocked = level.Unlocked;
            button.GetComponent<Button>().interactable = level.IsInteractable;

            button.GetComponent<Button>().onClick.AddListener(() => { loadLevels("Level" + button.levelText.text); });

            //if level 'x' has 1 flower, activate star
            if (PlayerPrefs.GetInt("Level" + button.levelText.text + "_fCount") >= 1)
            {
                button.star1.SetActive(true);
            }

            //if level 'x' has 2 flowers, activate star
            if (PlayerPrefs.GetInt("Level" + button.levelText.text + "_fCount") >= 2)
            {
                button.star2.SetActive(true);
            }

            //if level 'x' has 3 flowers, activate star
            if (PlayerPrefs.GetInt("Level" + button.levelText.text + "_fCount") >= 3)
            {
                button.star3.SetActive(true);
            }

            // worldPositionStays false lets the container's layout place and scale the button.
            newButton.transform.SetParent(buttonsContainer, false);
        }

        // Writes every button's state back, so levels unlocked in the Inspector get a saved key
        // too.
        SaveAll();
    }

    void SaveAll()
    {
        //Find the all object of the button and attach it
        GameObject[] sceneButtons = GameObject.FindGameObjectsWithTag("LevelButton");

        foreach (GameObject buttons in sceneButtons)
        {
            LevelButton levelButtons = buttons.GetComponent<LevelButton>();
            PlayerPrefs.SetInt("Level" + levelButtons.levelText.text, levelButtons.unlocked);
        }
    }

    void loadLevels(string value)
    {
        SceneManager.LoadScene(value);
    }

    #region Levels

    //Levels list save /load setting
    [System.Serializable]
    public class Level
    {
        public string LevelText;
        public int Unlocked;
        public bool IsInteractable;
    }

    #endregion
}

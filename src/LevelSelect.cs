/*
 * Drives a level button in one of two ways, chosen at Start by the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class LevelSelect : MonoBehaviour
{
    
    public int LevelNumber; 
    public string sceneName;
    public SceneChange sceneChange;
    public GameObject background;
    public GameObject playButton;
    public void Start()
    {
        // Here a click only chooses the level: the play button is shown, sceneName goes to
        // SceneChange, the other backgrounds are hidden and this one is shown.
        if (SceneManager.GetActiveScene().name == "LevelSelect")
        {
            GetComponent<UnityEngine.UI.Button>().onClick.AddListener(AssignScene);
        }
        else
        {
            GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ChangeScene);
        }
    }
    public void AssignScene()
    {
        playButton.SetActive(true);
        sceneChange.sceneName = sceneName;
        sceneChange.ResetBG();
        background.SetActive(true);
    }
    public void ChangeScene()
    {
        // A LevelNumber of 0 leaves the saved difficulty unchanged; 1 to 3 later set the note
        // speed in Movement.
        if(LevelNumber != 0)
        {
            PlayerPrefs.SetInt("difficulty", LevelNumber);
            SceneManager.LoadScene(sceneName);
            // timeScale is global and outlives the load, so a game left paused at 0 runs again in
            // the next scene.
            Time.timeScale = 1f;
        }
        else
        {
            SceneManager.LoadScene(sceneName);
            Time.timeScale = 1f;
        }
        
    }

}

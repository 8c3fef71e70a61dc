using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Loads sceneName when its button is clicked; LevelSelect sets sceneName and calls ResetBG, which
/// hides every listed background before the chosen one is shown.
/// </summary>
public class SceneChange : MonoBehaviour
{
    [SerializeField] public string sceneName;

    public GameObject[] backgrounds;

    public void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ChangeScene);
    }

    public void ChangeScene()
    {
        SceneManager.LoadScene(sceneName);
    }

    public void ResetBG()
    {
        for(int i = 0; i < backgrounds.Length; i ++ )
        {
            backgrounds[i].SetActive(false);
        }
    }

}

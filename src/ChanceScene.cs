/*
 * Loads a startup scene, either in Start when changeAtStart is set or whenever CScene is called.
 * It chooses Menu on iPhone players and Init on every other platform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChanceScene : MonoBehaviour
{
    public bool changeAtStart = false;

    // Use this for initialization
    void Start()
    {
        if (changeAtStart)
        {
            CScene();
        }

    }

    public void CScene()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SceneManager.LoadScene("Menu");
        }
        else
        {
            SceneManager.LoadScene("Init");
        }
    }

}

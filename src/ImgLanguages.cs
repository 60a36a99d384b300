using UnityEngine;
using UnityEngine.UI;

public class ImgLanguages : MonoBehaviour
{
    /// <summary>
    /// Sprite file name without the language folder, e.g. "title" loads "EN/title".
    /// </summary>
    public string imgName;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

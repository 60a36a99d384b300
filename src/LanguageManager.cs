using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Enum order is saved in PlayerPrefs, so reordering changes saved choices.
    /// </summary>
    public enum languages { portuguese, english, spanish }
    public static LanguageManager instance = null;
    public LanguageManager.languages currentLanguage = LanguageManager.languages.portuguese;

    void OnEnable()
    {
        //Tell our 'OnLevelFinishedLoading' function to start listening for a scene change event as soon as this script is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
    void OnDisable()
    {
        // A destroyed copy stops listening, or its own language would be applied after each load.
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        SetImagesLanguage();
    }

    //Awake is always called before any Start functions
    void Awake()
    {
        // This runs before the duplicate check, so a second copy is kept alive briefly until
        // Destroy runs.
        DontDestroyOnLoad(this.gameObject);
        //Check if instance already exists
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
        }
        else
            if (instance != this)
        {
            //If instance already exists and it's not this:
            Destroy(this.gameObject);
        }
        //get current language
        currentLanguage = (LanguageManager.languages)PlayerPrefs.GetInt("lang");
    }

    void SetImagesLanguage()
    {
        //get all ImgLanguages in scene
        ImgLanguages[] langImages = Resources.FindObjectsOfTypeAll<ImgLanguages>();
        //set sprite by language
        for (int i=0; i<langImages.Length; i++)
        {
            // Sprites load from Resources/PT, EN or ES plus imgName; a missing file sets the
            // sprite to null.
            langImages[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(GetLangPrefix() + "/" + langImages[i].imgName);
        }
        //get all ButtonLanguage in scene
        ButtonLanguage[] buttonLanguages = Resources.FindObjectsOfTypeAll<ButtonLanguage>();
        //set sprite by language
        for (int i =0; i<buttonLanguages.Length; i++)
        {
            //set states
            buttonLanguages[i].GetComponent<Button>().image.sprite = Resources.Load<Sprite>(GetLangPrefix() + "/" + buttonLanguages[i].normalSpriteName);
            // A fresh SpriteState leaves the disabled and selected sprites unset, so those states
            // show no sprite.
            SpriteState st = new SpriteState();
            st.highlightedSprite = Resources.Load<Sprite>(GetLangPrefix() + "/" + buttonLanguages[i].overSpriteName);
            // Pressed reuses the over sprite, so highlight and press look the same.
            st.pressedSprite = Resources.Load<Sprite>(GetLangPrefix() + "/" + buttonLanguages[i].overSpriteName);
            buttonLanguages[i].GetComponent<Button>().spriteState = st;
        }
    }

    string GetLangPrefix() {
        string result = "PT";
        if (currentLanguage == LanguageManager.languages.english)
        {
            result = "EN";
        }
        else if (currentLanguage == LanguageManager.languages.spanish)
        {
            result = "ES";
        }
        return result;
    }
    public void SetLanguage(LanguageManager.languages lang)
    {
        //save in prefs
        PlayerPrefs.SetInt("lang", (int)lang);
        //set current
        currentLanguage = lang;
        //set language
        SetImagesLanguage();
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetLanguage(LanguageManager.languages.portuguese);
        }
        // No key is mapped to spanish here.
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SetLanguage(LanguageManager.languages.english);
        }
    }
}

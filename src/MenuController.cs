/*
 * Runs the menu's internal screens (start, how to play, dragon choice and stage choice) by
 * switching GameObjects on and off. It writes the player's choices into the shared dragonSpecs
 * object and then loads a gameplay scene. The usual path is this: ChanceInternalScene stores
 * "primeirapessoa" or "terceirapessoa" as gameType and shows dragon choice. OnPickDragon then sets
 * nome and the attack sprites according to that gameType and shows stage choice. Last, OnPickStage
 * stores stage and loads "FirstPerson" or "Main". gameType must be set first, because otherwise
 * OnPickDragon falls back to the non-first-person sprites and OnPickStage loads no scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{

    public MathProblem mp;
    public GameObject languagScreen;
    /// <summary>
    /// ChanceInternalScene and OnPickDragon switch among these four screens. ChanceInternalScene
    /// hides all four before showing one.
    /// </summary>
    public GameObject telainicial, telacomojogar, telaescolhadragao, telaescolhafase;
    
    public DragonSpecs dragonSpecs;
    /// <summary>
    /// For each colour, the "e"/"d" pair fills attack1/attack2 when gameType is "primeirapessoa".
    /// The "1"/"2" pair fills them for any other gameType. "3" always becomes attack3.
    /// </summary>
    public Sprite azul1, azul2, azul3, azule, azuld, cinza1, cinza2, cinza3, cinzae, cinzad, vermelho1, vermelho2, vermelho3, vermelhoe, vermelhod, verde1, verde2, verde3, verdee, verded;
    /// <summary>
    /// OnPickStage switches these on by stage colour: azul to Agua, cinza to Ar, vermelho to Fogo,
    /// verde to Terra. Nothing here switches them off.
    /// </summary>
    public GameObject ativandoFogo, ativandoTerra, ativandoAgua, ativandoAr;

    /// <summary>
    /// OnPickDragon shows these with the same colour mapping: azul to agua, cinza to ar, vermelho
    /// to fogo, verde to terra.
    /// </summary>
    public GameObject fogo, ar, terra, agua;
    public GameObject secondHowToPlayScreen;
    public Toggle toggle;
    /// <summary>
    /// Hides every element object and the language screen, then goes through
    /// ChanceInternalScene("menu"), so the start screen shows and the button sound plays.
    /// </summary>
    void Start()
    {
        fogo.SetActive(false);
        ar.SetActive(false);
        terra.SetActive(false);
        agua.SetActive(false);

        languagScreen.SetActive(false);
        ChanceInternalScene("menu");
    }

    public void ToggleLanguageScreen(bool value)
    {
        languagScreen.SetActive(value);
    }

    public void SetLanguage(int value)
    {
        // The int from the UI is cast straight to the enum, so each button's value must match the
        // underlying value of the language it means.
        LanguageManager.instance.SetLanguage((LanguageManager.languages)value);
        ToggleLanguageScreen(false);
    }

    public void OnGoToImageDownload()
    {
        mp.StartMathProblem();
    }

    /// <summary>
    /// A string that matches no case leaves all four screens hidden. For example, "terceirapessoa"
    /// shows dragon choice and stores that exact string as gameType, which later selects the "Main"
    /// scene.
    /// </summary>
    public void ChanceInternalScene(string scene)
    {
        telainicial.SetActive(false);
        telacomojogar.SetActive(false);
        telaescolhadragao.SetActive(false);
        telaescolhafase.SetActive(false);
        SoundManager.Play("button");
        switch (scene)
        {
            case "comojogar":
                telacomojogar.SetActive(true);
                mp.ToggleMathProblem(false);
                break;
            case "menu":
                telainicial.SetActive(true);
                break;
            case "primeirapessoa":
            case "terceirapessoa":
                telaescolhadragao.SetActive(true);
                dragonSpecs.gameType = scene;
                break;
        }
    }
    
    /// <summary>
    /// Each call flips the second page's current active state, so two calls restore it.
    /// </summary>
    public void ToggleHowToPlayScreens(){
    secondHowToPlayScreen.SetActive(!secondHowToPlayScreen.activeSelf);
    }

    /// <summary>
    /// Unlike ChanceInternalScene, this only touches the start and how-to-play screens and leaves
    /// the dragon and stage screens as they were.
    /// </summary>
    public void OnShowComoJogar(bool show)
    {
        SoundManager.Play("button");
        telainicial.SetActive(!show);
        telacomojogar.SetActive(show);
    }

    public void OnChangeScene(string sceneName)
    {
        SoundManager.Play("button");
        SceneManager.LoadScene(sceneName);
    }
     /// <summary>
     /// An unknown colour is still stored in stage but switches on no element. The scene choice
     /// below depends only on gameType.
     /// </summary>
     public void OnPickStage(string dragonStage)
    {
        SoundManager.Play("button");
        dragonSpecs.stage = dragonStage;
        switch (dragonStage)
        {
            case "azul":
                ativandoAgua.SetActive(true);
                break;
            case "cinza":
                ativandoAr.SetActive(true);
                break;
            case "vermelho":
                ativandoFogo.SetActive(true);
                break;
            case "verde":
                ativandoTerra.SetActive(true);
                break;
        }

        // If gameType holds neither string, the menu stays open with the element object already
        // switched on.
        if(dragonSpecs.gameType == "primeirapessoa")
        {
            SceneManager.LoadScene("FirstPerson");
        }
        else if(dragonSpecs.gameType == "terceirapessoa")
        {
            SceneManager.LoadScene("Main");
        }
    }
    /// <summary>
    /// For "vermelho" with gameType "primeirapessoa", this gives attack1 vermelhoe, attack2
    /// vermelhod and attack3 vermelho3, and shows fogo. An unknown name still sets nome and moves
    /// on to stage choice, but keeps the previous attack sprites and shows no element.
    /// </summary>
    public void OnPickDragon(string dragon)
    {
        SoundManager.Play("button");
        dragonSpecs.nome = dragon;
       
        // Only the element of the latest pick shows.
        fogo.SetActive(false);
        ar.SetActive(false);
        terra.SetActive(false);
        agua.SetActive(false);
        switch (dragon)
        {
            case "azul":
                if(dragonSpecs.gameType == "primeirapessoa")
                {
                    dragonSpecs.attack1 = azule;
                    dragonSpecs.attack2 = azuld;
                }

                else
                {
                    dragonSpecs.attack1 = azul1;
                    dragonSpecs.attack2 = azul2;
                }
                dragonSpecs.attack3 = azul3;
                agua.SetActive(true);

                break;
            case "cinza":
                if (dragonSpecs.gameType == "primeirapessoa")
                {
                    dragonSpecs.attack1 = cinzae;
                    dragonSpecs.attack2 = cinzad;
                }

                else
                {
                    dragonSpecs.attack1 = cinza1;
                    dragonSpecs.attack2 = cinza2;
                }
                dragonSpecs.attack3 = cinza3;
                ar.SetActive(true);

                break;
            case "vermelho":
                if (dragonSpecs.gameType == "primeirapessoa")
                {
                    dragonSpecs.attack1 = vermelhoe;
                    dragonSpecs.attack2 = vermelhod;
                }

                else
                {
                    dragonSpecs.attack1 = vermelho1;
                    dragonSpecs.attack2 = vermelho2;
                }
                dragonSpecs.attack3 = vermelho3;
                fogo.SetActive(true);

                break;
            case "verde":
                if (dragonSpecs.gameType == "primeirapessoa")
                {
                    dragonSpecs.attack1 = verdee;
                    dragonSpecs.attack2 = verded;
                }

                else
                {
                    dragonSpecs.attack1 = verde1;
                    dragonSpecs.attack2 = verde2;
                }
                dragonSpecs.attack3 = verde3;
                terra.SetActive(true);

                break;
            default:
                break;
        }
        
        // Reached for every input, including the default case.
        telaescolhadragao.SetActive(false);
        telaescolhafase.SetActive(true);
    }
}

/*
 * Drives MenuController through its buttons and checks which screen GameObjects turn on and off,
 * what the shared DragonSpecs records for the chosen mode and dragon, how a language choice swaps
 * Image and Button sprites, and which scene loads. Each test starts from Menu(), provided by
 * GameTest, and calls Engine.Frame() wherever a scene load or a key press must be processed before
 * its result can be found. A mode has to be chosen with ChanceInternalScene before OnPickStage can
 * start a round. The language choice survives Engine.Reset and scene loads, and DragonSpecs is
 * carried into the round.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuScreensFollowTheButtons()
    {
        MenuController menu = Menu();
        // The title screen is the only one of these panels open at start.
        Assert.True(menu.telainicial.activeSelf);
        Assert.False(menu.fogo.activeSelf || menu.agua.activeSelf || menu.languagScreen.activeSelf);
        // The math panel is opened first so the next step can show that changing screen closes it.
        menu.OnGoToImageDownload();
        menu.ChanceInternalScene("comojogar");
        Assert.True(menu.telacomojogar.activeSelf);
        Assert.False(menu.telainicial.activeSelf || menu.mp.panel.activeSelf);
        menu.ToggleHowToPlayScreens();
        Assert.True(menu.secondHowToPlayScreen.activeSelf);
        menu.OnShowComoJogar(false);
        Assert.True(menu.telainicial.activeSelf && !menu.telacomojogar.activeSelf);
        // Choosing a mode also stores the mode string in dragonSpecs.gameType, which later decides
        // the sprites and the round that loads.
        menu.ChanceInternalScene("terceirapessoa");
        Assert.True(menu.telaescolhadragao.activeSelf);
        Assert.Equal("terceirapessoa", menu.dragonSpecs.gameType);
        // "loja" closes all four menu screens, and every screen change plays the "button" sound.
        menu.ChanceInternalScene("loja");
        Assert.DoesNotContain(new[] { menu.telainicial, menu.telacomojogar, menu.telaescolhadragao, menu.telaescolhafase }, s => s.activeSelf);
        Assert.True(Sound("button").isPlaying);
    }

    [Fact]
    public void PickingADragonStoresItsSpritesAndOpensTheStageScreen()
    {
        MenuController menu = Menu();
        menu.ChanceInternalScene("primeirapessoa");
        menu.OnPickDragon("azul");
        // In the "primeirapessoa" mode, "azul" stores the azule, azuld and azul3 sprites as its
        // three attacks.
        Assert.Equal(new[] { menu.azule, menu.azuld, menu.azul3 }, new[] { menu.dragonSpecs.attack1, menu.dragonSpecs.attack2, menu.dragonSpecs.attack3 });
        Assert.True(menu.agua.activeSelf && menu.telaescolhafase.activeSelf);
        Assert.False(menu.telaescolhadragao.activeSelf);
    }

    [Fact]
    public void ThirdPersonGetsTheNumberedSpritesAndAnUnknownDragonKeepsThem()
    {
        MenuController menu = Menu();
        menu.ChanceInternalScene("terceirapessoa");
        // The unknown "dourado" that follows leaves these numbered sprites in place.
        menu.OnPickDragon("verde");
        menu.OnPickDragon("dourado");
        Assert.Equal(new[] { menu.verde1, menu.verde2, menu.verde3 }, new[] { menu.dragonSpecs.attack1, menu.dragonSpecs.attack2, menu.dragonSpecs.attack3 });
        // The unknown name is still recorded, and the stage screen still opens.
        Assert.Equal("dourado", menu.dragonSpecs.nome);
        Assert.True(menu.telaescolhafase.activeSelf);
    }

    [Fact]
    public void PickingAStageLoadsTheRoundOfTheMode()
    {
        MenuController menu = Menu();
        menu.ChanceInternalScene("primeirapessoa");
        menu.OnPickDragon("cinza");
        menu.OnPickStage("vermelho");
        // ativandoFogo shows at once, but the round scene exists only after the next frame, so the
        // lookups wait for Engine.Frame.
        Assert.True(menu.ativandoFogo.activeSelf);
        Engine.Frame();
        Assert.Equal("vermelho", Object.FindObjectOfType<DragonSpecs>().stage);
        Assert.True(Object.FindObjectOfType<GameController>().isFirstPerson);
    }

    [Fact]
    public void AStageWithNoModeLoadsNothing()
    {
        MenuController menu = Menu();
        // No mode was chosen, so picking a stage must leave the menu scene loaded and start no
        // round.
        menu.OnPickStage("azul");
        Engine.Frame();
        Assert.True(menu == Object.FindObjectOfType<MenuController>());
        Assert.Null(Object.FindObjectOfType<GameController>());
    }

    [Fact]
    public void TheLanguageReskinsTheMenuAndOutlastsARestart()
    {
        MenuController menu = Menu();
        Image title = menu.telainicial.GetComponent<Image>();
        Button play = menu.telainicial.GetComponentInChildren<Button>();
        // Portuguese sprites are the default before any language is set.
        Assert.Equal("PT/titulo", title.sprite.name);
        menu.ToggleLanguageScreen(true);
        // SetLanguage takes the enum value as an int and also closes the language screen.
        menu.SetLanguage((int)LanguageManager.languages.spanish);
        Assert.False(menu.languagScreen.activeSelf);
        // The highlighted and pressed states both get the "_over" sprite of the new language.
        Assert.Equal(new[] { "ES/titulo", "ES/jogar", "ES/jogar_over", "ES/jogar_over" },
            new[] { title.sprite.name, play.image.sprite.name, play.spriteState.highlightedSprite.name, play.spriteState.pressedSprite.name });
        // After a reset, a fresh menu still comes up in Spanish, so the choice is stored outside
        // the scene.
        Engine.Reset();
        Assert.Equal("ES/titulo", Menu().telainicial.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void KeysOneAndTwoSwitchLanguageAndAMissingSpriteGivesNone()
    {
        MenuController menu = Menu();
        Image title = menu.telainicial.GetComponent<Image>();
        // Keys are read in the frame update, so each press needs a frame before the sprite
        // changes: Alpha2 gives EN and Alpha1 gives PT.
        Input.PressKey(KeyCode.Alpha2);
        Engine.Frame();
        Assert.Equal("EN/titulo", title.sprite.name);
        Input.PressKey(KeyCode.Alpha1);
        Engine.Frame();
        Assert.Equal("PT/titulo", title.sprite.name);
        // With an image name that has no sprite, switching language clears the sprite instead of
        // keeping the old one.
        title.GetComponent<ImgLanguages>().imgName = "sem_imagem";
        // Index 1 is English, as the Alpha2 case above shows.
        menu.SetLanguage(1);
        Assert.Null(title.sprite);
    }

    [Fact]
    public void OneLanguageManagerSurvivesLoadsAndTheChoiceReachesTheRound()
    {
        // Loading the menu twice must still leave a single LanguageManager.
        Menu();
        MenuController menu = Menu();
        Assert.Single(Object.FindObjectsOfType<LanguageManager>());
        menu.SetLanguage(1);
        menu.ChanceInternalScene("terceirapessoa");
        menu.OnPickDragon("azul");
        menu.OnPickStage("azul");
        Engine.Frame();
        // The English choice reaches the end screen of the round.
        Assert.Equal("EN/fim", Object.FindObjectOfType<GameController>().endScreen.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheDownloadLinkOpensOnlyForTheRightSum()
    {
        MenuController menu = Menu();
        MathProblem math = menu.mp;
        menu.OnGoToImageDownload();
        Assert.True(math.panel.activeSelf);
        // An answer one above the sum must open no URL.
        math.answer.text = (Sum(math) + 1).ToString();
        math.CheckAnswer();
        Assert.Null(Application.lastOpenedURL);
        math.answer.text = Sum(math).ToString();
        math.CheckAnswer();
        Assert.Equal(math.imageLink, Application.lastOpenedURL);
        Assert.False(math.panel.activeSelf);
    }

    /// <summary>
    /// Adds up every space-separated word of the question that starts with a digit; for "3 + 4 ="
    /// the words "3" and "4" give 7.
    /// </summary>
    static int Sum(MathProblem math)
    {
        return math.question.text.Split(' ').Where(w => char.IsDigit(w[0])).Sum(int.Parse);
    }

    [Fact]
    public void ScenesChangeByNameAndChanceSceneLoadsInitOrMenuOnIPhone()
    {
        string loaded = null;
        // Records the name of the last scene loaded, so each step below can check which scene came
        // in.
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
        Menu().OnChangeScene("Init");
        Engine.Frame();
        Assert.Equal("Init", loaded);
        ChanceScene chance = new GameObject().AddComponent<ChanceScene>();
        // A ChanceScene set to change at start leaves "Init" as the loaded scene.
        chance.changeAtStart = true;
        Engine.Frame();
        Assert.Equal("Init", loaded);
        loaded = null;
        // On the iPhone platform, CScene loads "Menu" instead.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Object.FindObjectOfType<ChanceScene>().CScene();
        Engine.Frame();
        Assert.Equal("Menu", loaded);
    }

    [Fact]
    public void TheSelectionAndJoystickChoiceAreCarriedIntoTheRound()
    {
        MenuController menu = Menu();
        // Joystick mode is set on DragonSpecs before the round starts, so it has to be carried
        // over.
        menu.dragonSpecs.OnJoystickModeChange(true);
        menu.ChanceInternalScene("terceirapessoa");
        menu.OnPickDragon("verde");
        menu.OnPickStage("azul");
        // Two frames pass before the round is read.
        Engine.Frame();
        Engine.Frame();
        GameController game = Object.FindObjectOfType<GameController>();
        Assert.Same(menu.dragonSpecs, Object.FindObjectOfType<DragonSpecs>());
        Assert.True(game.joystickMode && game.interfaceJoystick[0].activeSelf);
        // The "verde" dragon becomes game.earth in the round.
        Assert.Same(game.earth, game.currentDragon);
        Assert.Equal(new[] { menu.verde1, menu.verde2, menu.verde3 }, new[] { game.attack1.sprite, game.attack2.sprite, game.attack3.sprite });
    }

    [Fact]
    public void ASoundWithNoClipDoesNothing()
    {
        Menu();
        // Playing and stopping a name with no clip must not throw, and no sound is found for it.
        SoundManager.Play("sem_som");
        SoundManager.Stop("sem_som");
        Assert.Null(Sound("sem_som"));
    }
}

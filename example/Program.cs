using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part for one session. It loads the menu, presses the buttons for
/// the mode, dragon and stage, finds the image target and plays the round to its end screen (or
/// for the seconds given), printing what the screens show.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("usage: dotnet run --project example -- terceirapessoa|primeirapessoa DRAGON STAGE [SECONDS]  (DRAGON, STAGE: azul, cinza, vermelho, verde)");
            return;
        }
        float seconds = args.Length > 3 ? float.Parse(args[3], CultureInfo.InvariantCulture) : 600;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        MenuController menu = Object.FindObjectOfType<MenuController>();
        menu.ChanceInternalScene(args[0]);
        menu.OnPickDragon(args[1]);
        menu.OnPickStage(args[2]);
        Engine.Frame();
        Engine.Frame();
        GameController game = Object.FindObjectOfType<GameController>();
        if (game == null)
        {
            Console.WriteLine("No round: the mode is terceirapessoa or primeirapessoa");
            return;
        }
        Object.FindObjectOfType<TrackableBehaviour>().SetStatus(TrackableBehaviour.Status.TRACKED);
        for (int frame = 1; !game.gameIsOver && frame * Engine.step <= seconds; frame++)
        {
            if (frame % 30 == 0)
                Aim(game);
            Engine.Frame();
            if (frame % 300 == 0)
                Console.WriteLine("timer " + game.timerUi.text + ", score " + game.points + ", enemies " + game.allCreatedEnemies.Count + ", hearts " + game.currentDragon.currentHeart);
        }
        Console.WriteLine((game.endScreen.activeSelf ? "End screen: " + (game.vencedor.gameObject.activeSelf ? "winner" : "loser") : "Stopped") + ", timer " + game.timerUi.text
            + ", score " + game.points + ", best " + PlayerPrefs.GetInt("pontuacao", 0));
        if (game.endScreen.activeSelf)
            Console.WriteLine("kills: plantaVerde " + game.plantaVerde.text + ", plantaAmarela " + game.plantaAmarela.text + ", orcVerde " + game.orcVerde.text + ", orcAzul " + game.orcAzul.text);
    }

    // Once a second the player aims at the nearest enemy: a tap on it in third person; in first
    // person the phone turns to it and the attack button is pressed.
    static void Aim(GameController game)
    {
        BaseEnemy target = game.allCreatedEnemies.OrderBy(e => Vector3.Distance(e.transform.position, game.currentDragon.transform.position)).FirstOrDefault();
        if (target == null)
            return;
        if (game.isFirstPerson)
        {
            Camera.main.transform.LookAt(target.transform);
            game.OnStartNormalAttack();
        }
        else
            Input.Tap(Camera.main.WorldToScreenPoint(target.transform.position));
    }
}

using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew, with no saved preferences, and drives it through the example's scenes.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Scenes.Register();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "dragons-test-prefs.txt");
    }

    protected GameTest()
    {
        Engine.Reset();
        File.Delete(PlayerPrefs.path);
        Random.InitState(7);
        Application.lastOpenedURL = null;
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    protected static MenuController Menu()
    {
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        Engine.Frame();
        return Object.FindObjectOfType<MenuController>();
    }

    // Through the menu's buttons, then the image target found unless told otherwise.
    protected static GameController Round(string mode = "terceirapessoa", string dragon = "vermelho", string stage = "verde", bool found = true)
    {
        MenuController menu = Menu();
        menu.ChanceInternalScene(mode);
        menu.OnPickDragon(dragon);
        menu.OnPickStage(stage);
        Engine.Frame();
        Engine.Frame();
        if (found)
            Track(TrackableBehaviour.Status.TRACKED);
        return Object.FindObjectOfType<GameController>();
    }

    protected static void Track(TrackableBehaviour.Status status)
    {
        Object.FindObjectOfType<TrackableBehaviour>().SetStatus(status);
    }

    // The enemy prefab at that index, spawned as the game does, then set at an offset from the dragon.
    protected static T Spawn<T>(GameController game, int index, Vector3 offset) where T : BaseEnemy
    {
        GameObject[] prefabs = game.enemies;
        game.enemies = new[] { prefabs[index] };
        game.OnCreateEnemy();
        game.enemies = prefabs;
        T enemy = (T)game.allCreatedEnemies.Last();
        enemy.transform.position = game.currentDragon.transform.position + offset;
        return enemy;
    }

    protected static AudioSource Sound(string name)
    {
        return SoundManager.instance.GetComponentsInChildren<AudioSource>(false).FirstOrDefault(s => s.clip.name == "Sounds/" + name);
    }
}

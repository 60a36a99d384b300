/*
 * Builds the menu and the two round scenes in code: Register maps each scene name to a builder,
 * and the engine runs that builder when a load of that name comes due. Each builder creates
 * objects and sets the scripts' fields by hand, then calls Join, which makes a new object for each
 * GameObject, Sprite or UI field still null. So what must exist before Join is set first, and
 * whatever needs Join's objects comes after it. The objects a round clones while it plays
 * (bullets, explosion, respawn effect and enemies) sit under a switched-off Prefabs object, so the
 * scene load does not wake their scripts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Vuforia;

/// <summary>
/// The scenes the scripts expect, built as their scene files would: each script placed and its
/// fields joined. The board is an image target 1000 units across.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Init builds the same menu as Menu, so a load of either name gives it.
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Init", BuildMenu);
        // The two round scenes differ only in the flag BuildRound receives.
        Engine.RegisterScene("Main", () => BuildRound(false));
        Engine.RegisterScene("FirstPerson", () => BuildRound(true));
    }

    static void BuildMenu()
    {
        // The MainCamera tag is what lets Camera.main find this camera.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("LanguageManager").AddComponent<LanguageManager>();
        new GameObject("SoundManager").AddComponent<SoundManager>();
        MenuController menu = new GameObject("MenuController").AddComponent<MenuController>();
        // dragonSpecs and mp are set before Join, which fills only fields that are still null, so
        // Join keeps these.
        menu.dragonSpecs = new GameObject("DragonSpecs").AddComponent<DragonSpecs>();
        menu.mp = new GameObject("MathProblem").AddComponent<MathProblem>();
        menu.mp.imageLink = "https://images.example/imagetarget.png";
        // mp is joined first so that its panel, question and answer exist. imageLink is a string,
        // which is no type Join fills, so it is set above.
        Join(menu.mp);
        Join(menu);
        // These objects come from the two Join calls, so they can only be switched off after them.
        // The menu then opens with the math panel, the second how-to-play screen and the ativando
        // objects hidden.
        foreach (GameObject hidden in new[] { menu.mp.panel, menu.secondHowToPlayScreen, menu.ativandoFogo, menu.ativandoTerra, menu.ativandoAgua, menu.ativandoAr })
            hidden.SetActive(false);
        // telainicial is also one of Join's objects. The title image and its ImgLanguages, named
        // titulo, go onto it, and the play button below becomes its child at its origin.
        menu.telainicial.AddComponent<Image>();
        menu.telainicial.AddComponent<ImgLanguages>().imgName = "titulo";
        GameObject play = Part("jogar", menu.telainicial.transform, Vector3.zero);
        play.AddComponent<Image>();
        play.AddComponent<Button>();
        ButtonLanguage playLanguage = play.AddComponent<ButtonLanguage>();
        playLanguage.normalSpriteName = "jogar";
        playLanguage.overSpriteName = "jogar_over";
        new GameObject("ChanceScene").AddComponent<ChanceScene>();
    }

    static void BuildRound(bool firstPerson)
    {
        // The camera stands 600 up and 700 back from the board's centre, on layer 8 like the
        // dragons, and looks at that centre.
        GameObject cam = new GameObject("ARCamera") { tag = "MainCamera", layer = 8 };
        cam.transform.position = new Vector3(0, 600, -700);
        cam.transform.LookAt(Vector3.zero);
        cam.AddComponent<Camera>();
        if (firstPerson)
            cam.AddComponent<SphereCollider>().radius = 40;
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        cam.AddComponent<VuforiaBehaviour>();
        game.blur = cam.AddComponent<BlurOptimized>();
        game.isFirstPerson = firstPerson;
        // First person aims at the board (Default) and the enemies (12); third person aims at nothing.
        game.layerMask = firstPerson ? 1 | 1 << 12 : 0;
        game.totalTimerInSeconds = 120;
        game.timeToCreateMonster = 4;
        // allCreatedEnemies starts empty rather than null, so Program.Aim can sort it before the
        // first spawn.
        game.allCreatedEnemies = new List<BaseEnemy>();
        game.Link = "https://dragons.example/";

        GameObject board = new GameObject("ImageTarget");
        // The scale of 1000 turns every local position under the board into a fraction of it: a
        // child at x 0.52 sits 520 units from the centre.
        board.transform.localScale = Vector3.one * 1000;
        board.AddComponent<Renderer>();
        // The collider is 1 by 0.01 by 0.64 in local units, so 1000 by 10 by 640 in the world.
        board.AddComponent<BoxCollider>().size = new Vector3(1, 0.01f, 0.64f);
        board.AddComponent<TrackableBehaviour>().TrackableName = "board";
        TrackTeste tracking = board.AddComponent<TrackTeste>();
        // The four walls ring that collider. The right and left walls stand at x ±0.52, 0.02 thick
        // and 0.7 long in z; the front and back walls stand at z ±0.34, 1.06 long in x and 0.02
        // thick. The collider's edges are at x ±0.5 and z ±0.32, so each wall sits just outside
        // them, and a height of 0.06 centred at 0.03 puts each wall's base on the board.
        foreach (Vector3 side in new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back })
        {
            GameObject wall = Part("Wall", board.transform, new Vector3(side.x * 0.52f, 0.03f, side.z * 0.34f));
            wall.tag = "Wall";
            wall.AddComponent<BoxCollider>().size = new Vector3(side.x == 0 ? 1.06f : 0.02f, 0.06f, side.z == 0 ? 0.7f : 0.02f);
        }
        game.parentToCreate = board.transform;
        // The two spawn points, at x -0.3 and 0.3 with z 0.2, are 300 units either side of the
        // centre, on the side away from the camera. The dragons stand at z -0.2, on the near side.
        game.placeToSpawn = new[] { -0.3f, 0.3f }.Select(x => Part("SpawnPoint", board.transform, new Vector3(x, 0.01f, 0.2f)).transform).ToArray();

        GameObject prefabs = new GameObject("Prefabs");
        // Prefabs is switched off before anything goes under it, so nothing under it wakes. Each
        // prefab is itself active, so a clone, which is made without a parent, comes out active.
        prefabs.SetActive(false);
        GameObject explosion = Part("Explosion", prefabs.transform, Vector3.zero);
        explosion.AddComponent<ParticleSystem>();
        // Dragon shots and the fireball use layer 9 and enemy shots use layer 11; all three share
        // the explosion and the 25 damage set in Bullet.
        GameObject dragonBullet = Bullet("DragonBullet", prefabs, 9, explosion);
        GameObject enemyBullet = Bullet("EnemyBullet", prefabs, 11, explosion);
        game.fireball = Bullet("Fireball", prefabs, 9, explosion);
        GameObject respawn = Part("RespawnEffect", prefabs.transform, Vector3.zero);
        // Both plants are CarnivorousPlant and share the enemy bullet; the loop below gives them
        // the fields only a plant has.
        CarnivorousPlant[] plants = { Enemy<CarnivorousPlant>("plantaVerde", prefabs, enemyBullet), Enemy<CarnivorousPlant>("plantaAmarela", prefabs, enemyBullet) };
        foreach (CarnivorousPlant plant in plants)
        {
            plant.isWalkable = false;
            plant.isRangedEnemy = true;
            plant.timerui = Part("Timer", plant.transform, Vector3.up).AddComponent<Text>();
            plant.targetui = Part("Target", plant.transform, Vector3.zero).AddComponent<Image>();
            plant.realPlant = Part("Plant", plant.transform, Vector3.zero);
            plant.respEffect = respawn;
        }
        // The enemies array keeps this order: the two plants, a TreantGuard, then a plain
        // BaseEnemy, each with its object name also used as its nome.
        game.enemies = new[] { plants[0].gameObject, plants[1].gameObject, Enemy<TreantGuard>("orcVerde", prefabs, enemyBullet).gameObject, Enemy<BaseEnemy>("orcAzul", prefabs, enemyBullet).gameObject };

        // One life bar and five heart images are shared by all four dragons, so whichever dragon
        // plays drives the same UI.
        Image lifebar = new GameObject("lifebar").AddComponent<Image>();
        Image[] hearts = Enumerable.Range(1, 5).Select(i => new GameObject("life" + i).AddComponent<Image>()).ToArray();
        // Each element gets a dragon at z -0.2 on the board, tagged Player and on layer 8.
        foreach (string element in new[] { "fire", "water", "air", "earth" })
        {
            GameObject go = Part(element, board.transform, new Vector3(0, 0.01f, -0.2f));
            go.tag = "Player";
            go.layer = 8;
            // A scale of 0.03 under the board's 1000 gives a world scale of 30. The collider of
            // radius 1 therefore has a radius of 30 units, and the muzzle at local z 1.5 sits 45
            // units ahead.
            go.transform.localScale = Vector3.one * 0.03f;
            go.AddComponent<SphereCollider>().radius = 1;
            // In first person the dragons start switched off, so none of them wakes with the
            // scene.
            go.SetActive(!firstPerson);
            DragonController dragon = go.AddComponent<DragonController>();
            // Setting the attack parameter sends OnNormalAttack after 0.3 s and OnEndNormalAttack
            // after 0.6 s; setting specialattack sends OnEndSpecialAttack after 2 s.
            dragon.anim = Animate(go, ("attack", 0.3f, "OnNormalAttack"), ("attack", 0.6f, "OnEndNormalAttack"), ("specialattack", 2f, "OnEndSpecialAttack"));
            dragon.rigidbody = go.AddComponent<Rigidbody>();
            dragon.life = 100;
            dragon.lifebar = lifebar;
            dragon.life1 = hearts[0];
            dragon.life2 = hearts[1];
            dragon.life3 = hearts[2];
            dragon.life4 = hearts[3];
            dragon.life5 = hearts[4];
            dragon.muzzle = Part("Muzzle", go.transform, new Vector3(0, 0.5f, 1.5f)).transform;
            dragon.bullet = dragonBullet;
            dragon.bulletDamage = 25;
            dragon.bulletSpeed = 600;
            dragon.specialAttackEffect = Part("SpecialAttack", go.transform, Vector3.zero);
            dragon.superAttack = Part("SuperAttack", go.transform, Vector3.zero);
            dragon.superAttack.AddComponent<ParticleSystem>();
            dragon.superAttackColor = Color.red;
            dragon.gameController = game;
            // GameController needs a public field named after each element. GetField gives null
            // for a missing one, and SetValue then throws.
            typeof(GameController).GetField(element).SetValue(game, dragon);
            // The element UI: the super attack counter, after the fill image, its panel's first child.
            foreach (string view in new[] { "first", "third" })
            {
                // For fire this gives firstFire and thirdFire: the view, then the element with its
                // first letter upper-cased.
                string field = view + char.ToUpper(element[0]) + element.Substring(1);
                GameObject panel = new GameObject(field + "Panel");
                Part("Fill", panel.transform, Vector3.zero).AddComponent<Image>();
                GameObject counter = Part(field, panel.transform, Vector3.zero);
                counter.AddComponent<Text>();
                typeof(GameController).GetField(field).SetValue(game, counter);
            }
        }

        GameObject arDragon = Part("ARDragon", board.transform, new Vector3(0.4f, 0.01f, -0.25f));
        DragonFireball fireball = arDragon.AddComponent<DragonFireball>();
        // This dragon's animator has the two normal attack events but none for specialattack.
        fireball.anim = Animate(arDragon, ("attack", 0.3f, "OnNormalAttack"), ("attack", 0.6f, "OnEndNormalAttack"));
        fireball.bullet = dragonBullet;
        fireball.muzzle = Part("Muzzle", arDragon.transform, new Vector3(0, 0.02f, 0.05f)).transform;
        fireball.bulletSpeed = 600;
        // Finding the board unpauses the game and then calls OnDiscoverDragon; losing it pauses
        // the game and then calls OnMissDragon. The listeners run in the order they are added.
        tracking.OnFindObject = new UnityEvent();
        tracking.OnFindObject.AddListener(() => game.OnPauseGame(false));
        tracking.OnFindObject.AddListener(fireball.OnDiscoverDragon);
        tracking.OnMissObject = new UnityEvent();
        tracking.OnMissObject.AddListener(() => game.OnPauseGame(true));
        tracking.OnMissObject.AddListener(fireball.OnMissDragon);

        game.attack3 = new GameObject("attack3").AddComponent<Image>();
        game.attack3.gameObject.AddComponent<Button>();
        // Join fills single fields but not arrays, so these arrays are built here with one object
        // each.
        game.interfaceJoystick = new[] { new GameObject("Joystick") };
        game.firstPersonHideControllers = new[] { new GameObject("TapControls") };
        game.objtsToRemoveForPause = new[] { new GameObject("PauseButton") };
        // Join runs after every field above is set, so it makes only the ones still null,
        // endScreen among them.
        Join(game);
        // endScreen exists only once Join has made it, so its image and ImgLanguages, named fim,
        // are added here.
        game.endScreen.AddComponent<Image>();
        game.endScreen.AddComponent<ImgLanguages>().imgName = "fim";
        new GameObject("ChanceScene").AddComponent<ChanceScene>();
    }

    // Fills the script's empty GameObject, Sprite and UI fields with new objects named after them.
    static void Join(object script)
    {
        // Only public fields are seen, and a field already set is skipped, so callers assign what
        // they need first. Fields of any other type, arrays included, stay null. A UI field gets
        // its own type added to a new GameObject through a generic AddComponent built at run time,
        // since that type is known only from the FieldInfo.
        foreach (FieldInfo f in script.GetType().GetFields().Where(f => f.GetValue(script) == null))
        {
            if (f.FieldType == typeof(GameObject))
                f.SetValue(script, new GameObject(f.Name));
            else if (f.FieldType == typeof(Sprite))
                f.SetValue(script, new Sprite { name = f.Name });
            else if (f.FieldType.Namespace == "UnityEngine.UI")
                f.SetValue(script, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(new GameObject(f.Name), null));
        }
    }

    static GameObject Part(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // With false the position stays local, so a child of the board is placed in the board's
        // scaled space.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    // The clip events: the animator sends each message that long after its parameter is set.
    static Animator Animate(GameObject go, params (string parameter, float time, string message)[] events)
    {
        Animator anim = go.AddComponent<Animator>();
        foreach (var e in events)
            anim.AddEvent(e.parameter, e.time, e.message);
        return anim;
    }

    static GameObject Bullet(string name, GameObject prefabs, int layer, GameObject explosion)
    {
        // Every bullet is tagged Bullet, with a rigidbody, a sphere collider of radius 10 and 25
        // damage; only the layer differs between callers.
        GameObject go = Part(name, prefabs.transform, Vector3.zero);
        go.tag = "Bullet";
        go.layer = layer;
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>().radius = 10;
        BulletController bullet = go.AddComponent<BulletController>();
        bullet.bulletExplosion = explosion;
        bullet.bulletDamage = 25;
        return go;
    }

    /// <summary>
    /// The new() constraint lets AddComponent&lt;T&gt; build the enemy, and the BaseEnemy
    /// constraint lets the shared fields be set. Each enemy sits on layer 12, the bit the
    /// first-person mask includes. Its animator sends OnShootBullet 0.3 s and OnFinishedAttacking
    /// 1.5 s after shoot, and OnFinishedDying 1 s after die.
    /// </summary>
    static T Enemy<T>(string name, GameObject prefabs, GameObject bullet) where T : BaseEnemy, new()
    {
        GameObject go = Part(name, prefabs.transform, Vector3.zero);
        go.tag = "Enemy";
        go.layer = 12;
        go.AddComponent<SphereCollider>().radius = 1;
        T enemy = go.AddComponent<T>();
        enemy.nome = name;
        enemy.anim = Animate(go, ("attack", 0.3f, "OnSendAttack"), ("attack", 0.8f, "OnFinishedAttacking"), ("shoot", 0.3f, "OnShootBullet"), ("shoot", 1.5f, "OnFinishedAttacking"),
            ("take damage", 0.3f, "OnFinishedTakingDamage"), ("die", 1f, "OnFinishedDying"));
        enemy.rdby = go.AddComponent<Rigidbody>();
        enemy.animationsParameters = new[] { "walk", "run", "attack", "shoot", "take damage", "die" };
        enemy.attackAnimationsParameters = new[] { "attack" };
        enemy.rangedAttackAnimationParameter = "shoot";
        GameObject bar = Part("LifeBar", go.transform, new Vector3(0, 2, 0));
        bar.AddComponent<CameraFacing>();
        enemy.lifebar = bar.AddComponent<Image>();
        enemy.life = 100;
        enemy.muzzle = Part("Muzzle", go.transform, new Vector3(0, 0.5f, 1)).transform;
        enemy.bullet = bullet;
        enemy.bulletSpeed = 300;
        enemy.bulletDamage = 10;
        enemy.attackSound = "bite";
        enemy.rangedAttackSound = "ranged_attack";
        enemy.deathSound = "enemy_die";
        enemy.takeDamageSound = "enemy_hurt";
        enemy.points = 10;
        enemy.walkSpeed = 40;
        enemy.runSpeed = 80;
        return enemy;
    }
}

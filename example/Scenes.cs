// The host's scenes, built from src/'s components in plain layouts (boxes, no art); the data the Unity scene files would hold.
using System;
using System.Reflection;
using Mirror;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Used both as GameObject.layer and as LayerMask bits: 1 &lt;&lt; 9 = 512 lets player attacks
    /// hit enemies, and 1 &lt;&lt; 8 = 256 lets enemies hit players.
    /// </summary>
    private const int PlayerLayer = 8;
    private const int EnemyLayer = 9;

    /// <summary>
    /// Each scene is registered as a builder delegate keyed by name; a builder creates new objects
    /// each time it runs.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Menu", () =>
        {
            // The Boton's nextLevel names the target scene, giving the chain Menu → Seleccion →
            // Nivel1, and GameOver back to Menu.
            Add<Boton>(Obj("Boton", 0, 0), "nextLevel", "Seleccion");
            Add<DontDestroy>(Obj("Musica", 0, 0));
        });
        Engine.Register("Seleccion", () =>
        {
            Add<Seleccion_Personaje>(Obj("Seleccion_Personaje", 0, 0));
            Add<Boton>(Obj("Boton", 0, 0), "nextLevel", "Nivel1");
        });
        Engine.Register("Nivel1", Nivel1);
        Engine.Register("Nivel2", () =>
        {
            Ground(20);
            Add<Spawn_Lorvilor>(Obj("Spawn_Lorvilor", 0, 0));
            Add<Spawn_Ixmelix>(Obj("Spawn_Ixmelix", 0, 0));
            Add<Spawn_Quararel>(Obj("Spawn_Quararel", 0, 0));
        });
        Engine.Register("GameOver", () =>
        {
            GameObject canvas = Obj("Pantalla", 0, 0);
            canvas.AddComponent<Canvas>();
            // Label returns the Text, and Set returns its target, so the label gets font size 20
            // and is passed inline as GameOver's "text" field.
            Add<GameOver>(canvas, "text", Set(Label(canvas, "Texto", "GAME OVER"), "fontSize", 20), "tamMax", 40, "tamSuma", 5, "timeWait", 0.1f);
            Add<DestroyObject>(Obj("DestroyObject", 0, 0));
            Add<Boton>(Obj("Boton", 0, 0), "nextLevel", "Menu");
        });
        // The generic PlayerController with each attack mode: Prueba (personajeIndex 0), Prueba1 and Prueba2.
        Engine.Register("Prueba", () => Prueba(0));
        Engine.Register("Prueba1", () => Prueba(1));
        Engine.Register("Prueba2", () => Prueba(2));
        Engine.Register("Lobby", () =>
        {
            NetLookups();
            GameObject panel = Obj("LandingPage", 0, 0);
            panel.AddComponent<Canvas>();
            Label(panel, "Titulo", "Host Lobby");
            GameObject manager = Obj("NetworkManager", 0, 0);
            // With autoCreatePlayer false, StartHost sends no AddPlayerMessage, so the manager's
            // playerPrefab, left null here, is never instantiated; characters come through
            // SelectCharacter and PlayerSpawn instead.
            Add<NetworkManagerLobby>(manager, "autoCreatePlayer", false);
            Add<MainMenu>(manager, "networkManager", manager.GetComponent<NetworkManagerLobby>(), "landingPagePanel", panel);
            // SelectCharacter gets a NetworkIdentity and is handed to PlayerSpawn below as its
            // selectCharacter; its choice panel is a child that starts inactive.
            GameObject select = Engine.Prefab("SelectCharacter");
            select.AddComponent<NetworkIdentity>();
            GameObject choose = Obj("Panel", 0, 0, select.transform);
            choose.AddComponent<Canvas>();
            Label(choose, "Elige", "Lorvilor / Ixmelix / Quararel");
            choose.SetActive(false);
            // Each Net* call builds a new character object, so the Lobby's three choices are
            // separate from the prefab built in Principal.
            Add<SelectCharacter>(select, "panel", choose, "lorvilor", NetLorvilor(), "ixmelix", NetIxmelix(), "quararel", NetQuararel());
            GameObject spawn = Obj("PlayerSpawn", 0, 0);
            spawn.AddComponent<NetworkIdentity>();
            Add<PlayerSpawn>(spawn, "selectCharacter", select);
            Add<Chocolate_Healt>(Box(Obj("Chocolate", 4, 0.5f), 0.5f, 0.5f, true), "healt", 30f);
            Add<Cigarro>(Box(Obj("Cigarro", 6, 0.5f), 0.5f, 0.5f, true), "num", 1);
            Enemigo("Enemigo", 10, 30);
        });
        Engine.Register("Principal", () =>
        {
            NetLookups();
            // The spawn point's Transform is passed directly; its position (3, 1) matches the
            // checkpoint positions NetLookups gives GameMaster.
            Add<NetworkManagerPrincipal>(Obj("NetworkManager", 0, 0), "playerPrefab", NetLorvilor(), "lorvilorSpawn", Obj("LorvilorSpawn", 3, 1).transform);
        });
    }

    private static void Nivel1()
    {
        // Tagged "GM", and the parent of all three characters and their canvases, so they move and
        // deactivate with it.
        GameObject gm = Obj("GameMaster", 0, 0, null, "GM");
        GameObject hud = Obj("Mensajes", 0, 0, gm.transform);
        hud.AddComponent<Canvas>();
        GameMaster master = Add<GameMaster>(gm, "lastCheckPointPosLorvilor", new Vector2(0, 1), "lastCheckPointPosIxmelix", new Vector2(0, 1),
            "lastCheckPointPosQuararel", new Vector2(0, 1), "texto", Label(hud, "Texto", ""));

        GameObject lor = LorvilorParts(Character(Obj("Lorvilor", 0, 1, gm.transform), "PlayerLorvilor"));
        Add<Check_Ground_A>(GroundCheck(lor));
        GameObject lorCanvas = PlayerCanvas("CanvasLorvilor", gm, out Healt_Bar lorBar, out Text lorLives);
        Add<Image>(Obj("Butanito", 0, 0, lorCanvas.transform, "Butanito"));
        // The stats come in through Stats, and the launch points are rotated by LaunchPoints(…, 0,
        // -90): the first gets Euler(0, 0, -90), the second Euler(0, 0, 90).
        LaunchPoints(Stats(Add<Lorvilor_Controller>(lor, "time_death", 1f, "dmgLorvilor", 10f, "attackRange", 0.8f,
            "attackPoint", Obj("AttackPoint", 0.8f, 0, lor.transform).transform, "enemyLayers", (LayerMask)(1 << EnemyLayer),
            "Bullet", BulletPrefab("Butano", false, true, 15f, 4f, false)), lorBar, lorLives), 0, -90);

        GameObject ix = Character(Obj("Ixmelix", 0, 1, gm.transform), "PlayerIxmelix");
        Animator a = Anim(ix);
        a.AddState("Atack", 0.2f, "Atack", null, "AnimationEvent");
        a.AddState("Ammo", 0.3f, "Ammo");
        Add<Check_Ground_D>(GroundCheck(ix));
        ix.AddComponent<Ixmelix_Position>();
        GameObject ixCanvas = PlayerCanvas("CanvasIxmelix", gm, out Healt_Bar ixBar, out Text ixLives);
        // For Ixmelix, LaunchPoints(…, 180, 0) leaves the first point unrotated and turns the
        // second by 180° about Y, so it faces the other way.
        LaunchPoints(Stats(Add<Ixmelix_Controller>(ix, "time_death", 1f, "municion", 5, "contador", Label(ixCanvas, "Contador", ""),
            "Bullet", BulletPrefab("Flecha", false, false, 10f, 1f, false)), ixBar, ixLives), 180, 0);

        GameObject qu = Character(Obj("Quararel", 0, 1, gm.transform), "PlayerQuararel");
        Anim(qu).AddState("Atack_Idle", 0.2f, "Atack");
        Add<CheckGround>(GroundCheck(qu));
        qu.AddComponent<Quararel_Position>();
        Add<Punch_Atack>(Box(Obj("Punch", 0.8f, 0, qu.transform), 0.6f, 0.6f, true), "dmg", 1f, "time", 0.1f);
        GameObject quCanvas = PlayerCanvas("CanvasQuararel", gm, out Healt_Bar quBar, out Text quLives);
        Stats(Add<Quararel_Controller>(qu, "time_Death", 1f, "time_munition", 2f, "Dmg_Bar", Bar(quCanvas, "Dmg")), quBar, quLives);
        // The master's character and canvas fields are filled only now, because those objects are
        // created after the GameMaster component.
        Set(master, "lorvilor_p", lor, "lorvilor_c", lorCanvas, "ixmelix_p", ix, "ixmelix_c", ixCanvas, "quararel_p", qu, "quararel_c", quCanvas);
        // All three characters and canvases start inactive, so none of them is drawn or found by
        // Game.Find until something activates one.
        foreach (GameObject o in new[] { lor, ix, qu, lorCanvas, ixCanvas, quCanvas })
        {
            o.SetActive(false);
        }

        // follow gets Lorvilor, and the other two characters go to their own fields; the camera is
        // clamped between (-5, 0) and (50, 10).
        Add<Camare_Follow>(Obj("Main Camera", 0, 1, null, "MainCamera"), "follow", lor, "ixmelix", ix, "quararel", qu,
            "minCamPos", new Vector2(-5, 0), "maxCamPos", new Vector2(50, 10), "smoothTime", 0.2f);
        // Ground(60) is centred at x = 20 and 80 wide, covering -20 to 60.
        Ground(60);
        // Plataforma is the tag the ground checks use for riding. Its Destino child sits 5 units
        // to the right, at x = 57 in world space.
        GameObject platform = Box(Obj("Plataforma", 52, 1.5f, null, "Plataforma"), 3, 0.5f);
        Add<Plataforma_Movil>(platform, "speed", 2f, "target", Obj("Destino", 5, 0, platform.transform));
        GameObject checkPoint = Add<CheckPoints>(Box(Obj("CheckPoint", 8, 1), 1, 2, true)).gameObject;
        // A 200-wide trigger 10 units below the level, tagged MuerteCaida.
        Box(Obj("MuerteCaida", 25, -10, null, "MuerteCaida"), 200, 2, true);
        Add<Chocolate_Healt>(Box(Obj("Chocolate", 4, 0.5f), 0.5f, 0.5f, true), "healt", 30f);
        Add<Cigarro>(Box(Obj("Cigarro", 6, 0.5f), 0.5f, 0.5f, true), "num", 1);
        GameObject door = Box(Obj("Puerta", 15, 1), 1, 2, true);
        // numLlaves is 2, matching the two LLave keys below that point at this door.
        Add<Control_Puerta_LLaves>(door, "nextLevel", "Nivel2", "numLlaves", 2, "CheckPointPosLorvilor", new Vector2(2, 1),
            "CheckPointPosIxmelix", new Vector2(3, 1), "CheckPointPosQuararel", new Vector2(4, 1));
        Add<LLave>(Box(Obj("LLave", 10, 0.5f), 0.5f, 0.5f, true), "puerta", door);
        Add<LLave>(Box(Obj("LLave", 12, 0.5f), 0.5f, 0.5f, true), "puerta", door);
        // The enemy stands at x = 25, with Turn triggers at 21 and 29.
        Walker(25);
        GameObject pink = Enemigo("Rosa", 40, 20);
        pink.GetComponent<Animator>().AddState("Atack", 0.5f, null, "Atack", "AttackEvent");
        // The pink enemy's player reference is Lorvilor only, and its bullets are built with
        // enemigo = true.
        LaunchPoints(Add<Enemy_Pink>(pink, "speed", 100f, "agroRange", 7f, "player", lor, "Bullet", BulletPrefab("BalaEnemiga", true, false, 10f, 4f, false)), 180, 0);
        Add<Enemy_Forward_Pink>(Obj("Enemy_Forward_Pink", 0, 0, pink.transform));
        // Turn triggers 4 units either side of the pink enemy at x = 40.
        Turn(36);
        Turn(44);
        Add<DrawLine>(Obj("DrawLine", 0, 0), "from", checkPoint, "to", door);
        Add<Stop_Load>(Obj("Stop_Load", 0, 0), "waitBeforeTime", 1f);
    }

    /// <summary>
    /// index is passed as personajeIndex and picks the controller's attack mode for the three
    /// Prueba scenes.
    /// </summary>
    private static void Prueba(int index)
    {
        Ground(20);
        GameObject p = Character(Obj("Jugador", 0, 1), "PlayerLorvilor");
        Anim(p).AddState("Atack", 0.3f, "Atack", null, "Attack", "AnimationEvent");
        LaunchPoints(Add<PlayerController>(p, "speed", 300f, "jumpForce", 7f, "KnockBack", 5f, "vida", 100f, "time", 0.5f, "dmgLorvilor", 10f,
            "attackRange", 0.8f, "attackPoint", Obj("AttackPoint", 0.8f, 0, p.transform).transform, "enemyLayers", (LayerMask)(1 << EnemyLayer),
            "Bullet", BulletPrefab("Flecha", false, false, 10f, 1f, false), "personajeIndex", index), 180, 0);
        // The enemy stands at x = 8, with Turn triggers at 4 and 12.
        Walker(8);
    }

    // An Enemy_Move enemy with its Enemy_Forward child, patrolling between two Turn triggers.
    private static void Walker(float x)
    {
        GameObject e = Enemigo("Enemigo", x, 30);
        e.GetComponent<Animator>().AddState("Atack", 0.5f, null, "Atack", "Attack");
        Add<Enemy_Move>(e, "speed", 100f, "speed_forward", 2f, "time_wait", 1f, "agroRange", 6f, "agroAttack", 1.5f, "attackRange", 0.8f,
            "dmg", 10f, "attackPoint", Obj("AttackPoint", 0.8f, 0, e.transform).transform, "enemyLayers", (LayerMask)(1 << PlayerLayer));
        Add<Enemy_Forward>(Obj("Enemy_Forward", 0, 0, e.transform));
        Turn(x - 4);
        Turn(x + 4);
    }

    // What the Net_* characters look up in the scene.
    private static void NetLookups()
    {
        Ground(20);
        Box(Obj("MuerteCaida", 0, -10, null, "MuerteCaida"), 200, 2, true);
        Add<Seleccion_Personaje>(Obj("Seleccion_Personaje", 0, 0));
        Add<GameMaster>(Obj("GameMaster", 0, 0, null, "GM"), "lastCheckPointPosLorvilor", new Vector2(3, 1),
            "lastCheckPointPosIxmelix", new Vector2(3, 1), "lastCheckPointPosQuararel", new Vector2(3, 1));
        Add<Camare_Follow>(Obj("Main Camera", 0, 1, null, "MainCamera"), "minCamPos", new Vector2(-5, 0), "maxCamPos", new Vector2(50, 10), "smoothTime", 0.2f);
        foreach (string who in new[] { "Lorvilor", "Ixmelix", "Quararel" })
        {
            GameObject canvas = Obj("Canvas" + who, 0, 0, null, "Canvas" + who);
            // The canvases start disabled, so Game.Screen omits their bars and labels while the
            // Net characters can still find them by tag.
            Add<Canvas>(canvas, "enabled", false);
            Bar(canvas, "HealthBar");
            Label(canvas, "Vidas", "");
            if (who == "Ixmelix")
            {
                // Tagged Contador, since Ixmelix's counter is looked up by tag here rather than
                // assigned.
                Label(canvas, "Contador", "").tag = "Contador";
            }
            if (who == "Quararel")
            {
                GameObject dmg = Obj("Dmg", 0, 0, canvas.transform);
                Add<Dmg_Bar>(dmg, "slider", Add<Slider>(dmg), "gradient", Colours(), "fill", Add<Image>(Obj("Fill", 0, 0, dmg.transform)));
            }
        }
        Add<Image>(Obj("Butanito", 0, 0, null, "Butanito"));
    }

    private static GameObject NetLorvilor()
    {
        GameObject p = LorvilorParts(NetCharacter("Net_Lorvilor", "PlayerLorvilor"));
        Add<Net_Check_Ground_A>(GroundCheck(p));
        // The Net controllers get speed, life and game-over settings inline, because Stats also
        // sets healtBar and text, and there is no bar or label to give here.
        LaunchPoints(Add<Net_Lorvilor_Controller>(p, "speed", 300f, "jumpForce", 7f, "KnockBack", 5f, "maxVida", 100f, "time_death", 1f, "respawnLife", 3,
            "gameOverLevel", "GameOver", "dmgLorvilor", 10f, "attackRange", 0.8f, "attackPoint", Obj("AttackPoint", 0.8f, 0, p.transform).transform,
            "enemyLayers", (LayerMask)(1 << EnemyLayer), "Bullet", BulletPrefab("Butano", false, true, 15f, 4f, true)), 0, -90);
        return p;
    }

    private static GameObject NetIxmelix()
    {
        GameObject p = NetCharacter("Net_Ixmelix", "PlayerIxmelix");
        p.GetComponent<Animator>().AddState("Atack", 0.2f, "Atack", null, "AnimationEvent");
        p.AddComponent<Ixmelix_Position>();
        Add<Net_Check_Ground_D>(GroundCheck(p));
        LaunchPoints(Add<Net_Ixmelix_Controller>(p, "speed", 300f, "jumpForce", 7f, "KnockBack", 5f, "maxVida", 100f, "time_death", 1f, "respawnLife", 3,
            "gameOverLevel", "GameOver", "municion", 5, "Bullet", BulletPrefab("Flecha", false, false, 10f, 1f, true)), 180, 0);
        return p;
    }

    private static GameObject NetQuararel()
    {
        GameObject p = NetCharacter("Net_Quararel", "PlayerQuararel");
        p.GetComponent<Animator>().AddState("Atack_Idle", 0.2f, "Atack");
        p.AddComponent<Quararel_Position>();
        Add<Net_CheckGround>(GroundCheck(p));
        Add<Punch_Atack>(Box(Obj("Punch", 0.8f, 0, p.transform), 0.6f, 0.6f, true), "dmg", 1f, "time", 0.1f);
        Add<Net_Quararel_Controller>(p, "speed", 300f, "jumpForce", 7f, "KnockBack", 5f, "maxVida", 100f, "time_Death", 1f, "respawnLife", 3,
            "gameOverLevel", "GameOver", "time_munition", 2f);
        return p;
    }

    private static GameObject NetCharacter(string name, string tag)
    {
        // Character only adds components, so a prefab gets the same collider, body, sprite and
        // layer as a scene character.
        GameObject p = Character(Engine.Prefab(name), tag);
        p.AddComponent<NetworkIdentity>();
        Anim(p);
        return p;
    }

    private static GameObject Character(GameObject p, string tag)
    {
        p.tag = tag;
        p.layer = PlayerLayer;
        // A 1×1 solid box with a dynamic Rigidbody2D, so the ground checks' collision callbacks
        // fire against Ground and Plataforma.
        Box(p, 1, 1).AddComponent<Rigidbody2D>();
        p.AddComponent<SpriteRenderer>();
        return p;
    }

    // What Lorvilor and Net_Lorvilor share: the animation states, the throw and the checkpoint position.
    private static GameObject LorvilorParts(GameObject p)
    {
        // Net characters already have an Animator from NetCharacter, while the Nivel1 character
        // does not; the fallback avoids adding a second Animator.
        Animator a = p.GetComponent<Animator>() ?? Anim(p);
        a.AddState("Atack", 0.3f, "Atack", null, "Attack");
        a.AddState("Load", 0.3f, "Load", null, "ThrowEvent");
        a.AddState("Area", 0.5f);
        Add<Lorvilor_Throw>(p, "waitBeforeThrow", 1f);
        p.AddComponent<Lorvilor_Position>();
        return p;
    }

    /// <summary>
    /// Returns the controller so the call can be nested inside LaunchPoints, as it is for Lorvilor
    /// and Ixmelix.
    /// </summary>
    private static T Stats<T>(T controller, Healt_Bar bar, Text lives) =>
        Set(controller, "speed", 300f, "jumpForce", 7f, "KnockBack", 5f, "maxVida", 100f, "respawnLife", 3, "gameOverLevel", "GameOver", "healtBar", bar, "text", lives);

    private static GameObject PlayerCanvas(string name, GameObject gm, out Healt_Bar bar, out Text lives)
    {
        GameObject canvas = Obj(name, 0, 0, gm.transform);
        canvas.AddComponent<Canvas>();
        bar = Bar(canvas, "HealthBar");
        lives = Label(canvas, "Vidas", "");
        return canvas;
    }

    private static Animator Anim(GameObject go)
    {
        Animator a = go.AddComponent<Animator>();
        a.AddState("Death", 0.5f, "Death");
        return a;
    }

    private static GameObject Enemigo(string name, float x, float vida)
    {
        GameObject e = Obj(name, x, 0.5f, null, "Enemy");
        e.layer = EnemyLayer;
        Box(e, 1, 1).AddComponent<Rigidbody2D>();
        Anim(e);
        Add<Enemy>(e, "vida", vida, "time_Death", 0.5f);
        return e;
    }

    private static GameObject BulletPrefab(string name, bool enemigo, bool lorvilor, float dmg, float speed, bool networked)
    {
        GameObject b = Engine.Prefab(name);
        // gravityScale 0 keeps the bullet from falling under gravity.
        Add<Rigidbody2D>(Box(b, 0.3f, 0.3f), "gravityScale", 0f);
        Add<Bullet>(b, "dmg", dmg, "Speed", speed, "TimeDeath", 2f, "enemigo", enemigo, "lorvilor", lorvilor);
        if (networked)
        {
            // Only networked bullets get a NetworkIdentity, which NetworkServer.Spawn requires.
            b.AddComponent<NetworkIdentity>();
        }
        return b;
    }

    // Both launch points stand ahead of the character (its scale mirrors them); the second is turned to shoot the other way.
    private static void LaunchPoints(Component shooter, float turnY, float turnZ)
    {
        // Both points sit at local (1, 0.5) on the shooter, so they differ only in rotation.
        GameObject first = Obj("LaunchPoint", 1, 0.5f, shooter.transform), second = Obj("LaunchPoint_2", 1, 0.5f, shooter.transform);
        first.transform.localRotation = Quaternion.Euler(0, 0, turnZ);
        second.transform.localRotation = Quaternion.Euler(0, turnY, -turnZ);
        Set(shooter, "LaunchPoint", first, "LaunchPoint_2", second);
    }

    /// <summary>
    /// A thin non-trigger box just under the feet (0.8 × 0.1 at y = -0.45); the Net ground checks
    /// react to collision callbacks, which a trigger would not raise.
    /// </summary>
    private static GameObject GroundCheck(GameObject player) => Box(Obj("GroundCheck", 0, -0.45f, player.transform), 0.8f, 0.1f);

    /// <summary>
    /// Centred so the ground runs from -20 to length; for example, length 20 gives centre 0 and
    /// width 40, with its top at y = 0.
    /// </summary>
    private static void Ground(float length) => Box(Obj("Ground", length / 2 - 10, -0.5f, null, "Ground"), length + 20, 1);

    /// <summary>
    /// A 0.5 × 2 trigger tagged Turn, placed either side of a walking enemy.
    /// </summary>
    private static void Turn(float x) => Box(Obj("Turn", x, 1, null, "Turn"), 0.5f, 2, true);

    private static Healt_Bar Bar(GameObject canvas, string name)
    {
        GameObject bar = Obj(name, 0, 0, canvas.transform);
        // The Slider and its Fill Image sit on separate objects; Game.Screen prints the fill
        // colour on the bar's line and skips the Fill's own image line.
        return Add<Healt_Bar>(bar, "slider", Add<Slider>(bar), "gradient", Colours(), "fill", Add<Image>(Obj("Fill", 0, 0, bar.transform)));
    }

    /// <summary>
    /// Red at 0 and green at 1; in-between values blend the two.
    /// </summary>
    private static Gradient Colours() => new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) } };

    private static Text Label(GameObject canvas, string name, string text) => Add<Text>(Obj(name, 0, 0, canvas.transform), "text", text);

    private static GameObject Obj(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        // The position is local, so children are placed relative to their parent; with no parent
        // it is a world position.
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static GameObject Box(GameObject go, float width, float height, bool trigger = false)
    {
        Add<BoxCollider2D>(go, "size", new Vector2(width, height), "isTrigger", trigger);
        return go;
    }

    /// <summary>
    /// Creates the component and then applies the name/value pairs through Set.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component => Set(go.AddComponent<T>(), fields);

    // Sets fields by name, as the Inspector does, private [SerializeField] ones included.
    private static T Set<T>(T target, params object[] fields)
    {
        // The fields come as name/value pairs; an odd count throws on the missing value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo f = null;
            // The loop climbs base types because GetField with NonPublic does not return private
            // fields declared on a base class. An unknown name runs past object to a null type and
            // throws.
            for (Type t = target.GetType(); f == null; t = t.BaseType)
            {
                f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // A GameObject given for a Transform-typed field is replaced by its transform, so
            // callers can pass objects straight from Obj.
            f.SetValue(target, fields[i + 1] is GameObject go && f.FieldType == typeof(Transform) ? go.transform : fields[i + 1]);
        }
        return target;
    }
}

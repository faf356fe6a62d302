// One test a job of ../shared/jobs.md, played through the example's scenes.
using Mirror;
using UnityEngine;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void J01_MenuButtons()
    {
        // The Menu scene is started twice so that each button is checked from a fresh start; the
        // Salir button must both log its line and set Engine.Quit.
        Run("Menu", "click Boton Jugar");
        Assert.Equal("Seleccion", Engine.Scene);
        Run("Menu", "click Boton Salir");
        Assert.True(Logged("Salir...") && Engine.Quit);
    }

    [Fact]
    public void J02_CharacterSelection()
    {
        // Ixmelix is picked first and Quararel second, so the assertion below checks that the
        // later pick clears the earlier flag and that the Lorvilor flag stays false.
        Run("Seleccion", "click Seleccion_Personaje setTrueIxmelix", "click Seleccion_Personaje setTrueQuararel", "click Boton Jugar");
        Seleccion_Personaje sp = Object.FindObjectOfType<Seleccion_Personaje>();
        Assert.True(sp.quararel && !sp.ixmelix && !sp.lorvilor);
        Assert.Equal("Nivel1", Engine.Scene);
    }

    [Fact]
    public void J03_LevelStart()
    {
        Level("Quararel");
        // Obj values are used as bools here, so each check passes only when the named object is
        // found; the other characters and their canvases must be absent.
        Assert.True(Obj("Quararel") && Obj("CanvasQuararel"));
        Assert.False(Obj("Lorvilor") || Obj("Ixmelix") || Obj("CanvasIxmelix"));
        Assert.Equal(0f, Pos("Quararel").x);
        GameMaster gm = Object.FindObjectOfType<GameMaster>();
        // Loading Nivel1 again and waiting once must keep the first GameMaster: the same instance
        // is still found and no second active copy exists.
        Engine.Load("Nivel1");
        Then("wait 1");
        Assert.Same(gm, Object.FindObjectOfType<GameMaster>());
        Assert.Equal(1, Count<GameMaster>());
    }

    [Fact]
    public void J04_CameraFollowsTheChosenCharacter()
    {
        Level("Ixmelix", "hold D 60", "wait 60");
        // After walking right and then standing still, the camera x is expected to match the
        // character's x to one decimal place.
        Assert.Equal(Pos("Ixmelix").x, Pos("Main Camera").x, 1);
    }

    [Fact]
    public void J05_LorvilorWalksJumpsAndAttacks()
    {
        Level("Lorvilor", "hold D 10");
        Assert.True(Pos("Lorvilor").x > 1);
        Then("hold A 3");
        // Walking left is expected to leave localScale.x at exactly -1.
        Assert.Equal(-1f, Obj("Lorvilor").transform.localScale.x);
        Then("press W", "wait 5");
        Assert.True(Pos("Lorvilor").y > 0.8f);
        // The long wait lets the jump land and the short hold of D undoes the leftward facing, so
        // the enemy placed 1.5 to the right is in front of the K attack; one hit is expected to
        // leave its vida at 20.
        Then("wait 60", "hold D 3");
        Put("Enemigo", Pos("Lorvilor").x + 1.5f, 0.5f);
        Then("press K", "wait 15");
        Assert.Equal(20f, Get<Enemy>("Enemigo").vida);
    }

    [Fact]
    public void J06_LorvilorThrow()
    {
        // Holding L for 55 charges the throw: the Butanito image is on screen and Listo is logged
        // once it is ready.
        Assert.Contains("image Butanito", Level("Lorvilor", "hold L 55"));
        Assert.True(Logged("Listo"));
        // Pressing L releases the charge: the image is gone and the Butano clone ends up ahead of
        // Lorvilor on x.
        Assert.DoesNotContain("image Butanito", Then("wait 1", "press L", "wait 10"));
        Assert.True(Obj("Butano(Clone)").transform.position.x > Pos("Lorvilor").x);
    }

    [Fact]
    public void J07_IxmelixShootsArrows()
    {
        // One shot after walking takes the counter from X 5 to X 4 and puts a Flecha clone on
        // screen.
        string screen = Level("Ixmelix", "hold D 30", "press K", "wait 12");
        Assert.Contains("text Contador: \"X 4\"", screen);
        Assert.Contains("bullet Flecha(Clone)", screen);
        // Four more shots, each separated by a wait, use up the rest of the ammo, so municion
        // reaches 0 and L then refills the counter to X 5.
        Then("wait 20", "press K", "wait 20", "press K", "wait 20", "press K", "wait 20", "press K", "wait 20");
        Assert.Equal(0, Get<Ixmelix_Controller>("Ixmelix").municion);
        Assert.Contains("\"X 5\"", Then("press L", "wait 2"));
    }

    [Fact]
    public void J08_QuararelPunches()
    {
        Level("Quararel", "wait 20");
        // The enemy is placed 1.3 right of Quararel's start, within reach; holding K fills the Dmg
        // bar to 1 of 2 and the punch lowers the enemy's vida from 30 into the range 27 to 29.
        Put("Enemigo", 1.3f, 0.5f);
        string screen = Then("hold K 10");
        Assert.Contains("bar Dmg: 1 of 2", screen);
        Assert.InRange(Get<Enemy>("Enemigo").vida, 27f, 29f);
        // The enemy is moved out of reach so the next punches hit nothing; after the wait, L is
        // expected to set time_munition back to 2.
        Put("Enemigo", 30, 0.5f);
        Then("hold K 15", "wait 60", "press L", "wait 1");
        Assert.Equal(2f, Get<Quararel_Controller>("Quararel").time_munition);
    }

    [Fact]
    public void J09_HealthLivesAndDeath()
    {
        Level("Lorvilor", "hold D 10");
        // A setVidaPlayer of 100 is lethal; after the wait Lorvilor is back at (0, 1) with a full
        // bar and the lives text reads 2.
        Send("Lorvilor", "setVidaPlayer", 100f);
        string screen = Then("wait 55");
        At("Lorvilor", 0, 1);
        Assert.Contains("bar HealthBar: 100 of 100", screen);
        Assert.Contains("text Vidas: \"2\"", screen);
        // Dropping Lorvilor to (-30, -5) is expected to cost another life, taking the text to 1.
        Put("Lorvilor", -30, -5);
        Assert.Contains("text Vidas: \"1\"", Then("wait 100"));
    }

    [Fact]
    public void J10_Knockback()
    {
        Level("Quararel", "wait 20");
        // EnemyKnockBack with 5 tints the character pure red and throws it up and to negative x
        // even while D is held; once the tint clears, D moves it right by more than 1 again.
        Send("Quararel", "EnemyKnockBack", 5f);
        Assert.Contains("(color RGBA(1.000, 0.000, 0.000, 1.000))", Then("hold D 10"));
        Assert.True(Pos("Quararel").x < 0 && Pos("Quararel").y > 0.5f);
        Assert.DoesNotContain("(color", Then("wait 20"));
        float x = Pos("Quararel").x;
        Then("hold D 10");
        Assert.True(Pos("Quararel").x > x + 1);
    }

    [Fact]
    public void J11_GroundAndPlatforms()
    {
        Level("Ixmelix", "wait 20");
        Ixmelix_Controller ix = Get<Ixmelix_Controller>("Ixmelix");
        Assert.False(ix.aire);
        // aire is false while standing and true right after a jump.
        Then("press W", "wait 3");
        Assert.True(ix.aire);
        Then("wait 60");
        // Landing on Plataforma makes the platform the character's parent and clears aire; walking
        // off it sets the parent back to null.
        Put("Ixmelix", Pos("Plataforma").x, 3);
        Then("wait 30");
        Assert.Same(Obj("Plataforma").transform, ix.transform.parent);
        Assert.False(ix.aire);
        Then("hold D 60");
        Assert.Null(ix.transform.parent);
    }

    [Fact]
    public void J12_MovingPlatform()
    {
        Level("Lorvilor", "wait 125");
        // Plataforma is expected near x 57 after 125 and near 52 after another 125, so it moves
        // back and forth.
        Assert.Equal(57f, Pos("Plataforma").x, 1);
        Then("wait 125");
        Assert.Equal(52f, Pos("Plataforma").x, 1);
    }

    [Fact]
    public void J13_PlayerController()
    {
        // The Prueba scene uses PlayerController on Jugador: one K hit takes the enemy to 10, the
        // wait lets the enemy hurt the player, and a lethal hit removes Jugador.
        Run("Prueba", "hold D 10");
        Assert.True(Pos("Jugador").x > 1);
        Put("Enemigo", Pos("Jugador").x + 1.5f, 0.5f);
        Then("press K", "wait 10");
        Assert.Equal(10f, Get<Enemy>("Enemigo").vida);
        Then("wait 40");
        Assert.True(Get<PlayerController>("Jugador").vida < 100);
        Send("Jugador", "setVidaPlayer", 100f);
        Then("wait 30");
        Assert.Null(Obj("Jugador"));
    }

    [Fact]
    public void J14_EnemyDies()
    {
        Level("Lorvilor");
        // A setVida of 20 brings Rosa down: first its velocity is zero, and 20 later the object is
        // gone.
        Send("Rosa", "setVida", 20f);
        Then("wait 10");
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Rosa").velocity);
        Then("wait 20");
        Assert.Null(Obj("Rosa"));
    }

    [Fact]
    public void J15_EnemyMovePatrolsChasesAndAttacks()
    {
        Level("Lorvilor", "wait 20");
        // Starting the level must log no line containing Exception.
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
        // At x 20 Lorvilor is within Enemigo's reach: the enemy halts, lowers Lorvilor's health
        // below 100, stays left of 21.5 and faces left; once Lorvilor is moved back to 0 the enemy
        // moves again.
        Put("Lorvilor", 20, 0.5f);
        Then("wait 75");
        Assert.Equal(0f, Get<Rigidbody2D>("Enemigo").velocity.x);
        Assert.DoesNotContain("HealthBar: 100 of", Then("wait 10"));
        Assert.True(Pos("Enemigo").x < 21.5f);
        Assert.Equal(-1f, Obj("Enemigo").transform.localScale.x);
        Put("Lorvilor", 0, 0.5f);
        float x = Pos("Enemigo").x;
        Then("wait 30");
        Assert.NotEqual(x, Pos("Enemigo").x);
    }

    [Fact]
    public void J16_EnemyPinkShoots()
    {
        Level("Lorvilor", "wait 20");
        // With Lorvilor at x 36, Rosa faces left, its BalaEnemiga clone is left of it, Rosa stands
        // still and Lorvilor's health drops below 100.
        Put("Lorvilor", 36, 0.5f);
        Then("wait 20");
        Assert.Equal(-1f, Obj("Rosa").transform.localScale.x);
        Assert.True(Obj("BalaEnemiga(Clone)").transform.position.x < Pos("Rosa").x);
        Assert.DoesNotContain("HealthBar: 100 of", Then("wait 40"));
        Assert.Equal(0f, Get<Rigidbody2D>("Rosa").velocity.x);
    }

    [Fact]
    public void J17_BulletsHitTheirTargets()
    {
        Level("Ixmelix", "wait 20");
        // An arrow fired at an enemy 2 away takes its vida to 20, and the arrow is removed on the
        // hit.
        Put("Enemigo", 2, 0.5f);
        Then("press K", "wait 10");
        Assert.Equal(20f, Get<Enemy>("Enemigo").vida);
        Assert.Null(Obj("Flecha(Clone)"));
    }

    [Fact]
    public void J18_ChocolateHeals()
    {
        Level("Lorvilor", "wait 20");
        // From 50, walking over the Chocolate heals 30, to 80, and the pickup is gone.
        Send("Lorvilor", "setVidaPlayer", 50f);
        Assert.Contains("bar HealthBar: 80 of 100", Then("hold D 30"));
        Assert.Null(Obj("Chocolate"));
    }

    [Fact]
    public void J19_CigarroGivesLives()
    {
        // Walking over the Cigarro takes the lives text to 4 and removes the pickup.
        Assert.Contains("text Vidas: \"4\"", Level("Lorvilor", "hold D 45"));
        Assert.Null(Obj("Cigarro"));
    }

    [Fact]
    public void J20_KeysDoorAndNextLevel()
    {
        // The door only opens with all keys, so the walk of 125 must pass both keys before the
        // prompt shows; Space then loads Nivel2, where Lorvilor starts at (2, 1).
        Assert.Contains("Pulse [Space] para entrar", Level("Lorvilor", "hold D 125"));
        Then("press Space", "wait 2");
        Assert.Equal("Nivel2", Engine.Scene);
        At("Lorvilor", 2, 1);
    }

    [Fact]
    public void J21_CheckPoints()
    {
        Level("Ixmelix", "hold D 70");
        GameMaster gm = Object.FindObjectOfType<GameMaster>();
        // The walk reaches a checkpoint that records (8, 1) for Ixmelix while Lorvilor's stays at
        // (0, 1); the lethal hit then respawns Ixmelix at (8, 1).
        Assert.Equal((new Vector2(8, 1), new Vector2(0, 1)), (gm.lastCheckPointPosIxmelix, gm.lastCheckPointPosLorvilor));
        Send("Ixmelix", "setVidaPlayer", 100f);
        Then("wait 55");
        At("Ixmelix", 8, 1);
    }

    [Fact]
    public void J22_GameOver()
    {
        Level("Lorvilor", "wait 1");
        // With respawnLife at 0 the next death ends the game: the screen shows text at size 25,
        // then at size 40, and no GameMaster, Seleccion_Personaje or Camare_Follow stays active.
        Get<Lorvilor_Controller>("Lorvilor").respawnLife = 0;
        Send("Lorvilor", "setVidaPlayer", 100f);
        Assert.Contains("(size 25)", Then("wait 52"));
        Assert.Contains("(size 40)", Then("wait 10"));
        Assert.Equal(0, Count<GameMaster>() + Count<Seleccion_Personaje>() + Count<Camare_Follow>());
        // Starting over through the buttons must give a fresh Ixmelix level with exactly one
        // GameMaster, since the old one was removed.
        Then("click Boton Jugar", "click Boton Jugar", "click Seleccion_Personaje setTrueIxmelix", "click Boton Jugar", "wait 1");
        Assert.True(Obj("Ixmelix") && Count<GameMaster>() == 1);
    }

    [Fact]
    public void J23_DontDestroy()
    {
        Run("Menu", "click Boton Jugar");
        // The Musica object found after leaving Menu must be the same instance after Menu is
        // loaded again, with only one DontDestroy active.
        GameObject music = Obj("Musica");
        Engine.Load("Menu");
        Then("wait 2");
        Assert.Equal(1, Count<DontDestroy>());
        Assert.Same(music, Obj("Musica"));
    }

    [Fact]
    public void J24_Bars()
    {
        Level("Lorvilor", "wait 1");
        Send("Lorvilor", "setVidaPlayer", 25f);
        // The fill follows the shares: at 75 of 100, green is 75 / 100 = 0.75 and red the lost
        // 0.25; the Dmg bar at 1 of 2 below is half red, half green, 0.5 each.
        Assert.Contains("bar HealthBar: 75 of 100 (fill RGBA(0.250, 0.750, 0.000, 1.000))", Then("wait 1"));
        Run("Lobby", "click NetworkManager HostLobby", "click SelectCharacter(Clone) QuararelSpawn", "hold K 10");
        Assert.Contains("bar Dmg: 1 of 2 (fill RGBA(0.500, 0.500, 0.000, 1.000))", Game.Screen());
    }

    [Fact]
    public void J25_StopLoad()
    {
        // StartAura charges the aura until getLoad is true and Listo is logged; StopAura clears
        // load, and setLoad sets it directly.
        Level("Lorvilor", "click Stop_Load StartAura", "wait 50");
        Stop_Load aura = Get<Stop_Load>("Stop_Load");
        Assert.True(aura.getLoad() && Logged("Listo"));
        Then("click Stop_Load StopAura");
        Assert.False(aura.load);
        aura.setLoad(true);
        Assert.True(aura.getLoad());
    }

    [Fact]
    public void J26_Gizmos()
    {
        Level("Lorvilor");
        // Selecting DrawLine returns one cyan gizmo line from (8, 1) to (15, 1); selecting Enemigo
        // returns three lines.
        Assert.Equal("line RGBA(0.000, 1.000, 1.000, 1.000) (8.00, 1.00, 0.00) -> (15.00, 1.00, 0.00)", Game.Run("select DrawLine"));
        Assert.Equal(3, Game.Run("select Enemigo").Split('\n').Length);
    }

    [Fact]
    public void J27_Lobby()
    {
        // Hosting the lobby removes LandingPage, shows Panel and gives the host connection a
        // SelectCharacter clone as its player object.
        Run("Lobby", "click NetworkManager HostLobby");
        Assert.Null(Obj("LandingPage"));
        Assert.Same(Get<NetworkIdentity>("SelectCharacter(Clone)"), NetworkServer.connections[0].identity);
        Assert.NotNull(Obj("Panel"));
    }

    [Fact]
    public void J28_CharacterPick()
    {
        // Picking Ixmelix replaces the SelectCharacter clone with a Net_Ixmelix clone as the local
        // player and removes the Panel.
        Run("Lobby", "click NetworkManager HostLobby", "click SelectCharacter(Clone) IxmelixSpawn");
        Assert.Same(Get<NetworkIdentity>("Net_Ixmelix(Clone)"), NetworkClient.localPlayer);
        Assert.Null(Obj("SelectCharacter(Clone)"));
        Assert.Null(Obj("Panel"));
    }

    [Fact]
    public void J29_NetworkedCharacters()
    {
        // The networked Lorvilor walks over the Cigarro, lives to 4, and the Chocolate, with the
        // heal of 30 logged, while its own canvas is enabled.
        string screen = Run("Lobby", "click NetworkManager HostLobby", "click SelectCharacter(Clone) LorvilorSpawn", "hold D 20");
        Assert.Contains("text Vidas: \"4\"", screen);
        Assert.True(Get<Canvas>("CanvasLorvilor").enabled && Logged("Daño curado:30"));
        Then("wait 60");
        Assert.Equal(Pos("Net_Lorvilor(Clone)").x, Pos("Main Camera").x, 0.1);
        Put("Enemigo", Pos("Net_Lorvilor(Clone)").x + 1.5f, 0.5f);
        Then("press K", "wait 10");
        Assert.Equal(20f, Get<Enemy>("Enemigo").vida);
        Put("Enemigo", 30, 0.5f);
        Then("hold L 55", "wait 1", "press L", "wait 9");
        // A nonzero netId shows the thrown Butano was spawned over the network.
        Assert.NotEqual(0u, Get<NetworkIdentity>("Butano(Clone)").netId);
        // The long walk costs a life through a 100 damage hit and respawns the character at (3,
        // 0.5); with respawnLife then at 0, the next death loads GameOver.
        Assert.Contains("text Vidas: \"3\"", Then("hold D 150", "wait 100"));
        Assert.True(Logged("Daño recibido:100"));
        At("Net_Lorvilor(Clone)", 3, 0.5f);
        Get<Net_Lorvilor_Controller>("Net_Lorvilor(Clone)").respawnLife = 0;
        Then("hold D 150", "wait 150");
        Assert.Equal("GameOver", Engine.Scene);
    }

    [Fact]
    public void J30_NetworkManagerPrincipal()
    {
        // Starting a host in Principal spawns one Net_Lorvilor at (3, 1), and numPlayers counts
        // it.
        Run("Principal", "click NetworkManager StartHost");
        At("Net_Lorvilor(Clone)", 3, 1);
        Assert.Equal(1, Get<NetworkManagerPrincipal>("NetworkManager").numPlayers);
    }

    [Fact]
    public void J31_GeneratedNetworkCodeCarriesTheMessages()
    {
        Game.Start("Lobby");
        // The ReadyMessage writer is wrapped to count its calls and put back before the asserts;
        // hosting must write exactly one ReadyMessage and still spawn SelectCharacter.
        System.Action<NetworkWriter, ReadyMessage> write = Writer<ReadyMessage>.write;
        int written = 0;
        Writer<ReadyMessage>.write = (w, m) => { written++; write(w, m); };
        Then("click NetworkManager HostLobby");
        Writer<ReadyMessage>.write = write;
        Assert.Equal(1, written);
        Assert.NotNull(Obj("SelectCharacter(Clone)"));
    }
}

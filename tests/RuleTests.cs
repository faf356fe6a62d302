// The rules, branches and error paths that the jobs rest on.
using System;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

public class RuleTests
{
    [Fact]
    public void DoorCountsTheMissingKeysAndOpensOnlyWithAll()
    {
        // At x 15 with no keys the door asks for 2 and Space keeps Nivel1; stepping away clears
        // the text to empty, and one sumLlave call lowers the count, so the prompt then asks for
        // 1.
        Level("Lorvilor", "wait 20");
        Put("Lorvilor", 15, 0.5f);
        Assert.Contains("Se necesitan 2 LLAVES para entrar", Then("wait 2", "press Space", "wait 2"));
        Assert.Equal("Nivel1", Engine.Scene);
        Put("Lorvilor", 0, 0.5f);
        Assert.Contains("text Texto: \"\"", Then("wait 2"));
        Get<Control_Puerta_LLaves>("Puerta").sumLlave();
        Then("wait 1");
        Put("Lorvilor", 15, 0.5f);
        Assert.Contains("Se necesita 1 LLAVE para entrar", Then("wait 2"));
    }

    [Fact]
    public void HealingStopsAtMaxVida()
    {
        Level("Lorvilor", "wait 20");
        // Healing is capped at maxVida: 100 - 10 = 90, the Chocolate's 30 would give 120 but stops
        // at 100, and the second 10 leaves 90.
        Send("Lorvilor", "setVidaPlayer", 10f);
        Then("hold D 30");
        Send("Lorvilor", "setVidaPlayer", 10f);
        Assert.Contains("bar HealthBar: 90 of 100", Then("wait 1"));
    }

    [Fact]
    public void AmmoRefillsOnlyWhenEmptyQuararelOnlyOnTheGround()
    {
        // K held together with D for one step fires nothing, leaving 5; after one real shot L
        // keeps X 4, because it refills only when the ammo is empty.
        Level("Ixmelix", "wait 20", "hold D,K 1");
        Assert.Equal(5, Get<Ixmelix_Controller>("Ixmelix").municion);
        Assert.Contains("\"X 4\"", Then("wait 5", "press K", "wait 20", "press L", "wait 2"));
        // Quararel spends time_munition by holding K; L in the air leaves it at 0 or below, and
        // after landing L sets it back to 2.
        Level("Quararel", "wait 20", "hold K 25", "press W", "wait 3", "press L", "wait 1");
        Quararel_Controller q = Get<Quararel_Controller>("Quararel");
        Assert.True(q.time_munition <= 0);
        Then("wait 80", "press L", "wait 1");
        Assert.Equal(2f, q.time_munition);
    }

    [Theory]
    [InlineData("Lorvilor")]
    [InlineData("Ixmelix")]
    [InlineData("Quararel")]
    [InlineData("Net_Lorvilor")]
    [InlineData("Net_Ixmelix")]
    [InlineData("Net_Quararel")]
    public void TheLastLifeRespawnsAndTheNextDeathEndsTheGame(string who)
    {
        // Networked characters are reached through the lobby, and their objects carry the (Clone)
        // suffix; the others start through Seleccion.
        if (who.StartsWith("Net_"))
        {
            Run("Lobby", "click NetworkManager HostLobby", "click SelectCharacter(Clone) " + who.Substring(4) + "Spawn");
            who += "(Clone)";
        }
        else
        {
            Level(who, "wait 1");
        }
        string scene = Engine.Scene;
        // setRespawnLife with -2 brings the lives text to 0; the death at 0 still respawns in the
        // same scene, and only the next death loads GameOver and removes the character.
        Send(who, "setRespawnLife", -2);
        Send(who, "setVidaPlayer", 100f);
        Assert.Contains("text Vidas: \"0\"", Then("wait 55"));
        Then("wait 60");
        Assert.Equal(scene, Engine.Scene);
        Send(who, "setVidaPlayer", 100f);
        Then("wait 55");
        Assert.Equal("GameOver", Engine.Scene);
        Assert.Null(Obj(who));
    }

    [Fact]
    public void EnemyMoveTurnsAtTurnTriggersAndChasesOnEitherSide()
    {
        // Enemigo first walks right, then turns at a trigger; with Lorvilor placed 4 to its right
        // it turns back and chases, facing right.
        Level("Lorvilor", "wait 110");
        Assert.True(Get<Rigidbody2D>("Enemigo").velocity.x > 0);
        Assert.Equal(1f, Obj("Enemigo").transform.localScale.x);
        Then("wait 150");
        Assert.True(Get<Rigidbody2D>("Enemigo").velocity.x < 0);
        Put("Lorvilor", Pos("Enemigo").x + 4, 0.5f);
        Then("wait 5");
        Assert.True(Get<Rigidbody2D>("Enemigo").velocity.x > 0);
        Assert.Equal(1f, Obj("Enemigo").transform.localScale.x);
    }

    [Fact]
    public void EnemyPinkPatrolsAgainOutOfRange()
    {
        // Once Lorvilor leaves Rosa's range, the Atack flag is cleared and Rosa moves again.
        Level("Lorvilor", "wait 20");
        Put("Lorvilor", 36, 0.5f);
        Then("wait 20");
        Put("Lorvilor", 0, 0.5f);
        Then("wait 5");
        Assert.False(Get<Animator>("Rosa").GetBool("Atack"));
        Assert.NotEqual(0f, Get<Rigidbody2D>("Rosa").velocity.x);
    }

    [Fact]
    public void EachBulletKindMovesItsWayAndHitsOnlyItsTargets()
    {
        Level("Lorvilor", "wait 20");
        // The enemy bullet starts at x 23 beside Enemigo at 24 and is destroyed without lowering
        // its vida of 30; a destroyed Unity object compares equal to null, which these checks rely
        // on.
        GameObject enemyShot = Object.Instantiate(Get<Enemy_Pink>("Rosa").Bullet, new Vector3(23, 0.5f), Quaternion.identity);
        GameObject throwUp = Object.Instantiate(Get<Lorvilor_Controller>("Lorvilor").Bullet, new Vector3(-5, 1), Quaternion.identity);
        Put("Enemigo", 24, 0.5f);
        Then("wait 3");
        Assert.True(enemyShot == null && Get<Enemy>("Enemigo").vida == 30);
        // Lorvilor's Butano prefab placed alone rises straight up with x unchanged and is gone
        // after the wait.
        Assert.True(throwUp.transform.position.y > 1.3f && throwUp.transform.position.x == -5);
        Then("wait 100");
        Assert.True(throwUp == null);
        GameObject arrow = Object.Instantiate(Get<Lorvilor_Controller>("Lorvilor").Bullet, Pos("Lorvilor") + new Vector3(-0.7f, 0.2f), Quaternion.identity);
        // With lorvilor set false, the same prefab placed beside Lorvilor is destroyed without
        // lowering its health from 100.
        arrow.GetComponent<Bullet>().lorvilor = false;
        Then("wait 3");
        Assert.True(arrow == null && Game.Screen().Contains("HealthBar: 100 of"));
    }

    [Fact]
    public void CameraStaysInsideItsBounds()
    {
        // Walking past x -10 leaves the camera held at its bound of x -5.
        Level("Lorvilor", "hold A 100", "wait 30");
        Assert.True(Pos("Lorvilor").x < -10);
        Assert.Equal(-5f, Pos("Main Camera").x);
    }

    [Fact]
    public void SecondCameraAndSelectionDestroyThemselves()
    {
        Level("Lorvilor", "wait 1");
        Camare_Follow camera = Object.FindObjectOfType<Camare_Follow>();
        Seleccion_Personaje selection = Object.FindObjectOfType<Seleccion_Personaje>();
        // Reloading Nivel1 and then Seleccion must leave one camera and one selection object, and
        // they must be the originals.
        Engine.Load("Nivel1");
        Then("wait 2");
        Engine.Load("Seleccion");
        Then("wait 2");
        Assert.True(Count<Camare_Follow>() == 1 && Count<Seleccion_Personaje>() == 1);
        Assert.Same(camera, Object.FindObjectOfType<Camare_Follow>());
        Assert.Same(selection, Object.FindObjectOfType<Seleccion_Personaje>());
    }

    [Fact]
    public void GeneratedReadersGiveBackSpawnAndSceneMessages()
    {
        // Both messages go into one buffer and are read back in order; ulong.MaxValue and the
        // non-ASCII name test the edges of the encoding, and a Remaining of 0 shows nothing is
        // left unread.
        GeneratedNetworkCode.InitReadWriters();
        SpawnMessage spawn = new SpawnMessage
        {
            netId = 300, isLocalPlayer = true, sceneId = ulong.MaxValue, assetId = Guid.NewGuid(), position = new Vector3(1, -2, 3),
            rotation = Quaternion.Euler(0, 180, 0), scale = Vector3.one, payload = new ArraySegment<byte>(new byte[] { 9, 8, 7 })
        };
        SceneMessage scene = new SceneMessage { sceneName = "Niño", sceneOperation = SceneOperation.UnloadAdditive, customHandling = true };
        NetworkWriter writer = new NetworkWriter();
        writer.Write(spawn);
        writer.Write(scene);
        NetworkReader reader = new NetworkReader(writer.ToArray());
        SpawnMessage s = reader.Read<SpawnMessage>();
        Assert.Equal((spawn.netId, spawn.isLocalPlayer, spawn.isOwner, spawn.sceneId, spawn.assetId), (s.netId, s.isLocalPlayer, s.isOwner, s.sceneId, s.assetId));
        Assert.Equal((spawn.position, spawn.rotation, spawn.scale), (s.position, s.rotation, s.scale));
        Assert.Equal(new byte[] { 9, 8, 7 }, s.payload.ToArray());
        Assert.Equal(scene, reader.Read<SceneMessage>());
        Assert.Equal(0, reader.Remaining);
    }

    [Fact]
    public void LorvilorThrowReleasedEarlyIsCancelled()
    {
        // Releasing L after 20, before the charge is ready, logs no Listo and leaves the Butanito
        // image off; the later press throws nothing.
        Level("Lorvilor", "hold L 20", "wait 60");
        Assert.False(Logged("Listo") || Get<Image>("Butanito").enabled);
        Then("press L", "wait 20");
        Assert.Null(Obj("Butano(Clone)"));
    }

    [Fact]
    public void QuararelPunchHurtsOnlyWhileAttacking()
    {
        Level("Quararel", "wait 20");
        Put("Enemigo", 1.3f, 0.5f);
        // With Enemy_Move off, the enemy stays in reach while Quararel is idle, and its vida stays
        // at 30.
        Get<Enemy_Move>("Enemigo").enabled = false;
        Then("wait 20");
        Assert.Equal(30f, Get<Enemy>("Enemigo").vida);
    }

    [Theory]
    [InlineData("Prueba", "press K,wait 5,press K", true)]
    [InlineData("Prueba1", "press K,wait 5,press K", false)]
    [InlineData("Prueba1", "hold K 30", true)]
    [InlineData("Prueba2", "hold K 30", false)]
    public void PlayerControllerAttacksByPersonajeIndex(string scene, string keys, bool survives)
    {
        // The same keys give different results per scene: two quick K presses kill the enemy in
        // Prueba but not in Prueba1, and holding K kills it in Prueba1 but not in Prueba2.
        Run(scene, "wait 20");
        Get<Enemy_Move>("Enemigo").enabled = false;
        Put("Enemigo", Pos("Jugador").x + 1.5f, 0.5f);
        Then(keys.Split(','));
        Then("wait 60");
        Assert.Equal(survives, Obj("Enemigo") != null);
    }

    [Theory]
    [InlineData("Ixmelix")]
    [InlineData("Quararel")]
    public void NetworkedIxmelixAndQuararelJumpAndShootOnlyFromTheGround(string who)
    {
        // The second W and the K come while the character is still in the air, so it stays below 3
        // and no arrow appears; after landing, W lifts it above 1.5.
        Run("Lobby", "click NetworkManager HostLobby", "click SelectCharacter(Clone) " + who + "Spawn", "wait 20", "press W", "wait 10", "press W", "press K", "wait 10");
        Assert.True(Pos("Net_" + who + "(Clone)").y < 3);
        Assert.Null(Obj("Flecha(Clone)"));
        Then("wait 60", "press W", "wait 10");
        Assert.True(Pos("Net_" + who + "(Clone)").y > 1.5f);
    }
}

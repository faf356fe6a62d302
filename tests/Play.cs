// Test helpers: start a scene through the example, play its commands, look at what the player would see.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test drives the one static Game and Engine through these helpers, which is why the
/// assembly attribute above turns off parallel test runs.
/// </summary>
static class Play
{
    public static string Run(string scene, params string[] commands)
    {
        Game.Start(scene);
        return Then(commands);
    }

    // Picks the character in Seleccion and starts Nivel1 with it.
    public static string Level(string who, params string[] commands) =>
        Run("Seleccion", new[] { "click Seleccion_Personaje setTrue" + who, "click Boton Jugar" }.Concat(commands).ToArray());

    /// <summary>
    /// Starts from the current screen so that no commands still return what is shown; each
    /// command's result replaces the last, so only the screen after the final command comes back.
    /// </summary>
    public static string Then(params string[] commands)
    {
        string screen = Game.Screen();
        foreach (string c in commands)
        {
            screen = Game.Run(c);
        }
        return screen;
    }

    public static GameObject Obj(string name) => Game.Find(name);
    public static T Get<T>(string name) => Game.Find(name).GetComponent<T>();
    public static Vector3 Pos(string name) => Game.Find(name).transform.position;
    /// <summary>
    /// Compares x and y only, within 0.1, and puts the actual position in the failure message.
    /// </summary>
    public static void At(string name, float x, float y) => Assert.True(Vector2.Distance(new Vector2(x, y), Pos(name)) < 0.1f, name + " at " + Pos(name));
    public static void Put(string name, float x, float y) => Game.Find(name).transform.position = new Vector3(x, y);
    public static void Send(string name, string message, object value) => Game.Find(name).SendMessage(message, value);
    /// <summary>
    /// Objects inactive in the hierarchy are not counted, so deactivated objects do not raise the
    /// count.
    /// </summary>
    public static int Count<T>() => Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null);
    public static bool Logged(string line) => Engine.Log.Contains(line);
}

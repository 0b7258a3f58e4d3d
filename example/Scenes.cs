/*
 * Builds a menu scene and two level scenes from script components, and turns text commands into
 * simulated input and engine frames. Start registers the scenes and loads the menu. Command sets
 * the horizontal axis, triggers one action, runs the requested number of frames, and then reports
 * the scene index, the player, the goblin and the camera as one line. Every run of frames goes
 * through Engine.Step, so input pressed here is seen by the scripts' Update in the next Step.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using static UnityEngine.Object;

// The editor's scenes, built from the game's scripts, and the keyboard.
public static class Scenes
{
    public static void Start()
    {
        // List order sets the build indices: Menu 0, Level1 1, Level2 2. Both levels are built by
        // the same Level method.
        SceneManager.scenes = [("Menu", Menu), ("Level1", Level), ("Level2", Level)];
        Goblin.MonsterDefeated += () => Console.WriteLine("monster defeated");
        SceneManager.LoadScene(0);
        // LoadScene only marks the scene as pending, and this Step builds the menu when it ends.
        Engine.Step();
    }

    static void Menu()
    {
        new GameObject().AddComponent<ControllerScript>();
        new GameObject().AddComponent<Mainmenu>();
    }

    static void Level()
    {
        new GameObject().AddComponent<ControllerScript>();
        new GameObject().AddComponent<SceneManagerScript>();
        Box(10, -0.5f, 40, false);
        Box(-4, 0.5f, 1, true).tag = "Enemy";
        Box(20, 0.5f, 1, true).AddComponent<FinishPoint>();
        // The goblin sits on layer 9, the one bit in the player's enemyLayer mask (1 << 9 = 512).
        Body(8, 9).AddComponent<Goblin>();

        GameObject player = Body(0, 8);
        player.tag = "Player";
        Player script = player.AddComponent<Player>();
        script.punchPoint = new GameObject().transform;
        script.punchPoint.parent = player.transform;
        // With the player's localScale.x at 1, the punch point's world x is the player's x minus
        // 0.7.
        script.punchPoint.localPosition = new Vector3(-0.7f, 0, 0);
        script.enemyLayer = 1 << 9;

        GameObject camera = new GameObject();
        camera.transform.position = new Vector3(0, 1.5f, -10);
        camera.AddComponent<CameraFollow>().target = player.transform;
    }

    /// <summary>
    /// Makes a box 1 unit high centred on (x, y). The floor at y -0.5 with width 40 spans x -10 to
    /// 30 and has its top at 0, so a 1-high body at y 0.5 rests on it.
    /// </summary>
    static GameObject Box(float x, float y, float width, bool isTrigger)
    {
        GameObject box = new GameObject();
        box.transform.position = new Vector3(x, y, 0);
        Collider2D collider = box.AddComponent<Collider2D>();
        collider.size = new Vector2(width, 1);
        collider.isTrigger = isTrigger;
        return box;
    }

    static GameObject Body(float x, int layer)
    {
        GameObject body = Box(x, 0.5f, 1, false);
        body.layer = layer;
        body.AddComponent<Animator>();
        body.AddComponent<Rigidbody2D>();
        return body;
    }

    static void Run(float seconds)
    {
        // One Step per 0.02 s frame, rounded: 1 s gives 50 Steps, and 0 gives none.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            Engine.Step();
        }
    }

    // Carries out one command and returns the state line.
    public static string Command(string line)
    {
        // The appended " 0" ensures there is always a second word, so a bare "jump" gets 0
        // seconds. A word that is not a number also leaves seconds at 0, and "load NAME" takes
        // that word as the scene name.
        string[] word = (line + " 0").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float.TryParse(word[1], out float seconds);
        // This is set on every command, so anything other than left or right releases the
        // direction.
        Input.axes["Horizontal"] = word[0] == "left" ? -1 : word[0] == "right" ? 1 : 0;
        switch (word[0])
        {
            case "play": FindAnyObjectByType<Mainmenu>()?.PlayGame(); break;
            case "exit": FindAnyObjectByType<Mainmenu>()?.Exit(); break;
            case "menu": FindAnyObjectByType<SceneManagerScript>()?.LoadScene("Menu"); break;
            case "load": ControllerScript.instance.LoadScene(word[1]); break;
            case "jump": Input.down.Add(KeyCode.Space); break;
            case "punch": Input.down.Add(0); break;
            case "gizmos": Engine.Broadcast("OnDrawGizmos"); break;
            case "left" or "right" or "wait": Run(seconds); break;
            default: Console.WriteLine("commands: play, exit, menu, load NAME, left S, right S, wait S, jump [S], punch [S], gizmos"); break;
        }
        // These commands need one Step so the key press or pending scene load takes effect, since
        // keys are cleared at the end of each Step. The optional seconds are run only after that.
        if (word[0] is "play" or "menu" or "load" or "jump" or "punch")
        {
            Engine.Step();
            Run(seconds);
        }

        Player player = FindAnyObjectByType<Player>();
        Goblin goblin = FindAnyObjectByType<Goblin>();
        // When no live Player exists, as on the menu, the line is only "scene N", for example
        // "scene 0".
        return $"scene {SceneManager.GetActiveScene().buildIndex}" + (player ? $" | player {player.transform.position} darah {player.darah:F1} {player.GetComponent<Animator>().state}"
            + (goblin ? $" | goblin hp {goblin.hp} {goblin.GetComponent<Animator>().state}" : " | goblin gone") + $" | camera {FindAnyObjectByType<CameraFollow>().transform.position}" : "");
    }
}

// Does the engine's part for stubs/: lays out the game's scene as the editor would and runs frames from typed input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Game
{
    public static move player;
    public static spawn spawner;
    public static Text fps;

    public static void Main()
    {
        Load();
        Console.WriteLine(Run("1"));
        for(string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
    }

    public static void Load()
    {
        SceneManager.builders["Arena"] = Build;
        SceneManager.LoadScene("Arena");
    }

    static void Build()
    {
        GameObject p = new GameObject(), b = new GameObject(), e = new GameObject(), x = new GameObject(), h = new GameObject { layer = 7 }, s = new GameObject { tag = "Base" };
        foreach(GameObject prefab in new[] { b, e, x }) prefab.SetActive(false);
        p.AddComponent<Rigidbody>();
        p.AddComponent<Collider>();
        p.AddComponent<AudioSource>();
        player = p.AddComponent<move>();
        b.AddComponent<Collider>();
        b.AddComponent<bullet>();
        e.AddComponent<Collider>().radius = 1;
        enemy en = e.AddComponent<enemy>();
        en.life = e.AddComponent<Slider>();
        en.explosion = x.transform;
        h.transform.position = new Vector3(0, 0, 3);
        h.AddComponent<Collider>().isTrigger = true;
        s.transform.position = new Vector3(40, 0, 40);
        Collider zone = s.AddComponent<Collider>();
        zone.radius = 5;
        zone.isTrigger = true;
        spawner = s.AddComponent<spawn>();
        spawner.ennemy = e.transform;
        spawner.nextWave = Bar();
        spawner.player = p.transform;
        spawner.explosion = x.transform;
        player.bullet = b.transform;
        player.border = new GameObject().transform;
        player.border.localScale = new Vector3(125, 1, 125);
        player.heal = h;
        player.reload = Bar();
        player.ultReload = Bar();
        player.life = Bar();
        player.text = Label();
        player.kill = Label();
        player.damageMat = new Material();
        fps = Label();
        fps.gameObject.AddComponent<frame>();
    }

    static Slider Bar() => new GameObject().AddComponent<Slider>();
    static Text Label() => new GameObject().AddComponent<Text>();

    // A frame count, then words split by commas: AXIS=VALUE, a held key or button, or play.
    public static string Run(string line)
    {
        string[] words = line.Split(',').Select(w => w.Trim()).ToArray();
        Input.held.Clear();
        foreach(string w in words.Skip(1))
        {
            string[] axis = w.Split('=');
            if(w == "play") player.Play();
            else Input.held[axis[0]] = axis.Length == 2 ? float.Parse(axis[1], CultureInfo.InvariantCulture) : 1;
        }
        for(int i = int.Parse(words[0]); i > 0; i--) Engine.Step(0.02f);
        Transform t = player.transform;
        return $"{fps.text} | {player.text.text?.Replace('\n', ' ')} | kills {player.kill.text} | hp {player.hp:0.0} | life {player.life.value:0.00} reload {player.reload.value:0.00} ult {player.ultReload.value:0.00} wave {spawner.nextWave.value:0.00} | base {spawner.destroy} {(spawner.gameObject.activeSelf ? "stands" : "taken")} | border {player.boderSize:0.0} | dark {player.damageMat.GetFloat("_dark"):0.00} | at {t.position} facing {t.eulerAngles.y:0}";
    }
}

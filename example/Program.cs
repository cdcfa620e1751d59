// Does the engine's part for stubs/: lays out the scene and runs frames from typed input.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// Build sets these on the first engine step after Load, not Load itself; Run and the tests
    /// read them through these fields.
    /// </summary>
    public static move player;
    public static spawn spawner;
    static Text fps;

    public static void Main()
    {
        Load();
        // Load only queues the scene, so this first frame is what runs Build and fills player,
        // spawner and fps before Run formats them.
        Console.WriteLine(Run("1"));
        for(string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
    }

    public static void Load()
    {
        // LoadScene only records the name; the next Engine.Step clears every object and then calls
        // this builder.
        SceneManager.builders["Arena"] = Build;
        SceneManager.LoadScene("Arena");
    }

    static void Build()
    {
        GameObject p = new GameObject(), b = new GameObject(), e = new GameObject(), x = new GameObject(), h = new GameObject { layer = 7 }, s = new GameObject { tag = "Base" };
        // The bullet, enemy and explosion objects serve as templates for Instantiate; turned off,
        // they get no messages and take no part in Physics.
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
        // The heal pickup sits 3 units ahead of the start, on layer 7, as a trigger.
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

    // A frame count, then AXIS=VALUE, a held key or button, or play.
    public static string Run(string line)
    {
        // For example "50, X=1, play" calls Play once, then runs 50 frames with axis X at 1; a
        // bare word such as Mouse0 is held at 1.
        string[] words = line.Split(',', StringSplitOptions.TrimEntries);
        // Clearing first means each key or axis is held only for the frames of the call that names
        // it.
        Input.held.Clear();
        foreach(string w in words[1..])
        {
            string[] axis = w.Split('=');
            if(w == "play") player.Play();
            else Input.held[axis[0]] = axis.Length == 2 ? float.Parse(axis[1]) : 1;
        }
        // Each frame advances 0.02 s, so 50 frames make one second of game time at a time scale of
        // 1.
        for(int i = int.Parse(words[0]); i > 0; i--) Engine.Step(0.02f);
        move m = player;
        return $"{fps.text} | {m.text.text?.Replace('\n', ' ')} | kills {m.kill.text} | hp {m.hp:0.0} | life {m.life.value:0.00} reload {m.reload.value:0.00} ult {m.ultReload.value:0.00} wave {spawner.nextWave.value:0.00} | base {spawner.destroy} {(spawner.gameObject.activeSelf ? "stands" : "taken")} | border {m.boderSize:0.0} | dark {m.damageMat.GetFloat("_dark"):0.00} | at {m.transform.position} facing {m.transform.eulerAngles.y:0}";
    }
}

// The host's part: builds what the missing Unity scene would hold, plays its frames and takes console input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    public GameObject menu, settings, crossHair, gameover;
    public Transform camera;
    public Text points;

    /// <summary>
    /// Builds everything first, then one reflection pass fills every public field named like a key
    /// of references, so that pass must stay after the last AddComponent it should reach.
    /// </summary>
    public static Game Build()
    {
        Game game = new Game();
        // icon and label are taken out of Scene.objects, so frames never update them and Find
        // never sees them; they serve only as originals to copy.
        GameObject icon = Prefab("itemIcon"), label = Prefab("itemName"), player = new GameObject("Player");
        Material lampOff = new Material("Lamp_OFF");
        icon.AddComponent<Renderer>().materials = new[] { lampOff };
        label.AddComponent<TextMesh>();
        label.AddComponent<FollowIcon>();
        player.AddComponent<RotatePlayer>();
        player.AddComponent<VariousKeys>();
        player.AddComponent<Shooting>();
        player.AddComponent<Initialize>();
        player.AddComponent<LightUpRandomly>();
        game.camera = Child("Camera", player).transform;
        game.camera.gameObject.tag = "MainCamera";
        game.camera.gameObject.AddComponent<Camera>();
        game.camera.gameObject.AddComponent<RotateCamera>();
        new GameObject("OpenHAB").AddComponent<ReadFromOH>();
        game.crossHair = new GameObject("CrossHair");
        game.menu = new GameObject("Menu");
        game.menu.AddComponent<MenuClick>();
        game.settings = new GameObject("Settings");
        foreach (string name in new[] { "Hostname", "Sitemap", "Username", "Password" })
            Child(name, game.settings).AddComponent<InputField>().gameObject.AddComponent<SaveSettings>();
        Child("Simulate", game.settings).AddComponent<Toggle>().gameObject.AddComponent<SaveSettings>();
        game.gameover = new GameObject("GameOver");
        game.points = new GameObject("Points").AddComponent<Text>();
        game.points.text = "0";
        // gameover is handed out as its Canvas component, not as the GameObject.
        Dictionary<string, object> references = new Dictionary<string, object>
        {
            ["itemIconNS"] = icon.transform, ["itemNameNS"] = label.transform, ["mtrlonNS"] = new Material("Lamp_ON"), ["mtrloffNS"] = lampOff,
            ["settings"] = game.settings, ["menu"] = game.menu, ["crossHair"] = game.crossHair, ["gameover"] = game.gameover.AddComponent<Canvas>(), ["points"] = game.points
        };
        // A field whose type cannot hold its value makes SetValue throw; scripts on the two
        // prefabs are outside Scene.objects and get nothing.
        foreach (MonoBehaviour script in Scene.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()))
            script.GetType().GetFields().Where(f => references.ContainsKey(f.Name)).ToList().ForEach(f => f.SetValue(script, references[f.Name]));
        game.menu.SetActive(false);
        game.gameover.SetActive(false);
        return game;
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        Scene.objects.Remove(prefab);
        return prefab;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    public static void Main()
    {
        Game game = Build();
        // Input is read on a pool thread so frames keep running while nothing is typed.
        Task<string> next = Task.Run(Console.ReadLine);
        while (true)
        {
            // At most one line is taken per frame; with none ready, an empty string matches no
            // command. A read that returned null, as at end of input, looks the same, so no new
            // read starts.
            string line = next.IsCompleted ? next.Result : null;
            try
            {
                game.Take(line ?? "");
            }
            catch (Exception)
            {
                // Missing words, a number that does not parse or a button name MenuClick lacks all
                // land here.
                Console.WriteLine("Not understood: " + line);
            }
            Scene.Play(1f / 30f);
            if (line != null)
            {
                next = Task.Run(Console.ReadLine);
                game.Show();
            }
            Thread.Sleep(33);
        }
    }

    public void Take(string line)
    {
        // At most three parts, the last keeping its spaces: "type Hostname my host" sets the field
        // to "my host".
        string[] words = line.Split(' ', 3);
        switch (words[0])
        {
            case "key":
            case "click":
                // Scene.Play clears Input.down and axes after each frame, so each command counts
                // for one frame only.
                Input.down.Add(words[0] == "click" ? "Mouse0" : words[1]);
                break;
            case "mouse":
                Input.axes["Mouse X"] = float.Parse(words[1]);
                Input.axes["Mouse Y"] = float.Parse(words[2]);
                break;
            case "type":
                InputField field = GameObject.Find(words[1])?.GetComponent<InputField>();
                field?.text = words[2];
                field?.onEndEdit.Invoke(words[2]);
                break;
            case "toggle":
                GameObject.Find(words[1])?.GetComponent<Toggle>()?.isOn = words[2] == "on";
                break;
            case "button":
                // BackToMenu runs only while settings is shown, any other button only while the
                // menu is; the method is looked up on MenuClick by its exact name.
                if ((words[1] == "BackToMenu" ? settings : menu).activeSelf)
                    typeof(MenuClick).GetMethod(words[1]).Invoke(menu.GetComponent<MenuClick>(), null);
                break;
        }
    }

    void Show()
    {
        string shown = string.Join(", ", new[] { menu, settings, crossHair, gameover }.Where(o => o.activeSelf).Select(o => o.name));
        Vector3 look = camera.forward;
        // Yaw is atan2(x, z) and pitch is -asin(y) of the camera's forward, in degrees: forward
        // (0.42, 0.09, 0.90) prints yaw 25, pitch -5.
        Console.WriteLine($"Score {points.text}; shown: {shown}{(Cursor.visible ? ", cursor" : "")}\nCamera at {camera.position}, yaw {MathF.Atan2(look.x, look.z) * Mathf.Rad2Deg:F0}, pitch {-MathF.Asin(look.y) * Mathf.Rad2Deg:F0}");
        // Only active top-level Item objects are listed, so labels parented to a lamp are skipped;
        // one without a Renderer prints its TextMesh text.
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item").Where(o => o.transform.parent == null))
        {
            Renderer lamp = item.GetComponent<Renderer>();
            Console.WriteLine("  " + (lamp == null ? item.GetComponent<TextMesh>().text : item.name + " " + lamp.materials[0].name + " at " + item.transform.position));
        }
    }
}

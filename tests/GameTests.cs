using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : IDisposable
{
    readonly Server openHab;
    readonly Game game;

    public GameTests()
    {
        // Port 0 lets the system pick a free port, which is freed again so that Server can listen
        // on it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        openHab = new Server(port);
        // Run blocks on each request, so it runs on a pool thread until Dispose closes the
        // listener.
        Task.Run(openHab.Run);
        // PlayerPrefs is a file kept between tests, so every key a test may change is set again
        // here.
        PlayerPrefs.SetString("hostname", "localhost:" + port);
        PlayerPrefs.SetString("sitemap", "demo");
        PlayerPrefs.SetInt("Simulate", 0);
        // These statics outlive a test and are set back to the values the expectations assume.
        Scene.Clear();
        VariousKeys.inMenu = false;
        RotatePlayer.yaw = 5f;
        Cursor.visible = true;
        game = Game.Build();
    }

    public void Dispose() => openHab.Dispose();

    static GameObject Lamp(string item) => ReadFromOH.allitems.Single(o => o.name == item);

    static string Material(string item) => Lamp(item).GetComponent<Renderer>().materials[0].name;

    string State(string item) => (string)openHab.items[item]["state"];

    /// <summary>
    /// Each frame lasts 0.1 s of game time unless given otherwise.
    /// </summary>
    static void Play(int frames = 1, float seconds = 0.1f)
    {
        for (int i = 0; i < frames; i++)
            Scene.Play(seconds);
    }

    /// <summary>
    /// Each command gets its own frame, since a frame clears the input it was given; returns the
    /// player's position, the camera's parent, as text.
    /// </summary>
    string Input(params string[] lines)
    {
        foreach (string line in lines)
        {
            game.Take(line);
            Play();
        }
        return game.camera.parent.position.ToString();
    }

    /// <summary>
    /// Converts the yaw and pitch needed to face target, in degrees, into one mouse command, halved
    /// and with pitch negated, then clicks in the following frame.
    /// </summary>
    void Shoot(Vector3 target)
    {
        Vector3 to = target - game.camera.position;
        float pitch = MathF.Asin(game.camera.forward.y) - MathF.Asin(to.y / to.magnitude);
        Input($"mouse {(MathF.Atan2(to.x, to.z) * Mathf.Rad2Deg - RotatePlayer.yaw) / 2f} {pitch * Mathf.Rad2Deg / -2f}", "click");
    }

    void PlayUntilNoDarkLamp()
    {
        for (int i = 0; i < 100 && ReadFromOH.offitems.Count > 0; i++)
            Play(1, 1f);
    }

    [Fact]
    public void EverySwitchBecomesALampLitAsItsItem()
    {
        Play();
        Assert.Equal(new[] { "Kitchen_Light", "Hall_Light", "Bedroom_Light", "Bathroom_Light" }, ReadFromOH.allitems.Select(o => o.name));
        Assert.Equal(new[] { "Hall_Light", "Bedroom_Light" }, ReadFromOH.offitems.Select(o => o.name));
        Assert.Equal("Lamp_ON (Instance)", Material("Kitchen_Light"));
        Assert.Equal("Lamp_OFF (Instance)", Material("Hall_Light"));
        Assert.InRange(Lamp("Hall_Light").transform.position.y, 10f, 500f);
    }

    [Fact]
    public void AMissingSitemapShowsTheErrorText()
    {
        PlayerPrefs.SetString("sitemap", "nowhere");
        Play();
        // The single Item object is the error text, with no lamp beside it.
        TextMesh error = GameObject.FindGameObjectsWithTag("Item").Single().GetComponent<TextMesh>();
        Assert.StartsWith("Error fetching sitemap!", error.text);
        Assert.Equal(Color.red, error.color);
    }

    [Fact]
    public void DarkLampsLightUpUntilTheGameIsOver()
    {
        Play();
        Input("key escape");
        // A thousand seconds in the menu: the next assert shows no lamp lit up meanwhile.
        Play(100, 10f);
        Input("key escape");
        Play();
        Assert.NotEmpty(ReadFromOH.offitems);
        PlayUntilNoDarkLamp();
        Assert.Equal("Lamp_ON (Instance)", Material("Hall_Light"));
        Assert.Equal("ON", State("Hall_Light"));
        Assert.Equal("ON", State("Bedroom_Light"));
        Assert.True(game.gameover.activeSelf);
        Assert.False(game.crossHair.activeSelf);
    }

    [Fact]
    public void LampsLightUpWithOpenHabGone()
    {
        Play();
        openHab.Dispose();
        PlayUntilNoDarkLamp();
        Assert.True(game.gameover.activeSelf);
    }

    [Fact]
    public void ShootingALitLampScoresAndSwitchesItOff()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Play();
        // All lamps are moved far below so the ray can meet only the kitchen lamp.
        ReadFromOH.allitems.ForEach(o => o.transform.position = new Vector3(0f, -100f, 0f));
        Lamp("Kitchen_Light").transform.position = new Vector3(3f, 30f, 4f);
        Shoot(new Vector3(3f, 30f, 4f));
        Assert.Equal("1", game.points.text);
        Assert.Equal("Lamp_OFF (Instance)", Material("Kitchen_Light"));
        Assert.Equal("OFF", State("Kitchen_Light"));
        Assert.Equal(3, ReadFromOH.offitems.Count);
        // A second hit on the now dark lamp scores nothing but still counts as a hit, not a miss.
        Shoot(new Vector3(3f, 30f, 4f));
        Assert.Equal("1", game.points.text);
        Assert.DoesNotContain("Miss!", output.ToString());
        Shoot(new Vector3(100f, 0f, 0f));
        Assert.Contains("Miss!", output.ToString());
    }

    [Fact]
    public void WithSimulateOnNothingReachesOpenHab()
    {
        PlayerPrefs.SetInt("Simulate", 1);
        Play();
        Shoot(Lamp("Kitchen_Light").transform.position);
        PlayUntilNoDarkLamp();
        Assert.True(game.gameover.activeSelf);
        // Kitchen stays ON though shot and the dark lamps stay OFF though lit, so no state was
        // posted.
        Assert.Equal(new[] { "ON", "OFF", "21.5", "OFF", "ON" }, openHab.items.Keys.Select(State));
    }

    [Fact]
    public void MouseTurnsAndKeysMoveWithinTheBounds()
    {
        Play();
        Input("mouse 10 5");
        Assert.Equal("(0.42, 0.09, 0.90)", game.camera.forward.ToString());
        Input("mouse -12.5 0");
        // Each result is the player position after that group's frames, each group starting where
        // the last ended.
        Assert.Equal("(0.00, 0.00, 1.00) (0.00, 0.00, 0.50) (5.00, 0.00, 0.50) (0.00, 0.00, 0.50) (0.00, 2.50, 0.50) (0.00, 0.00, 0.50)",
            string.Join(" ", new[] { "W Mouse1", "S", "D RightArrow", "A LeftArrow", "UpArrow", "DownArrow" }.Select(keys => Input(keys.Split(' ').Select(k => "key " + k).ToArray()))));
        // A hundred presses each way stop at 24 from the centre, the bounds of the field.
        Assert.Equal("(24.00, 0.00, 0.50) (24.00, 0.00, 24.00) (-24.00, 0.00, 24.00) (-24.00, 0.00, -24.00)",
            string.Join(" ", new[] { "D", "W", "A", "S" }.Select(key => Input(Enumerable.Repeat("key " + key, 100).ToArray()))));
    }

    [Fact]
    public void InTheMenuNothingTurnsMovesShootsOrLightsUp()
    {
        Play();
        // Escape opens the menu first, so the moves that follow leave the player at the origin.
        Assert.Equal("(0.00, 0.00, 0.00)", Input("key escape", "mouse 10 10", "key W", "key D", "key UpArrow", "click"));
        Play(30, 1f);
        // Yaw is still the 5 degrees set at start, so the mouse move was ignored.
        Assert.Equal("(0.09, -0.09, 0.99)", game.camera.forward.ToString());
        Assert.Equal("0", game.points.text);
        Assert.Equal(2, ReadFromOH.offitems.Count);
    }

    [Fact]
    public void LabelsStayAboveTheirLampsFacingTheCamera()
    {
        Play();
        Lamp("Hall_Light").transform.position = new Vector3(3f, 20f, 4f);
        Play(2);
        Transform label = Scene.objects.Single(o => o.transform.parent == Lamp("Hall_Light").transform).transform;
        Assert.Equal("(3.00, 21.00, 4.00)", label.position.ToString());
        Vector3 toCamera = game.camera.position - label.position;
        // The label's forward points almost straight away from the camera, a cosine below -0.99.
        Assert.True(Vector3.Dot(label.forward, toCamera) / toCamera.magnitude < -0.99f);
        Assert.Equal("Hall", label.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TheGameStartsWithTheCrosshairOnly()
    {
        Play();
        Assert.False(Cursor.visible || game.settings.activeSelf || game.menu.activeSelf);
        Assert.True(game.crossHair.activeSelf);
    }

    [Fact]
    public void TheMenuOpensClosesAndReloadsTheSitemapFromTheSettings()
    {
        Play();
        Input("key escape");
        Assert.True(VariousKeys.inMenu && game.menu.activeSelf && Cursor.visible && !game.crossHair.activeSelf);
        Input("button ClickSettings");
        Assert.True(game.settings.activeSelf && !game.menu.activeSelf);
        Input("key escape");
        Assert.False(VariousKeys.inMenu || game.menu.activeSelf || game.settings.activeSelf || Cursor.visible || !game.crossHair.activeSelf);
        Input("key escape", "button ClickSettings");
        // Changed on the server after settings opened, so only the reload from BackToMenu can show
        // it.
        openHab.items["Hall_Light"]["state"] = "ON";
        Input("button BackToMenu");
        Assert.True(game.menu.activeSelf && !game.settings.activeSelf);
        // Still 8 Item objects and 4 lamps, so the reload replaced the old ones rather than adding
        // to them.
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Item").Length);
        Assert.Equal(4, ReadFromOH.allitems.Count);
        Assert.Equal("Bedroom_Light", ReadFromOH.offitems.Single().name);
        Input("button ClickBack");
        Assert.False(VariousKeys.inMenu || game.menu.activeSelf || Cursor.visible || !game.crossHair.activeSelf);
    }

    [Fact]
    public void SettingsShowWhatIsSavedAndSaveWhatIsTyped()
    {
        Play();
        Input("key escape", "button ClickSettings");
        Assert.Equal(PlayerPrefs.GetString("hostname"), GameObject.Find("Hostname").GetComponent<InputField>().text);
        foreach (string field in new[] { "Hostname", "Sitemap", "Username", "Password" })
        {
            Input($"type {field} typed {field}");
            // Each field saves under its own name in lower case.
            Assert.Equal("typed " + field, PlayerPrefs.GetString(field.ToLower()));
        }
        Input("toggle Simulate on");
        Assert.Equal(1, PlayerPrefs.GetInt("Simulate"));
        Input("toggle Simulate off");
        Assert.Equal(0, PlayerPrefs.GetInt("Simulate"));
    }
}

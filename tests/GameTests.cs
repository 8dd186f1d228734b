/*
 * Drives the game through Program.Command the way a console player would, then checks scripts'
 * fields, GUIText lines and GUI.drawn. Engine state such as the scene list, prefabs, input and GUI
 * is static and shared, so tests run one at a time. Each constructor's Program.Start reloads the
 * level, which kills the previous test's objects and registers fresh prefabs. Helpers find objects
 * by name or by look index, spawn markers from the prefab and count drawn windows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does and plays it through typed commands.
public class GameTests {
    readonly WorldTime time;
    readonly WorldResources resources;

    public GameTests() {
        // Seeding first makes every later Random.Range or Random.value draw follow the same
        // sequence on each run.
        Random.InitState(7);
        Program.Start();
        // After this zero-time frame, every script of the new level has had Start.
        Program.Command("look");
        // These refer to the level built here; after a reload they are stale, which is why the
        // shared ending looks WorldTime up again.
        time = (WorldTime)UnityEngine.Object.FindObjectOfType(typeof(WorldTime));
        resources = (WorldResources)UnityEngine.Object.FindObjectOfType(typeof(WorldResources));
    }

    static string Play(params string[] commands) { return string.Concat(commands.Select(Program.Command)); }

    /// <summary>
    /// The object must still be in the scene, since its look index is what gets typed.
    /// </summary>
    static void Click(GameObject obj) { Program.Command("click " + System.Array.IndexOf(Program.Objects(), obj)); }

    static GameObject Named(string name) { return Program.Objects().First(o => o.name == name); }

    // A marker spawned as WorldTime spawns them.
    static Event Marker(Event.TypeOfEvent type, float theta, float phi) {
        // The copy is named Event(Clone), brings its Column child and is added to the scene. Its
        // fields are set before the look, so its Start sees them in that frame.
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Event"));
        Event marker = (Event)obj.GetComponent(typeof(Event));
        marker.type = type;
        marker.theta = theta;
        marker.phi = phi;
        Program.Command("look");
        return marker;
    }

    /// <summary>
    /// Each axis is rounded to two places, and adding 0f turns -0 into 0.
    /// </summary>
    static (float, float, float) Rounded(Vector3 v) { return (System.MathF.Round(v.x, 2) + 0f, System.MathF.Round(v.y, 2) + 0f, System.MathF.Round(v.z, 2) + 0f); }

    /// <summary>
    /// Labels inside a window are indented by two spaces, so only window titles start with Window.
    /// </summary>
    static int Windows(string title) { return GUI.drawn.Count(line => line.StartsWith("Window") && line.EndsWith(": " + title)); }

    // Later hours open no second window, and "New Game?" starts over with one pyramid and the clock at 0.
    static void OnlyOneWindowThenANewGame() {
        // Thirty frames pass after the ending; exactly one window must still be drawn.
        Play("wait 3", "look");
        Assert.Single(GUI.drawn, line => line.StartsWith("Window"));
        Play("press New Game?", "look");
        Assert.DoesNotContain(GUI.drawn, line => line.StartsWith("Window"));
        // Looked up again because the level may have been rebuilt, leaving the time field on
        // killed objects.
        WorldTime fresh = (WorldTime)UnityEngine.Object.FindObjectOfType(typeof(WorldTime));
        Assert.Equal((1, 0f), (fresh.pyramids.Count, fresh.thetime));
    }

    [Fact]
    public void NewGameStartsPausedWithOnePyramidAndTheTutorial() {
        string screen = Play("look");
        Pyramid pyramid = (Pyramid)Assert.Single(time.pyramids).GetComponent(typeof(Pyramid));
        Assert.Equal((285f, 80f), (pyramid.theta, pyramid.phi));
        Assert.Equal((0, 0f), (time.gamespeed, time.thetime));
        // GUIText lines print in scene order, so these three come in the order Scene created them.
        Assert.Contains("13.0.0.0.0 - 00\nLogistics - 1\nDisease - None", screen);
        Assert.Equal(7, GUI.drawn.Count(line => line.StartsWith("Label")));
        Assert.Equal("Label (724, 20, 280x40): Welcome to Conquest Of The Mayans!", GUI.drawn[1]);
    }

    [Fact]
    public void TimeButtonsSetTheSpeedOfTheClockAndTheLight() {
        // The click's own frame sends OnMouseDown before Update, so together with wait 1 the clock
        // runs for eleven 0.1 s frames, which is why about 11 is expected.
        Click(Named("play3"));
        Play("wait 1");
        Assert.Equal(3, time.gamespeed);
        Assert.InRange(time.thetime, 10.9f, 11.1f);
        Assert.InRange(Named("Light").transform.eulerAngles.y, 164f, 166f);
        // Pausing also costs a click frame plus ten more, yet the clock must stay at about 11.
        Click(Named("pause"));
        Play("wait 1");
        Assert.InRange(time.thetime, 10.9f, 11.1f);
        Assert.Contains("13.0.0.0.0 - 11", Play("look"));
    }

    [Fact]
    public void TheLongCountReadsDaysAndHours() {
        // 1000 = 41 × 24 + 16, and 41 = 2 × 20 + 1, which gives the expected 13.0.0.2.1 - 16.
        time.thetime = 1000;
        Assert.Contains("13.0.0.2.1 - 16", Play("look"));
    }

    [Fact]
    public void EveryHourGrantsLogisticsSetsOrganisationAndSpawnsMarkers() {
        Click(Named("play3"));
        Play("wait 3");
        Assert.Equal(9 + time.pyramids.Count, resources.organisation);
        Assert.True(resources.logistics > 1);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(Event)));
        // From stonemasonry 2, with no disease, stone improvements are offered too.
        Event.TypeOfEvent[] improvements = { Event.TypeOfEvent.STONE_TRAIN, Event.TypeOfEvent.STONE_QUARRY, Event.TypeOfEvent.STONE_TRAPPED };
        bool offered = false;
        (resources.disease, resources.stonemasonry) = (0, 2);
        for (int hour = 0; hour < 100 && !offered; hour++) {
            // The clock is stepped one hour per look frame, for up to 100 tries, since spawns are
            // random.
            time.thetime += 1;
            Play("look");
            foreach (Event marker in UnityEngine.Object.FindObjectsOfType(typeof(Event))) {
                offered |= improvements.Contains(marker.type);
                // Destroy waits for the next frame's end, so after the next look only that hour's
                // markers remain.
                UnityEngine.Object.Destroy(marker.gameObject);
            }
        }
        Assert.True(offered);
    }

    [Fact]
    public void AMarkerLeftAloneExpiresAndTakesItsDoomedPyramidThenTheGameIsLost() {
        Event marker = Marker(Event.TypeOfEvent.PY_METEOR_KILL, 0, 0);
        marker.doomedPyramid = time.pyramids[0];
        // The marker was given 0 and 0, so an angle sum in this range means its look frame placed
        // it elsewhere.
        Assert.InRange(marker.theta + marker.phi, 1, 538);
        Click(Named("play1"));
        Play("wait 9");
        // The implicit bool is false only once the marker is null or destroyed.
        Assert.True(marker);
        Play("wait 25");
        Assert.False(marker);
        Assert.Empty(time.pyramids);
        Assert.Contains("A pyramid has been destroyed.", Play("wait 1", "look"));
        Assert.Contains("  Label (10, 135, 160x30): You built 1 pyramids.", GUI.drawn);
        Assert.Contains(GUI.drawn, line => line.StartsWith("  Label (10, 100, 160x50): You survived until \n13.0.0.0.0 - "));
        OnlyOneWindowThenANewGame();
    }

    [Fact]
    public void TakingActionCostsLogisticsAndBuildsAPyramidWhereTheMarkerStands() {
        Event site = Marker(Event.TypeOfEvent.PY_NEW, 40, 60);
        Event other = Marker(Event.TypeOfEvent.PY_NEW, 120, 30);
        // Ignoring the other marker's window closes it but leaves the marker in place.
        Click(other.gameObject);
        Play("press Ignore", "look");
        Assert.Equal(0, Windows("New Pyramid"));
        Assert.True(other);
        Click(site.gameObject);
        // Splitting on newlines makes Contains match one whole drawn line.
        Assert.Contains("  Label (10, 20, 160x80): A new pyramid can be constructed here.", Play("look").Split('\n'));
        Assert.Equal(1, Windows("New Pyramid"));
        Play("press Take Action!", "look");
        Assert.False(site);
        Assert.Equal(0, resources.logistics);
        Assert.Contains("A new pyramid has been constructed.", GUI.drawn[1]);
        Pyramid built = (Pyramid)time.pyramids[1].GetComponent(typeof(Pyramid));
        Assert.Equal((40f, 60f), (built.theta, built.phi));
        // Comparing strings lets the two-decimal formatting absorb float error in the angles.
        Assert.Equal(new Vector3(0, 320, 60).ToString(), built.transform.eulerAngles.ToString());
        // With logistics spent down to 0, this second action builds nothing and the marker stays.
        Click(other.gameObject);
        Play("press Take Action!", "look");
        Assert.True(other);
        Assert.Equal(2, time.pyramids.Count);
        Assert.Equal(0, Windows("New Pyramid"));
    }

    [Fact]
    public void BuildingFailsFromStonemasonryTen() {
        Event site = Marker(Event.TypeOfEvent.PY_NEW, 40, 60);
        resources.stonemasonry = 10;
        Click(site.gameObject);
        Play("press Take Action!");
        Assert.Single(time.pyramids);
        Assert.Contains("failed due to poor stonemasonry", Play("look"));
    }

    [Fact]
    public void TheHudClampsTheLevelsAndLabelsEach() {
        (resources.logistics, resources.disease, resources.resistance, resources.stonemasonry, resources.meteor) = (9, -2, 3, 7, 2);
        Assert.Contains("Logistics - 5\nDisease - None\nResistance - Organised\nStonemasonry - Atrocious\nMeteor Risk - Apocalyptic", Play("look"));
        Assert.Equal((5, 0), (resources.logistics, resources.disease));
    }

    [Fact]
    public void TheTickerStacksMessagesNewestOnTopInBoxesSizedToTheText() {
        NotificationTicker ticker = (NotificationTicker)UnityEngine.Object.FindObjectOfType(typeof(NotificationTicker));
        ticker.newMessage(new string('x', 100));
        Play("look");
        Assert.Equal("Box (714, 20, 300x60):  ", GUI.drawn[0]);
        // The welcome label has moved from y 20 down to 100, below the 60-high box plus a 20 gap.
        Assert.Equal("Label (724, 100, 280x40): Welcome to Conquest Of The Mayans!", GUI.drawn[3]);
    }

    [Fact]
    public void SixPyramidsWinOnceAndANewGameStartsOver() {
        for (int i = 1; i <= 5; i++) {
            Event site = Marker(Event.TypeOfEvent.PY_NEW, 20 * i, 30);
            // Refilling logistics before each action lets all five build, giving six pyramids with
            // the first.
            resources.logistics = 1;
            Click(site.gameObject);
            Play("press Take Action!");
        }
        // No win window appears until the clock runs.
        Assert.Equal(0, Windows("You Win"));
        Click(Named("play1"));
        Play("wait 1", "look");
        Assert.Equal(1, Windows("You Win"));
        Assert.Contains(GUI.drawn, line => line.StartsWith("  Label (10, 100, 160x50): You played until \n13.0.0.0.0 - 01."));
        OnlyOneWindowThenANewGame();
    }

    [Fact]
    public void TheCameraRigTurnsWhileTheRightButtonIsHeldAndZoomsWithinItsBounds() {
        Transform theta = Named("Camera Theta").transform, phi = Named("Camera Phi").transform, camera = Named("Camera").transform;
        // The axis is set for one frame without the right button held; the rig is expected to stay
        // at 90.
        Input.SetAxis("Mouse X", 2);
        Play("wait 0.1");
        Assert.Equal(90, theta.eulerAngles.y, 3);
        // With the button held, X 2 adds 10 to theta and Y 1 takes phi to 355.
        Play("drag 2 1");
        Assert.Equal(100, theta.eulerAngles.y, 3);
        Assert.Equal(355, phi.eulerAngles.x, 3);
        Assert.Equal(-5, camera.localPosition.z, 3);
        // Each scroll is its own frame. Zooming stops near -0.8 going in and near -10 going out.
        Play(Enumerable.Repeat("scroll 1", 30).ToArray());
        Assert.InRange(camera.localPosition.z, -1.01f, -0.79f);
        Play(Enumerable.Repeat("scroll -1", 60).ToArray());
        Assert.InRange(camera.localPosition.z, -10.21f, -9.99f);
    }

    [Fact]
    public void TheBillboardFacesTheCamera() {
        Play("drag 3 2", "look");
        Transform billboard = Named("Billboard").transform;
        Vector3 angles = billboard.eulerAngles;
        float pitch = angles.x * Mathf.Deg2Rad, yaw = angles.y * Mathf.Deg2Rad;
        // This is the +z direction for a Y, then X rotation; roll leaves it unchanged, and it
        // matches the Asin(-forward.Y) in the engine's eulerAngles.
        System.Numerics.Vector3 facing = new System.Numerics.Vector3(Mathf.Cos(pitch) * Mathf.Sin(yaw), -Mathf.Sin(pitch), Mathf.Cos(pitch) * Mathf.Cos(yaw));
        System.Numerics.Vector3 toCamera = System.Numerics.Vector3.Normalize((System.Numerics.Vector3)Camera.main.transform.position - billboard.position);
        Assert.Equal(1, System.Numerics.Vector3.Dot(facing, toCamera), 3);
    }

    [Fact]
    public void CameraScriptCirclesAtRadiusTwo() {
        GameObject obj = new GameObject("Other Camera");
        obj.AddComponent<CameraScript>();
        // The look runs the new script's Start, and drag 0 0 runs one frame with the button held.
        Play("look", "drag 0 0");
        Assert.Equal((0, 0, -2), Rounded(obj.transform.position));
        Play("drag 6 3");
        // A 30 degree turn at radius 2 gives 2 sin 30 = 1 and 2 cos 30 ≈ 1.73.
        Assert.Equal((1, 0, -1.73f), Rounded(obj.transform.position));
        // A second diagonal drag yaws about the world's vertical, so the view does not roll.
        Play("drag 6 3");
        Assert.Equal(0, obj.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void TheExampleWindowSaysHelloAndCloses() {
        new GameObject("Example").AddComponent<ev_ExampleWindow>();
        Play("look");
        Assert.Equal(1, Windows("My Window"));
        Assert.Contains("  Label (10, 20, 160x20): Message!", GUI.drawn);
        TextWriter error = System.Console.Error;
        StringWriter log = new StringWriter();
        // Debug.Log writes to the error stream, so that stream is swapped to catch the line and
        // then restored.
        System.Console.SetError(log);
        Play("press Hello World", "look");
        System.Console.SetError(error);
        Assert.Equal(0, Windows("My Window"));
        Assert.Equal("Got a click in window 0", log.ToString().Trim());
    }
}

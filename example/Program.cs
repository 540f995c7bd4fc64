// The start: plays the Unity player's part over the menu and the salon, as a player would, and
// prints each result. Sounds and analytics events are written by the stand-ins as they come.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    static void Print(string text)
    {
        Console.WriteLine(text);
    }

    static void PrintGUI()
    {
        Print("GUI: " + string.Join(" | ", Player.guiTexts));
    }

    /// <summary>
    /// Runs the menu and then the salon through Scenes and Player, reading state only after the
    /// frames that change it; statics such as ParameterTweaker.enabled carry over from the menu
    /// into the salon.
    /// </summary>
    public static void Main()
    {
        // A fixed seed makes Unity's random draws, and so the printed results, repeat from run to
        // run.
        UnityEngine.Random.InitState(7);
        Scenes.Load(0);
        Scenes.Frames(2);
        Print("== Menu (scene " + Application.loadedLevel + ")");

        var backgrounds = Object.FindObjectOfType<BackgroundMeshPool>();
        backgrounds.Setup(new Mesh { name = "Screen 1" });
        // FindObjectsOfType skips inactive objects, and BackgroundMeshInfo.Leave deactivates a
        // screen, so the length counts only active screens; screens[0] throws if none is active.
        var screens = Object.FindObjectsOfType<BackgroundMeshInfo>();
        Print("Background screens: " + screens.Length + " entered, showing " + screens[0].GetComponent<MeshFilter>().mesh.name);
        backgrounds.Load(new Mesh { name = "Screen 2" });
        screens = Object.FindObjectsOfType<BackgroundMeshInfo>();
        Print("Background screens after Load: " + screens.Length + " entered, showing " + screens[0].GetComponent<MeshFilter>().mesh.name);
        backgrounds.Hide();
        // BackgroundMeshInfo.Hide turns off the renderer but leaves the object active, so the
        // screen found before Hide can still be read.
        Print("Background hidden: renderer enabled " + screens[0].GetComponent<MeshRenderer>().enabled);
        backgrounds.Show();

        Print("-- tap the debug menu button");
        // Tap presses and releases with a frame after each; this screen point falls inside the
        // DebugMenuButton box.
        Scenes.Tap(Scenes.debugButtonPoint);
        Print("Tweaker enabled " + ParameterTweaker.enabled + ", FPS counter " + FPSCounter.active + ", vertex graph " + VertGraphUpdater.active);
        Scenes.Frames(30);
        Print("FPS counter: " + Object.FindObjectOfType<FPSCounter>().uiText.text);

        Print("-- open the tweaker");
        // Row 0 is the top GUI row, tapped at mid-screen width.
        Scenes.Tap(Scenes.Row(0));
        Scenes.Frames(1);
        Print("Touch running while the tweaker shows: " + SingleBehaviour<SimplyTouch>.Instance.IsRunning);
        PrintGUI();
        Print("-- pick the second character, hair and animation");
        // At x01 = 1 the tap lands on the right edge of its row; a slider with max 2 spans 0 to 1,
        // so its right end picks index 1, the second choice.
        Scenes.Tap(Scenes.Row(3, 1f));
        // A frame between taps lets the rows be painted again for the new character before its
        // hair and animation rows are tapped.
        Scenes.Frames(1);
        Scenes.Tap(Scenes.Row(5, 1f));
        Scenes.Tap(Scenes.Row(7, 1f));
        Scenes.Frames(1);
        PrintGUI();
        Print("-- tick Load");
        // The tap's two frames let the load asked for by the Load row finish at the end of a
        // frame, before the salon is inspected.
        Scenes.Tap(Scenes.Row(10));

        Print("== Salon (scene " + Application.loadedLevel + ")");
        // Game sets Instance and calls LoadCharacter in its Awake, so both the root and the
        // character exist once the salon has loaded.
        var game = Game.Instance;
        var character = game.characterManager.characterInstance;
        Print("Character: " + character.name + ", " + character.hairVariation.name + ", " + character.animationVariation.name + ", " + character.voiceVariation.name);
        var chair = Object.FindObjectOfType<Chair>();
        // Six samples 25 frames (about 0.42 s) apart cover the entry clip: the walk ends at 1.5 s,
        // the sit at 2 s, and isEntering turns off from 2.1 s.
        for (int i = 0; i < 6; i++)
        {
            Scenes.Frames(25);
            Print($"Entry t={Time.timeSinceLevelLoad:F1}: root {character.characterAnimation.root.position}, entering {character.characterAnimation.isEntering}, seat {chair._chair.position}, seat turned {Quaternion.Angle(chair._chair.rotation, Quaternion.identity):F1} deg");
        }
        Print("Seat parent: " + chair._chair.parent.name);

        var clock = Object.FindObjectOfType<Clock>();
        Print($"Clock at {DateTime.Now:HH:mm:ss}: hours {clock.hoursTrans.localRotation}, minutes {clock.minutesTrans.localRotation}, seconds {clock.secondsTrans.localRotation}");

        Print("-- drag to the shower");
        // AudioHub stops this loop in any frame without a PlayChairRolling call, so its state
        // shows whether the drag still asks for rolling.
        var rolling = game.audioManager.audioHub.chairRolling;
        Player.Press(new Vector2(900f, 400f));
        // Eighteen moves from 880 down to 200 in steps of 40, one frame each, while the press is
        // held.
        for (int x = 880; x >= 200; x -= 40)
        {
            Player.Move(new Vector2(x, 400f));
            Player.Frame(Scenes.frameTime);
        }
        // Read before the release, so the rolling loop's state is that of the last held frame.
        Print($"Dragging: station {game.stationManager.station.type}, relative {game.stationManager.stationDragging.GetStationRelativePosition():F2}, chair y {chair.transform.localPosition.y:F3}, rolling {rolling.isPlaying} volume {rolling.volume:F2} pitch {rolling.pitch:F2}");
        Player.Release(new Vector2(200f, 400f));
        Scenes.Frames(100);
        Print($"Released: station {game.stationManager.station.type}, relative {game.stationManager.stationDragging.GetStationRelativePosition():F2}, chair y {chair.transform.localPosition.y:F3}, rolling {rolling.isPlaying}");
        Print("-- drag back to the cut station");
        Player.Press(new Vector2(100f, 400f));
        for (int x = 140; x <= 900; x += 40)
        {
            Player.Move(new Vector2(x, 400f));
            Player.Frame(Scenes.frameTime);
        }
        Player.Release(new Vector2(900f, 400f));
        Scenes.Frames(100);
        Print($"Released: station {game.stationManager.station.type}, chair y {chair.transform.localPosition.y:F3}");

        Print("-- lift the cloth out of the box onto the character");
        var accessory = Object.FindObjectOfType<ClothAccessory>();
        var cloth = Object.FindObjectOfType<DraggableCloth>();
        Print("Draggable cloth: " + cloth.name + " under " + cloth.transform.parent.name + " at " + cloth.transform.position);
        // Clears insideBox and sets validDrag in place of a real drag out of the clothes box.
        accessory.insideBox = false;
        accessory.validDrag = true;
        for (int i = 0; i < 40; i++)
        {
            // Vector3.Lerp clamps t = i / 20 to 1, so the accessory goes from (3, -2, 0) to (0, 1,
            // 0) in 20 frames, passing (1.5, -0.5, 0) at i = 10, then holds there for 20 more; (0,
            // 1, 0) is the local centre BuildCharacter gives the DroppableArea box.
            accessory.transform.position = Vector3.Lerp(new Vector3(3f, -2f, 0f), new Vector3(0f, 1f, 0f), i / 20f);
            Player.Frame(Scenes.frameTime);
        }
        // GetComponentsInChildren skips inactive children, so [0] is the first active cloth mesh
        // and throws when none is active.
        var clothRenderer = cloth.gameObject.GetComponentsInChildren<MeshRenderer>()[0];
        Print($"Cloth: position {cloth.transform.position}, rotation {cloth.transform.rotation}, scale {cloth.transform.localScale}, inertia {clothRenderer.material.GetVector(Shader.PropertyToID("_InnertiaVector"))}");

        Print("-- lay out and update the hair strands");
        var hair = Object.FindObjectOfType<HairRenderer>();
        var strands = hair.gameObject.GetComponentsInChildren<CustomLineRenderer>();
        for (int s = 0; s < strands.Length; s++)
        {
            for (int i = 0; i < strands[s].vertexCount; i++)
            {
                strands[s].points[i].position = new Vector3(s * 0.5f, i * 0.1f, 0f);
                // Each point owns two vertices, indexOffset + 2i and indexOffset + 2i + 1, and
                // both get the same colour; point 3, for example, is red 90.
                hair.colors[strands[s].indexOffset + 2 * i] = hair.colors[strands[s].indexOffset + 2 * i + 1] = new Color32((byte)(i * 30), 0, 0, 255);
            }
            strands[s].UpdateMesh();
            strands[s].SetRootColor(new Color32(200, (byte)(s * 100), 50, 255));
            strands[s].SetCurlFrame(s == 0 ? 40 : 130);
            strands[s].UpdateShadow(0.5f);
        }
        strands[1].RemapColorDueToCutAtPercentage(0.5f);
        // HairRenderer copies dirty buffers into the mesh only in LateUpdate, so a frame must run
        // before the mesh is read.
        Player.Frame(Scenes.frameTime);
        var mesh = hair.GetComponent<MeshFilter>().mesh;
        // The slices take each point as two vertices and strand 1 as starting at vertex 16, the
        // offset 2 × numberOfPointsPerHair gives at 8 points per hair.
        Print("Strand 0 vertices: " + string.Join(" ", mesh.vertices[0..4]));
        Print("Strand 0 uvs: " + string.Join(" ", mesh.uv[0..4]) + ", uv2 " + mesh.uv2[0]);
        Print("Strand 1 (braided) uvs: " + string.Join(" ", mesh.uv[16..20]));
        Print("Strand 1 colours after a cut at half: " + string.Join(" ", mesh.colors32[16..32]));
        var rootColors = (Texture2D)hair.GetComponent<Renderer>().material.GetTexture(Shader.PropertyToID("_RootColors"));
        Print("Root colours: " + string.Join(" ", rootColors.GetPixels32()));
        strands[0].SetShavedFrame(3);
        strands[0].HideVerts(-1f);
        Player.Frame(Scenes.frameTime);
        Print("Strand 0 shaved: uvs " + string.Join(" ", hair.GetComponent<MeshFilter>().mesh.uv[0..2]) + ", z " + hair.GetComponent<MeshFilter>().mesh.vertices[0].z);

        Print("-- toggle the debug content");
        var debugLoader = Object.FindObjectOfType<DebugLoader>();
        for (int i = 0; i < 2; i++)
        {
            DebugLoader.ToggleDebugContent();
            // GetComponentsInChildren lists DebugLoader's own transform as well, and only active
            // children.
            Print("Debug content shown " + DebugLoader.Show + ": " + string.Join(", ", Array.ConvertAll(debugLoader.gameObject.GetComponentsInChildren<Transform>(), t => t.name)));
        }

        Print("-- open the tweaker in the salon");
        // ParameterTweaker.enabled is static, so the debug button tapped in the menu still enables
        // the tweaker here.
        Scenes.Tap(Scenes.Row(0));
        Scenes.Frames(1);
        PrintGUI();

        Print("-- photo taken, a slow second, then pause");
        MixpanelEventTracking.LogPhotoTaken();
        // Twenty frames of 0.05 s make one second at 20 frames a second, slower than the 1/60 s
        // frames used elsewhere.
        for (int i = 0; i < 20; i++)
        {
            Player.Frame(0.05f);
        }
        Player.Pause(true);
    }
}

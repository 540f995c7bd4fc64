/*
 * xUnit tests that drive the game through the imitation player: they load scenes, press, move and
 * release the simulated mouse, and advance frames. They then assert on transforms, renderers, mesh
 * data, GUI texts and lines written to the console. Output captures that console text, and Salon,
 * Drag, Release and OpenTweaker bundle the common setup steps. Player, Time, the tweaker flag and
 * Console.Out are shared static state that survives from one test to the next, which is why the
 * assembly turns off parallel test runs and why some tests put static flags back as they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter around the action, so Debug.Log lines, logged script
    /// exceptions and other console output can be asserted on. The finally restores the real writer
    /// even when an assertion inside the action throws, so later tests still write to the console.
    /// </summary>
    static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>The menu's transition with the first character and its first variations.</summary>
    static Game Salon()
    {
        // Opens the menu scene, takes the first character entry with its first hair, animation and
        // voice, and starts the transition to the salon.
        Scenes.Load(0);
        var choice = MainMenuManager.Instance.characterLoader.characterVariationsToLoad[0];
        var variations = choice.characterVariations;
        MainMenuManager.Instance.TransitionToSalon(choice.characterPrefab, new CharacterVariation
        {
            hairVariation = variations.hairVariations[0],
            animationVariation = variations.animationVariations[0],
            voiceVariation = variations.voiceVariations.voiceSets[0].voices[0]
        });
        // A load requested through SceneManager only happens at the end of Player.Frame, and the
        // new scene's behaviours get Start only on the frame after. Two frames therefore leave the
        // salon loaded and started before Game.Instance is read.
        Scenes.Frames(2);
        return Game.Instance;
    }

    static void OpenTweaker()
    {
        // Sets the static flag first, then taps the top GUI row; GUILayout counts rows from the
        // top, so row 0 covers mouse y from 744 to 768 on the 768-high screen. The extra frame
        // redraws guiTexts with the tweaker showing.
        ParameterTweaker.enabled = true;
        Scenes.Tap(Scenes.Row(0));
        Scenes.Frames(1);
    }

    static void Drag(float fromX, float toX)
    {
        // The first frame registers the press as a mouse-down; each of the ten moves then advances
        // a tenth of the way. For 900 to 300, that is 60 pixels a frame. The button stays held
        // afterwards, so callers can check state mid-drag before Release.
        Player.Press(new Vector2(fromX, 400f));
        Player.Frame(Scenes.frameTime);
        for (int i = 1; i <= 10; i++)
        {
            Player.Move(new Vector2(fromX + (toX - fromX) * i / 10f, 400f));
            Player.Frame(Scenes.frameTime);
        }
    }

    static void Release()
    {
        // Releases where the drag ended, then gives easing, sounds and settling 120 frames to
        // finish.
        Player.Release(Input.mousePosition);
        Scenes.Frames(120);
    }

    [Fact]
    public void BackgroundScreensEnterInTurnAndWrap()
    {
        Scenes.Load(0);
        var pool = Object.FindObjectOfType<BackgroundMeshPool>();
        var entered = new List<BackgroundMeshInfo>();
        // Eleven meshes: the first goes through Setup and the other ten through Load, and after
        // each call exactly one BackgroundMeshInfo must be found, holding that mesh.
        for (int i = 0; i <= 10; i++)
        {
            var mesh = new Mesh();
            if (i == 0)
            {
                pool.Setup(mesh);
            }
            else
            {
                pool.Load(mesh);
            }
            entered.Add(Assert.Single(Object.FindObjectsOfType<BackgroundMeshInfo>()));
            Assert.Same(mesh, entered[i].GetComponent<MeshFilter>().mesh);
        }
        // The first ten screens are distinct and the eleventh reuses the first, so the pool cycles
        // through ten screens.
        Assert.Equal(10, entered.Take(10).Distinct().Count());
        Assert.Same(entered[0], entered[10]);

        pool.Hide();
        Assert.False(entered[0].GetComponent<MeshRenderer>().enabled);
        pool.Show();
        Assert.True(entered[0].GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void ChairLowersOnceTheShowerIsInPlaceAndRaisesOnLeaving()
    {
        Salon();
        var chair = Object.FindObjectOfType<Chair>();
        string lowering = Output(() =>
        {
            Drag(900f, 300f);
            // While the mouse is still held, the chair must not have dropped yet; it only lowers
            // once the release lets the shower settle.
            Assert.True(chair.transform.localPosition.y > -0.1f);
            Release();
        });
        // Compared to three decimals, so the final resting height must be -0.3 within rounding.
        Assert.Equal(-0.3f, chair.transform.localPosition.y, 3);
        Assert.Contains("Sound: ChairLowered", lowering);

        string raising = Output(() =>
        {
            Drag(300f, 900f);
            Release();
        });
        Assert.Equal(0f, chair.transform.localPosition.y, 3);
        Assert.Contains("Sound: ChairRaised", raising);
    }

    [Fact]
    public void ChairBobsAndRollsWithTheDrag()
    {
        var rolling = Salon().audioManager.audioHub.chairRolling;
        var chair = Object.FindObjectOfType<Chair>();
        // Dragging without releasing keeps the chair rolling. The height must sit in a small band
        // below zero, and the rolling sound must be loud and pitched up.
        Drag(900f, 500f);
        Assert.InRange(chair.transform.localPosition.y, -0.07f, -0.01f);
        Assert.True(rolling.isPlaying);
        Assert.True(rolling.volume > 0.5f && rolling.pitch > 1.1f);
        Release();
        Assert.True(rolling.volume < 0.01f);
        // Player.Frame multiplies deltaTime by timeScale, so these ten frames pass zero scaled
        // time while unscaledDeltaTime stays at the frame time. The chair must still come to rest
        // at 0 after ten more normal frames.
        Time.timeScale = 0f;
        Scenes.Frames(10);
        Time.timeScale = 1f;
        Scenes.Frames(10);
        Assert.Equal(0f, chair.transform.localPosition.y, 3);
    }

    [Fact]
    public void ChairTurnsToTheEnteringCharacterAndFollowsItDown()
    {
        var root = Salon().characterManager.characterInstance.characterAnimation.root;
        var seat = Object.FindObjectOfType<Chair>()._chair;
        // After 55 frames the seat must be partway through its turn toward the entering character,
        // between 19 and 41 degrees. After 150 more, it must face forward, sit at -0.3 and be
        // parented to the character's animation root.
        Scenes.Frames(55);
        Assert.InRange(Quaternion.Angle(seat.rotation, Quaternion.identity), 19f, 41f);
        Scenes.Frames(150);
        Assert.True(Quaternion.Angle(seat.rotation, Quaternion.identity) < 0.1f);
        Assert.Equal(-0.3f, seat.position.y, 3);
        Assert.Same(root, seat.parent);
    }

    [Fact]
    public void CharacterDebugLoaderPicksAndLoadsTheSalon()
    {
        Scenes.Load(0);
        // One frame so the menu behaviours, awoken during the load, also get Start before the
        // tweaker is opened.
        Scenes.Frames(1);
        OpenTweaker();
        // With the tweaker open, touch handling is expected to be stopped.
        Assert.False(SingleBehaviour<SimplyTouch>.Instance.IsRunning);
        Scenes.Tap(Scenes.Row(3, 1f));
        Scenes.Frames(1);
        Scenes.Tap(Scenes.Row(5, 1f));
        Scenes.Tap(Scenes.Row(7, 1f));
        Scenes.Frames(1);
        // The taps on rows 3, 5 and 7 pick the character and variations in the tweaker, and the
        // redrawn GUI must then list this voice.
        Assert.Contains("Voice: 0 Leo Huff", Player.guiTexts);

        // loadedLevel only changes inside Player.LoadScene, which runs at the end of a frame, so
        // the tap on row 10 must include that frame for the asserts below to hold. The clone name
        // comes from instantiating the character prefab.
        string output = Output(() => Scenes.Tap(Scenes.Row(10)));
        Assert.Contains("SDK overlay hidden", output);
        Assert.Equal(1, Application.loadedLevel);
        var character = Game.Instance.characterManager.characterInstance;
        Assert.Equal("Leo(Clone)", character.name);
        Assert.Equal("Leo Straight", character.hairVariation.name);
        Assert.Equal("Leo Stomp", character.animationVariation.name);
    }

    [Fact]
    public void ClockShowsTheCurrentTime()
    {
        Salon();
        var clock = Object.FindObjectOfType<Clock>();
        Scenes.Frames(40);
        var now = DateTime.Now;
        // Hands turn about the x axis by minus their angle. Quaternion.Angle compares rotations
        // rather than raw degrees, so at second 0 the fallback of -6 degrees still matches the
        // hand at 354.
        Func<Quaternion, float, bool> at = (rotation, degrees) => Quaternion.Angle(rotation, Quaternion.Euler(-degrees, 0f, 0f)) < 0.5f;
        // The previous second or minute is also accepted, since the clock may have updated just
        // before DateTime.Now ticked over.
        Assert.True(at(clock.secondsTrans.localRotation, now.Second * 6f) || at(clock.secondsTrans.localRotation, (now.Second - 1) * 6f));
        Assert.True(at(clock.minutesTrans.localRotation, now.Minute * 6f) || at(clock.minutesTrans.localRotation, (now.Minute - 1) * 6f));
        // 30 degrees an hour with the fraction included: 13:30 gives 405 degrees, the same
        // rotation as 45 degrees, half past one on a twelve-hour face.
        Assert.True(at(clock.hoursTrans.localRotation, (float)now.TimeOfDay.TotalHours * 30f));
    }

    [Fact]
    public void AccessoryGetsItsClothUnderTheGameAndFreesIt()
    {
        var game = Salon();
        var cloth = Object.FindObjectOfType<DraggableCloth>();
        // The cloth lives under the Game transform, not inside the accessory's hierarchy, so the
        // hierarchy walk in DestroyNow does not reach it from the accessory.
        Assert.Same(game.transform, cloth.transform.parent);
        Object.Destroy(Object.FindObjectOfType<ClothAccessory>().gameObject);
        Scenes.Frames(1);
        // Destroy is queued and runs at the end of the frame; the destroyed cloth then compares
        // equal to null through Unity-style object equality.
        Assert.True(cloth == null);
    }

    [Fact]
    public void DraggableClothFollowsTiltsAndGrowsOverTheCharacter()
    {
        Salon();
        var accessory = Object.FindObjectOfType<ClothAccessory>();
        var cloth = Object.FindObjectOfType<DraggableCloth>();
        // Marks the accessory as dragged outside its box, which the next frames answer by growing
        // the cloth to 1.3.
        accessory.insideBox = false;
        accessory.validDrag = true;
        Scenes.Frames(60);
        Assert.Equal(1.3f, cloth.transform.localScale.x, 3);
        accessory.transform.position = new Vector3(0f, 1f, 0f);
        // After moving the accessory up, the cloth must catch up with it, tilt more than 30
        // degrees on the way and scale by another 1.2: 1.3 × 1.2 = 1.56.
        Scenes.Frames(60);
        Assert.True((cloth.transform.position - accessory.transform.position).magnitude < 0.01f);
        Assert.True(Quaternion.Angle(cloth.transform.rotation, Quaternion.identity) > 30f);
        Assert.Equal(1.3f * 1.2f, cloth.transform.localScale.x, 3);

        var clothRenderer = Assert.Single(cloth.gameObject.GetComponentsInChildren<MeshRenderer>());
        Assert.Equal("ShirtMesh", clothRenderer.name);
        // The shader property name is used exactly as the material defines it. Its w must carry
        // the renderer's world height, and z must show some inertia from the move.
        var inertia = clothRenderer.material.GetVector(Shader.PropertyToID("_InnertiaVector"));
        Assert.Equal(clothRenderer.transform.position.y, inertia.w, 3);
        Assert.True(inertia.z > 0.1f);
    }

    /// <summary>
    /// Lays every strand out as a vertical line, point i at height i × 0.1. It gives the even
    /// colour slot of each point a red of i × 30, so the eight points read 0, 30, ... 210 and later
    /// remaps can be traced to a source point.
    /// </summary>
    static CustomLineRenderer[] Strands(out HairRenderer hair)
    {
        Salon();
        hair = Object.FindObjectOfType<HairRenderer>();
        var strands = hair.gameObject.GetComponentsInChildren<CustomLineRenderer>();
        foreach (var strand in strands)
        {
            for (int i = 0; i < strand.vertexCount; i++)
            {
                strand.points[i].position = new Vector3(0f, i * 0.1f, 0f);
                hair.colors[strand.indexOffset + 2 * i] = new Color32((byte)(i * 30), 0, 0, 255);
            }
        }
        return strands;
    }

    [Fact]
    public void StrandGeometryMakesARibbonHidesAndLimitsWidth()
    {
        var strand = Strands(out var hair)[1];
        strand.UpdateMesh();
        Scenes.Frames(1);
        var vertices = hair.GetComponent<MeshFilter>().mesh.vertices;
        for (int i = 0; i < 8; i++)
        {
            // Strand 0 takes the first 16 vertices, two per each of its eight points, so strand 1
            // starts at 16. Each point becomes a left and right vertex 0.1 apart across x.
            Assert.Equal(new Vector3(-0.05f, i * 0.1f, 0f), vertices[16 + 2 * i]);
            Assert.Equal(new Vector3(0.05f, i * 0.1f, 0f), vertices[17 + 2 * i]);
        }

        strand.HideVerts(-1f);
        Scenes.Frames(1);
        vertices = hair.GetComponent<MeshFilter>().mesh.vertices;
        // Hiding moves only strand 1's vertices to z = -1; strand 0's must stay at 0.
        Assert.All(vertices.Skip(16), vertex => Assert.Equal(-1f, vertex.z));
        Assert.All(vertices.Take(16), vertex => Assert.Equal(0f, vertex.z));

        // The results fit a base width of 0.05 per unit of multiplier. 10 × 0.05 = 0.5 is cut to
        // the 0.1 maximum, giving 2; 0.1 × 0.05 = 0.005 is raised to the 0.01 minimum, giving 0.2;
        // 1.5 × 0.05 = 0.075 lies inside the range and stays.
        Assert.Equal(2f, strand.GetWidthMultiplierWithMinMaxWidthOf(10f, 0.01f, 0.1f), 3);
        Assert.Equal(0.2f, strand.GetWidthMultiplierWithMinMaxWidthOf(0.1f, 0.01f, 0.1f), 3);
        Assert.Equal(1.5f, strand.GetWidthMultiplierWithMinMaxWidthOf(1.5f, 0.01f, 0.1f), 3);
    }

    [Fact]
    public void StrandColoursTakeRootCutAndGrowthRemaps()
    {
        var strands = Strands(out var hair);
        strands[1].SetRootColor(new Color32(1, 2, 3, 255));
        strands[1].RemapColorDueToCutAtPercentage(0.5f);
        var meshColors = new Color32[16];
        for (int i = 0; i < 8; i++)
        {
            meshColors[2 * i] = new Color32(0, (byte)(i * 20), 0, 255);
        }
        strands[0].RemapColorGrowthAtPercentage(2f, meshColors);
        Scenes.Frames(1);

        var rootColors = (Texture2D)hair.GetComponent<Renderer>().material.GetTexture(Shader.PropertyToID("_RootColors"));
        // Each strand's root colour is one pixel of the root colour texture, so strand 1's is
        // pixel 1.
        Assert.Equal(3, rootColors.GetPixels32()[1].b);
        var colors = hair.GetComponent<MeshFilter>().mesh.colors32;
        // A cut at 0.5 makes point i take the colour found at i × 0.5 along the strand. Point 6
        // takes point 3's red, 90. Point 1 falls halfway between reds 0 and 30, giving 15, which
        // also lands in its odd slot.
        Assert.Equal(90, colors[16 + 2 * 6].r);
        Assert.Equal(15, colors[16 + 2 * 1 + 1].r);
        // Growth at 2 makes point i take the colour of point i × 2 from meshColors. Point 1 reads
        // point 2's green, 40. Point 5 would read point 10, past the last point, and gets point
        // 7's 140 instead.
        Assert.Equal(40, colors[2 * 1].g);
        Assert.Equal(140, colors[2 * 5 + 1].g);
    }

    [Fact]
    public void StrandFramesSetCurlsBraidsShavedAndShadow()
    {
        var strands = Strands(out var hair);
        strands[0].SetCurlFrame(20);
        strands[1].hairTypeVarietyUVOffset = 0.5f;
        strands[1].SetCurlFrame(130);
        Scenes.Frames(1);
        var uvs = hair.GetComponent<MeshFilter>().mesh.uv;
        // The expected UVs pin where the curl frames land, including strand 1's shift by its 0.5
        // variety offset.
        Assert.Equal<Vector3>(new Vector2(0.65625f, 0.875f), uvs[0]);
        Assert.Equal<Vector3>(new Vector2(0.625f, 1f), uvs[15]);
        Assert.Equal<Vector3>(new Vector2(0.53125f, 0.375f), uvs[16]);

        strands[0].SetShavedFrame(3);
        strands[1].isInvisible = true;
        strands[1].SetShavedFrame(3);
        strands[0].UpdateShadow(0.5f);
        Scenes.Frames(1);
        var mesh = hair.GetComponent<MeshFilter>().mesh;
        // Point 2 of strand 0's eight points lies 2/8 along it, which the shaved frame and the
        // shadow values at 4 and 5 reflect. Strand 1 is invisible, so all its UVs must be zero.
        Assert.Equal<Vector3>(new Vector2(0.125f, 0.03125f * 2 / 8), mesh.uv[4]);
        Assert.Equal(0.09375f, mesh.uv[5].x, 5);
        Assert.All(mesh.uv.Skip(16), uv => Assert.Equal<Vector3>(Vector3.zero, uv));
        Assert.Equal(8f + 2f / 8, mesh.uv2[4].y, 5);
    }

    [Fact]
    public void DebugContentIsMadeOnceAndShownOrHidden()
    {
        Scenes.Load(0);
        // Takes the last DebugLoader found and counts the named clones under it.
        var debugLoader = Object.FindObjectsOfType<DebugLoader>().Last();
        Func<string, int> shown = name => debugLoader.gameObject.GetComponentsInChildren<Transform>().Count(t => t.name == name);
        DebugLoader.ToggleDebugContent();
        Assert.True(DebugLoader.Show);
        Assert.Equal(1, shown("DebugOverlay(Clone)"));
        Assert.Equal(1, shown("MarketingBanner(Clone)"));
        DebugLoader.ToggleDebugContent();
        Assert.False(DebugLoader.Show);
        Assert.Equal(0, shown("DebugOverlay(Clone)"));
        // A second show must reveal the same single overlay rather than add another copy.
        DebugLoader.ToggleDebugContent();
        Assert.Equal(1, shown("DebugOverlay(Clone)"));
        // Show is static and outlives this test, so it is toggled back to off here.
        DebugLoader.ToggleDebugContent();
    }

    [Fact]
    public void DebugMenuButtonTogglesTheOverlaysOnlyWhenTapped()
    {
        Scenes.Load(0);
        var fpsCounter = Object.FindObjectOfType<FPSCounter>();
        var vertGraph = Object.FindObjectOfType<VertGraphUpdater>();
        Scenes.Frames(1);
        Scenes.Tap(Scenes.debugButtonPoint);
        // ParameterTweaker.enabled is static, so its state after the tap depends on earlier tests.
        // The asserts compare against whatever it is rather than a fixed value.
        bool active = ParameterTweaker.enabled;
        Assert.Equal(active, fpsCounter.gameObject.activeSelf);
        Assert.Equal(active, VertGraphUpdater.active && vertGraph.gameObject.activeSelf && vertGraph.enabled);

        // A tap away from the debug button must leave the flag alone; only the button flips it.
        Scenes.Tap(new Vector2(500f, 300f));
        Assert.Equal(active, ParameterTweaker.enabled);
        Scenes.Tap(Scenes.debugButtonPoint);
        Assert.Equal(!active, ParameterTweaker.enabled);
        Assert.Equal(!active, FPSCounter.active && fpsCounter.gameObject.activeSelf);
    }

    [Fact]
    public void FPSCounterShowsTheHalfSecondAverage()
    {
        Scenes.Load(0);
        var fpsCounter = Object.FindObjectOfType<FPSCounter>();
        Scenes.Frames(1);
        FPSCounter.active = true;
        fpsCounter.gameObject.SetActive(true);
        // Frames alternate 0.01 and 0.03 s, that is 100 and about 33.3 frames per second.
        // Averaging those rates gives about 66.7, shown as 67, while averaging the frame times
        // (0.02 s) would have shown 50.
        for (int i = 0; i < 13; i++)
        {
            Player.Frame(0.01f);
            Player.Frame(0.03f);
        }
        Assert.Equal("67", fpsCounter.uiText.text);
    }

    [Fact]
    public void HairTweakingPaintsTheCharacterInfo()
    {
        Salon();
        OpenTweaker();
        // The first three GUI entries are skipped; the next four name Mia's hair, animation and
        // clothes variations from the first character entry that Salon picks.
        Assert.Equal(new[] { "Mia Curly", "Mia Giggle", "Mia Skip", "MiaDungarees" }, Player.guiTexts.Skip(3).Take(4));
    }

    [Fact]
    public void AnalyticsEventsReachTheSDK()
    {
        string output = Output(() =>
        {
            // Salon runs inside the capture so that the character-selection event sent during the
            // transition is recorded too.
            Salon();
            MixpanelEventTracking.LogEvent("Haircut", "Style", "Bob");
            MixpanelEventTracking.LogPhotoTaken();
        });
        Assert.Contains("Event: Character Selected {Character Name: Mia, Hair Name: Mia Curly}", output);
        Assert.Contains("Event: Haircut {Style: Bob}", output);
        Assert.Contains("Event: Photo Taken {Character Name: Mia, Clothes Name: MiaDungarees}", output);
    }

    [Fact]
    public void PauseReportsTheMeanAndLowestFPS()
    {
        Salon();
        for (int i = 0; i < 200; i++)
        {
            // Player.Pause broadcasts OnApplicationPause(true) to started behaviours; after 200
            // frames at 1/64 s, the report must give 64 as the median.
            Player.Frame(1f / 64);
        }
        Assert.Contains("Session Median FPS: 64}", Output(() => Player.Pause(true)));
        // Ten frames with zero scaled time sit between the two runs. Then 40 frames at 1/16 s must
        // make 16 the lowest reported rate.
        Time.timeScale = 0f;
        Scenes.Frames(10);
        Time.timeScale = 1f;
        for (int i = 0; i < 40; i++)
        {
            Player.Frame(1f / 16);
        }
        Assert.Contains("Session Lowest FPS: 16 Scissors}", Output(() => Player.Pause(true)));
    }

    [Fact]
    public void StationDragPicksTheNearestAndEasesBack()
    {
        var stationManager = Salon().stationManager;
        var dragging = stationManager.stationDragging;
        Drag(900f, 300f);
        Assert.True(dragging.IsDragging());
        Assert.Equal(StationType.Shower, stationManager.station.type);
        // The drag covers 600 of 1024 pixels, so the numbers fit 10 units per screen width: 600 /
        // 1024 × 10 ≈ 5.86, giving a relative position of about 0.586. The last frame moved 60
        // pixels, so velocity is 60 / 1024 × 10 ≈ 0.586.
        Assert.Equal(1f - (10f - 600f / 1024 * 10f) / 10f, dragging.GetStationRelativePosition(), 3);
        Assert.Equal(60f / 1024 * 10f, dragging.velocity, 3);

        Release();
        Assert.False(dragging.IsDragging());
        // After release, the station must ease fully to one end, stop and sit at x = -10.
        Assert.Equal(1f, dragging.GetStationRelativePosition());
        Assert.Equal(0f, dragging.velocity);
        Assert.Equal(-10f, dragging.transform.localPosition.x);

        Drag(300f, 900f);
        Assert.Equal(60f / 1024 * 10f, dragging.velocity, 3);
        Assert.Equal(StationType.Cut, stationManager.station.type);
        Release();
    }

    [Fact]
    public void TweakerSliderRunsToMaxLessOneAndReturnsAChangeOnce()
    {
        Scenes.Load(0);
        Scenes.Frames(1);
        var tweaker = SingleBehaviour<ParameterTweaker>.Instance;
        ParameterTweaker.enabled = tweaker.showing = true;
        // PaintParameter is called outside any frame; its return value is the change it reports
        // for the parameter.
        Func<int> paint = () => tweaker.PaintParameter("Size", "Size", 0, 5);
        paint();
        Scenes.Tap(Scenes.Row(2, 1f));
        // A tap at the right end of the 0 to 5 range must give 4, and the next paint must report 0
        // because the change was already returned.
        Assert.Equal(4, paint());
        Assert.Equal(0, paint());

        Scenes.Tap(Scenes.Row(2, 1f));
        // Clearing after a second tap drops the pending change, so paint reports 0.
        tweaker.ClearParameters();
        Assert.Equal(0, paint());
    }

    [Fact]
    public void VoiceSliderStaysInsideTheSmallerVoiceSet()
    {
        Scenes.Load(0);
        Scenes.Frames(1);
        OpenTweaker();
        Scenes.Tap(Scenes.Row(7, 1f));
        Scenes.Tap(Scenes.Row(9, 1f));
        Scenes.Frames(1);
        // After the taps on rows 7 and 9, voice 0 of Mia must still be selected.
        Assert.Contains("Voice: 0 Mia Huff", Player.guiTexts);
    }

    [Fact]
    public void TouchGoesByPriorityPassesUsedOnAndPauses()
    {
        Salon();
        var touch = SingleBehaviour<SimplyTouch>.Instance;
        var calls = new List<string>();
        // Both tool-priority delegates must run before the station one. The first marks every
        // touch used, so the station's FilterTouch for an unused press must find none.
        touch.AddTouchDelegate(touches => calls.Add("station " + (SimplyTouch.FilterTouch(STTouchState.Press, false) != null)), STTouchPriority.station);
        touch.AddTouchDelegate(touches => touches.ForEach(t => t.Used = true), STTouchPriority.tool);
        touch.AddTouchDelegate(touches => calls.Add("tool"), STTouchPriority.tool);
        Player.Press(new Vector2(10f, 10f));
        Player.Frame(Scenes.frameTime);
        Assert.Equal(new[] { "tool", "station False" }, calls);
        Player.Release(new Vector2(10f, 10f));
        // This frame releases the mouse so the next tap starts from a clean state.
        Player.Frame(Scenes.frameTime);

        calls.Clear();
        // While deactivated, a full tap must reach no delegate. Reactivate restores touch handling
        // for the code that runs after this test.
        touch.Deactivate();
        Scenes.Tap(new Vector2(10f, 10f));
        Assert.Empty(calls);
        touch.Reactivate();
    }
}

/*
 * Each test launches the game with Play.Start, sometimes after saving coins, a high score or an
 * egg in PlayerPrefs. It then acts through Play.Do commands and GameTest's Drive helper. It checks
 * the results in four places: the text of Play.Screen, the lines the game prints to Output, the
 * values saved in PlayerPrefs, and the objects found by type, name or tag. Calling Play.Start
 * again inside a test relaunches the level from the current saves. Because levels are rebuilt,
 * objects are looked up again after each relaunch or reload rather than kept.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The jobs of the main level, one test each, played through play/'s commands.</summary>
public class MainLevelTests : GameTest
{
    /// <summary>
    /// This is found again on every read, so it always gives the character of the level that is
    /// current after a Play.Start or a reload.
    /// </summary>
    static Transform Character => Find<CharacterController>().transform;

    [Fact]
    public void Launch_shows_the_saved_coins_high_score_and_egg_and_plays_menu_music()
    {
        PlayerPrefs.SetFloat("myLocalCurrency", 12.5f);
        PlayerPrefs.SetInt("HighScore", 42);
        PlayerPrefs.SetString("selectedMaterial", "GoldEgg (Instance)");
        // The saves are written before Play.Start so that the launched level starts from them.
        Play.Start();

        // The value 12.5 appears with two decimals as 12.50. Carriage returns are stripped so the
        // multi-line match holds with either line ending.
        Assert.Contains("Coins: 12.50\nScoreTitle: High Score: \nScore: 42", Play.Screen().Replace("\r", ""));
        // The stub's material getter adds " (Instance)" only when the renderer does not own its
        // material. A bare "GoldEgg" therefore shows that the game assigned the saved egg through
        // material.
        Assert.Equal("GoldEgg", Character.GetChild(0).GetComponent<MeshRenderer>().material.name);
        Assert.Contains("[sound] MenuMusic", Output.ToString());
        Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void Return_starts_a_run_that_builds_the_world_and_counts_two_a_second()
    {
        Play.Start();
        Play.Do("Return");
        // The first build on Return lays 50 pieces tagged Platform.
        Assert.Equal(50, Tagged("Platform").Length);
        Assert.Contains("Buttons: Pause, Left, GoLeft, GoRight", Play.Screen());
        Assert.Contains("[ad] banner shown", Output.ToString());

        Drive(10);
        Assert.Contains("ScoreTitle: Score: ", Play.Screen());
        // Driving for 10 s is 500 frames of 0.02 s. At two points a second that gives a score of
        // 20.
        Assert.Contains("Score: 20", Play.Screen());
        Assert.Equal(19, Find<GameManager>().GetEggSpawnRate());
        Assert.NotNull(GameObject.Find("SeaPart(Clone)"));
        Assert.NotNull(GameObject.Find("Clouds(Clone)"));

        // This seed's first build lays two checkpoints: the road goes on from each one's NextSpawnPos.
        Play.Start();
        // The seed is set after Play.Start and before Return. That way the build on Return draws
        // seed 1's sequence from its beginning, whatever the launch itself drew.
        UnityEngine.Random.InitState(1);
        Play.Do("Return");
        // This asserts that no object tagged NextSpawnPos is left after that build.
        Assert.Empty(Tagged("NextSpawnPos"));
    }

    [Fact]
    public void Steering_turns_and_walks_the_character_while_the_road_is_recycled()
    {
        Play.Start();
        Play.Do("Play");
        GameObject firstPiece = Tagged("Platform")[0];
        Vector3 cameraOffset = Camera.main.transform.position - Character.position;
        Drive(6);
        // After 6 s of driving, the first road piece is gone while at least 50 pieces remain. This
        // shows that pieces are replaced rather than only removed.
        Assert.True(firstPiece == null);
        Assert.True(Tagged("Platform").Length >= 50);
        // The camera keeps its starting z offset from the character to three decimals, and the
        // RoadCleaner trails exactly 10 units behind it on z.
        Assert.Equal(cameraOffset.z, Camera.main.transform.position.z - Character.position.z, 3);
        Assert.Equal(-10f, Find<RoadCleaner>().transform.position.z - Character.position.z, 3);

        Play.Do("Space");
        // A forward.x of -0.707 is -sin 45°, a heading 45° to the left of straight ahead. Here
        // Left flips the heading to +0.707, while GoLeft and GoRight set it to -0.707 and +0.707.
        Assert.Equal(-0.707f, Character.forward.x, 3);
        Play.Do("Left");
        Assert.Equal(0.707f, Character.forward.x, 3);
        Play.Do("GoLeft");
        Assert.Equal(-0.707f, Character.forward.x, 3);
        Vector3 from = Character.position;
        Play.Do("wait 0.5");
        // In 0.5 s on the 45° diagonal the character moves 1.06 on each axis. That is 1.5 units
        // along the path (1.06 / 0.707), or 3 units a second.
        Assert.Equal(-1.06f, Character.position.x - from.x, 2);
        Assert.Equal(1.06f, Character.position.z - from.z, 2);
        Play.Do("GoRight");
        Assert.Equal(0.707f, Character.forward.x, 3);
    }

    [Fact]
    public void Eggs_baskets_and_checkpoint_diamonds_are_picked_up()
    {
        Play.Start();
        Play.Do("Return");
        GameObject[] pieces = Tagged("Platform");
        // Eggs start active on pieces 14, 29 and 44, which are the 15th, 30th and 45th, matching
        // GetEggCountInLevel's 15 when nothing has been picked up.
        Assert.Equal(new[] { 14, 29, 44 }, Enumerable.Range(0, 50).Where(i => pieces[i].transform.GetChild(0).gameObject.activeSelf));
        // An egg on the first piece and a gift basket on the second.
        Transform egg = pieces[0].transform.GetChild(0), basket = pieces[1].transform.GetChild(1);
        egg.gameObject.SetActive(true);
        basket.gameObject.SetActive(true);
        // This drives 0.8 s (40 frames) over both pickups. The basket adds exactly 3.00 and the
        // egg adds a value between 0.01 and 0.99, which gives the 3.01 to 3.99 range. The screen
        // lists the egg's value first and then 3.00.
        Drive(0.8f);
        float coins = float.Parse(Find<GameManager>().currencyText.text);
        Assert.InRange(coins, 3.01f, 3.99f);
        Assert.Contains("PickupValue: " + (coins - 3).ToString("n2") + "\nPickupValue: 3.00", Play.Screen().Replace("\r", ""));
        // Both pickups are destroyed on contact, and their PickupValue lines are gone after 2 more
        // seconds.
        Assert.True(egg == null && basket == null);
        Drive(2);
        Assert.DoesNotContain("PickupValue", Play.Screen());

        // A new run from a checkpoint laid at the start: the character walks into its diamonds.
        Play.Start();
        Find<Path1>().CreateCheckpoint();
        Play.Do("wait 0.02");
        Play.Do("Return");
        Play.Do("GoLeft");
        Play.Do("wait 1");
        Assert.NotNull(GameObject.Find("RabbitEggSpawner(Clone)"));
        Assert.Empty(Tagged("RedDiamond").Concat(Tagged("GreenDiamond")).Concat(Tagged("BlueDiamond")));
        Play.Do("wait 2");
        // The name "Glowing" has no " (Instance)" suffix, so the game set that material through
        // the material setter.
        Assert.Equal("Glowing", GameObject.Find("GlowingPlat").GetComponent<MeshRenderer>().material.name);
        // 50 pieces at the start, 50 for the diamond and 50 for CreateNewPath: an egg on every 15th,
        // the 5th and 10th eggs placed are gift baskets.
        pieces = Tagged("Platform");
        Assert.Equal(150, pieces.Length);
        // Over 150 pieces an egg goes on every 15th, which makes 10 placements. The 5th and 10th
        // of those are baskets, leaving 8 eggs and 2 baskets.
        Assert.Equal(8, pieces.Count(p => p.transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal(2, pieces.Count(p => p.transform.GetChild(1).gameObject.activeSelf));
    }

    [Fact]
    public void Falling_off_saves_the_run_and_reloads_the_level()
    {
        PlayerPrefs.SetFloat("myLocalCurrency", 5);
        PlayerPrefs.SetInt("HighScore", 1);
        Play.Start();
        GameManager game = Find<GameManager>();
        Play.Do("Return");
        // Nothing steers in this loop, so the character walks off the road. The loop stops as soon
        // as GameStarted turns false, or after 100 waits of 0.1 s (10 s).
        for (int i = 0; i < 100 && game.GameStarted; i++) Play.Do("wait 0.1");

        Assert.False(game.GameStarted);
        Assert.True(Character.GetComponent<Rigidbody>().velocity.y < -10);
        Assert.True(GameObject.FindGameObjectWithTag("EndGameAnimation").GetComponent<Animator>().GetBool("BringClouds"));
        // The run picked nothing up, so the saved balance stays at 5, while the score of the run
        // raises the high score above 1.
        Assert.Equal(5, PlayerPrefs.GetFloat("myLocalCurrency"));
        Assert.True(PlayerPrefs.GetInt("HighScore") > 1);
        Assert.Equal(0, PlayerPrefs.GetInt("Death"));
        Assert.Contains("[ad] banner hidden", Output.ToString());
        Play.Do("wait 1.6");
        // 1.6 s after the fall the level has been reloaded and the old GameManager destroyed.
        Assert.True(game == null);
        Assert.Contains("ScoreTitle: High Score: \nScore: " + PlayerPrefs.GetInt("HighScore"), Play.Screen().Replace("\r", ""));
        // The next run's banner takes the place of the last one, which is destroyed.
        Play.Do("Play");
        Assert.EndsWith("[ad] banner destroyed\n[ad] banner shown", Output.ToString().Replace("\r", "").Trim());
    }

    [Fact]
    public void Pause_stops_the_game_time_and_resumes_it()
    {
        Play.Start();
        Play.Do("Return");
        Play.Do("Pause");
        Vector3 at = Character.position;
        string score = Find<GameManager>().highScoreText.text;
        Play.Do("wait 1");
        // While paused, timeScale is 0, so over 1 s neither the position nor the score text
        // changes. Pausing again sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(at, Character.position);
        Assert.Equal(score, Find<GameManager>().highScoreText.text);
        Play.Do("Pause");
        Play.Do("wait 0.2");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(at.z, Character.position.z);
    }

    [Fact]
    public void P_writes_a_1920_by_1080_screenshot()
    {
        Play.Start();
        Play.Do("P");
        string png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
        byte[] header = File.ReadAllBytes(png).Take(24).ToArray();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, header.Take(4));
        // A PNG starts with an 8-byte signature, a 4-byte chunk length and the IHDR type. Width is
        // therefore the big-endian integer at bytes 16 to 19, and height is at bytes 20 to 23.
        Assert.Equal(1920, (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19]);
        Assert.Equal(1080, (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23]);
    }

    [Fact]
    public void Settings_switch_the_projection_and_apply_the_field_of_view()
    {
        Play.Start();
        Play.Do("Settings");
        Play.Do("wait 1.9");
        // The settings panel has not appeared by 1.9 s but has by 2.0 s. The button of the
        // projection in use is listed with "(off)".
        Assert.DoesNotContain("Perspective", Play.Screen());
        Play.Do("wait 0.1");
        Assert.Contains("FovValue: 60", Play.Screen());
        Assert.Contains("Perspective (off), Orthographic, Back", Play.Screen());

        Play.Do("Orthographic");
        Assert.True(Camera.main.orthographic);
        Assert.Contains("Perspective, Orthographic (off), Back", Play.Screen());
        // The FOV slider is listed only in perspective mode.
        Assert.DoesNotContain("Slider FOV", Play.Screen());
        Play.Do("Perspective");
        Assert.False(Camera.main.orthographic);
        Play.Do("FOV 75");
        Assert.Contains("FovValue: 75", Play.Screen());
        // Moving the slider only updates the label. The camera takes 75 when Back is pressed.
        Assert.Equal(60, Camera.main.fieldOfView);
        Play.Do("Back");
        Assert.Equal(75, Camera.main.fieldOfView);
        Assert.DoesNotContain("FovValue", Play.Screen());

        Play.Do("Camera");
        // Each Camera command toggles the projection, starting here from perspective.
        Assert.False(Camera.main.orthographic);
        Play.Do("Camera");
        Assert.True(Camera.main.orthographic);
    }

    [Fact]
    public void Delete_Data_clears_the_saves_and_Add_Money_sets_1500_coins()
    {
        PlayerPrefs.SetFloat("myLocalCurrency", 5);
        PlayerPrefs.SetInt("HighScore", 9);
        PlayerPrefs.SetString("selectedMaterial", "GoldEgg (Instance)");
        Play.Start();
        Play.Do("Delete Data");
        Assert.False(PlayerPrefs.HasKey("HighScore") || PlayerPrefs.HasKey("selectedMaterial"));
        // Delete Data removes both keys and the prefs file itself.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
        // A run that ends next saves from the new balance.
        Play.Do("Return");
        Find<GameManager>().EndGame();
        // The balance saved by EndGame is 0, not the 5 saved before Delete Data.
        Assert.Equal(0, PlayerPrefs.GetFloat("myLocalCurrency"));
        Play.Do("wait 1.6");
        Play.Do("Add Money");
        Play.Do("Add Money");
        // Two presses still give 1500, not 3000, so Add Money sets the balance rather than adding
        // to it.
        Assert.Equal(1500, PlayerPrefs.GetFloat("myLocalCurrency"));
        Play.Do("Return");
        Find<GameManager>().EndGame();
        Assert.Equal(1500, PlayerPrefs.GetFloat("myLocalCurrency"));
    }

    [Fact]
    public void Scenery_moves_as_its_scripts_say()
    {
        Play.Start();
        Transform bunny = Find<BunnyMovement>().transform;
        Find<WaterManager>().InitiateWorld();
        Find<Path1>().CreateClouds();
        Transform clouds = Find<CloudManager>().transform;
        Play.Do("wait 1");
        // The bunny eases toward its second point (z 6), and back after 3 s.
        Assert.InRange(bunny.position.z, 3.5f, 5.9f);
        Assert.NotEqual(Vector3.zero, clouds.position);
        Assert.All(new[] { "Rock", "Tree", "Bush" }, name => Assert.Equal("Untagged", GameObject.Find(name).tag));
        // The scenery objects keep the tag Untagged, and none are tagged GroundObjects.
        Assert.Empty(Tagged("GroundObjects"));
        Assert.NotEqual(0f, GameObject.Find("Rock").transform.rotation.y);
        Play.Do("wait 3");
        Assert.InRange(bunny.position.z, 2f, 4.5f);
        Play.Do("wait 56");
        // After 60 s in all, exactly two SeaPart clones remain, at z 100 and z 200.
        Assert.Equal(new[] { 100f, 200f }, Object.FindObjectsOfType<Transform>().Where(t => t.name == "SeaPart(Clone)").Select(t => t.position.z));
    }
}

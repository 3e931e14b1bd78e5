using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The three scenes of the build (0 MainLevel, 1 ShopScene, 2 CreditsScene), made as their scene files
/// would be: objects, components and the fields the scripts read, set before Awake. Prefabs sit under
/// an inactive "Prefabs" object, so they are only copied.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene("MainLevel", MainLevel);
        SceneManager.AddScene("ShopScene", ShopScene);
        SceneManager.AddScene("CreditsScene", CreditsScene);
    }

    static Material[] Materials() => Resources.LoadAll("Materials", typeof(Material)).Cast<Material>().ToArray();

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = (parent == null ? Vector3.zero : parent.position) + new Vector3(x, y, z);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static GameObject Box(string name, Transform parent, float x, float y, float z, float width, float height, bool trigger, string tag = "Untagged")
    {
        var gameObject = Make(name, parent, x, y, z, tag);
        var collider = gameObject.AddComponent<Collider>();
        collider.size = new Vector3(width, height, width);
        collider.isTrigger = trigger;
        return gameObject;
    }

    static Text Label(string name, Transform parent = null, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Click(string name, Transform parent, Action onClick = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void Paint(GameObject gameObject, Material material) => gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;

    static void MainLevel()
    {
        Material[] materials = Materials();
        var road = new Material { name = "Road" };
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);

        Make("AdManager").AddComponent<AdManager>();
        var music = Make("Music");
        music.AddComponent<AudioSource>();
        var loop = music.AddComponent<BackgroundLoop>();
        loop.MenuMusic = Clip("MenuMusic");
        loop.ShopMusic = Clip("ShopMusic");

        // The character stands on the start platform facing the right diagonal.
        Box("StartPlatform", null, 0, 0, 0, 2, 0.5f, false);
        var character = Make("Character", null, 0, 0.4f, 0);
        character.transform.rotation = Quaternion.Euler(0, 45, 0);
        var player = character.AddComponent<CharacterController>();
        character.AddComponent<Rigidbody>();
        character.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        character.AddComponent<AudioSource>();
        var body = Make("Body", character.transform);
        Paint(body, materials[0]);
        body.AddComponent<Animator>();
        player.eggPickupSound = Clip("EggPickup");
        player.giftPickupSound = Clip("GiftPickup");
        typeof(CharacterController).GetField("_glowingPlat", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(player, new Material { name = "Glowing" });
        var popup = Make("CrystalEffect", prefabs.transform);
        popup.AddComponent<FadeManager>();
        Label("PickupValue", Make("Canvas", popup.transform).transform);
        player.CrystalEffect = popup;
        player.RabbitEggSpawner = Make("RabbitEggSpawner", prefabs.transform);

        var camera = Make("Main Camera", null, -4, 8, -4, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<FollowCam>().Target = character.transform;
        // The road cleaner sweeps a wide band 10 behind the character.
        var cleaner = Make("RoadCleaner", null, 0, 0, -10);
        var sweep = cleaner.AddComponent<Collider>();
        sweep.size = new Vector3(20, 10, 1);
        sweep.isTrigger = true;
        cleaner.AddComponent<Rigidbody>().useGravity = false;
        cleaner.AddComponent<RoadCleaner>().Target = character.transform;

        var game = Make("GameManager").AddComponent<GameManager>();
        game.currencyText = Label("Coins");
        game.highScoreTitleText = Label("ScoreTitle");
        game.highScoreText = Label("Score");
        game.defaultStartingMaterial = materials.First(m => m.name == "EggLement");
        var menu = Make("Menu", tag: "uiElements");
        var animations = Make("MMAnimationManager").AddComponent<MMAnimationManager>();
        animations.StartElements = Make("StartElements").AddComponent<Animator>();
        animations.UiElements = menu.AddComponent<Animator>();
        Click("Play", menu.transform, game.StartGame);
        Click("Shop", menu.transform, animations.EnterShop);
        Click("Settings", menu.transform, animations.EnterSettings);
        Click("Credits", menu.transform, game.LoadCreditsLevel);
        Click("Delete Data", menu.transform, game.DeleteAllData);
        Click("Add Money", menu.transform, game.AddMoney);
        Click("Camera", menu.transform, game.CameraSetting);
        Click("Pause", null, game.PauseGame);
        game.LeftButton = Click("Left", null, player.Switch);
        Click("GoLeft", null, player.GoLeft);
        Click("GoRight", null, player.GoRight);
        Make("EndGameClouds", tag: "EndGameAnimation").AddComponent<Animator>();

        var settingsArea = Make("SettingsArea");
        var settings = settingsArea.AddComponent<SettingsManager>();
        settings.CameraPerspective = Click("Perspective", settingsArea.transform);
        settings.CameraOrtographic = Click("Orthographic", settingsArea.transform);
        settings.FovSlider = Make("FOV", settingsArea.transform).AddComponent<Slider>();
        settings.FovSlider.onValueChanged.AddListener(value => settings.OnSliderChange());
        settings.FovSliderObject = settings.FovSlider.gameObject;
        settings.SliderValue = Label("FovValue", settingsArea.transform);
        Click("Back", settingsArea.transform, settings.GoBack);
        settingsArea.SetActive(false);
        game.SettingsArea = settingsArea;

        // A road piece is a solid box; child 0 an egg, child 1 a gift basket, both hidden until placed.
        var path = Make("Path").AddComponent<Path1>();
        var piece = Box("Road", prefabs.transform, 0, 0, 0, 1, 0.5f, false, "Platform");
        var egg = Box("Egg", piece.transform, 0, 0.5f, 0, 0.5f, 0.5f, true, "Eggs");
        Paint(egg, materials[0]);
        egg.SetActive(false);
        Box("GiftBasket", piece.transform, 0, 0.5f, 0, 0.5f, 0.5f, true, "GiftBasket").SetActive(false);
        path.StraightLinePrefab = piece;
        // A checkpoint is a square floor entered at its back right corner; the road goes on at NextSpawnPos.
        var checkpoint = Box("CheckPoint", prefabs.transform, 0, 0, 0, 8, 0.5f, false);
        Make("NextSpawnPos", checkpoint.transform, -2.8f, 0, 4.2f, "NextSpawnPos");
        Box("RedDiamond", checkpoint.transform, 1, 0.5f, -3, 0.6f, 0.6f, true, "RedDiamond");
        Box("GreenDiamond", checkpoint.transform, 2, 0.5f, -2, 0.6f, 0.6f, true, "GreenDiamond");
        Box("BlueDiamond", checkpoint.transform, 3, 0.5f, -1, 0.6f, 0.6f, true, "BlueDiamond");
        Paint(Box("GlowingPlat", checkpoint.transform, 0, 0.5f, 0, 1, 0.5f, true, "GlowingPlat"), road);
        Box("CreateNewPath", checkpoint.transform, -2, 0.5f, 2, 1, 0.5f, true, "CreateNewPath");
        path.CheckPoint = checkpoint;
        var clouds = Make("Clouds", prefabs.transform, 0, 3, 0);
        clouds.AddComponent<CloudManager>().speed = 1;
        path.clouds = clouds;
        Make("SpawnerManager").AddComponent<SpawnerManager>();

        var water = Make("WaterManager").AddComponent<WaterManager>();
        water.InitialWater = Make("Sea", null, 0, -5, 0);
        water.SeaElement = Make("SeaPart", prefabs.transform);
        water.Offset = 100;
        Make("Rock", null, -6, 0, 3, "GroundObjects");
        Make("Tree", null, 6, 0, 5, "GroundObjects");
        Make("Bush", null, -7, 0, 9, "GroundObjects");

        var bunny = Make("Bunny", null, -5, 0, 2).AddComponent<BunnyMovement>();
        bunny.Bunny = bunny.transform;
        bunny.Position1 = Make("BunnyPoint1", null, -5, 0, 2).transform;
        bunny.Position2 = Make("BunnyPoint2", null, -5, 0, 6).transform;
        bunny.Smooth = 2;
        bunny.Time = 3;
        bunny.Direction = 1;
        bunny.CurrentState = "";
    }

    static void ShopScene()
    {
        var shopManager = Make("ShopManager");
        var shop = shopManager.AddComponent<ShopManager>();
        shopManager.AddComponent<AudioSource>();
        shop.getRewardClip = Clip("RewardClip");
        shop.currencyText = Label("Coins");
        shop.congratsText = Label("Congratulations");
        shop.CollectRewardButton = Click("Receive Reward", null, shop.ReceiveReward);
        shop.CollectRewardButton.gameObject.AddComponent<Image>();
        Label("RewardLabel", shop.CollectRewardButton.transform);
        Click("Watch Ad", null, shop.ShowRewardedAD);
        Click("Back", null, shop.ReturnToMm);
        Make("AnimationManager").AddComponent<AnimationManager>();

        // One button an egg, named after its material; child 0 holds the egg until it is owned, child 1 is the price.
        Material[] materials = Materials();
        for (int i = 0; i < materials.Length; i++)
        {
            var button = Click(materials[i].name, null);
            button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<AudioSource>();
            var unlock = button.gameObject.AddComponent<UnlockEgg>();
            unlock.EggNotAvailableClip = Clip("EggNotAvailable");
            unlock.eggUnWraptSound = Clip("EggUnwrapped");
            unlock.EggSelectedClip = Clip("EggSelected");
            var holder = Make("EggHolder", button.transform);
            var egg = Make("Egg", holder.transform, tag: "ShopEgg");
            egg.AddComponent<Animator>();
            Paint(egg, materials[i]);
            holder.SetActive(false);
            Label(materials[i].name + " price", button.transform, (i * 50).ToString());
        }
        var demo = Make("DemoShopCharacter");
        demo.AddComponent<Animator>();
        demo.AddComponent<DemoShopCharacter>();
    }

    static void CreditsScene()
    {
        var credits = Make("CreditsManager").AddComponent<CreditsManager>();
        Click("Privacy Policy", null, credits.OpenPrivacyPolicy);
        Click("Website", null, credits.OpenWebsite);
        Click("Instagram", null, credits.OpenInstagram);
        Click("Back", null, credits.GetBackToGame);
    }
}

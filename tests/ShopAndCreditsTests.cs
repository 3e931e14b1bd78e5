/*
 * Drives the shop and credits scenes through Play.Do commands and checks the results in the screen
 * text, the printed sound, ad and link lines, the saves, and the animators and music player.
 * OpenShop relaunches and waits 1 s before the shop's objects are looked up.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The shop, the rewarded ad, the credits and the music, played through play/'s commands.</summary>
public class ShopAndCreditsTests : GameTest
{
    /// <summary>
    /// Carriage returns are stripped so the multi-line matches hold with either line ending.
    /// </summary>
    static string Screen => Play.Screen().Replace("\r", "");

    /// <summary>
    /// Reads isSpinning on the Animator found two children below the named egg object.
    /// </summary>
    static bool Spins(string egg) =>
        GameObject.Find(egg).transform.GetChild(0).GetChild(0).GetComponent<Animator>().GetBool("isSpinning");

    static void OpenShop()
    {
        Play.Start();
        Play.Do("Shop");
        Play.Do("wait 1");
    }

    [Fact]
    public void The_shop_sells_and_selects_eggs_that_the_character_then_wears()
    {
        PlayerPrefs.SetFloat("myLocalCurrency", 120);
        OpenShop();
        Assert.StartsWith("== ShopScene\nCoins: 120.00", Screen);
        Assert.Equal("EggLement", PlayerPrefs.GetString("selectedEgg"));
        Assert.True(Spins("EggLement"));

        // RainbowEgg costs 100, so 120 becomes 20. Buying also marks the egg owned with 1 and
        // selects it.
        Play.Do("RainbowEgg");
        Assert.Contains("[sound] EggUnwrapped", Output.ToString());
        Assert.Contains("Coins: 20.00", Screen);
        Assert.Equal(20, PlayerPrefs.GetFloat("myLocalCurrency"));
        Assert.Equal(1, PlayerPrefs.GetInt("RainbowEgg"));
        Assert.Equal("RainbowEgg", PlayerPrefs.GetString("selectedEgg"));
        Assert.True(Spins("RainbowEgg") && !Spins("EggLement"));

        // The StripedEgg costs 150, more than the 20 left, so nothing is charged or saved.
        Play.Do("StripedEgg");
        Assert.Contains("[sound] EggNotAvailable", Output.ToString());
        Assert.Equal(20, PlayerPrefs.GetFloat("myLocalCurrency"));
        Assert.False(PlayerPrefs.HasKey("StripedEgg"));
        Assert.Contains("StripedEgg price: 150", Screen);

        Play.Do("EggLement");
        Assert.Contains("[sound] EggSelected", Output.ToString());
        Assert.Equal("EggLement", PlayerPrefs.GetString("selectedEgg"));
        Assert.True(Spins("EggLement") && !Spins("RainbowEgg"));
        Play.Do("RainbowEgg");
        // An egg already owned is only selected again, so the balance stays at 20.
        Assert.Equal(20, PlayerPrefs.GetFloat("myLocalCurrency"));

        Play.Do("Back");
        Assert.StartsWith("== MainLevel", Screen);
        Assert.Equal("RainbowEgg", Object.FindObjectOfType<CharacterController>().transform.GetChild(0).GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void Watching_the_rewarded_ad_gives_ten_coins()
    {
        PlayerPrefs.SetFloat("myLocalCurrency", 5);
        OpenShop();
        Assert.Contains("Buttons: Receive Reward (off)", Screen);
        // A video closed before its end gives nothing.
        var video = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
        // When ClosedEarly is set, the video gives no reward, and the Receive Reward button stays
        // off.
        video.ClosedEarly = true;
        Play.Do("Watch Ad");
        Play.Do("wait 0.5");
        Assert.Contains("Buttons: Receive Reward (off)", Screen);
        video.ClosedEarly = false;

        Play.Do("Watch Ad");
        Assert.Contains("[ad] rewarded video shown", Output.ToString());
        Play.Do("wait 0.5");
        Assert.Contains("Congratulations: Congratulations,you received 10 coins\nRewardLabel: Receive Reward", Screen);
        Assert.Contains("Buttons: Receive Reward, ", Screen);

        Play.Do("Receive Reward");
        // The reward adds 10 to the balance of 5, and the texts are cleared again.
        Assert.Equal(15, PlayerPrefs.GetFloat("myLocalCurrency"));
        Assert.Contains("Coins: 15.00\nCongratulations: \nRewardLabel: \n", Screen);
        Assert.Contains("Buttons: Receive Reward (off)", Screen);
    }

    [Fact]
    public void Credits_hide_the_banner_open_their_links_and_go_back()
    {
        Play.Start();
        // A banner is requested first so that Credits has one to hide.
        AdManager.instance.RequestBanner();
        Play.Do("Credits");
        Assert.Equal("== CreditsScene\nButtons: Privacy Policy, Website, Instagram, Back", Screen);
        Assert.EndsWith("[ad] banner hidden", Output.ToString().Trim());
        Play.Do("Privacy Policy");
        Play.Do("Website");
        Play.Do("Instagram");
        Assert.EndsWith("[browser] https://www.studio.example/privacy-policy\n[browser] https://www.studio.example\n[browser] https://www.instagram.com/examplestudio/",
            Output.ToString().Replace("\r", "").Trim());
        Play.Do("Back");
        Assert.StartsWith("== MainLevel", Screen);
    }

    [Fact]
    public void One_music_player_plays_menu_music_except_in_the_shop()
    {
        Play.Start();
        BackgroundLoop player = BackgroundLoop.Instance;
        string Playing() => Object.FindObjectsOfType<BackgroundLoop>().Single().GetComponent<AudioSource>().clip.name;
        Assert.Equal("MenuMusic", Playing());
        Play.Do("Shop");
        Play.Do("wait 1");
        Assert.Equal("ShopMusic", Playing());
        Play.Do("Back");
        Assert.Equal("MenuMusic", Playing());
        Play.Do("Credits");
        Assert.Equal("MenuMusic", Playing());
        // A single BackgroundLoop exists across every scene change, and it is the same instance
        // throughout. Only its clip changes.
        Assert.Same(player, BackgroundLoop.Instance);
    }
}

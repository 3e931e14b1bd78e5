/*
 * Calls single decisions of the shop, the spawner, the ad schedule and the egg loader directly on
 * objects of a freshly started level, and checks the value each returns or saves.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules with branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Eggs_come_closer_together_as_more_are_picked_up()
    {
        Play.Start();
        var spawner = Find<SpawnerManager>();
        // The inputs sit on both sides of each step. From 0 to 5 eggs picked up the spacing is 15,
        // from 6 to 10 it is 12, from 11 to 20 it is 10, and from 21 up it is 5.
        Assert.Equal(new[] { 15, 15, 12, 12, 10, 10, 5 }, new[] { 0, 5, 6, 10, 11, 20, 21 }.Select(spawner.GetEggCountInLevel));
    }

    [Fact]
    public void The_interstitial_shows_on_the_fourth_death_then_every_third()
    {
        Play.Start();
        var game = Find<GameManager>();
        var shown = new int[7];
        for (int death = 0; death < 7; death++)
        {
            // EndGame runs seven times on the same GameManager without a reload. The interstitial
            // appears on the 4th and 7th calls.
            game.EndGame();
            shown[death] = Regex.Matches(Output.ToString(), "interstitial shown").Count;
        }
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 2 }, shown);
        Assert.Equal(0, PlayerPrefs.GetInt("Death"));
    }

    [Fact]
    public void The_saved_egg_is_matched_by_the_name_before_its_first_space()
    {
        string Wears()
        {
            Play.Start();
            return Find<CharacterController>().transform.GetChild(0).GetComponent<MeshRenderer>().material.name;
        }
        Assert.Equal("EggLement", Wears());
        PlayerPrefs.SetString("selectedMaterial", "RainbowEgg (Instance)");
        Assert.Equal("RainbowEgg", Wears());
        PlayerPrefs.SetString("selectedMaterial", "Lost (Instance)");
        // An unknown saved name falls back to the default egg, which wears the renderer's "
        // (Instance)" copy.
        Assert.Equal("EggLement (Instance)", Wears());
    }

    [Fact]
    public void A_price_is_charged_and_saved_only_when_the_coins_cover_it()
    {
        PlayerPrefs.SetFloat("myLocalCurrency", 100);
        Play.Start();
        Play.Do("Shop");
        Play.Do("wait 1");
        var shop = Find<ShopManager>();
        // A price of 100.5 exceeds the 100 coins and is refused with the balance untouched. A
        // price of exactly 100 is charged, leaving 0.
        Assert.False(shop.CanPlayerBeCharged("100.5"));
        Assert.Equal(100, PlayerPrefs.GetFloat("myLocalCurrency"));
        Assert.True(shop.CanPlayerBeCharged("100"));
        Assert.Equal(0, PlayerPrefs.GetFloat("myLocalCurrency"));
        Assert.Contains("Coins: 0.00", Play.Screen());
    }
}

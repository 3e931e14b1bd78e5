using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules with branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Eggs_come_closer_together_as_more_are_picked_up()
    {
        var spawner = new GameObject("SpawnerManager").AddComponent<SpawnerManager>();
        Assert.Equal(new[] { 15, 15, 12, 12, 10, 10, 5 }, new[] { 0, 5, 6, 10, 11, 20, 21 }.Select(spawner.GetEggCountInLevel));
    }
}

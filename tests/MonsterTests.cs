using UnityEngine;
using Xunit;

public class MonsterTests : GameTest
{
    // Job 17: a monster is hurt, dies at 0, counts as killed and drops its items, which Steve picks up.
    [Fact]
    public void A_monster_is_hurt_dies_counts_as_killed_and_drops_its_items()
    {
        var level = Level.Build();
        var prefab = Level.Zombie(health: 5);
        var body = prefab.GetComponent<Enemy>();
        body.FallenStuff = new[] { Level.Drop(Stuff.Type.Zombie_meat) };
        body.MaxFallCount = new[] { 3f };
        body.FallPercentage = new[] { 1f };
        prefab.transform.position = new Vector3(1.5f, 5, 12);
        level.steve.transform.position = new Vector3(0, 5, 12);
        var zombie = Object.Instantiate(prefab).GetComponent<Enemy>();
        Engine.Step();

        zombie.Hurt(2);
        Assert.Equal(3, zombie.Health);
        Assert.Equal(new Color(2, 0, 0), zombie.Skinmeshrenderer[0].material.color);
        zombie.Hurt(3);
        Engine.Step();
        Assert.True(zombie.IsDead);
        Assert.True(zombie != null);

        Engine.Run(1.5f);
        Assert.True(zombie == null);
        Assert.Equal(1, level.manager.MonsterKillCount);
        var picked = level.bag.slots[0].iteminfo;
        Assert.Equal((int)Stuff.Type.Zombie_meat, picked.ItemID);
        Assert.InRange(picked.ItemAmount, 1, 3);
    }
}

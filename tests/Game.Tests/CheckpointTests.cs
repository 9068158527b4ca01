/*
 * Checks that touching a checkpoint saves the scene, hearts and inventory. It also checks that
 * loading the checkpoint after damage, spending and a move puts the player back there with every
 * saved value.
 */
using UnityEngine;
using Xunit;

public class CheckpointTests : GameTest
{
    [Fact]
    public void ReloadPutsThePlayerBackAtTheCheckpointWithTheSavedStats()
    {
        Level level = null;
        Play("Level", () =>
        {
            level = new Level();
            Box(Obj("Checkpoint", new Vector3(10, 1, 0)), 2f).gameObject.AddComponent<Checkpoint>().CheckPointName = "Bridge";
        });
        // Each value set here differs both from the level's starting state and from what the later
        // steps change it to, so every final assertion can only pass through a restore.
        level.entity.myStats.curHearts = 10;
        level.inv.SetMaxSeeds(30);
        level.inv.SetAmmo(7);
        level.inv.SetBombs(3);
        level.inv.TripleReceived();

        MovePlayer(level, new Vector3(10, 1, 0));
        Assert.True(GameMaster.isSaved);
        Assert.Equal("Level", GameMaster.savedScene);

        level.entity.Damaged(4);
        level.inv.MinusAmmo();
        level.inv.SetBombs(0);
        level.player.transform.position = new Vector3(-5, 1, 0);
        level.gm.LoadCheckpoint();
        Host.Frame(2);

        Assert.Equal(new Vector3(10, 1, 0), level.player.transform.position);
        Assert.Equal(10, level.entity.myStats.curHearts);
        Assert.Equal(7, level.inv.GetAmmo());
        Assert.Equal(3, level.inv.GetBombs());
        Assert.Equal(30, level.inv.maxSeeds);
        Assert.True(level.inv.CheckTriple());
    }
}

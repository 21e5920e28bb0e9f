using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests
{
    /// <summary>
    /// Block x and z are stored as ints and compared with truncated coordinates, so BlockAt(0,
    /// Scene.BlockSize) matches a block at z == (int)Scene.BlockSize; inactive blocks are ignored.
    /// </summary>
    static bool BlockAt(float x, float z)
    {
        return gd_ScrBlockManager.instance.createdBlocks.Any(b => b.x == (int)x && b.z == (int)z && b.block.activeSelf);
    }

    [Fact]
    public void DrivingLaysTheNextBlocksWithTraffic()
    {
        Play.Start();
        Play.RunGame(240);
        Assert.True(BlockAt(0, Scene.BlockSize));
        GameObject next = gd_ScrBlockManager.instance.createdBlocks.First(b => b.z == (int)Scene.BlockSize).block;
        Assert.NotEmpty(next.GetComponentsInChildren<ScrTrafficCar>());
    }

    [Fact]
    public void RoadBlocksRiseAheadAtTheirLevelAndAreClearedInThePool()
    {
        Play.Start();
        Play.RunGame(240);
        GameObject next = gd_ScrBlockManager.instance.createdBlocks.First(b => b.z == (int)Scene.BlockSize).block;
        // The score is set directly and two frames let the game react; a score of 310 is expected
        // to give difficulty 2 and to show the second point of the block's third roadblock prefab.
        ScrGameManager.instance.earnedScore = 310;
        Engine.Frames(2);
        Assert.Equal(2, ScrGameManager.instance.currentDifficulty);
        Assert.True(next.GetComponent<gd_ScrBlockController>().copRoadBlockPrefabs[2].points[1].gameObject.activeSelf);
        ScrCarController car = Play.Car();
        GameObject barrier = null;
        // Runs up to 600 frames until an active object whose name ends in "Barrier" stands more
        // than 10 units ahead of the car in z.
        for (int i = 0; i < 600 && !barrier; i++)
        {
            Engine.Frame();
            barrier = Engine.AllObjects().FirstOrDefault(g => g.name.EndsWith("Barrier") && g.activeInHierarchy
                && g.transform.position.z > car.transform.position.z + 10);
        }
        Assert.True(barrier);

        // Opening the menu must hide the barrier and its point, yet leave the barrier's parent
        // generator enabled.
        ScrGuiManager.instance.Switch(SectionEnum.menu);
        Assert.False(barrier.activeSelf);
        Assert.True(barrier.transform.parent.GetComponent<ScrAiGenerator>().enabled);
        Assert.False(next.GetComponent<gd_ScrBlockController>().copRoadBlockPrefabs[2].points[1].gameObject.activeSelf);
    }

    [Fact]
    public void NoSecondBlockAtOneSpotAndFarBlocksGoBackToThePool()
    {
        Play.Start();
        gd_ScrBlockManager blocks = gd_ScrBlockManager.instance;
        // The point (0.4, 0, 0.7) still holds exactly one block; moving the car 1000 units away
        // must then return it to the pool, which grows by one.
        blocks.CreateBlockAtPos(new Vector3(0.4f, 0, 0.7f), "top");
        Assert.Single(blocks.createdBlocks);
        GameObject first = blocks.createdBlocks[0].block;
        int pool = blocks.blocksPrefab.Count;
        Play.Car().transform.position = new Vector3(0, 0, 1000);
        Engine.Frames(2);
        Assert.False(first.activeSelf);
        Assert.Empty(blocks.createdBlocks);
        Assert.Equal(pool + 1, blocks.blocksPrefab.Count);
    }

    [Fact]
    public void TreesBreakForScoreAndRegrow()
    {
        Play.Start();
        Play.RunGame(1);
        GameObject tree = gd_ScrBlockManager.instance.createdBlocks[0].block.GetComponentInChildren<ScrDestroyableObject>().gameObject;
        // Putting the car on the tree breaks it: the score equals the tree reward, the mesh is
        // hidden, and the first child is shown until 300 frames later.
        Play.Car().transform.position = tree.transform.position;
        Engine.Frames(2);
        Assert.Equal(ScrGameManager.instance.getScoreWhenTreeDie, ScrGameManager.instance.earnedScore);
        Assert.False(tree.GetComponent<MeshRenderer>().enabled);
        Assert.True(tree.transform.GetChild(0).gameObject.activeSelf);
        Play.Car().transform.position = new Vector3(0, 0, 40);
        Engine.Frames(300);
        Assert.True(tree.GetComponent<MeshRenderer>().enabled);
        Assert.False(tree.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void StaticObjectsDamageWhatHitsThemBreakAndRegenerate()
    {
        Play.Start();
        Play.RunGame(1);
        ScrStaticObjects hydrant = gd_ScrBlockManager.instance.createdBlocks[0].block.GetComponentInChildren<ScrStaticObjects>();
        Play.Car().transform.position = hydrant.transform.position;
        Engine.Frames(2);
        // A collision costs the car exactly the hydrant's maxDamage.
        Assert.Equal(Play.Car().maxHealth - hydrant.maxDamage, Play.Car().health);
        hydrant.SendMessage("ApplyDamage", 50f);
        Assert.False(hydrant.mainBody.activeSelf);
        Assert.True(hydrant.destroyedBody.activeSelf);
        Engine.Frames(330);
        Assert.True(hydrant.mainBody.activeSelf);
        Assert.False(hydrant.destroyedBody.activeSelf);
        // Straight after regrowth, a hit of maxDamage is expected to leave the main body up.
        hydrant.SendMessage("ApplyDamage", hydrant.maxDamage);
        Assert.True(hydrant.mainBody.activeSelf);
    }

    [Fact]
    public void TrafficWakesNearThePlayerHitsOnceAndStops()
    {
        Play.Start();
        Play.RunGame(1);
        // Picks a traffic car behind the origin; it must not be moving before the player comes
        // near.
        ScrTrafficCar traffic = gd_ScrBlockManager.instance.createdBlocks[0].block.GetComponentsInChildren<ScrTrafficCar>()
            .First(t => t.transform.position.z < 0);
        Assert.False(traffic.startMove);
        ScrCarController car = Play.Car();
        // The car is placed 12 units ahead of it in z and turned 180 degrees to face it.
        car.transform.position = traffic.transform.position + new Vector3(0, 0, 12);
        car.transform.rotation = Quaternion.Euler(0, 180, 0);
        Engine.Frames(2);
        Assert.True(traffic.startMove);
        Assert.False(traffic.GetComponent<Rigidbody>().isKinematic);
        // Up to 200 frames are run until the traffic car disables itself after the hit, which must
        // have cost the player its maxDamage only once.
        for (int i = 0; i < 200 && traffic.enabled; i++) Engine.Frame();
        Assert.False(traffic.enabled);
        Assert.True(traffic.isExplodable);
        Assert.Equal(car.maxHealth - traffic.maxDamage, car.health);
    }
}

/*
 * Tests three game systems, each starting from the engine state that the GameTest constructor
 * resets. The first covers GameStorage's timed keys, which it backdates with SetTimeKeyMinutesAgo.
 * The second covers the prefab-keyed object pools, advanced with Frames and EngineLoop.RunSeconds
 * so that delayed returns can finish. The third covers the plasma weapon's beam against enemies
 * built by Enemy.
 */
using UnityEngine;
using Xunit;

public class StorageAndPoolTests : GameTest
{
    [Fact]
    public void ATimedKeyIsOverOnlyOnceItsTimeHasPassed()
    {
        const string key = "TEST";
        Assert.True(GameStorage.IsOverTime(key, 60)); // never set: nothing to wait for
        GameStorage.SetTimeKey(key);
        Assert.False(GameStorage.IsOverTime(key, 60));
        // Backdating to 59 and then 61 minutes puts the key on either side of the 60-minute limit.
        SetTimeKeyMinutesAgo(key, 59);
        Assert.False(GameStorage.IsOverTime(key, 60));
        SetTimeKeyMinutesAgo(key, 61);
        Assert.True(GameStorage.IsOverTime(key, 60));
    }

    [Fact]
    public void APoolReturnsObjectsAfterTheDelayAndReusesThem()
    {
        GameObject prefab = SceneKit.Prefab("Pooled");
        GameObject a = ObjectPoolsManager.Instantiate(prefab);
        GameObject b = ObjectPoolsManager.Instantiate(prefab);
        Assert.NotSame(a, b);

        ObjectPoolsManager.Destroy(prefab, a, 0.5f);
        // Ten frames must not return the object early, because the return waits for the 0.5 s
        // delay in engine time.
        Frames(10);
        Assert.True(a.activeSelf);
        EngineLoop.RunSeconds(0.5f);
        Assert.False(a.activeSelf);

        GameObject c = ObjectPoolsManager.Instantiate(prefab, new Vector3(1, 2, 0), Quaternion.identity, null);
        // The pool hands back the object that was returned first, placed at the requested
        // position.
        Assert.Same(a, c);
        Assert.True(c.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), c.transform.position);

        ObjectPoolsManager.DestroyAll(prefab);
        Assert.False(b.activeSelf || c.activeSelf);
        // DestroyAll returned both b and c to the pool, so the next Instantiate reuses one of
        // them.
        Assert.Contains(ObjectPoolsManager.Instantiate(prefab), new[] { b, c });

        // A copy destroyed from outside is not handed out again after FreeAll.
        GameObjectPool pool = new GameObjectPool(1, prefab, null);
        Object.Destroy(pool.Instantiate());
        // This frame lets the destruction take effect before FreeAll runs.
        Frames(1);
        pool.FreeAll();
        // Unity's overloaded != treats a destroyed object as null.
        Assert.True(pool.Instantiate() != null);
    }

    [Fact]
    public void ThePlasmaBeamHitsTheActorInItsPathButNotOneBehindAWall()
    {
        new GameObject("Sound", typeof(SoundManager)); // the weapon plays its attack sound
        BaseActorController front = Enemy(new Vector3(3, 0, 0));
        BaseActorController behind = Enemy(new Vector3(9, 0, 0));
        // The wall at x=6 lies between the enemies at x=3 and x=9.
        GameObject wall = new GameObject("Wall", typeof(BoxCollider2D));
        wall.tag = "Wall";
        wall.transform.position = new Vector3(6, 0, 0);

        BaseWeapon.s_weaponLevel = -1;
        PlasmaWeapon gun = Object.Instantiate(GameContent.Weapon("Plasma")).GetComponent<PlasmaWeapon>();
        EngineLoop.RunSeconds(1f); // past the weapon's attack rate
        Assert.True(gun.Attack()); // fires along the tip's right, towards +x

        Assert.True(front.CurrentHealth < 100);
        Assert.Equal(100, behind.CurrentHealth);
        EngineLoop.RunSeconds(1.1f);
        Assert.Empty(Object.FindObjectsOfType<LaserBeam>());
    }

    static BaseActorController Enemy(Vector3 position)
    {
        // Each enemy starts at 100 health, which the beam test's health checks compare against.
        GameObject go = new GameObject("Enemy", typeof(CircleCollider2D), typeof(BaseActorController));
        go.tag = "Enemy";
        go.transform.position = position;
        BaseActorController actor = go.GetComponent<BaseActorController>();
        actor.CurrentHealth = 100;
        return actor;
    }
}

/*
 * Tests bullet firing and removal by driving the showroom scene with commands. Fire runs the
 * "fire" command and takes the last two objects from ShowroomScene.Bullets as the parent and the
 * bullet. The tests then change the life values on bulletParentDestroyer and BulletScript, move
 * the clock forward with "wait" and check whether each object is still in EngineLoop.Objects.
 */
using UnityEngine;
using Xunit;

public class BulletTests : SceneTest
{
    static (GameObject parent, GameObject bullet) Fire(ShowroomScene scene)
    {
        Run(scene, "fire");
        GameObject[] fired = ShowroomScene.Bullets();
        // The parent is taken as second to last and the bullet as last, so this depends on Bullets
        // listing a parent just before its bullet.
        return (fired[fired.Length - 2], fired[fired.Length - 1]);
    }

    [Fact]
    public void ABulletIsPushedForwardEachTimeItIsSwitchedOn()
    {
        GameObject bullet = Fire(new ShowroomScene()).bullet;
        Assert.Equal(400 * Time.fixedDeltaTime, bullet.GetComponent<Rigidbody>().velocity.z, 3);
        bullet.SetActive(false);
        bullet.SetActive(true);
        // Re-enabling adds another push instead of resetting it, so the forward speed doubles from
        // 400 to 800 times fixedDeltaTime.
        Assert.Equal(800 * Time.fixedDeltaTime, bullet.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void ABulletIsRemovedAfterItsLifeOrAtOnceAtACollision()
    {
        ShowroomScene scene = new ShowroomScene();
        var (parent, bullet) = Fire(scene);
        // The parent's life is raised so that only the bullet's own life can remove it: still
        // there at 2.9 s and gone by 3.1 s.
        parent.GetComponent<bulletParentDestroyer>().BulletLife = 100;
        Run(scene, "wait 2.9");
        Assert.Contains(bullet, EngineLoop.Objects);
        Run(scene, "wait 0.2");
        Assert.DoesNotContain(bullet, EngineLoop.Objects);

        bullet = Fire(scene).bullet;
        Run(scene, "hit");
        Assert.DoesNotContain(bullet, EngineLoop.Objects);
        // A hit removes the bullet at once but leaves its parent.
        Assert.Contains(parent, EngineLoop.Objects);
    }

    [Fact]
    public void ABulletParentIsRemovedAfterItsLife()
    {
        ShowroomScene scene = new ShowroomScene();
        var (parent, bullet) = Fire(scene);
        // The parent now expires long before the bullet, and removing it at about 1 s takes the
        // bullet with it, so Bullets comes back empty.
        parent.GetComponent<bulletParentDestroyer>().BulletLife = 1;
        bullet.GetComponent<BulletScript>().BulletLife = 100;
        Run(scene, "wait 0.9");
        Assert.Contains(parent, EngineLoop.Objects);
        Run(scene, "wait 0.2");
        Assert.Empty(ShowroomScene.Bullets());
    }
}

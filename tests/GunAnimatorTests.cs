/*
 * Checks three things: Attack is 1 while firing with rounds left or with FiringInMenu set, and 0
 * once rounds run out; FireBullet calls OnFireEvent and spends one round; and FireBullet does
 * nothing when no Gun was added.
 */
using UnityEngine;
using Xunit;

public class GunAnimatorTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test starts with _fired at 0.
    /// </summary>
    private int _fired;

    private void OnFire()
    {
        _fired++;
    }

    [Fact]
    public void AttackFollowsTheTriggerAndFireBulletSpendsARound()
    {
        GameObject gunObject = new GameObject();
        Animator animator = gunObject.AddComponent<Animator>();
        gunObject.AddComponent<GunAnimator>().OnFireEvent = OnFire;
        // Gun comes after GunAnimator because Gun's Awake passes itself to
        // GetComponent<GunAnimator>().Init, which needs the animator to exist already.
        Gun gun = gunObject.AddComponent<Gun>();
        gun.Ammo = 1;
        gun.Firing = true;

        gunObject.SendMessage("Update");
        Assert.Equal(1, animator.GetInteger("Attack"));
        gunObject.SendMessage("FireBullet");
        Assert.Equal(1, _fired);
        Assert.Equal(0, gun.Ammo);

        gunObject.SendMessage("Update");
        Assert.Equal(0, animator.GetInteger("Attack"));

        gun.FiringInMenu = true;
        gunObject.SendMessage("Update");
        Assert.Equal(1, animator.GetInteger("Attack"));
    }

    [Fact]
    public void WithoutAGunFireBulletDoesNothing()
    {
        GameObject gunObject = new GameObject();
        gunObject.AddComponent<Animator>();
        gunObject.AddComponent<GunAnimator>().OnFireEvent = OnFire;

        gunObject.SendMessage("FireBullet");
        Assert.Equal(0, _fired);
    }
}

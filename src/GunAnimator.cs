/*
 * Drives an Animator from a Gun: once Init supplies the gun, each frame sets the "Attack" integer
 * from its firing state, and FireBullet notifies listeners and then fires.
 */
using UnityEngine;

public class GunAnimator : MonoBehaviour
{
    public delegate void OnFireDelegate();

    public OnFireDelegate OnFireEvent;
    private Gun _gun;

    [HideInInspector]
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void Init(Gun gun)
    {
        _gun = gun;
    }

    /// <summary>
    /// Does nothing before Init; OnFireEvent listeners run before the gun's Fire.
    /// </summary>
    public void FireBullet()
    {
        if (_gun == null)
        {
            return;
        }

        if (OnFireEvent != null)
        {
            OnFireEvent();
        }

        _gun.Fire();
    }

    public void SetAttack(int attack)
    {
        _animator.SetInteger("Attack", attack);
    }

    private void Update()
    {
        if (_gun == null || _animator == null)
        {
            return;
        }

        // Attack becomes 1 while either firing flag holds, otherwise 0.
        SetAttack(_gun.FiringAndAbleToFire || _gun.FiringInMenu ? 1 : 0);
    }
}

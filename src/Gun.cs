using UnityEngine;

public class Gun : MonoBehaviour
{
    public int Ammo;
    public bool Firing;
    public bool FiringInMenu;

    public bool FiringAndAbleToFire
    {
        get { return Firing && Ammo > 0; }
    }

    private void Awake()
    {
        // GunAnimator does nothing until a gun is handed over.
        GetComponent<GunAnimator>().Init(this);
    }

    public void Fire()
    {
        if (Ammo > 0)
        {
            Ammo--;
        }
    }
}

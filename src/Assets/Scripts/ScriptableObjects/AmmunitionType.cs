//Weapon categories, as WeaponType.catagory numbers them
public static class AmmunitionType
{
    public const int shotgun = 1;
}

/// <summary>
/// How a soldier holds and fires the weapon.
/// </summary>
public enum WeaponAnimation { Pistol, Rifle, Melee }

using System.Collections.Generic;

/// <summary>
/// A weapon, built-in (Character.weaponsData) or from a mod. mods is the slot string of fitted
/// weapon mods, "-1/-1/-1/-1" when none is fitted.
/// </summary>
public class Weapon
{
    public int id;
    public string name;
    public string icon;
    public int model;
    public int basicDamage;
    public int projectilesAmount;
    public int turnsNeed;
    public int maxAmmo;
    public int bulletNumber;
    public float basicAccuracyKoefficent;
    public int accuracyToRangeType;
    public WeaponAnimation animationType;
    public bool oneSound;
    public float projectilesCooldown;
    public bool requireFullturns;
    public string mods;
    public List<PlayerClass> supportedClasses;
}

/// <summary>
/// A soldier of the squad with what they carry, and the game's built-in weapon and armour tables.
/// Names and numbers in the tables are placeholders.
/// </summary>
public class Character
{
    /// <summary>
    /// A body armour or a helmet. mods holds one fitted armour mod id in decimal, or "" for none.
    /// </summary>
    public class ArmorItem
    {
        public int id;
        public string name;
        public string icon;
        public int model;
        public bool isHelmet;
        public int armorBase;
        public int critBonus;
        public int speedBonus;
        public int resourceBonus;
        public int dodgeBonus;
        public int accuracyBonus;
        public string mods;
    }

    public string name;
    public Weapon weaponMain;
    public Weapon weaponSecondary;
    public ArmorItem armorItem;

    /// <summary>
    /// Weapon ids 0 to 26, each at its own index. The melee weapons 13 and 26 take blade and
    /// implant mods; 24 takes none.
    /// </summary>
    public static Weapon[] weaponsData = BuildWeapons();

    /// <summary>
    /// Armour ids 0 to 9, each at its own index: 0 to 6 body armour, 7 to 9 helmets.
    /// </summary>
    public static ArmorItem[] armorData = BuildArmor();

    static Weapon[] BuildWeapons()
    {
        Weapon[] weapons = new Weapon[27];
        for (int i = 0; i < weapons.Length; i++)
        {
            bool melee = i == 13 || i == 26;
            weapons[i] = new Weapon();
            weapons[i].id = i;
            weapons[i].name = "Weapon " + i;
            weapons[i].icon = "Weapon" + i;
            weapons[i].model = i;
            weapons[i].basicDamage = 4 + i % 5;
            weapons[i].projectilesAmount = melee ? 1 : 1 + i % 3;
            weapons[i].turnsNeed = 1 + i % 2;
            weapons[i].maxAmmo = melee ? 0 : 4 + i % 4;
            weapons[i].basicAccuracyKoefficent = 0.75f;
            weapons[i].animationType = melee ? WeaponAnimation.Melee : WeaponAnimation.Rifle;
            weapons[i].mods = "-1/-1/-1/-1";
        }
        return weapons;
    }

    static ArmorItem[] BuildArmor()
    {
        ArmorItem[] armor = new ArmorItem[10];
        for (int i = 0; i < armor.Length; i++)
        {
            armor[i] = new ArmorItem();
            armor[i].id = i;
            armor[i].isHelmet = i >= 7;
            armor[i].name = (armor[i].isHelmet ? "Helmet " : "Armor ") + i;
            armor[i].icon = "Armor" + i;
            armor[i].model = armor[i].isHelmet ? i - 7 : i;
            armor[i].armorBase = 1 + i % 4;
            armor[i].mods = "";
        }
        return armor;
    }
}

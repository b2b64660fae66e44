using System.Collections.Generic;

/// <summary>
/// One mod: its name, flags and content. A custom weapon is spread over customWeapons and the
/// seven weap* lists at the same index, and a custom armour over customArmor, armorCredCosts and
/// armorAbilities.
/// </summary>
public class ModData
{
    /// <summary>
    /// Saved as its number. The editor cycles the first five, and the number also selects
    /// abTypesSubPanels[number].
    /// </summary>
    public enum AbilityType { Attack, Ally, DirectApply, Grenade, Passive, Self }

    public class PlayerClassData
    {
        public string name;
        public int icon;
        public int iconColor;
        public int startweapon;
        public int resourceType;
        public int[] abilities;
    }

    public class AbilityData
    {
        public string name;
        public int resourceCost;
        public int apCost;
        public bool oneTimeUse;
        public AbilityType type;
        public int icon;
        public int[] abilitySpecData;
        public bool addEffect;
        public Effect addedEffect;
    }

    public class CustomEquipData
    {
        public string name;
        public string icon;
        public int creditCost;
        public int armorPlus;
        public int speedPlus;
        public int dodgePlus;
        public int healthPlus;
        public int crit;
        public int resourcePlus;
        public int AccuracyPlus;
        public int damagePlus;
        public int addsAbility;
    }

    public string name;
    public bool isActivated;
    public bool isOwnMaket;

    public List<PlayerClassData> playerClasses = new List<PlayerClassData>();
    public List<AbilityData> playersAbilities = new List<AbilityData>();

    public List<Weapon> customWeapons = new List<Weapon>();
    public List<int> weapCredCosts = new List<int>();
    public List<Effect> weapEffects = new List<Effect>();
    public List<int> weapExpRadiuses = new List<int>();
    public List<bool> weapsIsExp = new List<bool>();
    public List<int> weapSkins = new List<int>();
    public List<bool> weapIsAddEff = new List<bool>();
    public List<SteamWorkshopManager.WeaponProfile> weapProfiles = new List<SteamWorkshopManager.WeaponProfile>();

    public List<Character.ArmorItem> customArmor = new List<Character.ArmorItem>();
    public List<int> armorCredCosts = new List<int>();
    public List<int> armorAbilities = new List<int>();

    public List<CustomEquipData> customEquip = new List<CustomEquipData>();
    public List<BaseEvent> customEvents = new List<BaseEvent>();
}

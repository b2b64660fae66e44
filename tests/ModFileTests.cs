/*
 * Round-trips a mod through the editor's SaveMod and the loader that runs when level 0 loads, then
 * checks which mods load and what comes back. FullMod builds a mod with every field set to a
 * distinct value, so a swapped or dropped field shows up as a wrong number. LoadedAtGameStart
 * reloads level 0 and reads the loader's list, and LoadedOnlyWhenEnabled calls it three times, so
 * a mod counts as loaded only after its preference is set to 1. Tests either leave the saved file
 * in the persistent folder as the player's own mod or move it into the data folder as a subscribed
 * workshop item.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The mod file: what the editor's SaveMod writes, ModImplementationManager loads when the game
/// starts.
/// </summary>
public class ModFileTests : GameTest
{
    /// <summary>
    /// Builds a mod whose fields hold different values, so each assertion in the round-trip test
    /// can tell one field from another. The round-trip test calls it a second time to rebuild the
    /// expected Burn effect, so both calls must produce equal effects.
    /// </summary>
    static ModData FullMod(string name)
    {
        ModData mod = new ModData { name = name };
        mod.playerClasses.Add(new ModData.PlayerClassData { name = "Ranger", icon = 2, iconColor = 3, startweapon = 27, resourceType = 1, abilities = new[] { 1, 2, 3, 4, 5, 6, 7 } });
        // The same Burn effect is attached to the ability and added to the weapon's effect list,
        // and both loaded copies are compared against it.
        Effect burn = new Effect { name = "Burn", duration = 2, healOnTurn = 3, damageOnTurn = 4, armorAdd = 5, speedAdd = 6, damageAdd = 7, accuracyAdd = 8, dodgeAdd = 9, stun = true, oneAtATime = true, removedWithDamage = true };
        mod.playersAbilities.Add(new ModData.AbilityData { name = "Blast", resourceCost = 3, apCost = 1, oneTimeUse = true, type = ModData.AbilityType.Grenade, icon = 4, abilitySpecData = new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, addEffect = true, addedEffect = burn });
        // The weapon's extra settings are kept in the lists below, one entry each at index 0 to
        // match this single weapon.
        mod.customWeapons.Add(new Weapon { name = "Blaster", basicDamage = 7, projectilesAmount = 2, turnsNeed = 1, basicAccuracyKoefficent = 0.6f, maxAmmo = 6, requireFullturns = true, model = 2, bulletNumber = 12, icon = "Rifle1" });
        mod.weapCredCosts.Add(30);
        mod.weapEffects.Add(burn);
        mod.weapExpRadiuses.Add(3);
        mod.weapsIsExp.Add(true);
        mod.weapSkins.Add(5);
        mod.weapIsAddEff.Add(true);
        mod.weapProfiles.Add(SteamWorkshopManager.WeaponProfile.Shotgun);
        // Like the weapon, the armour's cost and ability sit in their own lists at index 0.
        mod.customArmor.Add(new Character.ArmorItem { name = "Visor", armorBase = 4, critBonus = 1, speedBonus = 2, resourceBonus = 3, dodgeBonus = 5, accuracyBonus = 6, isHelmet = true, model = 1, icon = "Helmet1" });
        mod.armorCredCosts.Add(20);
        mod.armorAbilities.Add(11);
        mod.customEquip.Add(new ModData.CustomEquipData { name = "Stim", icon = "Medkit", creditCost = 15, armorPlus = 1, speedPlus = 2, dodgePlus = 3, healthPlus = 4, crit = 5, resourcePlus = 6, AccuracyPlus = 7, damagePlus = 8, addsAbility = 10 });
        // One event with one action, each array holding values unlike the others so a mix-up
        // between results, actions and texts is caught.
        mod.customEvents.Add(new BaseEvent
        {
            name = "Ambush",
            mainTexts = new[] { "Pirates attack" },
            defaultResults = new[] { Result.GiveMoney, Result.FixHull },
            availableActions = new[] { new eventAction {
                // No action name is set here; after loading, the test expects the name "0".
                returnAction = false, battle = 3, possibleMissions = new[] { MissionType.Rescue }, possibleEnemies = new[] { EnemiesType.Psi },
                baseTexts = new[] { "Fight" }, successTexts = new[] { "Won" }, failTexts = new[] { "Lost" },
                successActions = new[] { 1, 2 }, successResults = new[] { Result.GiveWeapon }, failActions = new[] { 0 },
                failResults = new[] { Result.RemoveMoney }, afterBattleResults = new[] { Result.GiveExperience, Result.AddArtifact } } }
        });
        return mod;
    }

    /// <summary>
    /// Reloading level 0 is what runs the loader, so each call reflects the files and preferences
    /// as they stand at that moment.
    /// </summary>
    List<ModData> LoadedAtGameStart()
    {
        Run("level 0");
        return ModImplementationManager.instance.mods;
    }

    /// <summary>Nothing loads without the preference or with 0; with 1 the one mod loads.</summary>
    ModData LoadedOnlyWhenEnabled(string preference)
    {
        // First load runs with the preference not yet set.
        Assert.Empty(LoadedAtGameStart());
        PlayerPrefs.SetInt(preference, 0);
        Assert.Empty(LoadedAtGameStart());
        PlayerPrefs.SetInt(preference, 1);
        // Assert.Single fails on zero or several mods, so exactly one must load, and that mod is
        // returned for the field checks.
        return Assert.Single(LoadedAtGameStart());
    }

    [Fact]
    public void SavedModLoadsBackWithEveryFieldOnlyWhenEnabled()
    {
        Start(1);
        // SaveMod writes persistent/<name>/<name>.xml, which the next line checks.
        SteamWorkshopManager.instance.SaveMod(FullMod("Pack"));
        Assert.True(File.Exists(Path.Combine(Persistent, "Pack", "Pack.xml")));

        // A mod the player saved is switched on by a preference named after it with "isOwn"
        // appended.
        ModData m = LoadedOnlyWhenEnabled("PackisOwn");

        // An own mod comes back named by its folder and file joined with a slash, while the
        // workshop pack in the next test keeps its plain name.
        Assert.Equal("Pack/Pack", m.name);
        Assert.True(m.isActivated);
        ModData.PlayerClassData c = Assert.Single(m.playerClasses);
        Assert.Equal(("Ranger", 2, 3, 27, 1), (c.name, c.icon, c.iconColor, c.startweapon, c.resourceType));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, c.abilities);

        ModData.AbilityData a = Assert.Single(m.playersAbilities);
        Assert.Equal(("Blast", 3, 1, true, ModData.AbilityType.Grenade, 4, true), (a.name, a.resourceCost, a.apCost, a.oneTimeUse, a.type, a.icon, a.addEffect));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, a.abilitySpecData);
        // The expected effect comes from a second FullMod call, not from the object that was
        // saved.
        Effect burn = FullMod("x").weapEffects[0];
        Assert.Equal(burn, a.addedEffect);

        Weapon w = Assert.Single(m.customWeapons);
        Assert.Equal(("Blaster", 7, 2, 1, 0.6f, 6, true, 2, 12, "Rifle1"), (w.name, w.basicDamage, w.projectilesAmount, w.turnsNeed, w.basicAccuracyKoefficent, w.maxAmmo, w.requireFullturns, w.model, w.bulletNumber, w.icon));
        // FullMod never sets these fields; the expected values are what loading assigns, including
        // all four mod slots empty ("-1/-1/-1/-1").
        Assert.Equal((27, "-1/-1/-1/-1", 1, WeaponAnimation.Rifle, true, 0f), (w.id, w.mods, w.accuracyToRangeType, w.animationType, w.oneSound, w.projectilesCooldown));
        Assert.Equal((30, 3, true, 5, true, SteamWorkshopManager.WeaponProfile.Shotgun), (m.weapCredCosts[0], m.weapExpRadiuses[0], m.weapsIsExp[0], m.weapSkins[0], m.weapIsAddEff[0], m.weapProfiles[0]));
        Assert.Equal(burn, m.weapEffects[0]);

        Character.ArmorItem ar = Assert.Single(m.customArmor);
        // The armour id of 10 is not set in FullMod either; it comes from loading.
        Assert.Equal(("Visor", 4, 1, 2, 3, 5, 6, true, 1, "Helmet1", 10), (ar.name, ar.armorBase, ar.critBonus, ar.speedBonus, ar.resourceBonus, ar.dodgeBonus, ar.accuracyBonus, ar.isHelmet, ar.model, ar.icon, ar.id));
        Assert.Equal((20, 11), (m.armorCredCosts[0], m.armorAbilities[0]));

        ModData.CustomEquipData e = Assert.Single(m.customEquip);
        Assert.Equal(("Stim", "Medkit", 15, 1, 2, 3, 4, 5, 6, 7, 8, 10), (e.name, e.icon, e.creditCost, e.armorPlus, e.speedPlus, e.dodgePlus, e.healthPlus, e.crit, e.resourcePlus, e.AccuracyPlus, e.damagePlus, e.addsAbility));

        BaseEvent ev = Assert.Single(m.customEvents);
        // baseChance 100 and an empty preview type come back although FullMod sets neither.
        Assert.Equal(("Ambush", "Pirates attack", 100f, BaseEvent.PreviewType.Empty), (ev.name, ev.mainTexts[0], ev.baseChance, ev.previewType));
        Assert.Equal(new[] { Result.GiveMoney, Result.FixHull }, ev.defaultResults);
        eventAction act = Assert.Single(ev.availableActions);
        // The action name "0" is assigned during loading, since FullMod leaves it unset.
        Assert.Equal(("0", false, 3, MissionType.Rescue, EnemiesType.Psi, "Fight", "Won", "Lost"), (act.name, act.returnAction, act.battle, act.possibleMissions[0], act.possibleEnemies[0], act.baseTexts[0], act.successTexts[0], act.failTexts[0]));
        Assert.Equal(new[] { 1, 2 }, act.successActions);
        Assert.Equal(new[] { 0 }, act.failActions);
        Assert.Equal(new[] { Result.GiveWeapon }, act.successResults);
        Assert.Equal(new[] { Result.RemoveMoney }, act.failResults);
        Assert.Equal(new[] { Result.GiveExperience, Result.AddArtifact }, act.afterBattleResults);
    }

    [Fact]
    public void WorkshopPackLoadsOnlyWhenEnabledAndPassesOverItsItemInfo()
    {
        Start(1);
        // Moves the saved file into data/77, where a subscribed item with id 77 would sit.
        SubscribedPack(FullMod("Pack"), "77");
        // An item info file is written beside the mod file; loading the folder with it must log no
        // exception.
        File.WriteAllText(Path.Combine(Data, "77", "WorkshopItemInfo.xml"), "<WorkshopItemInfo><title>Pack</title></WorkshopItemInfo>");

        // A workshop pack is enabled by a preference with its plain name, without "isOwn".
        ModData m = LoadedOnlyWhenEnabled("Pack");
        Assert.Equal("Pack", m.name);
        Assert.Equal("Blaster", m.customWeapons[0].name);
        // The loader logs errors instead of throwing, as the next test shows, so the log is
        // searched for them.
        Assert.DoesNotContain(UnityEngine.Debug.messages, l => l.Contains("Exception"));
    }

    [Fact]
    public void FieldThatIsNotANumberSkipsOnlyItsPack()
    {
        Start(1);
        ModData bad = new ModData { name = "Bad" };
        // All numeric fields are left at their defaults, so the saved XML holds a "<data>0/" run
        // for the replace below to find.
        bad.playerClasses.Add(new ModData.PlayerClassData { name = "Broken", abilities = new int[7] });
        SteamWorkshopManager.instance.SaveMod(bad);
        string file = Path.Combine(Persistent, "Bad", "Bad.xml");
        // Turning that leading 0 into x makes the number unparsable when the file is read back.
        File.WriteAllText(file, File.ReadAllText(file).Replace("<data>0/", "<data>x/"));
        PlayerPrefs.SetInt("BadisOwn", 1);
        SubscribedPack(FullMod("Pack"), "77");
        PlayerPrefs.SetInt("Pack", 1);

        // The broken own mod is skipped while the workshop pack still loads, and the error appears
        // in the log as a FormatException.
        Assert.Equal("Pack", Assert.Single(LoadedAtGameStart()).name);
        Assert.Contains(UnityEngine.Debug.messages, l => l.StartsWith("FormatException"));

        // In level 1 the manager's mod list has one row, for the pack, so the broken mod is absent
        // there as well.
        Run("level 1");
        Assert.Equal("Pack", Label("SteamWorkshopManager/modsParent/0/name"));
        Assert.Null(Scene.Find("SteamWorkshopManager/modsParent/1"));
    }
}

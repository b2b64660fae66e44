/*
 * Drives the level 1 mod editor through text commands and checks what it shows and stores. Each
 * test calls Start(1), directly or through OwnAndSubscribedMods, then passes commands to Run:
 * "call" with a SteamWorkshopManager method name and sometimes an object path, "type" with a path
 * and text, and "toggle" with a path and on or off. Results are read back from labels, inputs,
 * sprites and toggles found by path under M, from the manager's current mod and ability, from
 * PlayerPrefs, and from files under Persistent and Data. Most tests open an editing panel, step or
 * type values, then call a Return method and check the row listed under modContentParent and the
 * stored data.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The mod editor, level 1.</summary>
public class EditorTests : GameTest
{
    /// <summary>
    /// The root object's name plus '/'. Scene.Find splits a path such as M + "modsParent/0" at the
    /// first '/' into a root name and a child path, and each child path part is matched against
    /// child names, so "0" is a name, not an index.
    /// </summary>
    const string M = "SteamWorkshopManager/";

    /// <summary>An own mod "Alpha" and a subscribed mod "Beta" installed in the workshop folder.</summary>
    void OwnAndSubscribedMods()
    {
        // Both mods and Alpha's flag are written before "level 1" is run. The flag key is the mod
        // name plus "isOwn", and Beta gets no flag, which the list test relies on for Beta's
        // toggle being off.
        Start(1);
        SteamWorkshopManager.instance.SaveMod(new ModData { name = "Alpha" });
        SubscribedPack(new ModData { name = "Beta" }, "5");
        PlayerPrefs.SetInt("AlphaisOwn", 1);
        Run("level 1");
    }

    void NewMod(string name)
    {
        // Creating a mod and typing its name are run together; the tests then expect the mod
        // panel, panels/2, to be open.
        Run("call SteamWorkshopManager CreateNewMod", "type " + M + "modNameInput " + name);
    }

    [Fact]
    public void ListsOwnAndSubscribedModsWithTheirToggles()
    {
        OwnAndSubscribedMods();
        Assert.True(Shown(M + "panels/1"));
        Assert.Equal("Alpha", Label(M + "modsParent/0/name"));
        // Alpha's toggle is expected on, matching its stored AlphaisOwn of 1, and Beta's toggle is
        // expected off; only the own mod is expected to show an Edit button.
        Assert.True(Find<UIToggle>(M + "modsParent/0/toggle").value);
        Assert.True(Shown(M + "modsParent/0/Edit"));
        Assert.Equal("Beta", Label(M + "modsParent/1/name"));
        Assert.False(Find<UIToggle>(M + "modsParent/1/toggle").value);
        Assert.False(Shown(M + "modsParent/1/Edit"));
        Assert.False(Shown(M + "modsParent/1/Delete"));
    }

    [Fact]
    public void CreatesNamesAndSavesAMod()
    {
        Start(1);
        NewMod("Alpha");
        Assert.True(Shown(M + "panels/2"));
        // Run is expected to return an empty string, and leaving the mod panel is expected to save
        // Alpha as Alpha.xml inside a folder of the same name.
        Assert.Equal("", Run("call SteamWorkshopManager ReturnToAllMods"));
        Assert.True(File.Exists(Path.Combine(Persistent, "Alpha", "Alpha.xml")));
        Assert.True(Shown(M + "panels/1"));
        Assert.Equal("Alpha", Label(M + "modsParent/0/name"));

        // Renames the mod through the edit panel, then reloads. The old Alpha folder is expected
        // to be gone, leaving Beta as the only folder, and LoadData is not expected to add a
        // second row for the same mod.
        Run("call SteamWorkshopManager EditMod " + M + "modsParent/0", "type " + M + "modNameInput Beta", "call SteamWorkshopManager ReturnToAllMods",
            "call SteamWorkshopManager LoadData");
        Assert.Equal(new[] { Path.Combine(Persistent, "Beta") }, Directory.GetDirectories(Persistent));
        Assert.Null(Scene.Find(M + "modsParent/1"));
    }

    [Fact]
    public void MakesNoThirteenthMod()
    {
        Start(1);
        // Thirteen create calls leave twelve mods, so the thirteenth call adds none.
        for (int i = 0; i < 13; i++) Run("call SteamWorkshopManager CreateNewMod");
        Assert.Equal(12, SteamWorkshopManager.instance.mods.Count);
    }

    [Fact]
    public void ActivatesEditsAndDeletesAnOwnMod()
    {
        Start(1);
        SteamWorkshopManager.instance.SaveMod(new ModData { name = "Alpha" });
        NewMod("Al");
        // The mod made last, Al, is expected in the first row, above the saved Alpha.
        Run("call SteamWorkshopManager ReturnToAllMods", "toggle " + M + "modsParent/0 on", "call SteamWorkshopManager OnModActive " + M + "modsParent/0");
        Assert.Equal("Al", Label(M + "modsParent/0/name"));
        Assert.Equal(1, PlayerPrefs.GetInt("AlisOwn", 0));
        Run("toggle " + M + "modsParent/0 off", "call SteamWorkshopManager OnModActive " + M + "modsParent/0");
        // The default here is 1, so this passes only if toggling off stored 0 rather than removing
        // the key.
        Assert.Equal(0, PlayerPrefs.GetInt("AlisOwn", 1));

        Run("call SteamWorkshopManager EditMod " + M + "modsParent/0");
        Assert.True(Shown(M + "panels/2"));
        Assert.Equal("Al", Find<UIInput>(M + "modNameInput").value);

        // Deleting Al is expected to remove its folder and its AlisOwn key while leaving the
        // folder of Alpha, whose name starts with the same letters.
        Run("call SteamWorkshopManager ReturnToAllMods", "call SteamWorkshopManager DeleteMod " + M + "modsParent/0");
        Assert.False(Directory.Exists(Path.Combine(Persistent, "Al")));
        Assert.True(Directory.Exists(Path.Combine(Persistent, "Alpha")));
        Assert.False(PlayerPrefs.HasKey("AlisOwn"));
        Assert.Null(Scene.Find(M + "modsParent/0"));
    }

    [Fact]
    public void SubscribedModCannotBeEditedOrDeletedAndKeepsItsFlagUnderItsName()
    {
        OwnAndSubscribedMods();
        // Edit and delete are both called on the subscribed row; the list panel is expected to
        // stay open and Beta's file under Data/5 to stay in place.
        Run("call SteamWorkshopManager EditMod " + M + "modsParent/1", "call SteamWorkshopManager DeleteMod " + M + "modsParent/1");
        Assert.True(Shown(M + "panels/1"));
        Assert.True(File.Exists(Path.Combine(Data, "5", "Beta.xml")));
        Assert.Equal("Beta", Label(M + "modsParent/1/name"));

        Run("toggle " + M + "modsParent/1 on", "call SteamWorkshopManager OnModActive " + M + "modsParent/1");
        // A subscribed mod's active flag is stored under its bare name, Beta, and not under
        // BetaisOwn.
        Assert.Equal(1, PlayerPrefs.GetInt("Beta", 0));
        Assert.False(PlayerPrefs.HasKey("BetaisOwn"));
    }

    [Fact]
    public void BuildsEditsAndDeletesASoldierClass()
    {
        Start(1);
        NewMod("Alpha");
        // Each Next call steps once from a new class's first entry. The checks below therefore
        // expect entry 1 of the icons and colors, "Weapon 1", "Focus", and ability 1 in slot 2.
        Run("call SteamWorkshopManager NewSoldierClass", "call SteamWorkshopManager NextPClassIcon", "call SteamWorkshopManager NextPClassColor",
            "call SteamWorkshopManager NextPCLassWeapon", "call SteamWorkshopManager NextPCLassResource",
            "call SteamWorkshopManager NextAbility " + M + "classabilitiesLabels/2", "type " + M + "pCLassNameInput Ranger");
        Assert.True(Shown(M + "panels/3"));
        Assert.Equal(SteamWorkshopManager.classPossibleIcons[1], Find<UISprite>(M + "pClassICon").spriteName);
        Assert.Equal(SteamWorkshopManager.classPossibleColors[1], Find<UISprite>(M + "pclassColorSprite").color);
        Assert.Equal("Weapon 1", Label(M + "classweaponLabel"));
        Assert.Equal("Focus", Label(M + "classResourceLabel"));
        Assert.Equal(((ChosenAction)1).ToString(), Label(M + "classabilitiesLabels/2"));

        Run("call SteamWorkshopManager ReturnToModInfo");
        // Leaving the class editor lists the class as "Player class: " plus its typed name.
        Assert.Equal("Player class: Ranger", Label(M + "modContentParent/0/name"));
        Run("call SteamWorkshopManager EditPlayerClass " + M + "modContentParent/0");
        Assert.True(Shown(M + "panels/3"));
        Assert.Equal("Ranger", Find<UIInput>(M + "pCLassNameInput").value);
        Assert.Equal("Weapon 1", Label(M + "classweaponLabel"));
        Run("call SteamWorkshopManager ReturnToModInfo", "call SteamWorkshopManager DeleteContent " + M + "modContentParent/0");
        Assert.Empty(SteamWorkshopManager.instance.currentMod.playerClasses);
        Assert.Null(Scene.Find(M + "modContentParent/0"));
        // A new class made after the delete is expected to start again at color entry 0, though
        // the deleted class had stepped to entry 1.
        Run("call SteamWorkshopManager NewSoldierClass");
        Assert.Equal(SteamWorkshopManager.classPossibleColors[0], Find<UISprite>(M + "pClassICon").color);
    }

    [Fact]
    public void PrevWeaponFromTheFirstWrapsToTheLastEntry()
    {
        Start(1);
        NewMod("Alpha");
        // One step back from a new class's first weapon is expected to give "Weapon 26", with
        // nothing returned by Run.
        string output = Run("call SteamWorkshopManager NewSoldierClass", "call SteamWorkshopManager PrevPClassWeapon");
        Assert.Equal("", output);
        Assert.Equal("Weapon 26", Label(M + "classweaponLabel"));

        // Once the mod has a custom weapon, the same single step back is expected to land on it
        // instead, which puts custom weapons at the end of the cycle.
        SteamWorkshopManager.instance.currentMod.customWeapons.Add(new Weapon { name = "Blaster" });
        Run("call SteamWorkshopManager NewSoldierClass", "call SteamWorkshopManager PrevPClassWeapon");
        Assert.Equal("Blaster", Label(M + "classweaponLabel"));
    }

    [Fact]
    public void BuildsAnAbilityWithItsEffect()
    {
        Start(1);
        NewMod("Alpha");
        Run("call SteamWorkshopManager CreateNewAbility");
        Assert.True(Shown(M + "panels/4"));
        Assert.Equal("Attack", Label(M + "abilityTypeLabel"));
        Assert.True(Shown(M + "abTypesSubPanels/0"));
        // Starts from the Attack type, lowers the AP cost, steps the icon and attack amount once
        // each, and opens the effect panel through the add-effect toggle.
        Run("call SteamWorkshopManager RemoveApCost", "call SteamWorkshopManager NextAbilityIcon", "call SteamWorkshopManager NextAttackAmount",
            "toggle " + M + "abAttackAddEffect on", "call SteamWorkshopManager AddEffectAbility " + M + "abAttackAddEffect");
        Assert.True(Shown(M + "panels/5"));
        // The stored effect takes its duration of 3 from input 0 and the name "Burn" from the
        // typed "Burn/", so the '/' is expected to be dropped.
        Run("type " + M + "effectInputs/0 3", "type " + M + "effectInputs/8 Burn/", "toggle " + M + "effectStun on", "call SteamWorkshopManager ReturnFromEffect");
        Assert.True(Shown(M + "panels/4"));
        ModData.AbilityData a = SteamWorkshopManager.instance.currentAbility;
        // Switching type forward and back. Each time a type is entered again, its special choice
        // is expected to read entry 0, even if it was stepped before that type was left.
        Run("call SteamWorkshopManager NextAbType", "call SteamWorkshopManager NextSpecEffectAbilityBuffType", "call SteamWorkshopManager NextAbType");
        Assert.Equal((0, SteamWorkshopManager.DirectSpecEffectsNames[0]), (a.abilitySpecData[2], Label(M + "abDirectSpecEffectLabel")));
        Run("call SteamWorkshopManager NextAbType", "call SteamWorkshopManager NextSpecEffectAbilityGrenadeType", "call SteamWorkshopManager NextAbType",
            "call SteamWorkshopManager PrevAbType");
        Assert.Equal((0, SteamWorkshopManager.GrenadeEffectsResourceNames[0]), (a.abilitySpecData[4], Label(M + "abGrenadeSpecEffectLabel")));
        Run("call SteamWorkshopManager PrevAbType", "call SteamWorkshopManager PrevAbType", "call SteamWorkshopManager NextSpecEffectAbilityBuffType",
            "type " + M + "abBuffHeal 6");
        Assert.Equal("Ally", Label(M + "abilityTypeLabel"));
        Assert.True(Shown(M + "abTypesSubPanels/1"));
        // One buff step gives entry 1 here, because the step taken before Ally was first left does
        // not carry over.
        Assert.Equal(SteamWorkshopManager.BuffSpecEffectsNames[1], Label(M + "abBuffSpecEffectLabel"));
        // An empty resource cost keeps the ability panel open; with 0 typed, the ability is saved
        // and listed.
        Run("type " + M + "abilityNameInput Heal", "type " + M + "resourceCost", "call SteamWorkshopManager ReturnFromAbility");
        Assert.True(Shown(M + "panels/4"));
        Run("type " + M + "resourceCost 0", "call SteamWorkshopManager ReturnFromAbility");

        Assert.Equal("Player ability: Heal", Label(M + "modContentParent/0/name"));
        a = SteamWorkshopManager.instance.currentMod.playersAbilities[0];
        // Ally is one type step from Attack. Icon 1 comes from one NextAbilityIcon, and the 6
        // comes from the typed heal.
        Assert.Equal((ModData.AbilityType.Ally, 1, 1, 6, 1), (a.type, a.apCost, a.icon, a.abilitySpecData[0], a.abilitySpecData[2]));
        Assert.Equal((3, "Burn", true), (a.addedEffect.duration, a.addedEffect.name, a.addedEffect.stun));
    }

    [Fact]
    public void BuildsAWeapon()
    {
        Start(1);
        NewMod("Alpha");
        Run("call SteamWorkshopManager CreateNewWeapon");
        Assert.True(Shown(M + "panels/6"));
        Assert.True(Shown(M + "weaponModels/0"));
        Run("call SteamWorkshopManager NextWeaponIcon", "call SteamWorkshopManager NextWeapType", "call SteamWorkshopManager RemoveApCostWeap",
            "call SteamWorkshopManager NextWeaponModel", "call SteamWorkshopManager NextWeapSkin", "call SteamWorkshopManager NextBullet",
            "toggle " + M + "weapToggles/2 on", "call SteamWorkshopManager AddEffectWeapon " + M + "weapToggles/2");
        Assert.True(Shown(M + "panels/5"));
        Run("type " + M + "effectInputs/1 4", "call SteamWorkshopManager ReturnFromEffect");
        Assert.True(Shown(M + "panels/6"));
        // One step each from the weapon editor's first entries gives the Rifle1 icon, the Pistol
        // type, model 1 shown in place of model 0, skin 1 and the Blue laser bullet.
        Assert.Equal(("Rifle1", "Pistol", "1", "Blue laser"), (Find<UISprite>(M + "weaponIcon").spriteName, Label(M + "weapLabels/0"), Label(M + "weapLabels/1"), Label(M + "weapLabels/4")));
        Assert.True(Shown(M + "weaponModels/1"));
        Assert.False(Shown(M + "weaponModels/0"));
        Assert.Equal(1, Find<WeaponSkin>(M + "weaponModels/1").skin);
        // Accuracy typed as 60 is expected to be stored as 0.6, a hundredth of the typed value.
        // The heal of 4 from effect input 1 is expected in weapEffects at the weapon's index, 0.
        Run("type " + M + "weapInputs/0 Blaster", "type " + M + "weapInputs/4 60", "call SteamWorkshopManager ReturnFromWeapon");

        Assert.Equal("Weapon: Blaster", Label(M + "modContentParent/0/name"));
        Assert.False(Shown(M + "weaponModels/1"));
        ModData mod = SteamWorkshopManager.instance.currentMod;
        Weapon w = mod.customWeapons[0];
        Assert.Equal(("Rifle1", 1, 1, 1, 0.6f, WeaponAnimation.Pistol), (w.icon, w.turnsNeed, w.model, w.bulletNumber, w.basicAccuracyKoefficent, w.animationType));
        Assert.Equal((SteamWorkshopManager.WeaponProfile.Pistol, 1, true, 4), (mod.weapProfiles[0], mod.weapSkins[0], mod.weapIsAddEff[0], mod.weapEffects[0].healOnTurn));

        // EditPlayerClass also reopens a weapon row, which is expected to show the typed 60 again.
        Run("call SteamWorkshopManager EditPlayerClass " + M + "modContentParent/0");
        Assert.Equal("60", Find<UIInput>(M + "weapInputs/4").value);
        // A second weapon saved without an effect gets a heal of 0, so the first weapon's effect
        // values are not carried over.
        Run("call SteamWorkshopManager ReturnFromWeapon", "call SteamWorkshopManager CreateNewWeapon", "call SteamWorkshopManager ReturnFromWeapon");
        Assert.Equal(0, mod.weapEffects[1].healOnTurn);
    }

    [Fact]
    public void BuildsAHelmet()
    {
        Start(1);
        NewMod("Alpha");
        Run("call SteamWorkshopManager CreateNewArmor");
        Assert.True(Shown(M + "panels/7"));
        Assert.True(Shown(M + "armorModels/0"));
        Run("call SteamWorkshopManager NextArmorModel", "call SteamWorkshopManager NextArmorIcon", "call SteamWorkshopManager NextArmorAbility");
        Assert.True(Shown(M + "armorModels/1"));
        Assert.Equal(("Armor2", ((ChosenAction)1).ToString()), (Find<UISprite>(M + "armorIcon").spriteName, Label(M + "armorAbilitylabel")));
        // The helmet toggle swaps armorModels/1 for helmetModels/1, so the chosen model index of 1
        // carries over to the helmet set.
        Run("toggle " + M + "isAHelmetToggle on", "call SteamWorkshopManager HelmetToggle");
        Assert.True(Shown(M + "helmetModels/1"));
        Assert.False(Shown(M + "armorModels/1"));
        Run("type " + M + "armorInputs/0 Visor", "type " + M + "armorInputs/2 4", "call SteamWorkshopManager ReturnFromArmor");

        Assert.Equal("Armor: Visor", Label(M + "modContentParent/0/name"));
        ModData mod = SteamWorkshopManager.instance.currentMod;
        Character.ArmorItem a = mod.customArmor[0];
        // The armor base of 4 comes from armor input 2; the credit cost of 10 is expected without
        // anything typed for it.
        Assert.Equal((true, 1, 4, "Armor2", 1, 10), (a.isHelmet, a.model, a.armorBase, a.icon, mod.armorAbilities[0], mod.armorCredCosts[0]));
    }

    [Fact]
    public void BuildsEquipment()
    {
        Start(1);
        NewMod("Alpha");
        Run("call SteamWorkshopManager CreateNewEquipment");
        Assert.True(Shown(M + "panels/12"));
        // The health bonus of 4 comes from input 5 and the ability from one step; the icon is
        // expected from the same icon list the class editor uses.
        Run("call SteamWorkshopManager NextEquipmentIcon", "call SteamWorkshopManager NextEquipmentAbility",
            "type " + M + "customEquipInputs/0 Stim", "type " + M + "customEquipInputs/5 4", "call SteamWorkshopManager ReturnFromEquipment");
        Assert.Equal("Equip: Stim", Label(M + "modContentParent/0/name"));
        ModData.CustomEquipData e = SteamWorkshopManager.instance.currentMod.customEquip[0];
        Assert.Equal((SteamWorkshopManager.classPossibleIcons[1], 1, 4), (e.icon, e.addsAbility, e.healthPlus));
    }

    [Fact]
    public void BuildsAnEventWithItsActions()
    {
        Start(1);
        NewMod("Alpha");
        // AddNewDefaultResult opens the result picker, and one NextResultType moves it to
        // RemoveMoney, shown with its description before AddNewResult adds it.
        Run("call SteamWorkshopManager CreateNewEvent", "call SteamWorkshopManager AddNewDefaultResult", "call SteamWorkshopManager NextResultType");
        Assert.True(Shown(M + "panels/11"));
        Assert.Equal(("RemoveMoney", "Removes random money amount"), (Label(M + "resultToAddType"), Label(M + "resultToAddDescr")));
        // Two added actions are expected to be counted as "Actions(2/4):".
        Run("call SteamWorkshopManager AddNewResult", "call SteamWorkshopManager AddNewAction", "call SteamWorkshopManager AddNewAction");
        Assert.Equal("RemoveMoney", Label(M + "defaultResultsGos/0/label"));
        Assert.Equal("Actions(2/4):", Label(M + "actionsAmount"));

        // Deleting action 1 hides its row. Editing action 0 opens its details, whose default
        // description is "Simple exit action".
        Run("call SteamWorkshopManager DeleteAction " + M + "actionsGos/1", "call SteamWorkshopManager EditAction " + M + "actionsGos/0");
        Assert.False(Shown(M + "actionsGos/1"));
        Assert.True(Shown(M + "actionInfoSp"));
        Assert.Equal("Simple exit action", Find<UIInput>(M + "actionDescriptionInput").value);
        Run("toggle " + M + "exitAction off", "toggle " + M + "battleAction on", "call SteamWorkshopManager CheckActionToggles");
        Assert.Equal(("Forest", "KillEveryone", "Bandits"), (Label(M + "battleMapTypeLabel"), Label(M + "battleMissionTypeLabel"), Label(M + "battleEnemiesLabel")));
        // A picker opened by an Add call is expected to start at its first entry. The fail action,
        // added with no step, is "Leave", and results added without a step are "RandomReward". One
        // step gives "BattleBanditsOnSpaceship" for an action and "RemoveMoney" for a result.
        Run("call SteamWorkshopManager NextBattleType", "call SteamWorkshopManager NextMissionType", "call SteamWorkshopManager NextEnemiesType",
            "call SteamWorkshopManager AddSuccessAction", "call SteamWorkshopManager NextResultType", "call SteamWorkshopManager AddNewResult",
            "call SteamWorkshopManager AddFailAction", "call SteamWorkshopManager AddNewResult",
            "call SteamWorkshopManager AddSuccessResult", "call SteamWorkshopManager AddNewResult",
            "call SteamWorkshopManager AddFailResult", "call SteamWorkshopManager NextResultType", "call SteamWorkshopManager AddNewResult",
            "call SteamWorkshopManager AddNewAfterBattleResult", "call SteamWorkshopManager AddNewResult");
        Assert.True(Shown(M + "secondaryActionsSp"));
        Assert.True(Shown(M + "battleDataSp"));
        Assert.Equal(("Desert", "Survive", "Police"), (Label(M + "battleMapTypeLabel"), Label(M + "battleMissionTypeLabel"), Label(M + "battleEnemiesLabel")));
        Assert.Equal(("BattleBanditsOnSpaceship", "Leave"), (Label(M + "successActionGos/0/label"), Label(M + "failActionsGos/0/label")));
        Assert.Equal(("RandomReward", "RemoveMoney", "RandomReward"), (Label(M + "successResultsGos/0/label"), Label(M + "failResultsGos/0/label"), Label(M + "afterBattleResultsGos/0/label")));

        // Typed text is expected to lose '/', '+' and '|': "Board the ship/+|" is saved as "Board
        // the ship", and "Pirates/attack" below becomes "Piratesattack".
        Run("type " + M + "actionDescriptionInput Board the ship/+|", "type " + M + "successChanceInput 60", "call SteamWorkshopManager ReturnFromAction");
        Assert.True(Shown(M + "eventInfoSP"));
        Assert.Equal("Board the ship", Label(M + "actionsGos/0/label"));
        Run("type " + M + "eventNameInput Ambush", "type " + M + "eventDescriptionInput Pirates/attack", "call SteamWorkshopManager ReturnFromEvent");

        Assert.Equal("Event: Ambush", Label(M + "modContentParent/0/name"));
        BaseEvent ev = SteamWorkshopManager.instance.currentMod.customEvents[0];
        eventAction act = Assert.Single(ev.availableActions);
        Assert.Equal(("Piratesattack", Result.RemoveMoney), (ev.mainTexts[0], ev.defaultResults[0]));
        // returnAction is false because the exit toggle was turned off. The success and fail
        // action lists hold picker indices: 1 after one step and 0 with none.
        Assert.Equal((false, 2, MissionType.Survive, EnemiesType.Police, 60), (act.returnAction, act.battle, act.possibleMissions[0], act.possibleEnemies[0], act.successChance));
        Assert.Equal((1, 0, Result.RemoveMoney), (act.successActions[0], act.failActions[0], act.failResults[0]));
    }

    [Fact]
    public void ActionTextIsCutAtTwentyCharacters()
    {
        Start(1);
        NewMod("Alpha");
        Run("call SteamWorkshopManager CreateNewEvent", "call SteamWorkshopManager AddNewAction");
        Assert.Equal("Simple exit action", Label(M + "actionsGos/0/label"));
        // Thirty digits typed as the description are expected to show as the first twenty in the
        // action's label.
        Run("call SteamWorkshopManager EditAction " + M + "actionsGos/0", "type " + M + "actionDescriptionInput 123456789012345678901234567890",
            "type " + M + "successChanceInput 50", "call SteamWorkshopManager ReturnFromAction");
        Assert.Equal("12345678901234567890", Label(M + "actionsGos/0/label"));
        // An empty description is expected to give an empty label, with nothing returned by Run.
        string output = Run("call SteamWorkshopManager EditAction " + M + "actionsGos/0", "type " + M + "actionDescriptionInput",
            "call SteamWorkshopManager ReturnFromAction");
        Assert.Equal("", output);
        Assert.Equal("", Label(M + "actionsGos/0/label"));
    }

    [Fact]
    public void ReturnsToTheMainMenu()
    {
        Start(1);
        // Leaving the editor is expected to remove the SteamWorkshopManager object and show the
        // GameManager's first panel.
        Run("call SteamWorkshopManager ReturnToMainMenu");
        Assert.Null(Scene.Find("SteamWorkshopManager"));
        Assert.NotNull(GameManager.instance);
        Assert.True(Shown("GameManager/panels/0"));
    }
}

/*
 * Loads content packs from disk into the mods list when the component wakes. Awake publishes the
 * component as the static instance and then runs LoadData, which scans two roots: the
 * subdirectories of persistentDataPath, where LoadMod reads a folder only if its PlayerPrefs key
 * ending in "isOwn" is 1, and the workshop content directory from GetSteamworksPath, where
 * LoadSubscribedMod checks a PlayerPrefs key named after the XML file. Both loaders read one XML
 * file per folder through XmlParser and split each record's data string into positional fields.
 * They build soldier classes, abilities, weapons, armour, equipment or events from those fields
 * and append one ModData per pack. An exception while loading one pack is logged and the scan goes
 * on to the next folder.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModImplementationManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so it holds the component that woke last and is null until then; other
    /// code reaches the loaded packs through it.
    /// </summary>
    public static ModImplementationManager instance;

    /// <summary>
    /// Holds one ModData per pack that loaded in full. Local packs come first, then workshop packs,
    /// each group in the order that GetDirectories returned the folders.
    /// </summary>
    public List<ModData> mods = new List<ModData>();
	/// <summary>
	/// Loading is synchronous, so every folder scan and all XML parsing finish before Awake
	/// returns.
	/// </summary>
	void Awake () 
    {
        // instance is assigned before LoadData, so it is set even if LoadData throws partway
        // through.
        instance = this;
        LoadData();
	}
    /// <summary>
    /// Scans local folders and then workshop folders. Each loader call runs inside its own try, so
    /// one broken pack does not stop the others.
    /// </summary>
    void LoadData()
    {
        // Only the subdirectories of persistentDataPath are candidate packs; files that sit
        // directly in persistentDataPath are never looked at.
        string[] dirs = System.IO.Directory.GetDirectories(Application.persistentDataPath);
        for (int i=0;i<dirs.Length;i++)
        {
            // Contains checks the full path string, so any folder whose path holds "Unity" or
            // "Crashes" anywhere is skipped, not only folders with exactly those names.
            if (dirs[i].Contains("Unity"))
                continue;
            if (dirs[i].Contains("Crashes"))
                continue;
            // The key name is the folder path with persistentDataPath and any ".xml" text removed,
            // then the leading separator dropped: a folder at persistentDataPath + "/Pack" gives
            // "Pack".
            string realName = dirs[i].Replace(Application.persistentDataPath, string.Empty);
            realName = realName.Replace(".xml", string.Empty);
            realName = realName.Remove(0,1);
            // Logs every candidate name, including folders that turn out not to be enabled.
            Debug.Log(realName);
            // A local pack loads only when PlayerPrefs holds realName + "isOwn" with the value 1;
            // a missing key or any other value skips the folder.
            if (PlayerPrefs.HasKey(realName + "isOwn"))
            {
                if (PlayerPrefs.GetInt(realName + "isOwn", 0) == 1)
                {
                    // A pack that fails to load is skipped, and the packs after it still load.
                    try { LoadMod(dirs[i]); }
                    catch (System.Exception e) { Debug.LogException(e); }
                }
            }
        }

        // The workshop folders are scanned second, so their packs always follow the local ones in
        // mods. This GetDirectories call is outside any try, so if it throws, LoadData ends here
        // and the local packs already added stay in mods.
        dirs = System.IO.Directory.GetDirectories(GetSteamworksPath());
        for (int i = 0; i < dirs.Length; i++)
        {
            if (dirs[i].Contains("Unity"))
                continue;
            // The "*.xml" search covers only the folder itself, so a workshop folder with no XML
            // file at its top level is skipped before LoadSubscribedMod runs.
            if (System.IO.Directory.GetFiles(dirs[i], "*.xml").Length==0)
                continue;
            // Workshop packs are not filtered here by PlayerPrefs; LoadSubscribedMod makes that
            // check itself.
            try { LoadSubscribedMod(dirs[i]); }
            catch (System.Exception e) { Debug.LogException(e); }
        }
    }
    /// <summary>
    /// Works out the workshop content directory from the game's data folder by text replacement. In
    /// the editor, a fixed install path takes the place of dataPath. If the expected segment is not
    /// in the path, Replace changes nothing and the path is returned as it came in.
    /// </summary>
    string GetSteamworksPath()
    {
        string result = Application.dataPath;
        if (Application.isEditor)
        {
            result = "E:/Soft/Steam/steamapps/common/Galaxy Squad";
        }
        // The install-folder segment that ends in the _Data folder becomes the workshop content
        // folder, whose subdirectories LoadData then treats as packs.
        result = result.Replace("common/Galaxy Squad/Galaxy Squad_Data","workshop/content/921710");
        return result;
    }
    /// <summary>
    /// Reads one local pack. Each record's data string holds positional fields separated by '/'. A
    /// field that is too short or not an integer throws out of this method before mods.Add, so the
    /// pack is not added. LoadData logs the exception and goes on with the next pack.
    /// </summary>
    void LoadMod(string dname)
    {
        // The first path in GetFiles order that contains ".xml" anywhere is taken as the pack
        // file, and every other XML file in the folder is ignored.
        string[] dfiles = System.IO.Directory.GetFiles(dname);
        string datagame = string.Empty;
        for (int j = 0; j < dfiles.Length; j++)
        {
            if (dfiles[j].Contains(".xml"))
            {
                datagame = dfiles[j];
                break;
            }
        }
        // A folder with no matching file returns here without adding anything to mods.
        if (datagame == string.Empty)
            return;
        List<ModContentData> loadedContent = XmlParser.Read<ModContentData>(datagame, false, false);
        // This name is built from the XML file path, not from the folder path. It is the file's
        // path relative to persistentDataPath with ".xml" and the leading separator removed, so it
        // still includes the folder name.
        string realName = datagame.Replace(Application.persistentDataPath, string.Empty);
        realName = realName.Replace(".xml", string.Empty);
        realName = realName.Remove(0, 1);
        ModData data = new ModData();
        data.name = realName;
        // Every pack that LoadMod builds starts out activated.
        data.isActivated = true;
        for (int i = 0; i < loadedContent.Count; i++)
        {
            // Split keeps empty fields, so "5//3" gives three fields with an empty middle one, and
            // Convert.ToInt32 throws a FormatException on it.
            string[] lines = loadedContent[i].data.Split('/');
            // contentType picks the record layout. A type that no case lists matches nothing, and
            // that record is dropped without any error.
            switch (loadedContent[i].contentType)
            {
                case "soldierClass":
                    // Field layout: fields 0 to 3 are icon, icon colour, start weapon and resource
                    // type, and fields 4 to 10 fill the seven ability slots in order. A record
                    // needs at least 11 fields.
                    ModData.PlayerClassData pcd = new ModData.PlayerClassData();
                    pcd.name = loadedContent[i].name;
                    // Convert.ToInt32 throws on text that is not an integer or is outside the
                    // Int32 range, and that ends the method for the whole pack.
                    pcd.icon = System.Convert.ToInt32(lines[0]);
                    pcd.iconColor = System.Convert.ToInt32(lines[1]);
                    pcd.startweapon = System.Convert.ToInt32(lines[2]);
                    pcd.resourceType = System.Convert.ToInt32(lines[3]);
                    pcd.abilities = new int[7];
                    pcd.abilities[0] = System.Convert.ToInt32(lines[4]);
                    pcd.abilities[1] = System.Convert.ToInt32(lines[5]);
                    pcd.abilities[2] = System.Convert.ToInt32(lines[6]);
                    pcd.abilities[3] = System.Convert.ToInt32(lines[7]);
                    pcd.abilities[4] = System.Convert.ToInt32(lines[8]);
                    pcd.abilities[5] = System.Convert.ToInt32(lines[9]);
                    pcd.abilities[6] = System.Convert.ToInt32(lines[10]);
                    data.playerClasses.Add(pcd);
                    break;
                case "soldierAbility":
                    // Field layout: fields 0 to 4 are the two costs, the one-time flag, the type
                    // and the icon. Fields 5 to 12 fill the eight spec slots, field 13 is the
                    // add-effect flag, and fields 14 to 26 describe the effect, so a record needs
                    // 27 fields.
                    ModData.AbilityData ama = new ModData.AbilityData();
                    ama.name = loadedContent[i].name;
                    ama.resourceCost = System.Convert.ToInt32(lines[0]);
                    ama.apCost = System.Convert.ToInt32(lines[1]);
                    // A flag is true only for the exact text "1". Text such as "true" or " 1"
                    // gives false with no error.
                    ama.oneTimeUse = (lines[2]=="1");
                    // The enum cast does no range check, so any integer is accepted as an
                    // AbilityType.
                    ama.type = (ModData.AbilityType)System.Convert.ToInt32(lines[3]);
                    ama.icon = System.Convert.ToInt32(lines[4]);
                    ama.abilitySpecData = new int[8];
                    ama.abilitySpecData[0] = System.Convert.ToInt32(lines[5]);
                    ama.abilitySpecData[1] = System.Convert.ToInt32(lines[6]);
                    ama.abilitySpecData[2]= System.Convert.ToInt32(lines[7]);
                    ama.abilitySpecData[3] = System.Convert.ToInt32(lines[8]);
                    ama.abilitySpecData[4] = System.Convert.ToInt32(lines[9]);
                    ama.abilitySpecData[5]= System.Convert.ToInt32(lines[10]);
                    ama.abilitySpecData[6] = System.Convert.ToInt32(lines[11]);
                    ama.abilitySpecData[7] = System.Convert.ToInt32(lines[12]);
                    ama.addEffect = (lines[13] == "1");
                    // addedEffect is filled even when addEffect is false, so fields 14 to 26 must
                    // be present in every case.
                    ama.addedEffect = new Effect();
                    ama.addedEffect.duration = System.Convert.ToInt32(lines[14]);
                    ama.addedEffect.healOnTurn  = System.Convert.ToInt32(lines[15]);
                    ama.addedEffect.damageOnTurn = System.Convert.ToInt32(lines[16]);
                    ama.addedEffect.armorAdd = System.Convert.ToInt32(lines[17]);
                    ama.addedEffect.speedAdd = System.Convert.ToInt32(lines[18]);
                    ama.addedEffect.damageAdd = System.Convert.ToInt32(lines[19]);
                    ama.addedEffect.accuracyAdd = System.Convert.ToInt32(lines[20]);
                    ama.addedEffect.dodgeAdd = System.Convert.ToInt32(lines[21]);
                    // The effect name is raw text from the record, so it cannot contain '/'.
                    ama.addedEffect.name = lines[22];
                    ama.addedEffect.stun = (lines[23] == "1");
                    ama.addedEffect.invincibility = (lines[24] == "1");
                    ama.addedEffect.oneAtATime = (lines[25] == "1");
                    ama.addedEffect.removedWithDamage = (lines[26] == "1");
                    data.playersAbilities.Add(ama);
                    break;
                case "weapon":
                    // A weapon record needs 28 fields. Values that the Weapon object does not hold
                    // go into the pack's weapCredCosts, weapExpRadiuses, weapProfiles, weapsIsExp,
                    // weapSkins, weapIsAddEff and weapEffects lists, one entry each per weapon, so
                    // index k in each list belongs to customWeapons[k].
                    Weapon weap = new Weapon();
                    weap.name = loadedContent[i].name;
                    data.weapCredCosts.Add(System.Convert.ToInt32(lines[0]));
                    weap.basicDamage = System.Convert.ToInt32(lines[1]);
                    weap.projectilesAmount = System.Convert.ToInt32(lines[2]);
                    weap.turnsNeed = System.Convert.ToInt32(lines[3]);
                    // The profile cast is unchecked. The switch below sets range type, animation,
                    // sound mode and projectile gap only for the five named profiles, and any
                    // other value leaves those fields as a new Weapon has them.
                    SteamWorkshopManager.WeaponProfile wp = (SteamWorkshopManager.WeaponProfile)System.Convert.ToInt32(lines[4]);
                    switch(wp)
                    {
                        case SteamWorkshopManager.WeaponProfile.Melee:
                            weap.accuracyToRangeType = 3;
                            weap.animationType = WeaponAnimation.Melee;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case SteamWorkshopManager.WeaponProfile.Pistol:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Pistol;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case SteamWorkshopManager.WeaponProfile.Rifle:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        // Shotgun is the only profile with oneSound true and a zero
                        // projectilesCooldown.
                        case SteamWorkshopManager.WeaponProfile.Shotgun:
                            weap.accuracyToRangeType = 1;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = true;
                            weap.projectilesCooldown = 0.0f;
                            break;
                        // SniperRifle has the longest projectilesCooldown of the five profiles,
                        // 0.3.
                        case SteamWorkshopManager.WeaponProfile.SniperRifle:
                            weap.accuracyToRangeType = 2;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.3f;
                            break;
                    }
                    // Field 5 is a whole-number percentage, so 85 becomes 0.85. The division runs
                    // in double before the cast to float.
                    weap.basicAccuracyKoefficent = (float)(System.Convert.ToInt32(lines[5]) / 100.0);
                    weap.maxAmmo = System.Convert.ToInt32(lines[6]);
                    data.weapExpRadiuses.Add(System.Convert.ToInt32(lines[7]));
                    data.weapProfiles.Add(wp);
                    data.weapsIsExp.Add(lines[8] == "1");
                    weap.requireFullturns = (lines[9] == "1");
                    weap.model = System.Convert.ToInt32(lines[10]);
                    data.weapSkins.Add(System.Convert.ToInt32(lines[11]));
                    weap.bulletNumber = System.Convert.ToInt32(lines[12]);
                    data.weapIsAddEff.Add(lines[13] == "1");
                    // An effect is added to weapEffects whether or not field 13 is "1", which
                    // keeps this list aligned with customWeapons.
                    data.weapEffects.Add(new Effect()
                    {
                        duration = System.Convert.ToInt32(lines[14]),
                        healOnTurn = System.Convert.ToInt32(lines[15]),
                        damageOnTurn = System.Convert.ToInt32(lines[16]),
                        armorAdd = System.Convert.ToInt32(lines[17]),
                        speedAdd = System.Convert.ToInt32(lines[18]),
                        damageAdd = System.Convert.ToInt32(lines[19]),
                        accuracyAdd = System.Convert.ToInt32(lines[20]),
                        dodgeAdd = System.Convert.ToInt32(lines[21]),
                        name = lines[22],
                        stun = (lines[23] == "1"),
                        invincibility = (lines[24] == "1"),
                        oneAtATime = (lines[25] == "1"),
                        removedWithDamage = (lines[26] == "1")
                    });
                    // Every custom weapon gets the same mods string and an empty supportedClasses
                    // list; neither value comes from the record.
                    weap.mods = "-1/-1/-1/-1";
                    weap.supportedClasses = new List<PlayerClass>();
                    // Field 27, the icon, is kept as text rather than parsed.
                    weap.icon = lines[27];
                    // Weapon ids follow the built-in weaponsData. With 20 built-in weapons, a
                    // pack's third weapon gets id 22.
                    weap.id = Character.weaponsData.Length + data.customWeapons.Count;
                    data.customWeapons.Add(weap);
                    break;
                case "armor":
                    // An armour record needs 11 fields. Field 0 goes to armorCredCosts and field
                    // 10 to armorAbilities, and both lists stay aligned by index with customArmor.
                    Character.ArmorItem at = new Character.ArmorItem();
                    at.name = loadedContent[i].name;
                    data.armorCredCosts.Add(System.Convert.ToInt32(lines[0]));
                    at.armorBase = System.Convert.ToInt32(lines[1]);
                    at.critBonus = System.Convert.ToInt32(lines[2]);
                    at.speedBonus = System.Convert.ToInt32(lines[3]);
                    at.resourceBonus = System.Convert.ToInt32(lines[4]);
                    at.dodgeBonus = System.Convert.ToInt32(lines[5]);
                    at.accuracyBonus = System.Convert.ToInt32(lines[6]);
                    // isHelmet is parsed as a number, so "01" counts as true here, unlike the text
                    // comparisons used for the other flags, and non-numeric text throws.
                    at.isHelmet = (System.Convert.ToInt32(lines[7]) == 1);
                    at.model = System.Convert.ToInt32(lines[8]);
                    at.icon = lines[9];
                    data.armorAbilities.Add(System.Convert.ToInt32(lines[10]));
                    // Armour ids continue after the built-in armour and restart for each pack. With
                    // 10 built-in armours, the first custom armour is 10 and the second is 11.
                    at.id = Character.armorData.Length + data.customArmor.Count;
                    data.customArmor.Add(at);
                    break;
                case "equipment":
                    // An equipment record needs 11 fields. Field 0 is icon text, and the credit
                    // cost is stored on the item itself rather than in a pack list.
                    ModData.CustomEquipData cea = new ModData.CustomEquipData();
                    cea.name = loadedContent[i].name;
                    cea.icon = lines[0];
                    cea.creditCost = System.Convert.ToInt32(lines[1]);
                    cea.armorPlus = System.Convert.ToInt32(lines[2]);
                    cea.speedPlus = System.Convert.ToInt32(lines[3]);
                    cea.dodgePlus = System.Convert.ToInt32(lines[4]);
                    cea.healthPlus = System.Convert.ToInt32(lines[5]);
                    cea.crit = System.Convert.ToInt32(lines[6]);
                    cea.resourcePlus = System.Convert.ToInt32(lines[7]);
                    cea.AccuracyPlus = System.Convert.ToInt32(lines[8]);
                    cea.damagePlus = System.Convert.ToInt32(lines[9]);
                    cea.addsAbility = System.Convert.ToInt32(lines[10]);
                    data.customEquip.Add(cea);
                    break;
                case "event":
                    // Every event gets a fixed baseChance of 100 and an Empty preview. Field 0 is
                    // the main text, field 1 is a '|'-separated list of result ids, and field 2 is
                    // a '|'-separated list of actions.
                    BaseEvent be = new BaseEvent();
                    be.name = loadedContent[i].name;
                    be.baseChance = 100.0f;
                    be.previewType = BaseEvent.PreviewType.Empty;
                    be.mainTexts = new string[] { lines[0] };
                    // Empty entries are skipped, so "3|5|" gives the results 3 and 5, and an empty
                    // field gives an empty array.
                    string[] tLine = lines[1].Split('|');
                    List<Result> tresults = new List<Result>();
                    for (int i2=0;i2<tLine.Length;i2++)
                    {
                        if (!string.IsNullOrEmpty(tLine[i2]))
                        {
                            tresults.Add((Result)System.Convert.ToInt32(tLine[i2]));
                        }
                    }
                    be.defaultResults = tresults.ToArray();

                    tLine = lines[2].Split('|');
                    List<eventAction> teventActions = new List<eventAction>();
                    for (int i2 = 0; i2 < tLine.Length; i2++)
                    {
                        // An empty action entry is skipped but still uses up its index, so "a||b"
                        // makes actions named "0" and "2".
                        if (string.IsNullOrEmpty(tLine[i2]))
                            continue;
                        eventAction tea = new eventAction();
                        tea.name = i2.ToString();
                        // Each action has twelve '+'-separated parts: 0 is the return flag, 1 the
                        // battle, 2 and 3 the mission and enemy types, and 4 to 6 the base,
                        // success and fail texts. Parts 7 to 11 are '.'-separated lists. An action
                        // with fewer parts throws, and the pack is not added.
                        string[] actionParts = tLine[i2].Split('+');
                        tea.returnAction = (actionParts[0]=="1");
                        tea.battle = System.Convert.ToInt32(actionParts[1]);
                        // Each action gets exactly one possible mission type and one possible
                        // enemy type.
                        tea.possibleMissions = new MissionType[] {(MissionType)System.Convert.ToInt32(actionParts[2])};
                        tea.possibleEnemies = new EnemiesType[] {(EnemiesType)System.Convert.ToInt32(actionParts[3])};
                        // These texts cannot contain '/', '|' or '+', because those characters
                        // split the record before the text is reached.
                        tea.baseTexts = new string[] {actionParts[4]};
                        tea.successTexts = new string[] { actionParts[5] };
                        tea.failTexts = new string[] { actionParts[6] };
                        // Part 7 holds plain integers for successActions; empty items are skipped,
                        // so "1..2" gives 1 and 2.
                        string[] listParts = actionParts[7].Split('.');
                        tresults = new List<Result>();
                        List<int> tres = new List<int>();
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tres.Add(System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.successActions = tres.ToArray();

                        // Part 9, not part 8, holds failActions.
                        listParts = actionParts[9].Split('.');
                        tres = new List<int>();
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tres.Add(System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.failActions = tres.ToArray();
                        // Part 8 fills successResults, using the result list that was reset before
                        // part 7 was read.
                        listParts = actionParts[8].Split('.');
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tresults.Add((Result)System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.successResults = tresults.ToArray();

                        // A new list before each result parse keeps failResults and
                        // afterBattleResults from also holding the entries of the list parsed
                        // before them.
                        tresults = new List<Result>();
                        listParts = actionParts[10].Split('.');
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tresults.Add((Result)System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.failResults = tresults.ToArray();
                        tresults = new List<Result>();
                        listParts = actionParts[11].Split('.');
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tresults.Add((Result)System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.afterBattleResults = tresults.ToArray();
                        teventActions.Add(tea);
                    }
                    // availableActions keeps only the non-empty entries, in record order.
                    be.availableActions = teventActions.ToArray();
                    data.customEvents.Add(be);
                    break;
            }
        }
        // This line is reached only when every record parsed, so a pack is either added whole or
        // not at all.
        mods.Add(data);
    }
    /// <summary>
    /// Loads one workshop folder the way LoadMod loads a local one, but it chooses the file and
    /// checks activation differently. The record layouts and the rules for failing input are the
    /// same as in LoadMod.
    /// </summary>
    void LoadSubscribedMod(string dname)
    {
        string[] dfiles = System.IO.Directory.GetFiles(dname);
        string datagame = string.Empty;
        for (int j = 0; j < dfiles.Length; j++)
        {
            // Any XML path that contains "WorkshopItemInfo" is passed over, so the pack file is
            // the first other XML file in GetFiles order.
            if (dfiles[j].Contains(".xml")&&!dfiles[j].Contains("WorkshopItemInfo"))
            {
                datagame = dfiles[j];
                break;
            }
        }
        if (datagame == string.Empty)
            return;
        // The XML is parsed before the activation check below, so the file of a folder that is not
        // enabled is still read.
        List<ModContentData> loadedContent = XmlParser.Read<ModContentData>(datagame, false, false);
        // Removing dname leaves only the file name: dname followed by a separator and "Pack.xml"
        // gives "Pack".
        string realName = datagame.Replace(dname, string.Empty);
        realName = realName.Replace(".xml", string.Empty);
        realName = realName.Remove(0, 1);
        // Unlike local packs, the key is the bare name with no suffix. A missing key, or a value
        // other than 1, returns before any ModData is made.
        if (!PlayerPrefs.HasKey(realName))
            return;
        if (PlayerPrefs.GetInt(realName, 0) != 1)
            return;
        ModData data = new ModData();
        data.name = realName;
        // isActivated starts true; whether the pack is enabled was already settled by the
        // PlayerPrefs check.
        data.isActivated = true;
        for (int i = 0; i < loadedContent.Count; i++)
        {
            string[] lines = loadedContent[i].data.Split('/');
            // This switch repeats LoadMod's layouts case for case, so a change to a record format
            // has to be made in both methods for local and workshop packs to read alike.
            switch (loadedContent[i].contentType)
            {
                case "soldierClass":
                    ModData.PlayerClassData pcd = new ModData.PlayerClassData();
                    pcd.name = loadedContent[i].name;
                    pcd.icon = System.Convert.ToInt32(lines[0]);
                    pcd.iconColor = System.Convert.ToInt32(lines[1]);
                    pcd.startweapon = System.Convert.ToInt32(lines[2]);
                    pcd.resourceType = System.Convert.ToInt32(lines[3]);
                    pcd.abilities = new int[7];
                    pcd.abilities[0] = System.Convert.ToInt32(lines[4]);
                    pcd.abilities[1] = System.Convert.ToInt32(lines[5]);
                    pcd.abilities[2] = System.Convert.ToInt32(lines[6]);
                    pcd.abilities[3] = System.Convert.ToInt32(lines[7]);
                    pcd.abilities[4] = System.Convert.ToInt32(lines[8]);
                    pcd.abilities[5] = System.Convert.ToInt32(lines[9]);
                    pcd.abilities[6] = System.Convert.ToInt32(lines[10]);
                    data.playerClasses.Add(pcd);
                    break;
                case "soldierAbility":
                    ModData.AbilityData ama = new ModData.AbilityData();
                    ama.name = loadedContent[i].name;
                    ama.resourceCost = System.Convert.ToInt32(lines[0]);
                    ama.apCost = System.Convert.ToInt32(lines[1]);
                    // Flags again count as true only for the exact text "1".
                    ama.oneTimeUse = (lines[2] == "1");
                    ama.type = (ModData.AbilityType)System.Convert.ToInt32(lines[3]);
                    ama.icon = System.Convert.ToInt32(lines[4]);
                    ama.abilitySpecData = new int[8];
                    ama.abilitySpecData[0] = System.Convert.ToInt32(lines[5]);
                    ama.abilitySpecData[1] = System.Convert.ToInt32(lines[6]);
                    ama.abilitySpecData[2] = System.Convert.ToInt32(lines[7]);
                    ama.abilitySpecData[3] = System.Convert.ToInt32(lines[8]);
                    ama.abilitySpecData[4] = System.Convert.ToInt32(lines[9]);
                    ama.abilitySpecData[5] = System.Convert.ToInt32(lines[10]);
                    ama.abilitySpecData[6] = System.Convert.ToInt32(lines[11]);
                    ama.abilitySpecData[7] = System.Convert.ToInt32(lines[12]);
                    ama.addEffect = (lines[13] == "1");
                    ama.addedEffect = new Effect();
                    ama.addedEffect.duration = System.Convert.ToInt32(lines[14]);
                    ama.addedEffect.healOnTurn = System.Convert.ToInt32(lines[15]);
                    ama.addedEffect.damageOnTurn = System.Convert.ToInt32(lines[16]);
                    ama.addedEffect.armorAdd = System.Convert.ToInt32(lines[17]);
                    ama.addedEffect.speedAdd = System.Convert.ToInt32(lines[18]);
                    ama.addedEffect.damageAdd = System.Convert.ToInt32(lines[19]);
                    ama.addedEffect.accuracyAdd = System.Convert.ToInt32(lines[20]);
                    ama.addedEffect.dodgeAdd = System.Convert.ToInt32(lines[21]);
                    ama.addedEffect.name = lines[22];
                    ama.addedEffect.stun = (lines[23] == "1");
                    ama.addedEffect.invincibility = (lines[24] == "1");
                    ama.addedEffect.oneAtATime = (lines[25] == "1");
                    ama.addedEffect.removedWithDamage = (lines[26] == "1");
                    data.playersAbilities.Add(ama);
                    break;
                case "weapon":
                    // Weapon ids restart at weaponsData.Length for this pack as well, so the first
                    // weapon of a local pack and the first weapon of a workshop pack get the same
                    // id.
                    Weapon weap = new Weapon();
                    weap.name = loadedContent[i].name;
                    data.weapCredCosts.Add(System.Convert.ToInt32(lines[0]));
                    weap.basicDamage = System.Convert.ToInt32(lines[1]);
                    weap.projectilesAmount = System.Convert.ToInt32(lines[2]);
                    weap.turnsNeed = System.Convert.ToInt32(lines[3]);
                    SteamWorkshopManager.WeaponProfile wp = (SteamWorkshopManager.WeaponProfile)System.Convert.ToInt32(lines[4]);
                    switch (wp)
                    {
                        case SteamWorkshopManager.WeaponProfile.Melee:
                            weap.accuracyToRangeType = 3;
                            weap.animationType = WeaponAnimation.Melee;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case SteamWorkshopManager.WeaponProfile.Pistol:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Pistol;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case SteamWorkshopManager.WeaponProfile.Rifle:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case SteamWorkshopManager.WeaponProfile.Shotgun:
                            weap.accuracyToRangeType = 1;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = true;
                            weap.projectilesCooldown = 0.0f;
                            break;
                        case SteamWorkshopManager.WeaponProfile.SniperRifle:
                            weap.accuracyToRangeType = 2;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.3f;
                            break;
                    }
                    // The same percentage conversion applies: 50 becomes 0.5.
                    weap.basicAccuracyKoefficent = (float)(System.Convert.ToInt32(lines[5]) / 100.0);
                    weap.maxAmmo = System.Convert.ToInt32(lines[6]);
                    data.weapExpRadiuses.Add(System.Convert.ToInt32(lines[7]));
                    data.weapProfiles.Add(wp);
                    data.weapsIsExp.Add(lines[8] == "1");
                    weap.requireFullturns = (lines[9] == "1");
                    weap.model = System.Convert.ToInt32(lines[10]);
                    data.weapSkins.Add(System.Convert.ToInt32(lines[11]));
                    weap.bulletNumber = System.Convert.ToInt32(lines[12]);
                    data.weapIsAddEff.Add(lines[13] == "1");
                    // As in LoadMod, an effect is added for every weapon, so weapEffects stays
                    // aligned with customWeapons.
                    data.weapEffects.Add(new Effect()
                    {
                        duration = System.Convert.ToInt32(lines[14]),
                        healOnTurn = System.Convert.ToInt32(lines[15]),
                        damageOnTurn = System.Convert.ToInt32(lines[16]),
                        armorAdd = System.Convert.ToInt32(lines[17]),
                        speedAdd = System.Convert.ToInt32(lines[18]),
                        damageAdd = System.Convert.ToInt32(lines[19]),
                        accuracyAdd = System.Convert.ToInt32(lines[20]),
                        dodgeAdd = System.Convert.ToInt32(lines[21]),
                        name = lines[22],
                        stun = (lines[23] == "1"),
                        invincibility = (lines[24] == "1"),
                        oneAtATime = (lines[25] == "1"),
                        removedWithDamage = (lines[26] == "1")
                    });
                    weap.mods = "-1/-1/-1/-1";
                    weap.supportedClasses = new List<PlayerClass>();
                    weap.icon = lines[27];
                    weap.id = Character.weaponsData.Length + data.customWeapons.Count;
                    data.customWeapons.Add(weap);
                    break;
                case "armor":
                    Character.ArmorItem at = new Character.ArmorItem();
                    at.name = loadedContent[i].name;
                    data.armorCredCosts.Add(System.Convert.ToInt32(lines[0]));
                    at.armorBase = System.Convert.ToInt32(lines[1]);
                    at.critBonus = System.Convert.ToInt32(lines[2]);
                    at.speedBonus = System.Convert.ToInt32(lines[3]);
                    at.resourceBonus = System.Convert.ToInt32(lines[4]);
                    at.dodgeBonus = System.Convert.ToInt32(lines[5]);
                    at.accuracyBonus = System.Convert.ToInt32(lines[6]);
                    at.isHelmet = (System.Convert.ToInt32(lines[7]) == 1);
                    at.model = System.Convert.ToInt32(lines[8]);
                    at.icon = lines[9];
                    // armorAbilities and armorCredCosts get one entry per armour, aligned with
                    // customArmor.
                    data.armorAbilities.Add(System.Convert.ToInt32(lines[10]));
                    // Armour ids continue after the built-in armour, as in LoadMod.
                    at.id = Character.armorData.Length + data.customArmor.Count;
                    data.customArmor.Add(at);
                    break;
                case "equipment":
                    ModData.CustomEquipData cea = new ModData.CustomEquipData();
                    cea.name = loadedContent[i].name;
                    cea.icon = lines[0];
                    cea.creditCost = System.Convert.ToInt32(lines[1]);
                    cea.armorPlus = System.Convert.ToInt32(lines[2]);
                    cea.speedPlus = System.Convert.ToInt32(lines[3]);
                    cea.dodgePlus = System.Convert.ToInt32(lines[4]);
                    cea.healthPlus = System.Convert.ToInt32(lines[5]);
                    cea.crit = System.Convert.ToInt32(lines[6]);
                    cea.resourcePlus = System.Convert.ToInt32(lines[7]);
                    cea.AccuracyPlus = System.Convert.ToInt32(lines[8]);
                    cea.damagePlus = System.Convert.ToInt32(lines[9]);
                    cea.addsAbility = System.Convert.ToInt32(lines[10]);
                    data.customEquip.Add(cea);
                    break;
                case "event":
                    // Event records use the same layout as in LoadMod: field 0 is the main text,
                    // field 1 the results and field 2 the actions.
                    BaseEvent be = new BaseEvent();
                    be.name = loadedContent[i].name;
                    be.baseChance = 100.0f;
                    be.previewType = BaseEvent.PreviewType.Empty;
                    be.mainTexts = new string[] { lines[0] };
                    string[] tLine = lines[1].Split('|');
                    List<Result> tresults = new List<Result>();
                    for (int i2 = 0; i2 < tLine.Length; i2++)
                    {
                        if (!string.IsNullOrEmpty(tLine[i2]))
                        {
                            tresults.Add((Result)System.Convert.ToInt32(tLine[i2]));
                        }
                    }
                    be.defaultResults = tresults.ToArray();

                    tLine = lines[2].Split('|');
                    List<eventAction> teventActions = new List<eventAction>();
                    for (int i2 = 0; i2 < tLine.Length; i2++)
                    {
                        if (string.IsNullOrEmpty(tLine[i2]))
                            continue;
                        eventAction tea = new eventAction();
                        // Action names are again the split indices, including the gaps left by
                        // empty entries.
                        tea.name = i2.ToString();
                        string[] actionParts = tLine[i2].Split('+');
                        tea.returnAction = (actionParts[0] == "1");
                        tea.battle = System.Convert.ToInt32(actionParts[1]);
                        tea.possibleMissions = new MissionType[] { (MissionType)System.Convert.ToInt32(actionParts[2]) };
                        tea.possibleEnemies = new EnemiesType[] { (EnemiesType)System.Convert.ToInt32(actionParts[3]) };
                        tea.baseTexts = new string[] { actionParts[4] };
                        tea.successTexts = new string[] { actionParts[5] };
                        tea.failTexts = new string[] { actionParts[6] };
                        string[] listParts = actionParts[7].Split('.');
                        tresults = new List<Result>();
                        List<int> tres = new List<int>();
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tres.Add(System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.successActions = tres.ToArray();

                        listParts = actionParts[9].Split('.');
                        tres = new List<int>();
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tres.Add(System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.failActions = tres.ToArray();
                        // Part 8 fills successResults here too.
                        listParts = actionParts[8].Split('.');
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tresults.Add((Result)System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.successResults = tresults.ToArray();

                        tresults = new List<Result>();
                        listParts = actionParts[10].Split('.');
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tresults.Add((Result)System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.failResults = tresults.ToArray();
                        tresults = new List<Result>();
                        listParts = actionParts[11].Split('.');
                        for (int i3 = 0; i3 < listParts.Length; i3++)
                        {
                            if (!string.IsNullOrEmpty(listParts[i3]))
                            {
                                tresults.Add((Result)System.Convert.ToInt32(listParts[i3]));
                            }
                        }
                        tea.afterBattleResults = tresults.ToArray();
                        teventActions.Add(tea);
                    }
                    be.availableActions = teventActions.ToArray();
                    data.customEvents.Add(be);
                    break;
            }
        }
        // Workshop packs are appended after all local ones, because LoadData calls this method
        // only in its second loop.
        mods.Add(data);
    }
}

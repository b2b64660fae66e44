/*
 * Runs the in-game mod editor. It finds mods on disk, lists them, and lets the player build their
 * own mods from soldier classes, abilities, weapons, armor, equipment and events, which are saved
 * as XML holding delimited strings. LoadData fills mods from the player's data folder and the
 * workshop folder, and RefreshMods draws one button per mod. Each editor works on one shared
 * cursor, such as currentMod, currentPclass or currentWeapon, plus savedSpot. An opened item
 * leaves its list and goes back at savedSpot, or at the end when savedSpot is -1. Handlers find
 * their target from the clicked GameObject's name, which holds a list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteamWorkshopManager : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Awake, so a later instance that wakes would replace it.
    /// </summary>
    public static SteamWorkshopManager instance;

    /// <summary>
    /// Parent and template for the mod list buttons. RefreshMods looks up the template's children
    /// named "name", "Edit" and "Delete" and its UIToggle, so the prefab must keep those.
    /// </summary>
    public GameObject modsParent;
    public GameObject modsPrefab;

    /// <summary>
    /// Index within its own content list that the item being edited came from, or -1 for a new
    /// item. Each Return method inserts at this index or appends, so whichever method opens an
    /// editor must set it first. All editors share it, so only one content item can be open at a
    /// time.
    /// </summary>
    private int savedSpot;
    public UIInput modNameInput;

    /// <summary>
    /// Every mod known to the editor, own and subscribed. A mod button's name is its index here.
    /// LoadData clears and rebuilds the list, and CreateNewMod appends to it before anything is
    /// written to disk.
    /// </summary>
    public List<ModData> mods=new List<ModData>();

    /// <summary>
    /// Mod open in the contents panel. Every content editor reads and writes its lists, and since
    /// ModData is assigned by field from the list, edits change the listed mod directly.
    /// </summary>
    public ModData currentMod;
    /// <summary>
    /// Parent and template for content buttons. The template needs a child named "name" holding a
    /// UILabel.
    /// </summary>
    public GameObject modContentParent;
    public GameObject modContentPrefab;
    public GameObject[] panels;
    /// <summary>
    /// Buttons made by RefreshModContent. They are destroyed and rebuilt on each refresh, so that
    /// each name matches its flattened content index again after items are added or removed.
    /// </summary>
    private List<GameObject> createdContentButtons=new List<GameObject>();
    /// <summary>
    /// Buttons made by RefreshMods, kept so the next refresh can destroy them before drawing the
    /// list again.
    /// </summary>
    private List<GameObject> createdModButtons = new List<GameObject>();
    /// <summary>
    /// Display names for PlayerClassData.resourceType, which is an index into this array and cycles
    /// over its three entries.
    /// </summary>
    string[] resTypes = new string[] { "Energy", "Focus", "Rage" };
    /// <summary>
    /// Class being edited in panel 3. It is out of currentMod.playerClasses while open, and
    /// ReturnToModInfo puts it back.
    /// </summary>
    private ModData.PlayerClassData currentPclass;
    //класс
    public UISprite pClassICon;
    /// <summary>
    /// Backing sprite tinted with the class color. The class icon itself, pClassICon, takes the
    /// same color.
    /// </summary>
    public UISprite pclassColorSprite;
    public UIInput pCLassNameInput;
    public UILabel classweaponLabel;
    public UILabel classResourceLabel;
    /// <summary>
    /// One label per ability slot. RefreshSoldierInfo writes slots 0 to 6, so seven labels are
    /// needed.
    /// </summary>
    public UILabel[] classabilitiesLabels;

    //Ability
    public ModData.AbilityData currentAbility;
    /// <summary>
    /// Ability editor inputs. They are written from currentAbility when the editor opens and read
    /// back only by ReturnFromAbility.
    /// </summary>
    public UIInput abilityNameInput;
    public UIInput resourceCost;
    public UISprite abilityIconSprite;
    public UILabel abilityApCostLabel;
    public UILabel abilityTypeLabel;
    #region abilityspecific
    //attack
    public UILabel abAttackAmount;
    /// <summary>
    /// Attack inputs. They map to abilitySpecData slots 1, 2 and 3, while the attack amount label
    /// above shows slot 0.
    /// </summary>
    public UIToggle abAttackAddEffect;
    public UIInput abAccBonus;
    public UIInput abDamagebonus;
    public UIInput abCritChance;

    //buff
    public UIInput abBuffHeal;
    public UIInput abBuffResrest;
    public UIToggle abABuffAddEffect;
    public UILabel abBuffSpecEffectLabel;

    //direct
    public UIInput abDirectDamage;
    public UIInput abDirectPsi;
    public UIToggle abDirectAddEffect;
    public UILabel abDirectSpecEffectLabel;


    //greanade
    public UIInput abGrenadeDamage;
    public UIInput abGrenadeRadius;
    public UIInput abGrenadeThrowRange;
    public UIToggle abGreanadeAddEffect;
    public UIToggle abGrenadeAreaEffect;
    public UILabel abGrenadeSpecEffectLabel;

    //passive
    public UIToggle abOneTimeUse;
    /// <summary>
    /// Eight inputs, one per abilitySpecData slot of a Passive ability, in slot order.
    /// </summary>
    public UIInput[] abPassiveStats;

    /// <summary>
    /// Label texts for the spec-effect index of buff, direct and grenade abilities. Each is indexed
    /// by the same value that picks the matching object from specEffectsBuff, SpecEffectsDirect or
    /// SpecEffectsGrenade, so each names array needs at least as many entries as its object array.
    /// </summary>
    public string[] buffSPecEffectsNames;
    public string[] directSpecEffectNames;
    public string[] grenadeSpecEffectNames;

    #endregion

    /// <summary>
    /// Input sub-panels indexed by the int value of ModData.AbilityType. The type cycles over five
    /// values, so the array is read at indices 0 to 4.
    /// </summary>
    public GameObject[] abTypesSubPanels;
    /// <summary>
    /// Preview objects for the chosen spec effect. The length of each array sets the range its
    /// effect index cycles through, and exactly one of them is shown after each step.
    /// </summary>
    public GameObject[] specEffectsBuff;
    public GameObject[] SpecEffectsDirect;
    public GameObject[] SpecEffectsGrenade;

    //effect
    private Effect currentEffect;
    /// <summary>
    /// Where ReturnFromEffect hands the edited effect. A value of 0 means currentAbility, with a
    /// return to panel 4. A value of 1 means the weapon, with a return to panel 6.
    /// </summary>
    private int addeffectTo;
    /// <summary>
    /// Nine inputs: duration, heal per turn, damage per turn, armor, speed, damage, accuracy and
    /// dodge at indices 0 to 7, then the effect name at index 8.
    /// </summary>
    public UIInput[] effectInputs;
    public UIToggle effectStun;
    public UIToggle effectInv;
    public UIToggle effectone;
    public UIToggle effectRemDam;

    //weapon
    private Weapon currentWeapon;
    /// <summary>
    /// Profile of the weapon being edited. It is kept in ModData.weapProfiles, not on Weapon, and
    /// it decides range type, animation, sound and cooldown when the weapon is loaded.
    /// </summary>
    private WeaponProfile currentWeapProfile;
    /// <summary>
    /// Seven inputs: name, credit cost, damage, projectile count, accuracy as a whole percent, max
    /// ammo and explosion radius.
    /// </summary>
    public UIInput[] weapInputs;
    /// <summary>
    /// Toggles for requireFullturns, explosive and adds-effect, in that order.
    /// </summary>
    public UIToggle[] weapToggles;
    /// <summary>
    /// Labels for profile, turns needed, model, skin and bullet name, in that order.
    /// </summary>
    public UILabel[] weapLabels;
    public UISprite weaponIcon;
    /// <summary>
    /// Weapon values that ModData keeps in parallel lists rather than on Weapon. EditPlayerClass
    /// copies them out of those lists when a weapon opens, and ReturnFromWeapon writes them back at
    /// the same index.
    /// </summary>
    int expRadius;
    int credCostWeap;
    int weaponSkin;
    bool isExplosive;
    bool weapAddEff;
    Effect weapEffect;
    /// <summary>
    /// Sprite names the weapon icon cycles through. Weapon.icon stores the name itself, not an
    /// index.
    /// </summary>
    public string[] weaponIconsNames;
    /// <summary>
    /// Preview objects indexed by Weapon.model. Each needs a WeaponSkin component, since the skin
    /// is applied to whichever is shown.
    /// </summary>
    public GameObject[] weaponModels;

    //armor
    private Character.ArmorItem currentArmor;
    /// <summary>
    /// Eight inputs: name, credit cost, base armor, crit, speed, resource, dodge and accuracy
    /// bonuses.
    /// </summary>
    public UIInput[] armorInputs;
    /// <summary>
    /// Armor cost and granted ability are kept in ModData.armorCredCosts and armorAbilities,
    /// parallel to customArmor.
    /// </summary>
    int credCostArmor;
    /// <summary>
    /// Index into the combined ability list: ChosenAction names first, then the mod's own
    /// abilities.
    /// </summary>
    int addsAbility;
    public UIToggle isAHelmetToggle;
    public UILabel armorModelLabel;
    public UILabel armorAbilitylabel;
    public UISprite armorIcon;
    /// <summary>
    /// Body armor previews. Armor model indexes this array, or helmetModels when the item is a
    /// helmet.
    /// </summary>
    public GameObject[] armorModels;
    public GameObject[] helmetModels;
    public string[] armorIconsNames;

    //customEquip
    private ModData.CustomEquipData crCustomEquip;
    /// <summary>
    /// Ten inputs: name, credit cost, armor, speed, dodge, health, crit, resource, accuracy and
    /// damage bonuses.
    /// </summary>
    public UIInput[] customEquipInputs;
    public UILabel equipAbilityLabel;
    public UISprite equipIcon;

    //customEvent
    BaseEvent createdEvent;
    /// <summary>
    /// Sub-panels of the event editor: event info, one action, and the add-result picker. Handlers
    /// switch between them with SetActive rather than ActivatePanel.
    /// </summary>
    public GameObject eventInfoSP;
    public GameObject actionInfoSp;
    public GameObject addResultSP;
    /// <summary>
    /// Counter labels for actions and default results, written by RefreshEvent against limits of 4
    /// and 5.
    /// </summary>
    public UILabel actionsAmount;
    public UILabel defaultResultsAmount;
    public UIInput eventNameInput;
    public UIInput eventDescriptionInput;
    /// <summary>
    /// Rows showing the event's actions and default results. Row i shows entry i, and rows past the
    /// count are hidden.
    /// </summary>
    public GameObject[] actionsGos;
    public GameObject[] defaultResultsGos;
    /// <summary>
    /// Target of AddNewResult. While addsResult is true it is 0 for default results, 1 for success
    /// results, 2 for fail results and 3 for after-battle results. While it is false it is 0 for
    /// success actions and 1 for fail actions.
    /// </summary>
    int wheretoputNewResult;
    /// <summary>
    /// Result shown in the add picker. NextResultType and PrevResultType cycle it.
    /// </summary>
    Result currentResult;
    public GameObject addnewActionButton;
    public GameObject addNewDefResultButton;
    /// <summary>
    /// Index in createdEvent.availableActions of the action open in the action sub-panel. Every
    /// action handler reads it.
    /// </summary>
    int actionToEdit;
    /// <summary>
    /// Action inputs. RefreshActionInfo fills them from the action's first text entries, and
    /// ReturnFromAction reads them back.
    /// </summary>
    public UIInput actionDescriptionInput;
    public UIInput successTextInput;
    public UIInput failTextInput;
    public UIInput successChanceInput;
    /// <summary>
    /// exitAction holds the action's returnAction flag. battleAction chooses between battle -1 and
    /// a map type.
    /// </summary>
    public UIToggle exitAction;
    public UIToggle battleAction;

    /// <summary>
    /// secondaryActionsSp is shown only for actions that are not exit actions, and battleDataSp
    /// only while the action has a battle.
    /// </summary>
    public GameObject secondaryActionsSp;
    public GameObject battleDataSp;
    /// <summary>
    /// Rows for the action's result and secondary action lists. Row i shows entry i, and rows past
    /// the count are hidden.
    /// </summary>
    public GameObject[] successResultsGos;
    public GameObject[] failResultsGos;
    public GameObject[] successActionGos;
    public GameObject[] failActionsGos;
    public GameObject[] afterBattleResultsGos;

    /// <summary>
    /// Picker labels. In result mode they show the Result name and its description, and in action
    /// mode they show a secondary action name and an empty description.
    /// </summary>
    public UILabel resultToAddType;
    public UILabel resultToAddDescr;

    /// <summary>
    /// One description per Result value. A result's int value is its index here, and the array's
    /// length is also the range NextResultType and PrevResultType cycle over.
    /// </summary>
    string[] resultDescriptions = new string[] { "Gives one random item or random money amount", "Removes random money amount", "Gives random money amount", "Gives one random item",
"Gives random amount of ship fuel", "Gives random weapon", "Gives random armor", "Adds new character to squad","Deals random amount of damage to the ship",
"Fixes ship's hull", "Gives random amount of ship energy", "Removes random amount of ship energy","Finishes all system constructions",
"Gives random amount of experience to the squad", "Finish Quest(not working)","Removes random amount of ship fuel","Adds random positive trait to one of the soldiers","Removes one negative trait from one of the soldiers",
"Adds trait smart to one of the soldiers","Adds artifact item","Adds one of the physical traits to one of the soldiers","Add trait unlucky to one of the soldiers"};

    /// <summary>
    /// True when the add picker chooses a Result, false when it chooses a secondary action index.
    /// It decides how NextResultType, PrevResultType and AddNewResult read their shared state.
    /// </summary>
    bool addsResult = true;
    /// <summary>
    /// Index into fixedSecondaryActions chosen in the picker while addsResult is false.
    /// </summary>
    int currentSecAction;

    /// <summary>
    /// Battle labels: map name from mapTypes, then the first mission type and first enemy type of
    /// the action.
    /// </summary>
    public UILabel battleMapTypeLabel;
    public UILabel battleMissionTypeLabel;
    public UILabel battleEnemiesLabel;
    /// <summary>
    /// Weapon model indices the weapon editor may pick. Model cycling walks this list, not
    /// weaponModels, so models left out of it cannot be chosen.
    /// </summary>
    public List<int> possibleModels = new List<int>();

    /// <summary>
    /// Map names indexed by an action's battle value. Entry 0 is blank, the battle cycle uses 1 to
    /// 9, and -1 means no battle.
    /// </summary>
    string[] mapTypes = new string[] { string.Empty, "Forest", "Desert", "Station", "Red jungle", "Caves", "Spaceship", "Stone islands", "Asteroids", "Snow mountains" };
    /// <summary>
    /// Names for the ints stored in successActions and failActions. The stored value is the index
    /// here, and AddNewResult stores currentSecAction as it stands.
    /// </summary>
    string[] fixedSecondaryActions = new string[] { "Leave", "BattleBanditsOnSpaceship", "BattlePoliceOnSpaceship", "BattleSwarmOnSpaceship", "BattlePsiOnSpaceship", "BattleBanditsOnPlanet",
    "BattlePoliceOnPlanet","BattleSwarmOnPlanet","BattlePsiOnPlanet"};
    // Use this for initialization
    void Start ()
    {
        // Runs after Awake has set instance. LoadData switches to panel 1, so the mod list is what
        // shows once loading ends.
        ActivatePanel(0);
        LoadData();
	}

    /// <summary>
    /// Shows panel n and hides every other. An n outside the array hides them all.
    /// </summary>
    public void ActivatePanel(int n)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == n);
        }
    }
	
    /// <summary>
    /// Leaves the contents panel. It takes the mod's name from modNameInput, removes the old folder
    /// when the name changed, saves the mod and redraws the list. Content editors are not open
    /// here, so the lists SaveMod reads hold every item.
    /// </summary>
    public void ReturnToAllMods()
    {
        ActivatePanel(1);
        string oldName = currentMod.name;
        currentMod.name = modNameInput.value;
        // A renamed mod's old folder would load as a second mod, so it goes before the mod is saved
        // under its new name.
        string oldFolder = Application.persistentDataPath + "/" + oldName;
        // The empty-name check matters because an empty oldName makes oldFolder the data folder
        // itself, and that folder would be deleted recursively.
        if (oldName != currentMod.name && oldName != string.Empty && System.IO.Directory.Exists(oldFolder))
        {
            System.IO.Directory.Delete(oldFolder, true);
        }
        SaveMod(currentMod);
        RefreshMods();
    }

    /// <summary>
    /// Destroys every mod button and builds one per entry in mods. Buttons of mods that are not own
    /// keep only the toggle, since EditMod and DeleteMod return early for them anyway.
    /// </summary>
    private void RefreshMods()
    {
        for (int i=0;i<createdModButtons.Count;i++)
        {
            Destroy(createdModButtons[i]);
        }
        createdModButtons.Clear();
        for (int i=0;i<mods.Count;i++)
        {
            GameObject mod = NGUITools.AddChild(modsParent, modsPrefab);
            mod.SetActive(true);
            createdModButtons.Add(mod);
            // Two columns and rows 120 apart. x = Repeat(i,2)*850-450 gives -450 or 400, and y
            // drops 120 for each pair. For example, i = 3 lands at (400, 200) and i = 4 at (-450,
            // 80).
            mod.transform.localPosition = new Vector3(Mathf.Repeat(i, 2) *850-450, 320 - ((i / 2) * 120),0);
            // DeleteMod, EditMod and OnModActive parse this name back into an index into mods.
            mod.name = i.ToString();
            mod.transform.Find("name").GetComponent<UILabel>().text = mods[i].name;
            UIToggle tg = mod.GetComponentInChildren<UIToggle>();
            tg.value = mods[i].isActivated;
            if (!mods[i].isOwnMaket)
            {
                mod.transform.Find("Edit").gameObject.SetActive(false);
                mod.transform.Find("Delete").gameObject.SetActive(false);
            }
        }
        // Writes each mod's activation under its plain name key, own mods included.
        RefreshActiveState();
    }

    /// <summary>
    /// Removes the mod's folder, its PlayerPrefs keys and its list entry, then redraws,
    /// which renumbers the buttons.
    /// </summary>
    public void DeleteMod(GameObject go)
    {
        // The name is an index into mods, valid only until the list changes and RefreshMods
        // renames the buttons.
        int num = Convert.ToInt32(go.name);
        if (!mods[num].isOwnMaket)
        {
            return;
        }

        string[] dirs = System.IO.Directory.GetDirectories(Application.persistentDataPath);

        // The last directory whose name equals the mod name is chosen. When none matches, no
        // folder is deleted, but the keys and the list entry still go.
        int posToDel = -1;
        for (int i = 0; i < dirs.Length; i++)
        {
            if (System.IO.Path.GetFileName(dirs[i]) == mods[num].name)
            {
                posToDel = i;
            }
        }
        if (posToDel >= 0)
        {
            System.IO.Directory.Delete(dirs[posToDel], true);
        }

        if (PlayerPrefs.HasKey(mods[num].name))
        {
            PlayerPrefs.DeleteKey(mods[num].name);
        }
        if (PlayerPrefs.HasKey(mods[num].name + "isOwn"))
        {
            PlayerPrefs.DeleteKey(mods[num].name + "isOwn");
        }

        mods.RemoveAt(num);
        RefreshMods();
    }

    /// <summary>
    /// Opens an own mod in panel 2. Subscribed mods return early, so they cannot be edited.
    /// </summary>
    public void EditMod(GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        if (!mods[num].isOwnMaket)
        {
            return;
        }
        currentMod = mods[num];
        ActivatePanel(2);
        modNameInput.value = currentMod.name;
        RefreshModContent();
    }

    /// <summary>
    /// Loads the scene at build index 0. An open mod is not saved on this path.
    /// </summary>
    public void ReturnToMainMenu()
    {
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Stores the toggle in the mod and in PlayerPrefs. Own mods use the key name + "isOwn" and
    /// subscribed mods the plain name, matching the keys LoadMod and LoadSubscribedMod read.
    /// </summary>
    public void OnModActive (GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        mods[num].isActivated = go.GetComponentInChildren<UIToggle>().value;
        if (!mods[num].isOwnMaket)
        {
            PlayerPrefs.SetInt(mods[num].name, mods[num].isActivated ? 1 : 0);
        }
        else
        {
            PlayerPrefs.SetInt(mods[num].name + "isOwn", mods[num].isActivated ? 1 : 0);
        }
    }

    /// <summary>
    /// Writes 1 or 0 under the plain name of each mod, for own mods as well as subscribed ones.
    /// </summary>
    private void RefreshActiveState ()
    {
        for (int i = 0; i < mods.Count; i++)
        {
            PlayerPrefs.SetInt(mods[i].name, mods[i].isActivated ? 1 : 0);
        }
    }

    /// <summary>
    /// Starts a new own mod, allowed only while fewer than 12 mods are listed. The mod joins mods
    /// at once but reaches disk only when ReturnToAllMods saves it.
    /// </summary>
    public void CreateNewMod()
    {
        if (mods.Count < 12)
        {
            currentMod = new ModData();
            ActivatePanel(2);
            // Random.Range with int arguments excludes its upper bound, so names run from Unnamed0
            // to Unnamed998 and two new mods can draw the same name.
            modNameInput.value = "Unnamed" + UnityEngine.Random.Range(0, 999);
            currentMod.name = modNameInput.value;
            mods.Add(currentMod);
            currentMod.isOwnMaket = true;
            RefreshModContent();
        }
    }

    /// <summary>
    /// Rebuilds the contents list in a fixed order: classes, abilities, weapons, armor, equipment,
    /// events. A button's name is its position in that flattened order. DeleteContent and
    /// EditPlayerClass map it back to a list by subtracting the counts of the lists before it, so
    /// this order and theirs must stay the same.
    /// </summary>
    void RefreshModContent()
    {
        for (int i=0;i<createdContentButtons.Count;i++)
        {
            Destroy(createdContentButtons[i]);
        }
        createdContentButtons.Clear();
        for (int i=0;i<currentMod.playerClasses.Count;i++)
        {
            GameObject cont = NGUITools.AddChild(modContentParent, modContentPrefab);
            cont.SetActive(true);
            cont.transform.Find("name").GetComponent<UILabel>().text = "Player class: " + currentMod.playerClasses[i].name;
            createdContentButtons.Add(cont);
            // Button count is read after the Add, so the first button has count 1 and y = 273 -
            // (65 - 1) = 209, the second 144, and each later one 65 lower.
            cont.transform.localPosition = new Vector3(0, 273 - (65 * createdContentButtons.Count - 1), 0);
            cont.name = (createdContentButtons.Count - 1).ToString();

        }

        for (int i = 0; i < currentMod.playersAbilities.Count; i++)
        {
            GameObject cont = NGUITools.AddChild(modContentParent, modContentPrefab);
            cont.SetActive(true);
            cont.transform.Find("name").GetComponent<UILabel>().text = "Player ability: "+currentMod.playersAbilities[i].name;
            createdContentButtons.Add(cont);
            cont.transform.localPosition = new Vector3(0, 273 - (65 * createdContentButtons.Count - 1), 0);
            cont.name = (createdContentButtons.Count - 1).ToString();
        }

        for (int i = 0; i < currentMod.customWeapons.Count; i++)
        {
            GameObject cont = NGUITools.AddChild(modContentParent, modContentPrefab);
            cont.SetActive(true);
            cont.transform.Find("name").GetComponent<UILabel>().text = "Weapon: "+ currentMod.customWeapons[i].name;
            createdContentButtons.Add(cont);
            cont.transform.localPosition = new Vector3(0, 273 - (65 * createdContentButtons.Count - 1), 0);
            cont.name = (createdContentButtons.Count - 1).ToString();
        }

        for (int i = 0; i < currentMod.customArmor.Count; i++)
        {
            GameObject cont = NGUITools.AddChild(modContentParent, modContentPrefab);
            cont.SetActive(true);
            cont.transform.Find("name").GetComponent<UILabel>().text = "Armor: "+currentMod.customArmor[i].name;
            createdContentButtons.Add(cont);
            cont.transform.localPosition = new Vector3(0, 273 - (65 * createdContentButtons.Count - 1), 0);
            cont.name = (createdContentButtons.Count - 1).ToString();
        }

        for (int i = 0; i < currentMod.customEquip.Count; i++)
        {
            GameObject cont = NGUITools.AddChild(modContentParent, modContentPrefab);
            cont.SetActive(true);
            cont.transform.Find("name").GetComponent<UILabel>().text = "Equip: " + currentMod.customEquip[i].name;
            createdContentButtons.Add(cont);
            cont.transform.localPosition = new Vector3(0, 273 - (65 * createdContentButtons.Count - 1), 0);
            cont.name = (createdContentButtons.Count - 1).ToString();
        }

        for (int i = 0; i < currentMod.customEvents.Count; i++)
        {
            GameObject cont = NGUITools.AddChild(modContentParent, modContentPrefab);
            cont.SetActive(true);
            cont.transform.Find("name").GetComponent<UILabel>().text = "Event: " + currentMod.customEvents[i].name;
            createdContentButtons.Add(cont);
            cont.transform.localPosition = new Vector3(0, 273 - (65 * createdContentButtons.Count - 1), 0);
            cont.name = (createdContentButtons.Count - 1).ToString();
        }
    }

    /// <summary>
    /// Maps a flattened index back to its list. With 2 classes and 3 abilities, j = 4 falls in the
    /// ability range 2 to 4 and removes ability 4 - 2 = 2. An index past every range removes
    /// nothing and leaves the buttons as they were.
    /// </summary>
    public void DeleteContent(GameObject go)
    {
        int j = Convert.ToInt32(go.name);
        if (j<currentMod.playerClasses.Count)
        {
            currentMod.playerClasses.RemoveAt(j);
            RefreshModContent();
            return;
        }
        if (j >= currentMod.playerClasses.Count && j < currentMod.playerClasses.Count + currentMod.playersAbilities.Count)
        {
            j -= currentMod.playerClasses.Count;
            currentMod.playersAbilities.RemoveAt(j);
            RefreshModContent();
            return;
        }
        if (j >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count && j < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count)
        {
            j -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count;
            // Each parallel list loses the same index, so entry i of every list still belongs to
            // weapon i afterwards.
            currentMod.customWeapons.RemoveAt(j);
            currentMod.weapCredCosts.RemoveAt(j);
            currentMod.weapEffects.RemoveAt(j);
            currentMod.weapExpRadiuses.RemoveAt(j);
            currentMod.weapsIsExp.RemoveAt(j);
            currentMod.weapSkins.RemoveAt(j);
            currentMod.weapIsAddEff.RemoveAt(j);
            currentMod.weapProfiles.RemoveAt(j);
            RefreshModContent();
            return;
        }
        if (j >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count && j < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count+currentMod.customArmor.Count)
        {
            j -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count;
            // Armor keeps cost and granted ability in lists parallel to customArmor, so all three
            // drop the same entry.
            currentMod.customArmor.RemoveAt(j);
            currentMod.armorCredCosts.RemoveAt(j);
            currentMod.armorAbilities.RemoveAt(j);
            RefreshModContent();
            return;
        }
        if (j >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count+currentMod.customArmor.Count && j < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count+currentMod.customArmor.Count+currentMod.customEquip.Count)
        {
            j -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count;
            currentMod.customEquip.RemoveAt(j);
            RefreshModContent();
            return;
        }
        if (j >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customEquip.Count + currentMod.customArmor.Count && j < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count + currentMod.customEquip.Count + currentMod.customEvents.Count)
        {
            j -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count + currentMod.customEquip.Count;
            currentMod.customEvents.RemoveAt(j);
            RefreshModContent();
            return;
        }
    }

    /// <summary>
    /// Opens any content item, not only classes. The flattened index picks both the list and the
    /// panel. The item is removed from its list while open, and savedSpot remembers where it was,
    /// so the matching Return method can insert it back in place. Until then the item exists only
    /// in this editor's fields.
    /// </summary>
    public void EditPlayerClass (GameObject go)
    {
        int i = Convert.ToInt32(go.name);
        if (i < currentMod.playerClasses.Count)
        {
            ActivatePanel(3);
            currentPclass = currentMod.playerClasses[i];
            // savedSpot is an index into playerClasses alone, not the flattened index.
            savedSpot = i;
            currentMod.playerClasses.RemoveAt(i);
            RefreshSoldierInfo();
            return;
        }
        if (i >= currentMod.playerClasses.Count && i < currentMod.playerClasses.Count + currentMod.playersAbilities.Count)
        {
            i -= currentMod.playerClasses.Count;
            savedSpot = i;
            ActivatePanel(4);
            currentAbility = currentMod.playersAbilities[i];
            currentMod.playersAbilities.RemoveAt(i);
            RefreshAbilityInfo();
            return;
        }
        if (i >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count && i < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count)
        {
            //weapon
            ActivatePanel(6);
            i -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count;
            savedSpot = i;
            // The parallel values are read before any list changes, and then all eight lists drop
            // index i together.
            currentWeapon = currentMod.customWeapons[i];
            credCostWeap = currentMod.weapCredCosts[i];
            weapEffect = currentMod.weapEffects[i];
            expRadius = currentMod.weapExpRadiuses[i];
            isExplosive = currentMod.weapsIsExp[i];
            weaponSkin = currentMod.weapSkins[i];
            weapAddEff = currentMod.weapIsAddEff[i];
            currentWeapProfile = currentMod.weapProfiles[i];

            currentMod.customWeapons.RemoveAt(i);
            currentMod.weapCredCosts.RemoveAt(i);
            currentMod.weapEffects.RemoveAt(i);
            currentMod.weapExpRadiuses.RemoveAt(i);
            currentMod.weapsIsExp.RemoveAt(i);
            currentMod.weapSkins.RemoveAt(i);
            currentMod.weapIsAddEff.RemoveAt(i);
            currentMod.weapProfiles.RemoveAt(i);
            RefreshWeaponWindow();

            return;
        }
        if (i >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count && i < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count)
        {
            //armor
            ActivatePanel(7);
            i -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count;
            savedSpot = i;
            // Cost and granted ability are read before the three armor lists drop index i.
            currentArmor = currentMod.customArmor[i];
            credCostArmor = currentMod.armorCredCosts[i];
            addsAbility = currentMod.armorAbilities[i];

            currentMod.customArmor.RemoveAt(i);
            currentMod.armorCredCosts.RemoveAt(i);
            currentMod.armorAbilities.RemoveAt(i);
            RefreshArmorWindow();

            return;
        }
        if (i >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count && i < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count + currentMod.customEquip.Count)
        {
            //equipment
            ActivatePanel(12);
            i -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count;
            savedSpot = i;
            crCustomEquip = currentMod.customEquip[i];

            currentMod.customEquip.RemoveAt(i);
            RefreshEquip();

            return;
        }
        if (i >= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count+ currentMod.customEquip.Count && i < currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count + currentMod.customEquip.Count+currentMod.customEvents.Count)
        {
            //event
            ActivatePanel(11);
            i -= currentMod.playerClasses.Count + currentMod.playersAbilities.Count + currentMod.customWeapons.Count + currentMod.customArmor.Count + currentMod.customEquip.Count;
            savedSpot = i;
            // The event leaves customEvents here and returns through ReturnFromEvent. The
            // sub-panels are reset so the event info shows first.
            createdEvent = currentMod.customEvents[i];
            currentMod.customEvents.RemoveAt(i);
            RefreshEvent();
            eventInfoSP.SetActive(true);
            actionInfoSp.SetActive(false);
            addResultSP.SetActive(false);
            eventNameInput.value = createdEvent.name;
            // Only the first main text is edited, and loaders always build a one-element
            // mainTexts.
            eventDescriptionInput.value = createdEvent.mainTexts[0];
            return;
        }
    }

    /// <summary>
    /// Returns from the class editor, panel 3. It puts the class back at savedSpot, or at the end
    /// when the class is new.
    /// </summary>
    public void ReturnToModInfo()
    {
        ActivatePanel(2);
        currentPclass.name = pCLassNameInput.value;
        if (savedSpot >= 0)
        {
            currentMod.playerClasses.Insert(savedSpot, currentPclass);
        }
        else
        {
            currentMod.playerClasses.Add(currentPclass);
        }
        RefreshModContent();
    }

    /// <summary>
    /// Starts a class with seven ability slots all set to index 0, icon 0, color 0, resource 0 and
    /// start weapon 0, the first built-in weapon.
    /// </summary>
    public void NewSoldierClass ()
    {
        ActivatePanel(3);
        currentPclass = new ModData.PlayerClassData();
        currentPclass.name = "Unnamed" + UnityEngine.Random.Range(0, 999);
        currentPclass.abilities = new int[7];
        currentPclass.icon = 0;
        currentPclass.iconColor = 0;
        currentPclass.resourceType = 0;
        currentPclass.startweapon = 0;
        savedSpot = -1;
        RefreshSoldierInfo();
    }

    /// <summary>
    /// Fills the class panel. The start weapon index runs across built-in weapons first and then
    /// the mod's custom weapons, so with N built-ins, index N + 1 is customWeapons[1]. Ability
    /// indices work the same way over the ChosenAction names and then playersAbilities.
    /// </summary>
    void RefreshSoldierInfo()
    {
        pCLassNameInput.value = currentPclass.name;
        if (currentPclass.startweapon < Character.weaponsData.Length)
        {
            classweaponLabel.text = Character.weaponsData[currentPclass.startweapon].name;
        }
        else
        {
            classweaponLabel.text = currentMod.customWeapons[currentPclass.startweapon - Character.weaponsData.Length].name;
        }
        classResourceLabel.text = resTypes[currentPclass.resourceType];
        for (int i = 0; i < 7; i++)
        {
            if (currentPclass.abilities[i] < Enum.GetNames(typeof(ChosenAction)).Length)
            {
                classabilitiesLabels[i].text = ((ChosenAction)currentPclass.abilities[i]).ToString();
            }
            else
            {
                classabilitiesLabels[i].text = currentMod.playersAbilities[currentPclass.abilities[i] - Enum.GetNames(typeof(ChosenAction)).Length].name;
            }
        }
        // Icon and color are indices into the static classPossibleIcons and classPossibleColors
        // arrays.
        pClassICon.spriteName = classPossibleIcons[currentPclass.icon];
        pclassColorSprite.color = classPossibleColors[currentPclass.iconColor];
        pClassICon.color = classPossibleColors[currentPclass.iconColor];
    }

    /// <summary>
    /// Mathf.Repeat wraps in both directions. Past the last icon, +1 gives 0, and from 0, the Prev
    /// methods' -1 gives Length - 1.
    /// </summary>
    public void NextPClassIcon ()
    {
        currentPclass.icon=(int)Mathf.Repeat(currentPclass.icon + 1, classPossibleIcons.Length);
        pClassICon.spriteName = classPossibleIcons[currentPclass.icon];
    }

    public void PrevPClassIcon()
    {
        currentPclass.icon = (int)Mathf.Repeat(currentPclass.icon - 1, classPossibleIcons.Length);
        pClassICon.spriteName = classPossibleIcons[currentPclass.icon];
    }

    /// <summary>
    /// The color tints both the backing sprite and the icon so they always match.
    /// </summary>
    public void NextPClassColor()
    {
        currentPclass.iconColor = (int)Mathf.Repeat(currentPclass.iconColor + 1, classPossibleColors.Length);
        pclassColorSprite.color = classPossibleColors[currentPclass.iconColor];
        pClassICon.color = classPossibleColors[currentPclass.iconColor];
    }

    public void PrevPClassColor()
    {
        currentPclass.iconColor = (int)Mathf.Repeat(currentPclass.iconColor - 1, classPossibleColors.Length);
        pclassColorSprite.color = classPossibleColors[currentPclass.iconColor];
        pClassICon.color = classPossibleColors[currentPclass.iconColor];
    }

    /// <summary>
    /// go's name is the slot, 0 to 6. The cycle covers every ChosenAction name plus the mod's
    /// abilities. With A names and 2 custom abilities, the value runs 0 to A + 1 and then wraps to
    /// 0. Values from A upwards show playersAbilities[value - A].
    /// </summary>
    public void NextAbility (GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        int abilityCount = Enum.GetNames(typeof(ChosenAction)).Length + currentMod.playersAbilities.Count;
        currentPclass.abilities[num] = (int)Mathf.Repeat(currentPclass.abilities[num] + 1, abilityCount);
        if (currentPclass.abilities[num]<Enum.GetNames(typeof(ChosenAction)).Length)
        {
            classabilitiesLabels[num].text = ((ChosenAction)currentPclass.abilities[num]).ToString();
        }
        else
        {
            classabilitiesLabels[num].text = currentMod.playersAbilities[currentPclass.abilities[num] - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }
    }

    /// <summary>
    /// Same cycle stepping back. From 0 it wraps to the last custom ability, or to the last
    /// ChosenAction when the mod has none.
    /// </summary>
    public void PrevAbility(GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        int abilityCount = Enum.GetNames(typeof(ChosenAction)).Length + currentMod.playersAbilities.Count;
        currentPclass.abilities[num] = (int)Mathf.Repeat(currentPclass.abilities[num] - 1, abilityCount);
        if (currentPclass.abilities[num] < Enum.GetNames(typeof(ChosenAction)).Length)
        {
            classabilitiesLabels[num].text = ((ChosenAction)currentPclass.abilities[num]).ToString();
        }
        else
        {
            classabilitiesLabels[num].text = currentMod.playersAbilities[currentPclass.abilities[num] - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }
    }

    /// <summary>
    /// Steps through built-in weapons, then custom ones, then wraps to 0. With 3 built-ins and 2
    /// custom weapons the order is 0, 1, 2, then 3 and 4 (custom 0 and 1), then 0 again. With no
    /// custom weapons, the second test at 2 is -1 &lt; -1, which is false, so 2 wraps straight to
    /// 0.
    /// </summary>
    public void NextPCLassWeapon ()
    {
        if (currentPclass.startweapon < Character.weaponsData.Length-1)
        {
            currentPclass.startweapon++;
            classweaponLabel.text = Character.weaponsData[currentPclass.startweapon].name;
        }
        else if(currentPclass.startweapon-Character.weaponsData.Length<currentMod.customWeapons.Count-1)
        {
            currentPclass.startweapon++;
            classweaponLabel.text = currentMod.customWeapons[currentPclass.startweapon - Character.weaponsData.Length].name;
        }
        else
        {
            currentPclass.startweapon = 0;
            classweaponLabel.text = Character.weaponsData[currentPclass.startweapon].name;
        }
    }

    /// <summary>
    /// Steps back one place. The label is picked from the built-in or the custom list depending on
    /// which side of the built-in count the new index falls.
    /// </summary>
    public void PrevPClassWeapon()
    {
        if (currentPclass.startweapon>0)
        {
            currentPclass.startweapon--;
            if (currentPclass.startweapon < Character.weaponsData.Length)
            {
                classweaponLabel.text = Character.weaponsData[currentPclass.startweapon].name;
            }
            else
            {
                classweaponLabel.text = currentMod.customWeapons[currentPclass.startweapon - Character.weaponsData.Length].name;
            }
        }
        else
        {
            // Stepping back from 0 wraps to the last entry of the combined list: the last custom
            // weapon, or the last built-in weapon when the mod has none.
            currentPclass.startweapon = Character.weaponsData.Length + currentMod.customWeapons.Count-1;
            if (currentPclass.startweapon < Character.weaponsData.Length)
            {
                classweaponLabel.text = Character.weaponsData[currentPclass.startweapon].name;
            }
            else
            {
                classweaponLabel.text = currentMod.customWeapons[currentPclass.startweapon - Character.weaponsData.Length].name;
            }
        }
    }

    /// <summary>
    /// Cycles the three resource types. With Prev, from 0 it wraps to 2.
    /// </summary>
    public void NextPCLassResource ()
    {
        currentPclass.resourceType = (int)Mathf.Repeat(currentPclass.resourceType + 1, resTypes.Length);
        classResourceLabel.text = resTypes[currentPclass.resourceType];
    }

    public void PrevPClassResource()
    {
        currentPclass.resourceType = (int)Mathf.Repeat(currentPclass.resourceType - 1, resTypes.Length);
        classResourceLabel.text = resTypes[currentPclass.resourceType];
    }

    /// <summary>
    /// Defaults are the Attack type, AP cost 2, resource cost 0 and eight zeroed spec slots.
    /// savedSpot is set after the refresh, which does not read it.
    /// </summary>
    public void CreateNewAbility ()
    {
        ActivatePanel(4);
        currentAbility = new ModData.AbilityData();
        currentAbility.apCost = 2;
        currentAbility.type = ModData.AbilityType.Attack;
        currentAbility.name = "Unnamed" + UnityEngine.Random.Range(0, 999);
        currentAbility.abilitySpecData = new int[8];
        currentAbility.resourceCost = 0;
        RefreshAbilityInfo();
        savedSpot = -1;
    }

    /// <summary>
    /// Fills the ability panel. abilitySpecData depends on the type. Attack uses 0 for attack
    /// amount, 1 for accuracy, 2 for damage bonus and 3 for crit. Self and Ally use 0 for heal, 1
    /// for resource restore and 2 for the effect index. Grenade uses 0 for damage, 1 for radius, 2
    /// for throw range, 3 for the area flag as 1 or 0 and 4 for the effect index. DirectApply uses
    /// 0 for damage, 1 for psi and 2 for the effect index. Passive uses all eight slots.
    /// </summary>
    void RefreshAbilityInfo ()
    {
        abilityNameInput.value = currentAbility.name;
        resourceCost.value = currentAbility.resourceCost.ToString();
        abilityIconSprite.spriteName = classPossibleIcons[currentAbility.icon];
        abilityApCostLabel.text = currentAbility.apCost.ToString();
        abilityTypeLabel.text = currentAbility.type.ToString();
        abOneTimeUse.value = currentAbility.oneTimeUse;

        switch (currentAbility.type)
        {
            case ModData.AbilityType.Self:
            case ModData.AbilityType.Ally:
                abBuffHeal.value = currentAbility.abilitySpecData[0].ToString();
                abBuffResrest.value = currentAbility.abilitySpecData[1].ToString();
                // Slot 2 indexes the names array directly, so it must lie within
                // buffSPecEffectsNames, which the spec-effect cycle keeps true.
                abBuffSpecEffectLabel.text = buffSPecEffectsNames[currentAbility.abilitySpecData[2]];
                abABuffAddEffect.value = currentAbility.addEffect;
                break;
            case ModData.AbilityType.Grenade:
                abGrenadeDamage.value = currentAbility.abilitySpecData[0]. ToString();
                abGrenadeRadius.value = currentAbility.abilitySpecData[1].ToString();
                abGrenadeThrowRange.value = currentAbility.abilitySpecData[2].ToString();
                abGreanadeAddEffect.value = currentAbility.addEffect;
                abGrenadeAreaEffect.value = currentAbility.abilitySpecData[3] == 1;
                abGrenadeSpecEffectLabel.text = grenadeSpecEffectNames[currentAbility.abilitySpecData[4]];
                break;
            case ModData.AbilityType.Passive:
                for (int i=0;i<8;i++)
                {
                    abPassiveStats[i].value = currentAbility.abilitySpecData[i].ToString();
                }
                break;
            case ModData.AbilityType.DirectApply:
                abDirectDamage.value = currentAbility.abilitySpecData[0].ToString();
                abDirectPsi.value = currentAbility.abilitySpecData[1].ToString();
                abDirectAddEffect.value = currentAbility.addEffect;
                abDirectSpecEffectLabel.text = directSpecEffectNames[currentAbility.abilitySpecData[2]];
                break;
            case ModData.AbilityType.Attack:
                abAttackAmount.text = currentAbility.abilitySpecData[0].ToString();
                abAttackAddEffect.value = currentAbility.addEffect;
                abAccBonus.value = currentAbility.abilitySpecData[1].ToString();
                abDamagebonus.value = currentAbility.abilitySpecData[2].ToString();
                abCritChance.value = currentAbility.abilitySpecData[3].ToString();
                break;
        }

        // Shows only the sub-panel whose index equals the type's int value.
        for (int i=0;i<abTypesSubPanels.Length;i++)
        {
            abTypesSubPanels[i].SetActive((int)currentAbility.type == i);
        }
        // Self also shows sub-panel 1, since it is edited through the same buff inputs as Ally.
        if (currentAbility.type==ModData.AbilityType.Self) { abTypesSubPanels[1].SetActive(true); }
    }

    /// <summary>
    /// Ability icons share the class icon list and store an index into it.
    /// </summary>
    public void NextAbilityIcon ()
    {
        currentAbility.icon = (int)Mathf.Repeat(currentAbility.icon + 1, classPossibleIcons.Length);
        abilityIconSprite.spriteName = classPossibleIcons[currentAbility.icon];
    }

    public void PrevAbilityIcon()
    {
        currentAbility.icon = (int)Mathf.Repeat(currentAbility.icon - 1, classPossibleIcons.Length);
        abilityIconSprite.spriteName = classPossibleIcons[currentAbility.icon];
    }

    /// <summary>
    /// Attack amount cycles 0 to 5. Next from 5 gives 0, and Prev from 0 gives 5.
    /// </summary>
    public void NextAttackAmount ()
    {
        currentAbility.abilitySpecData[0] = (int)Mathf.Repeat(currentAbility.abilitySpecData[0] + 1, 6);
        abAttackAmount.text = currentAbility.abilitySpecData[0].ToString();
    }

    public void PrevAttackAmount()
    {
        currentAbility.abilitySpecData[0] = (int)Mathf.Repeat(currentAbility.abilitySpecData[0] - 1, 6);
        abAttackAmount.text = currentAbility.abilitySpecData[0].ToString();
    }

    /// <summary>
    /// AP cost is kept between 0 and 2. Pressing at a limit only rewrites the label.
    /// </summary>
    public void AddApCost ()
    {
        if (currentAbility.apCost<2)
        {
            currentAbility.apCost++;
        }
        abilityApCostLabel.text = currentAbility.apCost.ToString();
    }

    public void RemoveApCost()
    {
        if (currentAbility.apCost > 0)
        {
            currentAbility.apCost--;
        }
        abilityApCostLabel.text = currentAbility.apCost.ToString();
    }

    /// <summary>
    /// The int value cycles over five types, so from type 4 the next is 0. Sub-panels are switched
    /// the same way as in RefreshAbilityInfo.
    /// </summary>
    public void NextAbType ()
    {
        currentAbility.type = (ModData.AbilityType)(int)Mathf.Repeat((int)currentAbility.type + 1,5);
        abilityTypeLabel.text = currentAbility.type.ToString();
        for (int i = 0; i < abTypesSubPanels.Length; i++)
        {
            abTypesSubPanels[i].SetActive((int)currentAbility.type == i);
        }
        if (currentAbility.type == ModData.AbilityType.Self) { abTypesSubPanels[1].SetActive(true); }

        // Changing type resets the inputs of the new type to defaults. These values reach
        // abilitySpecData only when ReturnFromAbility reads the inputs back. The effect indices
        // are the exception, since they are reset in the data directly.
        switch (currentAbility.type)
        {
            case ModData.AbilityType.Attack:
                abAttackAmount.text = "1";
                abAttackAddEffect.value = false;
                abAccBonus.value = "0";
                abDamagebonus.value = "0";
                abCritChance.value = "0";
                break;
            case ModData.AbilityType.Self:
            case ModData.AbilityType.Ally:
                abBuffHeal.value = "0";
                abBuffResrest.value = "0";
                abBuffSpecEffectLabel.text = buffSPecEffectsNames[0];
                abABuffAddEffect.value = false;
                currentAbility.abilitySpecData[2] = 0;
                for (int i = 0; i < SpecEffectsDirect.Length; i++)
                {
                    SpecEffectsDirect[i].SetActive(false);
                }
                for (int i = 0; i < SpecEffectsGrenade.Length; i++)
                {
                    SpecEffectsGrenade[i].SetActive(false);
                }
                specEffectsBuff[0].SetActive(true);
                break;
            case ModData.AbilityType.DirectApply:
                abDirectDamage.value = "0";
                abDirectPsi.value = "0";
                abDirectAddEffect.value = false;
                abDirectSpecEffectLabel.text = directSpecEffectNames[0];
                currentAbility.abilitySpecData[2] = 0;
                for (int i = 0; i < specEffectsBuff.Length; i++)
                {
                    specEffectsBuff[i].SetActive(false);
                }
                for (int i = 0; i < SpecEffectsGrenade.Length; i++)
                {
                    SpecEffectsGrenade[i].SetActive(false);
                }
                SpecEffectsDirect[0].SetActive(true);
                break;
            case ModData.AbilityType.Grenade:
                abGrenadeDamage.value = "0";
                abGrenadeRadius.value = "0";
                abGrenadeThrowRange.value = "0";
                abGreanadeAddEffect.value = false;
                abGrenadeAreaEffect.value = false;
                abGrenadeSpecEffectLabel.text = grenadeSpecEffectNames[0];
                currentAbility.abilitySpecData[4] = 0;
                for (int i = 0; i < specEffectsBuff.Length; i++)
                {
                    specEffectsBuff[i].SetActive(false);
                }
                for (int i = 0; i < SpecEffectsDirect.Length; i++)
                {
                    SpecEffectsDirect[i].SetActive(false);
                }
                SpecEffectsGrenade[0].SetActive(true);
                break;
            case ModData.AbilityType.Passive:
                for (int i = 0; i < 8; i++)
                {
                    abPassiveStats[i].value = "0";
                }
                break;
        }
    }

    /// <summary>
    /// Mirror of NextAbType stepping back, so from type 0 it wraps to 4, with the same resets for
    /// the new type.
    /// </summary>
    public void PrevAbType()
    {
        currentAbility.type = (ModData.AbilityType)(int)Mathf.Repeat((int)currentAbility.type - 1, 5);
        abilityTypeLabel.text = currentAbility.type.ToString();
        for (int i = 0; i < abTypesSubPanels.Length; i++)
        {
            abTypesSubPanels[i].SetActive((int)currentAbility.type == i);
        }
        if (currentAbility.type == ModData.AbilityType.Self) { abTypesSubPanels[1].SetActive(true); }

        switch (currentAbility.type)
        {
            case ModData.AbilityType.Attack:
                abAttackAmount.text = "1";
                abAttackAddEffect.value = false;
                abAccBonus.value = "0";
                abDamagebonus.value = "0";
                abCritChance.value = "0";
                break;
            case ModData.AbilityType.Self:
            case ModData.AbilityType.Ally:
                abBuffHeal.value = "0";
                abBuffResrest.value = "0";
                abBuffSpecEffectLabel.text = buffSPecEffectsNames[0];
                abABuffAddEffect.value = false;
                currentAbility.abilitySpecData[2] = 0;
                for (int i = 0; i < SpecEffectsDirect.Length; i++)
                {
                    SpecEffectsDirect[i].SetActive(false);
                }
                for (int i = 0; i < SpecEffectsGrenade.Length; i++)
                {
                    SpecEffectsGrenade[i].SetActive(false);
                }
                specEffectsBuff[0].SetActive(true);
                break;
            case ModData.AbilityType.DirectApply:
                abDirectDamage.value = "0";
                abDirectPsi.value = "0";
                abDirectAddEffect.value = false;
                abDirectSpecEffectLabel.text = directSpecEffectNames[0];
                currentAbility.abilitySpecData[2] = 0;
                for (int i = 0; i < specEffectsBuff.Length; i++)
                {
                    specEffectsBuff[i].SetActive(false);
                }
                for (int i = 0; i < SpecEffectsGrenade.Length; i++)
                {
                    SpecEffectsGrenade[i].SetActive(false);
                }
                SpecEffectsDirect[0].SetActive(true);
                break;
            case ModData.AbilityType.Grenade:
                abGrenadeDamage.value = "0";
                abGrenadeRadius.value = "0";
                abGrenadeThrowRange.value = "0";
                abGreanadeAddEffect.value = false;
                abGrenadeAreaEffect.value = false;
                abGrenadeSpecEffectLabel.text = grenadeSpecEffectNames[0];
                currentAbility.abilitySpecData[4] = 0;
                for (int i = 0; i < specEffectsBuff.Length; i++)
                {
                    specEffectsBuff[i].SetActive(false);
                }
                for (int i = 0; i < SpecEffectsDirect.Length; i++)
                {
                    SpecEffectsDirect[i].SetActive(false);
                }
                SpecEffectsGrenade[0].SetActive(true);
                break;
            case ModData.AbilityType.Passive:
                for (int i = 0; i < 8; i++)
                {
                    abPassiveStats[i].value = "0";
                }
                break;
        }
    }

    /// <summary>
    /// Acts only when the toggle has just been turned on. Turning it off changes nothing here,
    /// since addEffect is read from the toggle on return. Each opening starts from a new Effect
    /// rather than the ability's current one.
    /// </summary>
    public void AddEffectAbility (GameObject go)
    {
         if (go.GetComponent<UIToggle>().value)
        {
            addeffectTo = 0;
            currentEffect = new Effect();
            ActivatePanel(5);
            RefreshEffectWindow();
        }
    }

    public void AddAreaEffectAbility ()
    {

    }

    /// <summary>
    /// Hides every buff preview, steps abilitySpecData[2] with wrap over the previews' count, and
    /// then shows the chosen preview and its name. With 4 previews, from 3 the next is 0.
    /// </summary>
    public void NextSpecEffectAbilityBuffType ()
    {
        for (int i = 0; i < specEffectsBuff.Length; i++)
        {
            specEffectsBuff[i].SetActive(false);
        }
        currentAbility.abilitySpecData[2] = (int)Mathf.Repeat(currentAbility.abilitySpecData[2] + 1, specEffectsBuff.Length);
        specEffectsBuff[currentAbility.abilitySpecData[2]].SetActive(true);
        abBuffSpecEffectLabel.text = buffSPecEffectsNames[currentAbility.abilitySpecData[2]];
    }

    /// <summary>
    /// Same as the Next version, stepping back, so from 0 it wraps to the last preview.
    /// </summary>
    public void PrevSpecEffectAbilityBuffType()
    {
        for (int i = 0; i < specEffectsBuff.Length; i++)
        {
            specEffectsBuff[i].SetActive(false);
        }
        currentAbility.abilitySpecData[2] = (int)Mathf.Repeat(currentAbility.abilitySpecData[2] - 1, specEffectsBuff.Length);
        specEffectsBuff[currentAbility.abilitySpecData[2]].SetActive(true);
        abBuffSpecEffectLabel.text = buffSPecEffectsNames[currentAbility.abilitySpecData[2]];

    }

    /// <summary>
    /// Direct abilities keep their effect index in slot 2, like buffs, but cycle over
    /// SpecEffectsDirect instead.
    /// </summary>
    public void NextSpecEffectAbilityDirectType()
    {
        for (int i = 0; i < SpecEffectsDirect.Length; i++)
        {
            SpecEffectsDirect[i].SetActive(false);
        }
        currentAbility.abilitySpecData[2] = (int)Mathf.Repeat(currentAbility.abilitySpecData[2] + 1, SpecEffectsDirect.Length);
        SpecEffectsDirect[currentAbility.abilitySpecData[2]].SetActive(true);
        abDirectSpecEffectLabel.text = directSpecEffectNames[currentAbility.abilitySpecData[2]];
    }

    public void PrevSpecEffectAbilityDirectType()
    {
        for (int i = 0; i < SpecEffectsDirect.Length; i++)
        {
            SpecEffectsDirect[i].SetActive(false);
        }
        currentAbility.abilitySpecData[2] = (int)Mathf.Repeat(currentAbility.abilitySpecData[2] - 1, SpecEffectsDirect.Length);
        SpecEffectsDirect[currentAbility.abilitySpecData[2]].SetActive(true);
        abDirectSpecEffectLabel.text = directSpecEffectNames[currentAbility.abilitySpecData[2]];
    }

    /// <summary>
    /// Grenades keep their effect index in slot 4, since slots 0 to 3 hold damage, radius, throw
    /// range and the area flag.
    /// </summary>
    public void NextSpecEffectAbilityGrenadeType()
    {
        for (int i = 0; i < SpecEffectsGrenade.Length; i++)
        {
            SpecEffectsGrenade[i].SetActive(false);
        }
        currentAbility.abilitySpecData[4] = (int)Mathf.Repeat(currentAbility.abilitySpecData[4] + 1, SpecEffectsGrenade.Length);
        SpecEffectsGrenade[currentAbility.abilitySpecData[4]].SetActive(true);
        abGrenadeSpecEffectLabel.text = grenadeSpecEffectNames[currentAbility.abilitySpecData[4]];
    }

    public void PrevSpecEffectAbilityGrenadeType()
    {
        for (int i = 0; i < SpecEffectsGrenade.Length; i++)
        {
            SpecEffectsGrenade[i].SetActive(false);
        }
        currentAbility.abilitySpecData[4] = (int)Mathf.Repeat(currentAbility.abilitySpecData[4] - 1, SpecEffectsGrenade.Length);
        SpecEffectsGrenade[currentAbility.abilitySpecData[4]].SetActive(true);
        abGrenadeSpecEffectLabel.text = grenadeSpecEffectNames[currentAbility.abilitySpecData[4]];
    }

    /// <summary>
    /// Reads the inputs of the current type back into the ability and puts it into playersAbilities
    /// at savedSpot, or at the end for a new ability. Convert.ToInt32 throws FormatException on
    /// empty or non-numeric text, and the method then stops before the ability is put back, with
    /// its editor still open so that the text can be corrected.
    /// </summary>
    public void ReturnFromAbility ()
    {
        // Name and resource cost are read first, so on a parse failure further down, these fields
        // are already changed on the ability held in currentAbility.
        currentAbility.name = abilityNameInput.value;
        currentAbility.resourceCost = Convert.ToInt32(resourceCost.value);
        currentAbility.oneTimeUse = abOneTimeUse.value;
        switch (currentAbility.type)
        {
            case ModData.AbilityType.Attack:
                // The attack amount comes from the label's text, which holds only digits as
                // written by NextAttackAmount, NextAbType and RefreshAbilityInfo.
                currentAbility.abilitySpecData[0] = Convert.ToInt32(abAttackAmount.text);
                currentAbility.addEffect = abAttackAddEffect.value;
                currentAbility.abilitySpecData[1] = Convert.ToInt32(abAccBonus.value);
                currentAbility.abilitySpecData[2] = Convert.ToInt32(abDamagebonus.value);
                currentAbility.abilitySpecData[3] = Convert.ToInt32(abCritChance.value);
                break;
            case ModData.AbilityType.Self:
            case ModData.AbilityType.Ally:
                // Buff and direct types do not read slot 2 from an input, because the spec-effect
                // buttons write it into the data directly.
                currentAbility.abilitySpecData[0] = Convert.ToInt32(abBuffHeal.value);
                currentAbility.abilitySpecData[1] = Convert.ToInt32(abBuffResrest.value);
                currentAbility.addEffect = abABuffAddEffect.value;
                break;
            case ModData.AbilityType.DirectApply:
                currentAbility.abilitySpecData[0] = Convert.ToInt32(abDirectDamage.value);
                currentAbility.abilitySpecData[1] = Convert.ToInt32(abDirectPsi.value);
                currentAbility.addEffect = abDirectAddEffect.value;
                break;
            case ModData.AbilityType.Grenade:
                currentAbility.abilitySpecData[0] = Convert.ToInt32(abGrenadeDamage.value);
                currentAbility.abilitySpecData[1] = Convert.ToInt32(abGrenadeRadius.value);
                currentAbility.abilitySpecData[2] = Convert.ToInt32(abGrenadeThrowRange.value);
                currentAbility.addEffect = abGreanadeAddEffect.value;
                // The area toggle is stored as 1 or 0 in slot 3, which RefreshAbilityInfo reads
                // back by comparing with 1.
                currentAbility.abilitySpecData[3]=abGrenadeAreaEffect.value?1:0;
                break;
            case ModData.AbilityType.Passive:
                for (int i = 0; i < 8; i++)
                {
                    currentAbility.abilitySpecData[i] = Convert.ToInt32(abPassiveStats[i].value);
                }
                break;
        }
        // savedSpot is an index into playersAbilities alone, as set by EditPlayerClass or
        // CreateNewAbility.
        if (savedSpot >= 0)
        {
            currentMod.playersAbilities.Insert(savedSpot, currentAbility);
        }
        else
        {
            currentMod.playersAbilities.Add(currentAbility);
        }
        ActivatePanel(2);
        RefreshModContent();
    }

    /// <summary>
    /// Copies every Effect field into its input or toggle, using the index order described at
    /// effectInputs.
    /// </summary>
    void RefreshEffectWindow()
    {
        effectInputs[0].value = currentEffect.duration.ToString();
        effectInputs[1].value = currentEffect.healOnTurn.ToString();
        effectInputs[2].value = currentEffect.damageOnTurn.ToString();
        effectInputs[3].value = currentEffect.armorAdd.ToString();
        effectInputs[4].value = currentEffect.speedAdd.ToString();
        effectInputs[5].value = currentEffect.damageAdd.ToString();
        effectInputs[6].value = currentEffect.accuracyAdd.ToString();
        effectInputs[7].value = currentEffect.dodgeAdd.ToString();
        effectInputs[8].value = currentEffect.name;
        effectStun.value = currentEffect.stun;
        effectInv.value = currentEffect.invincibility;
        effectone.value = currentEffect.oneAtATime;
        effectRemDam.value = currentEffect.removedWithDamage;

    }

    public void ReturnFromEffect ()
    {
        // Convert.ToInt32 throws FormatException on empty or non-numeric text. The method then
        // stops before the effect is handed over, with panel 5 still open.
        currentEffect.duration= Convert.ToInt32(effectInputs[0].value);
        currentEffect.healOnTurn = Convert.ToInt32(effectInputs[1].value);
        currentEffect.damageOnTurn = Convert.ToInt32(effectInputs[2].value);
        currentEffect.armorAdd = Convert.ToInt32(effectInputs[3].value);
        currentEffect.speedAdd = Convert.ToInt32(effectInputs[4].value);
        currentEffect.damageAdd = Convert.ToInt32(effectInputs[5].value);
        currentEffect.accuracyAdd = Convert.ToInt32(effectInputs[6].value);
        currentEffect.dodgeAdd = Convert.ToInt32(effectInputs[7].value);
        // "/" separates the fields of the saved ability or weapon, so it is removed from the name.
        currentEffect.name = effectInputs[8].value.Replace("/",string.Empty);
        currentEffect.stun = effectStun.value;
        currentEffect.invincibility = effectInv.value;
        currentEffect.oneAtATime = effectone.value;
        currentEffect.removedWithDamage = effectRemDam.value;
        // An addeffectTo other than 0 or 1 hands the effect to nothing and keeps panel 5 open.
        switch (addeffectTo)
        {
            case 0:
                ActivatePanel(4);
                currentAbility.addedEffect = currentEffect;
                break;
            case 1:
                ActivatePanel(6);
                weapEffect = currentEffect;
                break;
        }
    }

    /// <summary>
    /// Starts a Rifle-profile weapon with one projectile, 5 damage, accuracy factor 1 (shown as
    /// 100), one round of ammo, two turns, cost 10, skin 0, and a blank effect that is not added.
    /// The parallel values stay in this class's fields until ReturnFromWeapon stores them.
    /// </summary>
    public void CreateNewWeapon ()
    {
        currentWeapon = new Weapon();
        currentWeapon.name = "Unnamed" + UnityEngine.Random.Range(0, 999);
        currentWeapon.animationType = WeaponAnimation.Rifle;
        currentWeapon.projectilesAmount = 1;
        currentWeapon.basicDamage = 5;
        currentWeapon.basicAccuracyKoefficent = 1;
        currentWeapon.maxAmmo = 1;
        currentWeapon.turnsNeed = 2;
        currentWeapon.icon = "Pistol1";
        currentWeapProfile = WeaponProfile.Rifle;
        ActivatePanel(6);
        isExplosive = false;
        expRadius = 0;
        weapAddEff = false;
        weapEffect = new Effect();
        credCostWeap = 10;
        weaponSkin = 0;
        RefreshWeaponWindow();
        savedSpot = -1;
    }

    /// <summary>
    /// Fills the weapon panel from currentWeapon and the parallel fields, then shows only the
    /// current model with the current skin.
    /// </summary>
    private void RefreshWeaponWindow()
    {
        weapInputs[0].value = currentWeapon.name;
        weapInputs[1].value = credCostWeap.ToString();
        weapInputs[2].value = currentWeapon.basicDamage.ToString();
        weapInputs[3].value = currentWeapon.projectilesAmount.ToString();
        // Accuracy is shown as a whole percent, so 0.85 becomes 85 and 1 becomes 100. Rounding
        // keeps a factor such as 0.849999 from showing as 84.
        weapInputs[4].value = ((int)Math.Round(currentWeapon.basicAccuracyKoefficent * 100)).ToString();
        weapInputs[5].value = currentWeapon.maxAmmo.ToString();
        weapInputs[6].value = expRadius.ToString();

        weapToggles[0].value = currentWeapon.requireFullturns;
        weapToggles[1].value = isExplosive;
        weapToggles[2].value = weapAddEff;

        weapLabels[0].text = currentWeapProfile.ToString();
        weapLabels[1].text = currentWeapon.turnsNeed.ToString();

        weapLabels[2].text = currentWeapon.model.ToString();
        weapLabels[3].text = weaponSkin.ToString();
        // Names indexed by Weapon.bulletNumber. Blank entries are bullet numbers the bullet
        // pickers skip.
        string[] bullets = new string[] { "Bullet", "Blue laser","Laser Beam",
        "Plazma", "Ray", "Sniper bullet","","","",
        "","","","Ice ball","","Fireball","Acid","Lightning orb","Mini rocket",
        "Rocket","Magic ball"};
        weapLabels[4].text = bullets[currentWeapon.bulletNumber];

        weaponIcon.spriteName = currentWeapon.icon;

        // Every model is hidden first, so switching from one model to another never leaves two
        // shown.
        for (int i=0;i<weaponModels.Length;i++)
        {
            weaponModels[i].SetActive(false);
        }

        weaponModels[currentWeapon.model].SetActive(true);
        weaponModels[currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(weaponSkin);
    }

    /// <summary>
    /// Finds the current icon's index by name. An icon not in weaponIconsNames counts as index 0,
    /// so Next moves to index 1 and Prev to the last entry.
    /// </summary>
    public void NextWeaponIcon ()
    {
        int num = 0;

        for (int i=0;i<weaponIconsNames.Length;i++)
        {
            if (weaponIconsNames[i] == currentWeapon.icon)
            {
                num = i; break;
            }
        }

        num = (int)Mathf.Repeat(num + 1, weaponIconsNames.Length);

        currentWeapon.icon = weaponIconsNames[num];
        weaponIcon.spriteName = currentWeapon.icon;
    }

    public void PrevWeaponIcon()
    {
        int num = 0;

        for (int i = 0; i < weaponIconsNames.Length; i++)
        {
            if (weaponIconsNames[i] == currentWeapon.icon)
            {
                num = i;break;
            }
        }

        num = (int)Mathf.Repeat(num - 1, weaponIconsNames.Length);

        currentWeapon.icon = weaponIconsNames[num];
        weaponIcon.spriteName = currentWeapon.icon;
    }

    /// <summary>
    /// Cycles the five WeaponProfile values in declared order: Rifle, Pistol, Melee, Shotgun,
    /// SniperRifle. For the new profile it sets the accuracy range type and the animation, so from
    /// SniperRifle, Next gives Rifle with range type 0 and the rifle animation.
    /// </summary>
    public void NextWeapType ()
    {
        currentWeapProfile = (WeaponProfile)(int)Mathf.Repeat((int)currentWeapProfile + 1, 5);
        weapLabels[0].text = currentWeapProfile.ToString();

        switch (currentWeapProfile)
        {
            case WeaponProfile.Melee:
                currentWeapon.accuracyToRangeType = 3;
                currentWeapon.animationType = WeaponAnimation.Melee;
                break;
            case WeaponProfile.Pistol:
                currentWeapon.accuracyToRangeType = 0;
                currentWeapon.animationType = WeaponAnimation.Pistol;
                break;
            case WeaponProfile.Rifle:
                currentWeapon.accuracyToRangeType = 0;
                currentWeapon.animationType = WeaponAnimation.Rifle;
                break;
            case WeaponProfile.Shotgun:
                currentWeapon.accuracyToRangeType = 1;
                currentWeapon.animationType = WeaponAnimation.Rifle;
                break;
            case WeaponProfile.SniperRifle:
                currentWeapon.accuracyToRangeType = 2;
                currentWeapon.animationType = WeaponAnimation.Rifle;
                break;
        }
    }

    /// <summary>
    /// Steps back through the profiles, so from Rifle it wraps to SniperRifle. Besides range type
    /// and animation it sets oneSound and projectilesCooldown, the same per-profile values the
    /// loaders derive from a saved profile.
    /// </summary>
    public void PrevWeapType()
    {
        currentWeapProfile = (WeaponProfile)(int)Mathf.Repeat((int)currentWeapProfile - 1, 5);
        weapLabels[0].text = currentWeapProfile.ToString();

        switch (currentWeapProfile)
        {
            case WeaponProfile.Melee:
                currentWeapon.accuracyToRangeType = 3;
                currentWeapon.animationType = WeaponAnimation.Melee;
                currentWeapon.oneSound = false;
                currentWeapon.projectilesCooldown = 0.15f;
                break;
            case WeaponProfile.Pistol:
                currentWeapon.accuracyToRangeType = 0;
                currentWeapon.animationType = WeaponAnimation.Pistol;
                currentWeapon.oneSound = false;
                currentWeapon.projectilesCooldown = 0.15f;
                break;
            case WeaponProfile.Rifle:
                currentWeapon.accuracyToRangeType = 0;
                currentWeapon.animationType = WeaponAnimation.Rifle;
                currentWeapon.oneSound = false;
                currentWeapon.projectilesCooldown = 0.15f;
                break;
            case WeaponProfile.Shotgun:
                currentWeapon.accuracyToRangeType = 1;
                currentWeapon.animationType = WeaponAnimation.Rifle;
                currentWeapon.oneSound = true;
                currentWeapon.projectilesCooldown = 0f;
                break;
            case WeaponProfile.SniperRifle:
                currentWeapon.accuracyToRangeType = 2;
                currentWeapon.animationType = WeaponAnimation.Rifle;
                currentWeapon.oneSound = false;
                currentWeapon.projectilesCooldown = 0.3f;
                break;
        }
    }

    /// <summary>
    /// turnsNeed is kept at 1 or 2. Pressing at a limit only rewrites the label.
    /// </summary>
    public void AddApCostWeap ()
    {
        if (currentWeapon.turnsNeed<2)
        {
            currentWeapon.turnsNeed++;
        }
        weapLabels[1].text = currentWeapon.turnsNeed.ToString();
    }

    public void RemoveApCostWeap ()
    {
        if (currentWeapon.turnsNeed > 1)
        {
            currentWeapon.turnsNeed--;
        }
        weapLabels[1].text = currentWeapon.turnsNeed.ToString();
    }

    /// <summary>
    /// Walks possibleModels rather than weaponModels. IndexOf gives the current position, and a
    /// model not in the list gives -1, so Next moves to the first entry and Prev to the
    /// second-to-last.
    /// </summary>
    public void NextWeaponModel ()
    {
        int crnum = possibleModels.IndexOf(currentWeapon.model);

        crnum = (int)Mathf.Repeat(crnum + 1, possibleModels.Count);

        currentWeapon.model= possibleModels[crnum];

        for (int i = 0; i < weaponModels.Length; i++)
        {
            weaponModels[i].SetActive(false);
        }
        // The chosen model is shown alone and the current skin is reapplied, since each model
        // object carries its own WeaponSkin.
        weapLabels[2].text = currentWeapon.model.ToString();
        weaponModels[currentWeapon.model].SetActive(true);
        weaponModels[currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(weaponSkin);
    }

    public void PrevWeaponModel()
    {
        int crnum = possibleModels.IndexOf(currentWeapon.model);

        crnum = (int)Mathf.Repeat(crnum - 1, possibleModels.Count);

        currentWeapon.model = possibleModels[crnum];

        for (int i = 0; i < weaponModels.Length; i++)
        {
            weaponModels[i].SetActive(false);
        }
        weapLabels[2].text = currentWeapon.model.ToString();
        weaponModels[currentWeapon.model].SetActive(true);
        weaponModels[currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(weaponSkin);
    }

    /// <summary>
    /// Skin cycles over 0 to 23. Next from 23 gives 0, and Prev from 0 gives 23. The shown model is
    /// reskinned at once.
    /// </summary>
    public void NextWeapSkin ()
    {
        weaponSkin = (int)Mathf.Repeat(weaponSkin + 1, 24);
        weaponModels[currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(weaponSkin);
        weapLabels[3].text = weaponSkin.ToString();
    }

    public void PrevWeapSkin()
    {
        weaponSkin = (int)Mathf.Repeat(weaponSkin - 1, 24);
        weaponModels[currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(weaponSkin);
        weapLabels[3].text = weaponSkin.ToString();
    }

    /// <summary>
    /// existingBullets holds the bullet numbers that have names, and the cycle moves within it, so
    /// blank numbers are never picked. From 5, Next gives 12. A bulletNumber not in the list gives
    /// IndexOf -1, and Next then picks the first entry, 0.
    /// </summary>
    public void NextBullet ()
    {
        string[] bullets = new string[] { "Bullet", "Blue laser","Laser Beam",
        "Plazma", "Ray", "Sniper bullet","","","",
        "","","","Ice ball","","Fireball","Acid","Lightning orb","Mini rocket",
        "Rocket","Magic ball"};

        List<int> existingBullets = new List<int>() { 0, 1, 2, 3, 4, 5, 12, 14, 15, 16, 17, 18, 19 }; 

        int num = existingBullets.IndexOf(currentWeapon.bulletNumber);

        num = (int)Mathf.Repeat(num + 1, existingBullets.Count);

        currentWeapon.bulletNumber = existingBullets[num];

        weapLabels[4].text = bullets[currentWeapon.bulletNumber];
    }

    /// <summary>
    /// Stepping back from 12 gives 5, and from 0 wraps to 19. From a number not in the list,
    /// IndexOf -1 becomes -2, which wraps to list index 11, bullet 18.
    /// </summary>
    public void PrevBullet()
    {
        string[] bullets = new string[] { "Bullet", "Blue laser","Laser Beam",
        "Plazma", "Ray", "Sniper bullet","","","",
        "","","","Ice ball","","Fireball","Acid","Lightning orb","Mini rocket",
        "Rocket","Magic ball"};

        List<int> existingBullets = new List<int>() { 0,1,2,3,4,5 ,12,14,15,16,17,18,19 };

        int num = existingBullets.IndexOf(currentWeapon.bulletNumber);

        num = (int)Mathf.Repeat(num - 1, existingBullets.Count);
         
        currentWeapon.bulletNumber = existingBullets[num];

        weapLabels[4].text = bullets[currentWeapon.bulletNumber];
    }

    /// <summary>
    /// Same as AddEffectAbility, but addeffectTo 1 sends the result to weapEffect and back to panel
    /// 6.
    /// </summary>
    public void AddEffectWeapon (GameObject go)
    {
        if (go.GetComponent<UIToggle>().value)
        {
            addeffectTo = 1;
            currentEffect= new Effect();
            ActivatePanel(5);
            RefreshEffectWindow();
        }
    }

    /// <summary>
    /// Reads the inputs back and puts the weapon with its seven parallel values at savedSpot, or at
    /// the end of all eight lists together. Every list gets the same index, so entry i of each
    /// still belongs to one weapon. Preview models are hidden afterwards.
    /// </summary>
    public void ReturnFromWeapon ()
    {
        currentWeapon.name = weapInputs[0].value;
        credCostWeap = Convert.ToInt32(weapInputs[1].value);
        currentWeapon.basicDamage = Convert.ToInt32(weapInputs[2].value);
        currentWeapon.projectilesAmount = Convert.ToInt32(weapInputs[3].value);
        // The percent is turned back into a factor, so 85 becomes 0.85, the inverse of
        // RefreshWeaponWindow.
        currentWeapon.basicAccuracyKoefficent = (float)((Convert.ToDouble(weapInputs[4].value))/100);
        currentWeapon.maxAmmo = Convert.ToInt32(weapInputs[5].value);
        expRadius = Convert.ToInt32(weapInputs[6].value);

        currentWeapon.requireFullturns = weapToggles[0].value;
        isExplosive = weapToggles[1].value;
        weapAddEff = weapToggles[2].value;
        if (savedSpot >= 0)
        {
            currentMod.customWeapons.Insert(savedSpot, currentWeapon);
            currentMod.weapCredCosts.Insert(savedSpot, credCostWeap);
            currentMod.weapsIsExp.Insert(savedSpot, isExplosive);
            currentMod.weapEffects.Insert(savedSpot, weapEffect);
            currentMod.weapSkins.Insert(savedSpot, weaponSkin);
            currentMod.weapExpRadiuses.Insert(savedSpot, expRadius);
            currentMod.weapIsAddEff.Insert(savedSpot, weapAddEff);
            currentMod.weapProfiles.Insert(savedSpot, currentWeapProfile);

        }
        else
        {
            currentMod.customWeapons.Add(currentWeapon);
            currentMod.weapCredCosts.Add(credCostWeap);
            currentMod.weapsIsExp.Add(isExplosive);
            currentMod.weapEffects.Add(weapEffect);
            currentMod.weapSkins.Add(weaponSkin);
            currentMod.weapExpRadiuses.Add(expRadius);
            currentMod.weapIsAddEff.Add(weapAddEff);
            currentMod.weapProfiles.Add(currentWeapProfile);
        }
        ActivatePanel(2);
        RefreshModContent();
        for (int i=0;i<weaponModels.Length;i++)
        {
            weaponModels[i].SetActive(false);
        }
    }

    /// <summary>
    /// Starts a body armor with cost 10, granted ability index 0, and the icon "Armor1". The id
    /// given here is replaced by a computed id when the mod is loaded again.
    /// </summary>
    public void CreateNewArmor ()
    {
        currentArmor = new Character.ArmorItem();
        currentArmor.name = "Unnamed" + UnityEngine.Random.Range(0, 999);
        currentArmor.icon = "Armor1";
        currentArmor.id = 9;
        currentArmor.isHelmet = false;
        currentArmor.mods = "-1";

        ActivatePanel(7);
        addsAbility = 0;
        credCostArmor = 10;
        RefreshArmorWindow();
        savedSpot = -1;
    }

    /// <summary>
    /// Fills the armor panel. Model indexes helmetModels when isHelmet is set and armorModels
    /// otherwise, and the other set is hidden entirely.
    /// </summary>
    public void RefreshArmorWindow()
    {
        armorInputs[0].value = currentArmor.name;
        armorInputs[1].value = credCostArmor.ToString();
        armorInputs[2].value = currentArmor.armorBase.ToString();
        armorInputs[3].value = currentArmor.critBonus.ToString();
        armorInputs[4].value = currentArmor.speedBonus.ToString();
        armorInputs[5].value = currentArmor.resourceBonus.ToString();
        armorInputs[6].value = currentArmor.dodgeBonus.ToString();
        armorInputs[7].value = currentArmor.accuracyBonus.ToString();

        isAHelmetToggle.value = currentArmor.isHelmet;
        armorModelLabel.text = currentArmor.model.ToString();
        // addsAbility uses the same combined index as class ability slots: ChosenAction names
        // first, then playersAbilities.
        if (addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
        {
            armorAbilitylabel.text = ((ChosenAction)addsAbility).ToString();
        }
        else
        {
            armorAbilitylabel.text = currentMod.playersAbilities[addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }

        
        if (!currentArmor.isHelmet)
        {
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(false);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(i==currentArmor.model);
            }
        }
        else
        {
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(i==currentArmor.model);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(false);
            }
        }
        armorIcon.spriteName = currentArmor.icon;
    }

    /// <summary>
    /// Steps the model within whichever array matches isHelmet, wrapping at its length, and shows
    /// only that model.
    /// </summary>
    public void NextArmorModel ()
    {
        if (!currentArmor.isHelmet)
        {
            currentArmor.model=(int)Mathf.Repeat(currentArmor.model + 1, armorModels.Length);
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(false);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(i == currentArmor.model);
            }
        }
        else
        {
            currentArmor.model = (int)Mathf.Repeat(currentArmor.model + 1, helmetModels.Length);
           
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(i == currentArmor.model);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(false);
            }
        }
        armorModelLabel.text = currentArmor.model.ToString();
    }

    /// <summary>
    /// Same as NextArmorModel, stepping back, so model 0 wraps to the last model of the active
    /// array.
    /// </summary>
    public void PrevArmorModel()
    {
        if (!currentArmor.isHelmet)
        {
            currentArmor.model = (int)Mathf.Repeat(currentArmor.model - 1, armorModels.Length);
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(false);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(i == currentArmor.model);
            }
        }
        else
        {
            currentArmor.model = (int)Mathf.Repeat(currentArmor.model - 1, helmetModels.Length);
           
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(i == currentArmor.model);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(false);
            }
        }
        armorModelLabel.text = currentArmor.model.ToString();
    }

    /// <summary>
    /// An icon name not found in armorIconsNames counts as index 0, so Next gives index 1 and Prev
    /// the last entry.
    /// </summary>
    public void NextArmorIcon ()
    {
        int num = 0;

        for (int i = 0; i < armorIconsNames.Length; i++)
        {
            if (armorIconsNames[i] == currentArmor.icon)
            {
                num = i;break;
            }
        }

        num = (int)Mathf.Repeat(num + 1, armorIconsNames.Length);

        currentArmor.icon = armorIconsNames[num];
        armorIcon.spriteName = currentArmor.icon;
    }

    public void PrevArmorIcon()
    {
        int num = 0;

        for (int i = 0; i < armorIconsNames.Length; i++)
        {
            if (armorIconsNames[i] == currentArmor.icon)
            {
                num = i;break;
            }
        }

        num = (int)Mathf.Repeat(num - 1, armorIconsNames.Length);

        currentArmor.icon = armorIconsNames[num];
        armorIcon.spriteName = currentArmor.icon;
    }

    /// <summary>
    /// Cycles over every ChosenAction name plus the mod's abilities, wrapping both ways, as the
    /// class ability slots do.
    /// </summary>
    public void NextArmorAbility()
    {
        int abilityCount = Enum.GetNames(typeof(ChosenAction)).Length + currentMod.playersAbilities.Count;

        addsAbility = (int)Mathf.Repeat(addsAbility + 1, abilityCount);

        if (addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
        {
            armorAbilitylabel.text = ((ChosenAction)addsAbility).ToString();
        }
        else
        {
            armorAbilitylabel.text = currentMod.playersAbilities[addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }
    }

    public void PrevArmorAbility()
    {
        int abilityCount = Enum.GetNames(typeof(ChosenAction)).Length + currentMod.playersAbilities.Count;

        addsAbility = (int)Mathf.Repeat(addsAbility - 1, abilityCount);

        if (addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
        {
            armorAbilitylabel.text = ((ChosenAction)addsAbility).ToString();
        }
        else
        {
            armorAbilitylabel.text = currentMod.playersAbilities[addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }
    }

    /// <summary>
    /// Reads the inputs back and inserts armor, cost and ability at the same index of their three
    /// lists, or appends to all three. It then hides every armor and helmet preview.
    /// </summary>
    public void ReturnFromArmor ()
    {
        currentArmor.name = armorInputs[0].value;
        credCostArmor = Convert.ToInt32(armorInputs[1].value);
        currentArmor.armorBase = Convert.ToInt32(armorInputs[2].value);
        currentArmor.critBonus = Convert.ToInt32(armorInputs[3].value);
        currentArmor.speedBonus = Convert.ToInt32(armorInputs[4].value);
        currentArmor.resourceBonus = Convert.ToInt32(armorInputs[5].value);
        currentArmor.dodgeBonus = Convert.ToInt32(armorInputs[6].value);
        currentArmor.accuracyBonus = Convert.ToInt32(armorInputs[7].value);
        currentArmor.isHelmet = isAHelmetToggle.value;
        if (savedSpot >= 0)
        {
            currentMod.customArmor.Insert(savedSpot, currentArmor);
            currentMod.armorCredCosts.Insert(savedSpot, credCostArmor);
            currentMod.armorAbilities.Insert(savedSpot, addsAbility);
        }
        else
        {
            currentMod.customArmor.Add(currentArmor);
            currentMod.armorCredCosts.Add(credCostArmor);
            currentMod.armorAbilities.Add(addsAbility);
        }
        ActivatePanel(2);
        RefreshModContent();
        for (int i = 0; i < helmetModels.Length; i++)
        {
            helmetModels[i].SetActive(false);
        }
        for (int i = 0; i < armorModels.Length; i++)
        {
            armorModels[i].SetActive(false);
        }
    }

    /// <summary>
    /// Switching between helmet and body armor wraps the model into the new array's range. Model 7
    /// with 5 helmet models becomes 2, so the index is always valid for the shown array.
    /// </summary>
    public void HelmetToggle ()
    {
        currentArmor.isHelmet = isAHelmetToggle.value;
        if (!currentArmor.isHelmet)
        {
            currentArmor.model = (int)Mathf.Repeat(currentArmor.model, armorModels.Length);
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(false);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(i == currentArmor.model);
            }
        }
        else
        {
            currentArmor.model = (int)Mathf.Repeat(currentArmor.model, helmetModels.Length);
            for (int i = 0; i < helmetModels.Length; i++)
            {
                helmetModels[i].SetActive(i == currentArmor.model);
            }
            for (int i = 0; i < armorModels.Length; i++)
            {
                armorModels[i].SetActive(false);
            }
        }

        armorModelLabel.text = currentArmor.model.ToString();
    }

    /// <summary>
    /// Int Range excludes 1000, so names run from Unnamed0 to Unnamed999. The default icon name is
    /// not in classPossibleIcons, so the first Next press shows index 1.
    /// </summary>
    public void CreateNewEquipment ()
    {
        ActivatePanel(12);
        crCustomEquip = new ModData.CustomEquipData();
        crCustomEquip.name = "Unnamed" + UnityEngine.Random.Range(0, 1000);
        crCustomEquip.icon = "Accelerate";
        savedSpot = -1;
        RefreshEquip();
    }

    /// <summary>
    /// Fills the ten inputs in the order listed at customEquipInputs and names the granted ability
    /// from the combined index.
    /// </summary>
    private void RefreshEquip()
    {
        customEquipInputs[0].value= crCustomEquip.name;
        customEquipInputs[1].value= crCustomEquip.creditCost.ToString();
        customEquipInputs[2].value= crCustomEquip.armorPlus.ToString();
        customEquipInputs[3].value= crCustomEquip.speedPlus.ToString();
        customEquipInputs[4].value= crCustomEquip.dodgePlus.ToString();
        customEquipInputs[5].value= crCustomEquip.healthPlus.ToString();
        customEquipInputs[6].value= crCustomEquip.crit.ToString();
        customEquipInputs[7].value= crCustomEquip.resourcePlus.ToString();
        customEquipInputs[8].value= crCustomEquip.AccuracyPlus.ToString();
        customEquipInputs[9].value= crCustomEquip.damagePlus.ToString();

        if (crCustomEquip.addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
        {
            equipAbilityLabel.text = ((ChosenAction)crCustomEquip.addsAbility).ToString();
        }
        else
        {
            equipAbilityLabel.text = currentMod.playersAbilities[crCustomEquip.addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }
        equipIcon.spriteName = crCustomEquip.icon;
    }

    /// <summary>
    /// Every numeric input is parsed with Convert.ToInt32, so empty or non-numeric text throws
    /// before the item is put back, and the editor stays open.
    /// </summary>
    public void ReturnFromEquipment ()
    {
        crCustomEquip.name= customEquipInputs[0].value;
        crCustomEquip.creditCost= Convert.ToInt32(customEquipInputs[1].value);
        crCustomEquip.armorPlus= Convert.ToInt32(customEquipInputs[2].value);
        crCustomEquip.speedPlus= Convert.ToInt32(customEquipInputs[3].value);
        crCustomEquip.dodgePlus= Convert.ToInt32(customEquipInputs[4].value);
        crCustomEquip.healthPlus= Convert.ToInt32(customEquipInputs[5].value);
        crCustomEquip.crit= Convert.ToInt32(customEquipInputs[6].value);
        crCustomEquip.resourcePlus= Convert.ToInt32(customEquipInputs[7].value);
        crCustomEquip.AccuracyPlus= Convert.ToInt32(customEquipInputs[8].value);
        crCustomEquip.damagePlus= Convert.ToInt32(customEquipInputs[9].value);

        if (savedSpot >= 0)
        {
            currentMod.customEquip.Insert(savedSpot, crCustomEquip);
        }
        else
        {
            currentMod.customEquip.Add(crCustomEquip);
        }

        ActivatePanel(2);
        RefreshModContent();
    }

    /// <summary>
    /// Equipment stores the icon name and finds its index by searching classPossibleIcons. The
    /// first match wins, so a name that appears twice resolves to its first position.
    /// </summary>
    public void NextEquipmentIcon()
    {
        int num = 0;

        for (int i = 0; i < classPossibleIcons.Length; i++)
        {
            if (classPossibleIcons[i] == crCustomEquip.icon)
            {
                num = i; break;
            }
        }

        num = (int)Mathf.Repeat(num + 1, classPossibleIcons.Length);

        crCustomEquip.icon = classPossibleIcons[num];
        equipIcon.spriteName = crCustomEquip.icon;
    }

    public void PrevEquipmentIcon()
    {
        int num = 0;

        for (int i = 0; i < classPossibleIcons.Length; i++)
        {
            if (classPossibleIcons[i] == crCustomEquip.icon)
            {
                num = i;break;
            }
        }

        num = (int)Mathf.Repeat(num - 1, classPossibleIcons.Length);

        crCustomEquip.icon = classPossibleIcons[num];
        equipIcon.spriteName = crCustomEquip.icon;
    }

    /// <summary>
    /// Same combined ability cycle as armor and class slots, stored on the equipment item itself
    /// rather than in a parallel list.
    /// </summary>
    public void NextEquipmentAbility ()
    {
        int abilityCount = Enum.GetNames(typeof(ChosenAction)).Length + currentMod.playersAbilities.Count;

        crCustomEquip.addsAbility = (int)Mathf.Repeat(crCustomEquip.addsAbility + 1, abilityCount);

        if (crCustomEquip.addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
        {
            equipAbilityLabel.text = ((ChosenAction)crCustomEquip.addsAbility).ToString();
        }
        else
        {
            equipAbilityLabel.text = currentMod.playersAbilities[crCustomEquip.addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }
    }

    public void PrevEquipmentAbility()
    {
        int abilityCount = Enum.GetNames(typeof(ChosenAction)).Length + currentMod.playersAbilities.Count;

        crCustomEquip.addsAbility = (int)Mathf.Repeat(crCustomEquip.addsAbility - 1, abilityCount);

        if (crCustomEquip.addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
        {
            equipAbilityLabel.text = ((ChosenAction)crCustomEquip.addsAbility).ToString();
        }
        else
        {
            equipAbilityLabel.text = currentMod.playersAbilities[crCustomEquip.addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
        }
    }

    /// <summary>
    /// Starts an event with one empty main text and no actions or results. The name stays as
    /// BaseEvent sets it until ReturnFromEvent reads eventNameInput.
    /// </summary>
    public void CreateNewEvent ()
    {
        ActivatePanel(11);
        createdEvent = new BaseEvent();
        createdEvent.mainTexts = new string[] { string.Empty };
        createdEvent.availableActions = new eventAction[0];
        createdEvent.defaultResults = new Result[0];
        savedSpot = -1;
        RefreshEvent();
        eventInfoSP.SetActive(true);
        actionInfoSp.SetActive(false);
        addResultSP.SetActive(false);
        eventNameInput.value = createdEvent.name;
        eventDescriptionInput.value = createdEvent.mainTexts[0];
    }

    /// <summary>
    /// Shows one row per action and per default result and hides the rest. It hides the add buttons
    /// once there are 4 actions or 5 default results, which is what keeps those counts within the
    /// rows.
    /// </summary>
    private void RefreshEvent()
    {
        for (int i=0;i<actionsGos.Length;i++)
        {
            if (i < createdEvent.availableActions.Length)
            {
                actionsGos[i].SetActive(true);
                // Remove(Mathf.Min(20, length)) keeps the first 20 characters. A shorter text,
                // such as the 18-character default, is kept whole, since Remove at its length
                // removes nothing.
                actionsGos[i].transform.GetChild(0).GetComponent<UILabel>().text = createdEvent.availableActions[i].baseTexts[0].Remove(Mathf.Min(20, createdEvent.availableActions[i].baseTexts[0].Length));
            }
            else
            {
                actionsGos[i].SetActive(false);
            }
        }

        for (int i=0;i<defaultResultsGos.Length;i++)
        {
            if (i < createdEvent.defaultResults.Length)
            {
                defaultResultsGos[i].SetActive(true);
                defaultResultsGos[i].transform.GetChild(0).GetComponent<UILabel>().text =createdEvent.defaultResults[i].ToString();
            }
            else
            {
                defaultResultsGos[i].SetActive(false);
            }
        }

        actionsAmount.text = "Actions(" + createdEvent.availableActions.Length + "/4):";
        defaultResultsAmount.text = "Default results(" + createdEvent.defaultResults.Length + "/5):";
        addnewActionButton.SetActive(createdEvent.availableActions.Length < 4);
        addNewDefResultButton.SetActive(createdEvent.defaultResults.Length < 5);
    }

    /// <summary>
    /// Opens the picker for a default result, starting at Result.RandomReward. Its count limit
    /// comes from RefreshEvent hiding the button at 5 rather than from a check here.
    /// </summary>
    public void AddNewDefaultResult()
    {
        addResultSP.SetActive(true);
        wheretoputNewResult = 0;
        currentResult = Result.RandomReward;
        resultToAddType.text = currentResult.ToString();
        resultToAddDescr.text = resultDescriptions[(int)currentResult];
        addsResult = true;
    }

    /// <summary>
    /// Appends the picked entry to the list chosen by addsResult and wheretoputNewResult, then
    /// closes the picker. Default results redraw the event panel, and action lists redraw the
    /// action panel.
    /// </summary>
    public void AddNewResult ()
    {
        if (addsResult)
        {
            switch (wheretoputNewResult)
            {
                case 0:

                    // Arrays have fixed size, so each add copies the array into a list, appends,
                    // and replaces the array.
                    List<Result> resla = new List<Result>();
                    for (int i = 0; i < createdEvent.defaultResults.Length; i++)
                    {
                        resla.Add(createdEvent.defaultResults[i]);
                    }
                    resla.Add(currentResult);
                    createdEvent.defaultResults = resla.ToArray();
                    RefreshEvent();
                    break;
                case 1:
                    resla = new List<Result>();
                    for (int i = 0; i < createdEvent.availableActions[actionToEdit].successResults.Length; i++)
                    {
                        resla.Add(createdEvent.availableActions[actionToEdit].successResults[i]);
                    }
                    resla.Add(currentResult);
                    createdEvent.availableActions[actionToEdit].successResults = resla.ToArray();
                    RefreshActionInfo();
                    break;
                case 2:
                    resla = new List<Result>();
                    for (int i = 0; i < createdEvent.availableActions[actionToEdit].failResults.Length; i++)
                    {
                        resla.Add(createdEvent.availableActions[actionToEdit].failResults[i]);
                    }
                    resla.Add(currentResult);
                    createdEvent.availableActions[actionToEdit].failResults = resla.ToArray();
                    RefreshActionInfo();
                    break;
                case 3:
                    resla = new List<Result>();
                    for (int i = 0; i < createdEvent.availableActions[actionToEdit].afterBattleResults.Length; i++)
                    {
                        resla.Add(createdEvent.availableActions[actionToEdit].afterBattleResults[i]);
                    }
                    resla.Add(currentResult);
                    createdEvent.availableActions[actionToEdit].afterBattleResults = resla.ToArray();
                    RefreshActionInfo();
                    break;
            }

        }
        else
        {
            // In action mode the stored value is currentSecAction, an index into
            // fixedSecondaryActions.
            switch (wheretoputNewResult)
            {
                case 0:
                    List<int> resla = new List<int>();
                    for (int i = 0; i < createdEvent.availableActions[actionToEdit].successActions.Length; i++)
                    {
                        resla.Add(createdEvent.availableActions[actionToEdit].successActions[i]);
                    }
                    resla.Add(currentSecAction);
                    createdEvent.availableActions[actionToEdit].successActions = resla.ToArray();
                    RefreshActionInfo();
                    break;
                case 1:
                    resla = new List<int>();
                    for (int i = 0; i < createdEvent.availableActions[actionToEdit].failActions.Length; i++)
                    {
                        resla.Add(createdEvent.availableActions[actionToEdit].failActions[i]);
                    }
                    resla.Add(currentSecAction);
                    createdEvent.availableActions[actionToEdit].failActions = resla.ToArray();
                    RefreshActionInfo();
                    break;
            }
        }
        addResultSP.SetActive(false);
    }

    /// <summary>
    /// Appends a default exit action with no battle. It has one-element text arrays, empty result
    /// and action lists, and one-element mission and enemy arrays holding 0, which
    /// RefreshActionInfo and SaveMod read at index 0.
    /// </summary>
    public void AddNewAction ()
    {
        List<eventAction> newActions = new List<eventAction>();
        for (int i = 0; i < createdEvent.availableActions.Length; i++)
        {
            newActions.Add(createdEvent.availableActions[i]);
        }
        //by default created exit action;
        eventAction newAction = new eventAction();
        newAction.baseTexts = new string[] { "Simple exit action" };
        newAction.afterBattleResults = new Result[0];
        newAction.battle = -1;
        newAction.returnAction = true;
        newAction.successTexts = new string[] { string.Empty };
        newAction.failTexts = new string[] { string.Empty };
        newAction.successActions = new int[0];
        newAction.failActions = new int[0];
        newAction.successResults = new Result[0];
        newAction.failResults = new Result[0];
        newAction.possibleMissions = new MissionType[1];
        newAction.possibleEnemies= new EnemiesType[1];
        newActions.Add(newAction);
        createdEvent.availableActions = newActions.ToArray();

        RefreshEvent();
    }

    /// <summary>
    /// go's name is the action's index, and every later action handler works on that action until
    /// another is opened.
    /// </summary>
    public void EditAction (GameObject go)
    {
        actionToEdit = Convert.ToInt32(go.name);
        eventInfoSP.SetActive(false);
        actionInfoSp.SetActive(true);
        addResultSP.SetActive(false);
        RefreshActionInfo();
    }

    /// <summary>
    /// Removes action num by rebuilding the array, so later actions move down one place and the
    /// rows, which show actions by position, follow after the refresh.
    /// </summary>
    public void DeleteAction (GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        List<eventAction> newActions = new List<eventAction>();
        for (int i = 0; i < createdEvent.availableActions.Length; i++)
        {
            newActions.Add(createdEvent.availableActions[i]);
        }
        newActions.RemoveAt(num);
        createdEvent.availableActions = newActions.ToArray();

        RefreshEvent();
    }

    /// <summary>
    /// Removes default result num. The rows show results by position, so the rows after it show the
    /// shifted entries once refreshed.
    /// </summary>
    public void DeleteDefaultResult(GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        List<Result> newRes = new List<Result>();
        for (int i = 0; i < createdEvent.defaultResults.Length; i++)
        {
            newRes.Add(createdEvent.defaultResults[i]);
        }
        newRes.RemoveAt(num);
        createdEvent.defaultResults = newRes.ToArray();
        RefreshEvent();
    }

    /// <summary>
    /// Switches back to the event info sub-panel first, then writes the three texts without
    /// separators and the parsed success chance into the open action.
    /// </summary>
    public void ReturnFromAction ()
    {
        eventInfoSP.SetActive(true);
        actionInfoSp.SetActive(false);
        addResultSP.SetActive(false);
        createdEvent.availableActions[actionToEdit].baseTexts[0] = WithoutEventSeparators(actionDescriptionInput.value);
        createdEvent.availableActions[actionToEdit].successTexts[0] = WithoutEventSeparators(successTextInput.value);
        createdEvent.availableActions[actionToEdit].failTexts[0] = WithoutEventSeparators(failTextInput.value);
        createdEvent.availableActions[actionToEdit].successChance= Convert.ToInt32(successChanceInput.value);
        RefreshEvent();
    }

    /// <summary>
    /// "/", "+" and "|" separate fields in the saved event string, so typed texts lose them.
    /// </summary>
    private string WithoutEventSeparators(string text)
    {
        // Each Replace removes every occurrence, so "a/b+c|d" becomes "abcd".
        return text.Replace("/",string.Empty).Replace("+",string.Empty).Replace("|",string.Empty);
    }

    /// <summary>
    /// Every custom event gets base chance 100 and an empty preview type, the same values the
    /// loaders set. The main text loses separators, but the name is stored in its own field and
    /// keeps them.
    /// </summary>
    public void ReturnFromEvent ()
    {
        createdEvent.name = eventNameInput.value;
        createdEvent.baseChance = 100;
        createdEvent.previewType = BaseEvent.PreviewType.Empty;
        createdEvent.mainTexts[0] = WithoutEventSeparators(eventDescriptionInput.value);
        if (savedSpot >= 0)
        {
            currentMod.customEvents.Insert(savedSpot, createdEvent);
        }
        else
        {
            currentMod.customEvents.Add(createdEvent);
        }
        ActivatePanel(2);
        RefreshModContent();
    }

    /// <summary>
    /// Fills the action panel. The battle toggle is shown only for exit actions, and the secondary
    /// action rows only for actions that are not exit actions. A battle of 0 or more shows the
    /// battle data, using battle as the mapTypes index.
    /// </summary>
    public void RefreshActionInfo ()
    {
        actionDescriptionInput.value = createdEvent.availableActions[actionToEdit].baseTexts[0];
        successTextInput.value = createdEvent.availableActions[actionToEdit].successTexts[0];
        failTextInput.value = createdEvent.availableActions[actionToEdit].failTexts[0];
        successChanceInput.value = createdEvent.availableActions[actionToEdit].successChance.ToString();
        exitAction.value = createdEvent.availableActions[actionToEdit].returnAction;
        battleAction.gameObject.SetActive(createdEvent.availableActions[actionToEdit].returnAction);
        battleAction.value = createdEvent.availableActions[actionToEdit].battle >= 0;
        battleDataSp.SetActive(createdEvent.availableActions[actionToEdit].battle >= 0);
        secondaryActionsSp.SetActive(!createdEvent.availableActions[actionToEdit].returnAction);
        if (createdEvent.availableActions[actionToEdit].battle >= 0)
        {
            battleMapTypeLabel.text = mapTypes[createdEvent.availableActions[actionToEdit].battle];
            battleMissionTypeLabel.text = createdEvent.availableActions[actionToEdit].possibleMissions[0].ToString();
            battleEnemiesLabel.text = createdEvent.availableActions[actionToEdit].possibleEnemies[0].ToString();
        }
        for (int i = 0; i < successActionGos.Length; i++)
        {
            if (i < createdEvent.availableActions[actionToEdit].successActions.Length)
            {
                successActionGos[i].SetActive(true);
                // The stored secondary action is an index into fixedSecondaryActions, so it must
                // lie within that array.
                successActionGos[i].transform.GetChild(0).GetComponent<UILabel>().text =
                    fixedSecondaryActions[createdEvent.availableActions[actionToEdit].successActions[i]];
            }
            else
            {
                successActionGos[i].SetActive(false);
            }
        }

        for (int i = 0; i < successResultsGos.Length; i++)
        {
            if (i < createdEvent.availableActions[actionToEdit].successResults.Length)
            {
                successResultsGos[i].SetActive(true);
                successResultsGos[i].transform.GetChild(0).GetComponent<UILabel>().text =
                    createdEvent.availableActions[actionToEdit].successResults[i].ToString();
            }
            else
            {
                successResultsGos[i].SetActive(false);
            }
        }

        for (int i = 0; i < failActionsGos.Length; i++)
        {
            if (i < createdEvent.availableActions[actionToEdit].failActions.Length)
            {
                failActionsGos[i].SetActive(true);
                failActionsGos[i].transform.GetChild(0).GetComponent<UILabel>().text =
                    fixedSecondaryActions[createdEvent.availableActions[actionToEdit].failActions[i]];
            }
            else
            {
                failActionsGos[i].SetActive(false);
            }
        }

        for (int i = 0; i < failResultsGos.Length; i++)
        {
            if (i < createdEvent.availableActions[actionToEdit].failResults.Length)
            {
                failResultsGos[i].SetActive(true);
                failResultsGos[i].transform.GetChild(0).GetComponent<UILabel>().text =
                    createdEvent.availableActions[actionToEdit].failResults[i].ToString();
            }
            else
            {
                failResultsGos[i].SetActive(false);
            }
        }

        for (int i = 0; i < afterBattleResultsGos.Length; i++)
        {
            if (i < createdEvent.availableActions[actionToEdit].afterBattleResults.Length)
            {
                afterBattleResultsGos[i].SetActive(true);
                afterBattleResultsGos[i].transform.GetChild(0).GetComponent<UILabel>().text =
                    createdEvent.availableActions[actionToEdit].afterBattleResults[i].ToString();
            }
            else
            {
                afterBattleResultsGos[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Copies both toggles into the action. Turning battle on sets map 1, the first named map type,
    /// and turning it off sets -1. The panel is then redrawn so the sub-panels match.
    /// </summary>
    public void CheckActionToggles ()
    {
        createdEvent.availableActions[actionToEdit].returnAction = exitAction.value;
        if (battleAction.value)
        {
            createdEvent.availableActions[actionToEdit].battle = 1;
        }
        else
        {
            createdEvent.availableActions[actionToEdit].battle = -1;
        }

        RefreshActionInfo();
    }

    /// <summary>
    /// Does nothing once the action already has 3 success results. Otherwise it opens the picker in
    /// result mode aimed at success results.
    /// </summary>
    public void AddSuccessResult ()
    {
        if (createdEvent.availableActions[actionToEdit].successResults.Length == 3)
        {
            return;
        }
        addResultSP.SetActive(true);
        wheretoputNewResult = 1;
        currentResult = Result.RandomReward;
        resultToAddType.text = currentResult.ToString();
        resultToAddDescr.text = resultDescriptions[(int)currentResult];
        addsResult = true;
    }

    /// <summary>
    /// Same as AddSuccessResult for fail results, with the same limit of 3.
    /// </summary>
    public void AddFailResult()
    {
        if (createdEvent.availableActions[actionToEdit].failResults.Length == 3)
        {
            return;
        }
        addResultSP.SetActive(true);
        wheretoputNewResult = 2;
        currentResult = Result.RandomReward;
        resultToAddType.text = currentResult.ToString();
        resultToAddDescr.text = resultDescriptions[(int)currentResult];
        addsResult = true;
    }

    /// <summary>
    /// Removes the success result at the row index held in go's name. The delete methods after this
    /// one follow the same copy, remove and replace pattern.
    /// </summary>
    public void DeleteSuccessResult (GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        List<Result> newRes = new List<Result>();
        for (int i = 0; i < createdEvent.availableActions[actionToEdit].successResults.Length; i++)
        {
            newRes.Add(createdEvent.availableActions[actionToEdit].successResults[i]);
        }
        newRes.RemoveAt(num);
        createdEvent.availableActions[actionToEdit].successResults = newRes.ToArray();
        RefreshActionInfo();
    }

    public void DeleteFailResult(GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        List<Result> newRes = new List<Result>();
        for (int i = 0; i < createdEvent.availableActions[actionToEdit].failResults.Length; i++)
        {
            newRes.Add(createdEvent.availableActions[actionToEdit].failResults[i]);
        }
        newRes.RemoveAt(num);
        createdEvent.availableActions[actionToEdit].failResults = newRes.ToArray();
        RefreshActionInfo();
    }

    public void DeleteSuccessAction(GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        List<int> newRes = new List<int>();
        for (int i = 0; i < createdEvent.availableActions[actionToEdit].successActions.Length; i++)
        {
            newRes.Add(createdEvent.availableActions[actionToEdit].successActions[i]);
        }
        newRes.RemoveAt(num);
        createdEvent.availableActions[actionToEdit].successActions = newRes.ToArray();
        RefreshActionInfo();
    }

    public void DeleteFailAction(GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        List<int> newRes = new List<int>();
        for (int i = 0; i < createdEvent.availableActions[actionToEdit].failActions.Length; i++)
        {
            newRes.Add(createdEvent.availableActions[actionToEdit].failActions[i]);
        }
        newRes.RemoveAt(num);
        createdEvent.availableActions[actionToEdit].failActions = newRes.ToArray();
        RefreshActionInfo();
    }

    /// <summary>
    /// After-battle results allow 4 entries, one more than success and fail results.
    /// </summary>
    public void AddNewAfterBattleResult()
    {
        if (createdEvent.availableActions[actionToEdit].afterBattleResults.Length == 4)
        {
            return;
        }
        addResultSP.SetActive(true);
        wheretoputNewResult = 3;
        currentResult = Result.RandomReward;
        resultToAddType.text = currentResult.ToString();
        resultToAddDescr.text = resultDescriptions[(int)currentResult];
        addsResult = true;
    }

    public void DeleteAfterBattleResult(GameObject go)
    {
        int num = Convert.ToInt32(go.name);
        List<Result> newRes = new List<Result>();
        for (int i = 0; i < createdEvent.availableActions[actionToEdit].afterBattleResults.Length; i++)
        {
            newRes.Add(createdEvent.availableActions[actionToEdit].afterBattleResults[i]);
        }
        newRes.RemoveAt(num);
        createdEvent.availableActions[actionToEdit].afterBattleResults = newRes.ToArray();
        RefreshActionInfo();
    }

    /// <summary>
    /// In result mode it cycles Result values over the descriptions' count, so from the last value
    /// it wraps to value 0. In action mode it cycles over fixedSecondaryActions and clears the
    /// description.
    /// </summary>
    public void NextResultType()
    {
        if (addsResult)
        {
            currentResult = (Result)(int)Mathf.Repeat((int)currentResult + 1, resultDescriptions.Length);
            resultToAddType.text = currentResult.ToString();
            resultToAddDescr.text = resultDescriptions[(int)currentResult];
        }
        else
        {
            currentSecAction = (int)Mathf.Repeat(currentSecAction + 1, fixedSecondaryActions.Length);
            resultToAddType.text =fixedSecondaryActions[currentSecAction];
            resultToAddDescr.text =string.Empty;
        }
    }

    /// <summary>
    /// Mirror of NextResultType. From value 0 it wraps to the last Result or the last secondary
    /// action.
    /// </summary>
    public void PrevResultType()
    {
        if (addsResult)
        {
            currentResult =(Result)(int)Mathf.Repeat((int)currentResult - 1, resultDescriptions.Length);
            resultToAddType.text = currentResult.ToString();
            resultToAddDescr.text = resultDescriptions[(int)currentResult];
        }
        else
        {
            currentSecAction = (int)Mathf.Repeat(currentSecAction - 1, fixedSecondaryActions.Length);
            resultToAddType.text = fixedSecondaryActions[currentSecAction];
            resultToAddDescr.text =string.Empty;
        }
    }

    /// <summary>
    /// Opens the picker in action mode. Here wheretoputNewResult 0 means success actions, not
    /// default results, because addsResult is false. The limit is 3.
    /// </summary>
    public void AddSuccessAction ()
    {
        if (createdEvent.availableActions[actionToEdit].successActions.Length == 3)
        {
            return;
        }
        addResultSP.SetActive(true);
        wheretoputNewResult = 0;
        currentSecAction = 0;
        resultToAddType.text = fixedSecondaryActions[currentSecAction];
        resultToAddDescr.text = string.Empty;
        addsResult = false;
    }

    /// <summary>
    /// Same as AddSuccessAction with target 1, the fail actions.
    /// </summary>
    public void AddFailAction()
    {
        if (createdEvent.availableActions[actionToEdit].failActions.Length == 3)
        {
            return;
        }
        addResultSP.SetActive(true);
        wheretoputNewResult = 1;
        currentSecAction = 0;
        resultToAddType.text = fixedSecondaryActions[currentSecAction];
        resultToAddDescr.text = string.Empty;
        addsResult = false;
    }

    /// <summary>
    /// Cycles the map 1 to 9, and after 9 comes 1, so the blank entry 0 of mapTypes is not reached
    /// from a value of 1 or more.
    /// </summary>
    public void NextBattleType()
    {
        if (createdEvent.availableActions[actionToEdit].battle < 9)
        {
            createdEvent.availableActions[actionToEdit].battle += 1;
        }
        else
        {
            createdEvent.availableActions[actionToEdit].battle = 1;
        }
        battleMapTypeLabel.text = mapTypes[createdEvent.availableActions[actionToEdit].battle];
    }

    /// <summary>
    /// Steps the map back, and from 1 or less it wraps to 9.
    /// </summary>
    public void PrevBattleType()
    {
        if (createdEvent.availableActions[actionToEdit].battle > 1)
        {
            createdEvent.availableActions[actionToEdit].battle -= 1;
        }
        else
        {
            createdEvent.availableActions[actionToEdit].battle = 9;
        }
        battleMapTypeLabel.text = mapTypes[createdEvent.availableActions[actionToEdit].battle];
    }

    /// <summary>
    /// Cycles the first mission type up to DestroyObject and then back to KillEveryone. Only entry
    /// 0 of possibleMissions is edited or saved.
    /// </summary>
    public void NextMissionType ()
    {
        if (createdEvent.availableActions[actionToEdit].possibleMissions[0] < MissionType.DestroyObject)
        {
            createdEvent.availableActions[actionToEdit].possibleMissions[0] =(MissionType)((int)createdEvent.availableActions[actionToEdit].possibleMissions[0] + 1);
        }
        else
        {
            createdEvent.availableActions[actionToEdit].possibleMissions[0] = MissionType.KillEveryone;
        }
        battleMissionTypeLabel.text=createdEvent.availableActions[actionToEdit].possibleMissions[0].ToString();
    }

    /// <summary>
    /// Steps the mission type down while it is above 0, and from 0 it wraps to DestroyObject.
    /// </summary>
    public void PrevMissionype()
    {
        if (createdEvent.availableActions[actionToEdit].possibleMissions[0] > 0)
        {
            createdEvent.availableActions[actionToEdit].possibleMissions[0] =(MissionType)((int)createdEvent.availableActions[actionToEdit].possibleMissions[0] - 1);
        }
        else
        {
            createdEvent.availableActions[actionToEdit].possibleMissions[0] = MissionType.DestroyObject;
        }
        battleMissionTypeLabel.text = createdEvent.availableActions[actionToEdit].possibleMissions[0].ToString();
    }

    /// <summary>
    /// Cycles the first enemy type up to Cyborg and then back to Bandits. Only entry 0 of
    /// possibleEnemies is edited or saved.
    /// </summary>
    public void NextEnemiesType()
    {
        if (createdEvent.availableActions[actionToEdit].possibleEnemies[0] < EnemiesType.Cyborg)
        {
            createdEvent.availableActions[actionToEdit].possibleEnemies[0] = (EnemiesType)((int)createdEvent.availableActions[actionToEdit].possibleEnemies[0] + 1);
        }
        else
        {
            createdEvent.availableActions[actionToEdit].possibleEnemies[0] = EnemiesType.Bandits;
        }
        battleEnemiesLabel.text = createdEvent.availableActions[actionToEdit].possibleEnemies[0].ToString();
    }

    /// <summary>
    /// Steps the enemy type down while it is above 0, and from 0 it wraps to Cyborg.
    /// </summary>
    public void PrevEnemiesType()
    {
        if (createdEvent.availableActions[actionToEdit].possibleEnemies[0] > 0)
        {
            createdEvent.availableActions[actionToEdit].possibleEnemies[0] = (EnemiesType)((int)createdEvent.availableActions[actionToEdit].possibleEnemies[0] - 1);
        }
        else
        {
            createdEvent.availableActions[actionToEdit].possibleEnemies[0] =EnemiesType.Cyborg;
        }
        battleEnemiesLabel.text = createdEvent.availableActions[actionToEdit].possibleEnemies[0].ToString();
    }
    private void Awake ()
    {
        // Awake runs before Start, so instance is set before LoadData runs.
        instance = this;
    }

    /// <summary>
    /// Rebuilds mods from scratch: own mods from the subfolders of persistentDataPath, then
    /// subscribed mods from the workshop folder, then the buttons are redrawn. Own mods therefore
    /// come first in the list and in the button indices.
    /// </summary>
    public void LoadData ()
    {
        ActivatePanel(1);
        mods.Clear();
        string[] mdirs = System.IO.Directory.GetDirectories(Application.persistentDataPath);

        for (int i = 0; i < mdirs.Length; i++)
        {
            // Folders whose full path contains "Unity" or "Crashes" are passed over and never read
            // as mods.
            if (mdirs[i].Contains("Unity"))
            {
                continue;
            }
            if (mdirs[i].Contains("Crashes"))
            {
                continue;
            }
            // A mod that fails to load is left out of the list, and the mods after it still load.
            try
            {
                LoadMod(mdirs[i]);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // A missing workshop folder makes GetDirectories throw here, outside the per-mod try, so
        // RefreshMods is not reached.
        mdirs = System.IO.Directory.GetDirectories(GetSteamworksPath());
        for (int i = 0; i < mdirs.Length; i++)
        {
            if (mdirs[i].Contains("Unity"))
            {
                continue;
            }
            // Subscribed folders with no .xml file are passed over before any loading.
            if (System.IO.Directory.GetFiles(mdirs[i],"*.xml").Length == 0)
            {
                continue;
            }
            try
            {
                LoadSubscribedMod(mdirs[i]);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        RefreshMods();
    }

    /// <summary>
    /// Builds an own ModData from the first file in the folder whose path contains ".xml" and adds
    /// it to mods. A folder with no such file adds nothing.
    /// </summary>
    private void LoadMod(string dname)
    {
        string[] files = System.IO.Directory.GetFiles(dname);
        string pathToLoad = string.Empty;

        for (int i = 0; i < files.Length; i++)
        {
            if (files[i].Contains(".xml"))
            {
                pathToLoad = files[i];
                break;
            }
        }
        if (pathToLoad == string.Empty)
        {
            return;
        }

        List<ModContentData> content = XmlParser.Read<ModContentData>(pathToLoad, false,false);
        // The name is taken from the path rather than from the folder, and relies on SaveMod
        // naming the file after its folder.
        string modName = pathToLoad.Replace(Application.persistentDataPath, string.Empty);
        modName=modName.Replace(".xml", string.Empty);
        modName = modName.Remove(0, 1);
        // For a file Foo/Foo.xml under the data path, the text left here is "Foo/Foo". Half its
        // length, 7 / 2 = 3, cuts it to "Foo", so any separator character works, since only the
        // length is used.
        int mitLen = modName.Length / 2;
        modName=modName.Remove(mitLen);
        ModData mod = new ModData();
        mod.name = modName;
        mod.isOwnMaket = true;
        // Without the stored key, isActivated keeps the value ModData starts with.
        if (PlayerPrefs.HasKey(modName + "isOwn"))
        {
            mod.isActivated = PlayerPrefs.GetInt(modName + "isOwn", 0) == 1;
        }

        for (int i = 0; i < content.Count; i++)
        {
            // Each item's data string is split on "/" and read by position, using the layouts
            // listed in SaveMod. Items with an unknown contentType are ignored. A missing field
            // throws IndexOutOfRangeException and a non-numeric one throws FormatException, and
            // either leaves this mod out of the list.
            string[] dats = content[i].data.Split('/');

            switch (content[i].contentType)
            {
                case "soldierClass":
                    ModData.PlayerClassData pdata = new ModData.PlayerClassData();
                    pdata.name = content[i].name;
                    // Class layout: icon, color, start weapon, resource, then seven ability
                    // indices, 11 fields in all.
                    pdata.icon = Convert.ToInt32(dats[0]);
                    pdata.iconColor = Convert.ToInt32(dats[1]);
                    pdata.startweapon= Convert.ToInt32(dats[2]);
                    pdata.resourceType = Convert.ToInt32(dats[3]);
                    pdata.abilities=new int[7];
                    pdata.abilities[0]= Convert.ToInt32(dats[4]);
                    pdata.abilities[1]= Convert.ToInt32(dats[5]);
                    pdata.abilities[2]= Convert.ToInt32(dats[6]);
                    pdata.abilities[3]= Convert.ToInt32(dats[7]);
                    pdata.abilities[4]= Convert.ToInt32(dats[8]);
                    pdata.abilities[5]= Convert.ToInt32(dats[9]);
                    pdata.abilities[6]= Convert.ToInt32(dats[10]);
                    mod.playerClasses.Add(pdata);
                    break;
                case "soldierAbility":
                    ModData.AbilityData ldata = new ModData.AbilityData();
                    ldata.name = content[i].name;
                    // Ability layout: five header fields, eight spec slots at 5 to 12, the
                    // add-effect flag at 13, then thirteen effect fields at 14 to 26.
                    ldata.resourceCost = Convert.ToInt32(dats[0]);
                    ldata.apCost= Convert.ToInt32(dats[1]);
                    // Flags are true only for the exact text "1", so any other text reads as
                    // false.
                    ldata.oneTimeUse = dats[2] == "1";
                    ldata.type = (ModData.AbilityType)Convert.ToInt32(dats[3]);
                    ldata.icon = Convert.ToInt32(dats[4]);
                    ldata.abilitySpecData = new int[8];
                    ldata.abilitySpecData[0] = Convert.ToInt32(dats[5]);
                    ldata.abilitySpecData[1] = Convert.ToInt32(dats[6]);
                    ldata.abilitySpecData[2] = Convert.ToInt32(dats[7]);
                    ldata.abilitySpecData[3] = Convert.ToInt32(dats[8]);
                    ldata.abilitySpecData[4] = Convert.ToInt32(dats[9]);
                    ldata.abilitySpecData[5] = Convert.ToInt32(dats[10]);
                    ldata.abilitySpecData[6] = Convert.ToInt32(dats[11]);
                    ldata.abilitySpecData[7] = Convert.ToInt32(dats[12]);
                    ldata.addEffect = dats[13] == "1";
                    ldata.addedEffect = new Effect();
                    ldata.addedEffect.duration =Convert.ToInt32(dats[14]);
                    ldata.addedEffect.healOnTurn = Convert.ToInt32(dats[15]);
                    ldata.addedEffect.damageOnTurn= Convert.ToInt32(dats[16]);
                    ldata.addedEffect.armorAdd= Convert.ToInt32(dats[17]);
                    ldata.addedEffect.speedAdd = Convert.ToInt32(dats[18]);
                    ldata.addedEffect.damageAdd = Convert.ToInt32(dats[19]);
                    ldata.addedEffect.accuracyAdd = Convert.ToInt32(dats[20]);
                    ldata.addedEffect.dodgeAdd = Convert.ToInt32(dats[21]);
                    ldata.addedEffect.name =dats[22];
                    ldata.addedEffect.stun = dats[23] == "1";
                    ldata.addedEffect.invincibility = dats[24] == "1";
                    ldata.addedEffect.oneAtATime = dats[25] == "1";
                    ldata.addedEffect.removedWithDamage = dats[26] == "1";
                    mod.playersAbilities.Add(ldata);
                    break;
                case "weapon":
                    Weapon weap = new Weapon();
                    weap.name = content[i].name;
                    mod.weapCredCosts.Add(Convert.ToInt32(dats[0]));
                    weap.basicDamage = Convert.ToInt32(dats[1]);
                    weap.projectilesAmount = Convert.ToInt32(dats[2]);
                    weap.turnsNeed = Convert.ToInt32(dats[3]);
                    // The saved profile decides range type, animation, sound and cooldown, the
                    // same per-profile values PrevWeapType sets. A profile number outside the enum
                    // sets none of them.
                    WeaponProfile profil = (WeaponProfile)Convert.ToInt32(dats[4]);
                    switch (profil)
                    {
                        case WeaponProfile.Melee:
                            weap.accuracyToRangeType = 3;
                            weap.animationType = WeaponAnimation.Melee;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case WeaponProfile.Pistol:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Pistol;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case WeaponProfile.Rifle:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case WeaponProfile.Shotgun:
                            weap.accuracyToRangeType = 1;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = true;
                            weap.projectilesCooldown = 0f;
                            break;
                        case WeaponProfile.SniperRifle:
                            weap.accuracyToRangeType = 2;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.3f;
                            break;
                    }
                    // Accuracy is stored as a whole percent, so 85 becomes 0.85.
                    weap.basicAccuracyKoefficent = (float)(Convert.ToInt32(dats[5]) / 100.0);
                    weap.maxAmmo = Convert.ToInt32(dats[6]);
                    mod.weapExpRadiuses.Add(Convert.ToInt32(dats[7]));
                    mod.weapProfiles.Add(profil);
                    mod.weapsIsExp.Add(dats[8]=="1");
                    weap.requireFullturns = dats[9] == "1";
                    weap.model = Convert.ToInt32(dats[10]);
                    mod.weapSkins.Add(Convert.ToInt32(dats[11]));
                    weap.bulletNumber = Convert.ToInt32(dats[12]);
                    mod.weapIsAddEff.Add(dats[13] == "1");
                    mod.weapEffects.Add(new Effect()
                    {
                        duration = Convert.ToInt32(dats[14]),
                        healOnTurn = Convert.ToInt32(dats[15]),
                        damageOnTurn = Convert.ToInt32(dats[16]),
                        armorAdd = Convert.ToInt32(dats[17]),
                        speedAdd = Convert.ToInt32(dats[18]),
                        damageAdd = Convert.ToInt32(dats[19]),
                        accuracyAdd = Convert.ToInt32(dats[20]),
                        dodgeAdd = Convert.ToInt32(dats[21]),
                        name = dats[22],
                        stun = dats[23] == "1",
                        invincibility = dats[24] == "1",
                        oneAtATime = dats[25] == "1",
                        removedWithDamage = dats[26] == "1"
                    });
                    weap.mods = "-1/-1/-1/-1";
                    weap.supportedClasses = new List<PlayerClass>();
                    weap.icon = dats[27];
                    // Custom weapon ids continue after the built-in weapons in file order. With N
                    // built-ins, the third weapon in the file gets N + 2, the same numbering class
                    // start weapons use.
                    weap.id = Character.weaponsData.Length + mod.customWeapons.Count;
                    mod.customWeapons.Add(weap);
                    break;
                case "armor":
                    Character.ArmorItem armor = new Character.ArmorItem();
                    armor.name = content[i].name;
                    mod.armorCredCosts.Add(Convert.ToInt32(dats[0]));
                    armor.armorBase = Convert.ToInt32(dats[1]);
                    armor.critBonus = Convert.ToInt32(dats[2]);
                    armor.speedBonus = Convert.ToInt32(dats[3]);
                    armor.resourceBonus = Convert.ToInt32(dats[4]);
                    armor.dodgeBonus=Convert.ToInt32(dats[5]);
                    armor.accuracyBonus = Convert.ToInt32(dats[6]);
                    armor.isHelmet = Convert.ToInt32(dats[7]) == 1;
                    armor.model = Convert.ToInt32(dats[8]);
                    armor.icon = dats[9];
                    mod.armorAbilities.Add(Convert.ToInt32(dats[10]));
                    // Armor ids continue after the built-in armor and follow the order of armor
                    // items in the file.
                    armor.id = Character.armorData.Length + mod.customArmor.Count;
                    mod.customArmor.Add(armor);
                    break;
                case "equipment":
                    ModData.CustomEquipData cEq = new ModData.CustomEquipData();
                    cEq.name = content[i].name;
                    // Equipment stores its icon first, unlike armor and weapons, which store it
                    // near the end.
                    cEq.icon= dats[0];
                    cEq.creditCost= Convert.ToInt32(dats[1]);
                    cEq.armorPlus= Convert.ToInt32(dats[2]);
                    cEq.speedPlus= Convert.ToInt32(dats[3]);
                    cEq.dodgePlus = Convert.ToInt32(dats[4]);
                    cEq.healthPlus= Convert.ToInt32(dats[5]);
                    cEq.crit= Convert.ToInt32(dats[6]);
                    cEq.resourcePlus= Convert.ToInt32(dats[7]);
                    cEq.AccuracyPlus= Convert.ToInt32(dats[8]);
                    cEq.damagePlus= Convert.ToInt32(dats[9]);
                    cEq.addsAbility= Convert.ToInt32(dats[10]);
                    mod.customEquip.Add(cEq);
                    break;
                case "event":
                    BaseEvent customEvent = new BaseEvent();
                    customEvent.name = content[i].name;
                    customEvent.baseChance =  100;
                    customEvent.previewType = BaseEvent.PreviewType.Empty;
                    customEvent.mainTexts = new string[] {dats[0]};

                    // Default results are ints, each followed by "|". The empty piece after the
                    // last "|" is skipped, so "3|7|" gives two results and "" gives none.
                    string[] prdata = dats[1].Split('|');
                    List<Result> resrt = new List<Result>();
                    for (int j=0;j<prdata.Length;j++)
                    {
                        if (!string.IsNullOrEmpty(prdata[j]))
                        {
                            resrt.Add((Result)Convert.ToInt32(prdata[j]));
                        }
                    }
                    customEvent.defaultResults =resrt.ToArray();

                    //actions
                    prdata = dats[2].Split('|');
                    List<eventAction> actions = new List<eventAction>();
                    for (int j = 0; j < prdata.Length; j++)
                    {
                        if (string.IsNullOrEmpty(prdata[j]))
                        {
                            continue;
                        }
                        eventAction em = new eventAction();
                        // The action's name is j, its piece's position in the saved text.
                        em.name = j.ToString();
                        // Action fields, joined by "+": 0 is the exit flag, 1 the battle, 2 the
                        // mission, 3 the enemies, and 4 to 6 the base, success and fail texts.
                        // Then come "."-terminated lists: 7 success actions, 8 success results, 9
                        // fail actions, 10 fail results and 11 after-battle results.
                        string[] actDatas = prdata[j].Split('+');
                        em.returnAction = actDatas[0] == "1";
                        em.battle = Convert.ToInt32(actDatas[1]);
                        em.possibleMissions = new MissionType[] {(MissionType)Convert.ToInt32( actDatas[2]) };
                        em.possibleEnemies = new EnemiesType[] { (EnemiesType)Convert.ToInt32(actDatas[3]) };
                        em.baseTexts=new string[] {actDatas[4]};
                        em.successTexts=new string[] {actDatas[5] };
                        em.failTexts=new string[] {actDatas[6] };

                        // A list such as "0.3." splits into "0", "3" and an empty piece, which is
                        // skipped, giving [0, 3]. An empty field gives an empty array.
                        string[] continuedDatas = actDatas[7].Split('.');
                        resrt = new List<Result>();
                        List<int> whatToInt= new List<int>() ;
                        for (int k=0;k<continuedDatas.Length;k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                whatToInt.Add(Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.successActions = whatToInt.ToArray();

                        continuedDatas = actDatas[9].Split('.');
                        whatToInt = new List<int>();
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                whatToInt.Add(Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.failActions = whatToInt.ToArray();

                        continuedDatas = actDatas[8].Split('.');
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                resrt.Add((Result)Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.successResults = resrt.ToArray();

                        resrt = new List<Result>();
                        continuedDatas = actDatas[10].Split('.');
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                resrt.Add((Result)Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.failResults = resrt.ToArray();

                        resrt = new List<Result>();
                        continuedDatas = actDatas[11].Split('.');
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                resrt.Add((Result)Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.afterBattleResults = resrt.ToArray();
                        actions.Add(em);
                    }

                    customEvent.availableActions = actions.ToArray();

                    mod.customEvents.Add(customEvent);
                    break;
            }
        }

        // The mod is added only after every item parsed, so a throw above leaves mods without it.
        mods.Add(mod);
    }

    /// <summary>
    /// Parses the same layouts as LoadMod. The differences are that the WorkshopItemInfo XML is
    /// passed over, the name is the file name without ".xml", the mod is not own, and activation
    /// comes from the plain name key.
    /// </summary>
    private void LoadSubscribedMod(string dname)
    {
        string[] files = System.IO.Directory.GetFiles(dname);
        string pathToLoad = string.Empty;

        for (int i = 0; i < files.Length; i++)
        {
            if (files[i].Contains(".xml") && !files[i].Contains("WorkshopItemInfo"))
            {
                pathToLoad = files[i];
                break;
            }
        }
        if (pathToLoad == string.Empty)
        {
            return;
        }

        List<ModContentData> content = XmlParser.Read<ModContentData>(pathToLoad, false, false);
        // Replacing dname leaves the separator and the file name, such as "/Foo.xml". Dropping
        // ".xml" and the first character gives "Foo".
        string modName = pathToLoad.Replace(dname,string.Empty);

        modName = modName.Replace(".xml", string.Empty);
        modName = modName.Remove(0, 1);
        ModData mod = new ModData();
        mod.name = modName;
        // Marked as not own, so the list shows no Edit or Delete buttons for it and EditMod and
        // DeleteMod return early.
        mod.isOwnMaket = false;
        if (PlayerPrefs.HasKey(modName))
        {
            mod.isActivated = PlayerPrefs.GetInt(modName, 0) == 1;
        }

        for (int i = 0; i < content.Count; i++)
        {
            // The data string uses the same positional layout SaveMod writes for own mods.
            string[] dats = content[i].data.Split('/');

            switch (content[i].contentType)
            {
                case "soldierClass":
                    ModData.PlayerClassData pdata = new ModData.PlayerClassData();
                    pdata.name = content[i].name;
                    pdata.icon = Convert.ToInt32(dats[0]);
                    pdata.iconColor = Convert.ToInt32(dats[1]);
                    pdata.startweapon = Convert.ToInt32(dats[2]);
                    pdata.resourceType = Convert.ToInt32(dats[3]);
                    pdata.abilities = new int[7];
                    pdata.abilities[0] = Convert.ToInt32(dats[4]);
                    pdata.abilities[1] = Convert.ToInt32(dats[5]);
                    pdata.abilities[2] = Convert.ToInt32(dats[6]);
                    pdata.abilities[3] = Convert.ToInt32(dats[7]);
                    pdata.abilities[4] = Convert.ToInt32(dats[8]);
                    pdata.abilities[5] = Convert.ToInt32(dats[9]);
                    pdata.abilities[6] = Convert.ToInt32(dats[10]);
                    mod.playerClasses.Add(pdata);
                    break;
                case "soldierAbility":
                    ModData.AbilityData ldata = new ModData.AbilityData();
                    ldata.name = content[i].name;
                    ldata.resourceCost = Convert.ToInt32(dats[0]);
                    ldata.apCost = Convert.ToInt32(dats[1]);
                    ldata.oneTimeUse = dats[2] == "1";
                    ldata.type = (ModData.AbilityType)Convert.ToInt32(dats[3]);
                    ldata.icon = Convert.ToInt32(dats[4]);
                    ldata.abilitySpecData = new int[8];
                    ldata.abilitySpecData[0] = Convert.ToInt32(dats[5]);
                    ldata.abilitySpecData[1] = Convert.ToInt32(dats[6]);
                    ldata.abilitySpecData[2] = Convert.ToInt32(dats[7]);
                    ldata.abilitySpecData[3] = Convert.ToInt32(dats[8]);
                    ldata.abilitySpecData[4] = Convert.ToInt32(dats[9]);
                    ldata.abilitySpecData[5] = Convert.ToInt32(dats[10]);
                    ldata.abilitySpecData[6] = Convert.ToInt32(dats[11]);
                    ldata.abilitySpecData[7] = Convert.ToInt32(dats[12]);
                    ldata.addEffect = dats[13] == "1";
                    ldata.addedEffect = new Effect();
                    ldata.addedEffect.duration = Convert.ToInt32(dats[14]);
                    ldata.addedEffect.healOnTurn = Convert.ToInt32(dats[15]);
                    ldata.addedEffect.damageOnTurn = Convert.ToInt32(dats[16]);
                    ldata.addedEffect.armorAdd = Convert.ToInt32(dats[17]);
                    ldata.addedEffect.speedAdd = Convert.ToInt32(dats[18]);
                    ldata.addedEffect.damageAdd = Convert.ToInt32(dats[19]);
                    ldata.addedEffect.accuracyAdd = Convert.ToInt32(dats[20]);
                    ldata.addedEffect.dodgeAdd = Convert.ToInt32(dats[21]);
                    ldata.addedEffect.name = dats[22];
                    ldata.addedEffect.stun = dats[23] == "1";
                    ldata.addedEffect.invincibility = dats[24] == "1";
                    ldata.addedEffect.oneAtATime = dats[25] == "1";
                    ldata.addedEffect.removedWithDamage = dats[26] == "1";
                    mod.playersAbilities.Add(ldata);
                    break;
                case "weapon":
                    Weapon weap = new Weapon();
                    weap.name = content[i].name;
                    mod.weapCredCosts.Add(Convert.ToInt32(dats[0]));
                    weap.basicDamage = Convert.ToInt32(dats[1]);
                    weap.projectilesAmount = Convert.ToInt32(dats[2]);
                    weap.turnsNeed = Convert.ToInt32(dats[3]);
                    WeaponProfile profil = (WeaponProfile)Convert.ToInt32(dats[4]);
                    switch (profil)
                    {
                        case WeaponProfile.Melee:
                            weap.accuracyToRangeType = 3;
                            weap.animationType = WeaponAnimation.Melee;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case WeaponProfile.Pistol:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Pistol;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case WeaponProfile.Rifle:
                            weap.accuracyToRangeType = 0;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.15f;
                            break;
                        case WeaponProfile.Shotgun:
                            weap.accuracyToRangeType = 1;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = true;
                            weap.projectilesCooldown = 0f;
                            break;
                        case WeaponProfile.SniperRifle:
                            weap.accuracyToRangeType = 2;
                            weap.animationType = WeaponAnimation.Rifle;
                            weap.oneSound = false;
                            weap.projectilesCooldown = 0.3f;
                            break;
                    }
                    weap.basicAccuracyKoefficent = (float)(Convert.ToInt32(dats[5]) / 100.0);
                    weap.maxAmmo = Convert.ToInt32(dats[6]);
                    mod.weapExpRadiuses.Add(Convert.ToInt32(dats[7]));
                    mod.weapProfiles.Add(profil);
                    mod.weapsIsExp.Add(dats[8] == "1");
                    weap.requireFullturns = dats[9] == "1";
                    weap.model = Convert.ToInt32(dats[10]);
                    mod.weapSkins.Add(Convert.ToInt32(dats[11]));
                    weap.bulletNumber = Convert.ToInt32(dats[12]);
                    mod.weapIsAddEff.Add(dats[13] == "1");
                    mod.weapEffects.Add(new Effect()
                    {
                        duration = Convert.ToInt32(dats[14]),
                        healOnTurn = Convert.ToInt32(dats[15]),
                        damageOnTurn = Convert.ToInt32(dats[16]),
                        armorAdd = Convert.ToInt32(dats[17]),
                        speedAdd = Convert.ToInt32(dats[18]),
                        damageAdd = Convert.ToInt32(dats[19]),
                        accuracyAdd = Convert.ToInt32(dats[20]),
                        dodgeAdd = Convert.ToInt32(dats[21]),
                        name = dats[22],
                        stun = dats[23] == "1",
                        invincibility = dats[24] == "1",
                        oneAtATime = dats[25] == "1",
                        removedWithDamage = dats[26] == "1"
                    });
                    weap.mods = "-1/-1/-1/-1";
                    weap.supportedClasses = new List<PlayerClass>();
                    weap.icon = dats[27];
                    // Ids follow the same built-in-count offset as in LoadMod, so they start again
                    // from the built-in count for each mod.
                    weap.id = Character.weaponsData.Length + mod.customWeapons.Count;
                    mod.customWeapons.Add(weap);
                    break;
                case "armor":
                    Character.ArmorItem armor = new Character.ArmorItem();
                    armor.name = content[i].name;
                    mod.armorCredCosts.Add(Convert.ToInt32(dats[0]));
                    armor.armorBase = Convert.ToInt32(dats[1]);
                    armor.critBonus = Convert.ToInt32(dats[2]);
                    armor.speedBonus = Convert.ToInt32(dats[3]);
                    armor.resourceBonus = Convert.ToInt32(dats[4]);
                    armor.dodgeBonus = Convert.ToInt32(dats[5]);
                    armor.accuracyBonus = Convert.ToInt32(dats[6]);
                    armor.isHelmet = Convert.ToInt32(dats[7]) == 1;
                    armor.model = Convert.ToInt32(dats[8]);
                    armor.icon = dats[9];
                    mod.armorAbilities.Add(Convert.ToInt32(dats[10]));
                    armor.id = Character.armorData.Length + mod.customArmor.Count;
                    mod.customArmor.Add(armor);
                    break;
                case "equipment":
                    ModData.CustomEquipData cEq = new ModData.CustomEquipData();
                    cEq.name = content[i].name;
                    cEq.icon = dats[0];
                    cEq.creditCost = Convert.ToInt32(dats[1]);
                    cEq.armorPlus = Convert.ToInt32(dats[2]);
                    cEq.speedPlus = Convert.ToInt32(dats[3]);
                    cEq.dodgePlus = Convert.ToInt32(dats[4]);
                    cEq.healthPlus = Convert.ToInt32(dats[5]);
                    cEq.crit = Convert.ToInt32(dats[6]);
                    cEq.resourcePlus = Convert.ToInt32(dats[7]);
                    cEq.AccuracyPlus = Convert.ToInt32(dats[8]);
                    cEq.damagePlus = Convert.ToInt32(dats[9]);
                    cEq.addsAbility = Convert.ToInt32(dats[10]);
                    mod.customEquip.Add(cEq);
                    break;
                case "event":
                    BaseEvent customEvent = new BaseEvent();
                    customEvent.name = content[i].name;
                    customEvent.baseChance = 100;
                    customEvent.previewType = BaseEvent.PreviewType.Empty;
                    customEvent.mainTexts = new string[] { dats[0] };

                    string[] prdata = dats[1].Split('|');
                    List<Result> resrt = new List<Result>();
                    for (int j = 0; j < prdata.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(prdata[j]))
                        {
                            resrt.Add((Result)Convert.ToInt32(prdata[j]));
                        }
                    }
                    customEvent.defaultResults = resrt.ToArray();

                    //actions
                    prdata = dats[2].Split('|');
                    List<eventAction> actions = new List<eventAction>();
                    for (int j = 0; j < prdata.Length; j++)
                    {
                        if (string.IsNullOrEmpty(prdata[j]))
                        {
                            continue;
                        }
                        eventAction em = new eventAction();
                        em.name = j.ToString();
                        string[] actDatas = prdata[j].Split('+');
                        em.returnAction = actDatas[0] == "1";
                        em.battle = Convert.ToInt32(actDatas[1]);
                        em.possibleMissions = new MissionType[] { (MissionType)Convert.ToInt32(actDatas[2]) };
                        em.possibleEnemies = new EnemiesType[] { (EnemiesType)Convert.ToInt32(actDatas[3]) };
                        em.baseTexts = new string[] { actDatas[4] };
                        em.successTexts = new string[] { actDatas[5] };
                        em.failTexts = new string[] { actDatas[6] };

                        string[] continuedDatas = actDatas[7].Split('.');
                        resrt = new List<Result>();
                        List<int> whatToInt = new List<int>();
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                whatToInt.Add(Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.successActions = whatToInt.ToArray();

                        continuedDatas = actDatas[9].Split('.');
                        whatToInt = new List<int>();
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                whatToInt.Add(Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.failActions = whatToInt.ToArray();

                        continuedDatas = actDatas[8].Split('.');
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                resrt.Add((Result)Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.successResults = resrt.ToArray();

                        resrt = new List<Result>();
                        continuedDatas = actDatas[10].Split('.');
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                resrt.Add((Result)Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.failResults = resrt.ToArray();

                        resrt = new List<Result>();
                        continuedDatas = actDatas[11].Split('.');
                        for (int k = 0; k < continuedDatas.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(continuedDatas[k]))
                            {
                                resrt.Add((Result)Convert.ToInt32(continuedDatas[k]));
                            }
                        }
                        em.afterBattleResults = resrt.ToArray();
                        actions.Add(em);
                    }

                    customEvent.availableActions = actions.ToArray();

                    mod.customEvents.Add(customEvent);
                    break;
            }
        }
        mods.Add(mod);
    }

    /// <summary>
    /// Turns each content item into a ModContentData holding a type tag, a name and a delimited
    /// data string, and writes them all to persistentDataPath/name/name.xml. Names go in their own
    /// field, so only the data strings must avoid the separators. Items still open in an editor are
    /// out of their lists and are not written.
    /// </summary>
    public void SaveMod (ModData mod)
    {
        List<ModContentData> cdatalist = new List<ModContentData>();

        for (int i=0;i<mod.playerClasses.Count;i++)//classes
        {
            //data has form icon/iconcolor/startweapon/
            string data = string.Empty;
            // After the start weapon come the resource type and the seven ability slots, 11 fields
            // in all, read back as indices 0 to 10.
            data += mod.playerClasses[i].icon + "/";
            data += mod.playerClasses[i].iconColor + "/";
            data += mod.playerClasses[i].startweapon + "/";
            data += mod.playerClasses[i].resourceType + "/";
            data += mod.playerClasses[i].abilities[0] + "/";
            data += mod.playerClasses[i].abilities[1] + "/";
            data += mod.playerClasses[i].abilities[2] + "/";
            data += mod.playerClasses[i].abilities[3] + "/";
            data += mod.playerClasses[i].abilities[4] + "/";
            data += mod.playerClasses[i].abilities[5] + "/";
            data += mod.playerClasses[i].abilities[6];

            cdatalist.Add(new ModContentData("soldierClass",mod.playerClasses[i].name,data));
        }

        for (int i = 0; i < mod.playersAbilities.Count; i++)//abilities
        {
            //data has form resourcecost/apcost/onetimeuse/type/icon/abilityspecdata0-7/addeffect/effect0-15
            string data = string.Empty;
            // 27 fields, read back as indices 0 to 26. The effect name is field 22, which is why
            // ReturnFromEffect removes "/" from it.
            data += mod.playersAbilities[i].resourceCost + "/";
            data += mod.playersAbilities[i].apCost + "/";
            data += (mod.playersAbilities[i].oneTimeUse ? "1" : "0")+ "/";
            data += (int)mod.playersAbilities[i].type + "/";
            data += mod.playersAbilities[i].icon + "/";
            data += mod.playersAbilities[i].abilitySpecData[0] + "/";
            data += mod.playersAbilities[i].abilitySpecData[1] + "/";
            data += mod.playersAbilities[i].abilitySpecData[2] + "/";
            data += mod.playersAbilities[i].abilitySpecData[3] + "/";
            data += mod.playersAbilities[i].abilitySpecData[4] + "/";
            data += mod.playersAbilities[i].abilitySpecData[5] + "/";
            data += mod.playersAbilities[i].abilitySpecData[6] + "/";
            data += mod.playersAbilities[i].abilitySpecData[7] + "/";
            data +=(mod.playersAbilities[i].addEffect?"1":"0")+"/";
            data +=mod.playersAbilities[i].addedEffect.duration+"/";
            data +=mod.playersAbilities[i].addedEffect.healOnTurn+"/";
            data +=mod.playersAbilities[i].addedEffect.damageOnTurn+"/";
            data +=mod.playersAbilities[i].addedEffect.armorAdd+"/";
            data +=mod.playersAbilities[i].addedEffect.speedAdd+"/";
            data +=mod.playersAbilities[i].addedEffect.damageAdd+"/";
            data +=mod.playersAbilities[i].addedEffect.accuracyAdd+"/";
            data +=mod.playersAbilities[i].addedEffect.dodgeAdd+"/";
            data +=mod.playersAbilities[i].addedEffect.name+"/";
            data +=(mod.playersAbilities[i].addedEffect.stun?"1":"0")+"/";
            data += (mod.playersAbilities[i].addedEffect.invincibility ? "1" : "0") + "/";
            data+=(mod.playersAbilities[i].addedEffect.oneAtATime ? "1" : "0")+"/";
            data+=(mod.playersAbilities[i].addedEffect.removedWithDamage ? "1" : "0");

            cdatalist.Add(new ModContentData("soldierAbility", mod.playersAbilities[i].name, data));
        }

        for (int i=0;i<mod.customWeapons.Count;i++)//weapons
        {
            //data has form cost/basicdmg/projamount/turnscost/profile/accuracy/ammo/exprad/isexp/isfullturns/model
            //skin/bulletnum/isaddeff/eff
            string data = string.Empty;
            // Entry i of every parallel list is written next to weapon i, so the lists must have
            // the same length as customWeapons.
            data += mod.weapCredCosts[i] + "/";
            data += mod.customWeapons[i].basicDamage + "/";
            data += mod.customWeapons[i].projectilesAmount + "/";
            data += mod.customWeapons[i].turnsNeed + "/";
            data += (int)mod.weapProfiles[i] + "/";
            // Accuracy is written as a rounded whole percent, matching the division by 100 in the
            // loaders.
            data += (int)Math.Round(mod.customWeapons[i].basicAccuracyKoefficent * 100) + "/";
            data += mod.customWeapons[i].maxAmmo + "/";
            data += mod.weapExpRadiuses[i] + "/";
            data += (mod.weapsIsExp[i]?"1":"0") + "/";
            data += (mod.customWeapons[i].requireFullturns?"1":"0") + "/";
            data += mod.customWeapons[i].model + "/";
            data += mod.weapSkins[i] + "/";
            data += mod.customWeapons[i].bulletNumber + "/";
            data += (mod.weapIsAddEff[i]?"1":"0") + "/";
            data +=mod.weapEffects[i].duration+"/";
            data +=mod.weapEffects[i].healOnTurn+"/";
            data +=mod.weapEffects[i].damageOnTurn+"/";
            data +=mod.weapEffects[i].armorAdd+"/";
            data +=mod.weapEffects[i].speedAdd+"/";
            data +=mod.weapEffects[i].damageAdd+"/";
            data +=mod.weapEffects[i].accuracyAdd+"/";
            data +=mod.weapEffects[i].dodgeAdd+"/";
            data +=mod.weapEffects[i].name+"/";
            data +=(mod.weapEffects[i].stun?"1":"0")+"/";
            data +=(mod.weapEffects[i].invincibility?"1":"0")+"/";
            data +=(mod.weapEffects[i].oneAtATime?"1":"0")+"/";
            data +=(mod.weapEffects[i].removedWithDamage?"1":"0")+"/";
            // The icon is last, field 27, after the thirteen effect fields at 14 to 26.
            data +=mod.customWeapons[i].icon;

            cdatalist.Add(new ModContentData("weapon", mod.customWeapons[i].name, data));
        }

        for (int i=0;i<mod.customArmor.Count;i++)//armor
        {
            //cost/base/critplus/speedplus/resplus/dodge/acc/ishelmet/model/icon/addsAbility
            string data = string.Empty;
            // Cost and granted ability come from the lists parallel to customArmor. The helmet
            // flag is written as 1 or 0 and read back by comparing with 1.
            data += mod.armorCredCosts[i] + "/";
            data += mod.customArmor[i].armorBase + "/";
            data += mod.customArmor[i].critBonus + "/";
            data += mod.customArmor[i].speedBonus + "/";
            data += mod.customArmor[i].resourceBonus + "/";
            data += mod.customArmor[i].dodgeBonus + "/";
            data += mod.customArmor[i].accuracyBonus + "/";
            data += (mod.customArmor[i].isHelmet?"1":"0") + "/";
            data += mod.customArmor[i].model + "/";
            data += mod.customArmor[i].icon + "/";
            data+=mod.armorAbilities[i];

            cdatalist.Add(new ModContentData("armor", mod.customArmor[i].name, data));
        }

        for (int i = 0; i < mod.customEquip.Count; i++)//equipment
        {
            //icon/cost/armorPlus/speedplus/dodgePlus/healthPlus/crit/resourcePlus/accplus/dmgPlus/addsAbility
            string data = string.Empty;
            // 11 fields, icon first, read back as indices 0 to 10.
            data += mod.customEquip[i].icon+ "/";
            data += mod.customEquip[i].creditCost + "/";
            data += mod.customEquip[i].armorPlus + "/";
            data += mod.customEquip[i].speedPlus + "/";
            data += mod.customEquip[i].dodgePlus+ "/";
            data += mod.customEquip[i].healthPlus + "/";
            data += mod.customEquip[i].crit + "/";
            data += mod.customEquip[i].resourcePlus + "/";
            data += mod.customEquip[i].AccuracyPlus + "/";
            data += mod.customEquip[i].damagePlus + "/";
            data += mod.customEquip[i].addsAbility;

            cdatalist.Add(new ModContentData("equipment", mod.customEquip[i].name, data));
        }

        for (int i = 0; i < mod.customEvents.Count; i++)//events
        {
            // Layout: main text, "/", default results each followed by "|", "/", then actions each
            // followed by "|". An action is "+"-joined fields with "."-terminated int lists. One
            // exit action with texts Go, Ok and No, no battle and empty lists, after main text Hi
            // and one default result 3, gives "Hi/3|/1+-1+0+0+Go+Ok+No+++++|".
            string data = string.Empty;
            data += mod.customEvents[i].mainTexts[0] +"/";
            for (int j=0;j<mod.customEvents[i].defaultResults.Length;j++)
            {
                data += (int)mod.customEvents[i].defaultResults[j] + "|";
            }
            data += "/";

            for (int j = 0; j <mod.customEvents[i].availableActions.Length; j++)
            {
                data += (mod.customEvents[i].availableActions[j].returnAction?"1":"0") + "+";
                data += mod.customEvents[i].availableActions[j].battle + "+";
                data += (int)mod.customEvents[i].availableActions[j].possibleMissions[0] + "+";
                data += (int)mod.customEvents[i].availableActions[j].possibleEnemies[0] + "+";
                data += mod.customEvents[i].availableActions[j].baseTexts[0] + "+";
                data += mod.customEvents[i].availableActions[j].successTexts[0] + "+";
                data += mod.customEvents[i].availableActions[j].failTexts[0] + "+";
                // Lists go in the order success actions, success results, fail actions, fail
                // results, after-battle results, which the loaders read as fields 7 to 11.
                for (int k = 0; k < mod.customEvents[i].availableActions[j].successActions.Length; k++)
                {
                    data += mod.customEvents[i].availableActions[j].successActions[k]+".";
                }
                data += "+";
                for (int k = 0; k < mod.customEvents[i].availableActions[j].successResults.Length; k++)
                {
                    data += (int)mod.customEvents[i].availableActions[j].successResults[k]+".";
                }
                data += "+";
                for (int k = 0; k < mod.customEvents[i].availableActions[j].failActions.Length; k++)
                {
                    data += mod.customEvents[i].availableActions[j].failActions[k] + ".";
                }
                data += "+";
                for (int k = 0; k < mod.customEvents[i].availableActions[j].failResults.Length; k++)
                {
                    data += (int)mod.customEvents[i].availableActions[j].failResults[k] + ".";
                }
                data += "+";
                for (int k = 0; k < mod.customEvents[i].availableActions[j].afterBattleResults.Length; k++)
                {
                    data +=(int)mod.customEvents[i].availableActions[j].afterBattleResults[k] + ".";
                }

                // "|" ends each action, so the split on load yields one empty piece at the end,
                // which the loaders skip.
                data += "|";
            }

            cdatalist.Add(new ModContentData("event", mod.customEvents[i].name, data));
        }

        // The folder is created only when missing, and both branches write the same path.
        if (System.IO.Directory.Exists(Application.persistentDataPath + "/" + mod.name))
        {
            XmlParser.Write(cdatalist, Application.persistentDataPath + "/" + mod.name+"/"+mod.name + ".xml", true, true, false);
        }
        else
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/" + mod.name);
            XmlParser.Write(cdatalist, Application.persistentDataPath + "/" + mod.name + "/" + mod.name + ".xml", true, true, false);
        }
    }


    /// <summary>
    /// Derives the folder where subscribed workshop items are placed by rewriting the install path:
    /// the part naming the game's data folder under the common install folder is replaced by the
    /// workshop content part.
    /// </summary>
    private string GetSteamworksPath ()
    {
		// In the editor, dataPath does not lie inside an install, so a fixed install folder is
		// used instead to make the same replacement apply.
		string cpath = Application.dataPath;
        if (Application.isEditor)
        {
            cpath = @"E:/Soft/Steam/steamapps/common/Galaxy Squad";
        }
        cpath = cpath.Replace("common/Galaxy Squad/Galaxy Squad_Data", "workshop/content/921710");

        return cpath;
    }

    /// <summary>
    /// Sprite names shared by class, ability and equipment icons. Classes and abilities store an
    /// index into this array, while equipment stores the name itself.
    /// </summary>
    public static string[] classPossibleIcons = new string[]{
        "addon","AidStation","armor1","Attack","auto-repair","Bank","Barrage","black-hole-bolas",
        "bleeding-heart","brainstorm","bubble-field","CalculatedShot","Charge","ChargeAlly",
        "ChargedBullets","cross-flare","Defense","Defense","Defibrilator","dodging","DrainEnergy","DroneCharger","DroneScout","EyeInjury","FastShot","flame",
        "frontal-lobe","FuriousAttack","GravitationalPull","heart-plus","Invincibility",
        "Knockout","Medkit","MeleeMaster","MentalAttack","microchip","microscope-lens",
        "MindControl","minigun","missile-pod","MobileCover","MobileRepair","MolotovCocktail",
        "OneRocket","open-chest","Overwatch","Poisoning","power-generator","ProtectiveField",
        "PsiStorm","reactor","strong","StunGrenade","TakingFire","ThrowGrenade","ThrowScanner"};

    public static string[] GrenadeEffectsResourceNames = new string[]
    {
        "DeathFire","DeathAcid","DeathSuperEvil","FireballExplosionBlue","FireballExplosionGreen",
        "FireballExplosionRed","GrenadeExplosionBlue","GrenadeExplosionGreen","GrenadeExplosionRed",
        "NukeBlue(Lightning)","NukeGreen(Acid)","NukeRed","PlasmaExplosionBlue","PlasmaExplosionGreen",
        "PlasmaExplosionRed","explosion_stylized_large_demonFire","explosion_stylized_large_wildFire",
        "explosion_stylized_large_originalFire","GroundSlamBlue","GroundSlamGreen","GroundSlamRed"
    };

    /// <summary>
    /// Class icon tints, indexed by PlayerClassData.iconColor and cycled with wrap by the color
    /// buttons.
    /// </summary>
    public static Color[] classPossibleColors = new Color[]{
        Color.white,new Color(0, 1, 1,1),Color.red,Color.yellow,Color.green,
        new Color(1,0.75f,0,1),Color.blue,new Color(0.8f,0,1,1),new Color(1,0,0.8f,1),
        new Color(0.6f,0.8f,0.5f,1)
    };

    public static string[] DirectSpecEffectsNames = new string[] 
    {
        "AntimatterExplosionBlue","AntimatterExplosionGreen","AntimatterExplosionRed",
        "BlackHoleExplosionBlue","BlackHoleExplosionGreen","BlackHoleExplosionRed",
        "IceExplosion","LightningExplosionBlue","LightningExplosionGreen","LightningExplosionRed"
};

    public static string[] BuffSpecEffectsNames = new string[] {
        "AuraChargeBlue","AuraChargeGreen","AuraChargeRed","BuffBlue","BuffGreen",
        "BuffRed","SwirlAuraBlue","SwirlAuraGreen","SwirlAuraRed","GroundSlamBlue",
        "GroundSlamGreen","GroundSlamRed","BeamupCloudBlue","BeamupCloudGreen","BeamupCloudRed",
        "HealOnce","SpawnBlue","SpawnGreen","SpawnRed"};

    /// <summary>
    /// Saved as its int value, so Rifle is 0, Pistol 1, Melee 2, Shotgun 3 and SniperRifle 4.
    /// Reordering these changes what saved weapons load as, and the profile cycle assumes exactly
    /// five values.
    /// </summary>
    public enum WeaponProfile { Rifle, Pistol, Melee, Shotgun, SniperRifle}
}

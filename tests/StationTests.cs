/*
 * Drives the station scene, level 0, by calling handlers on objects found by path and advancing
 * time, then checks shown objects, labels, sounds and saved values. Played counts how often a
 * named clip has gone through the camera's audio source, and Offered reads the names of the mod
 * rows listed under avParent. Screen changes take effect only after a wait, so most clicks are
 * followed by "wait 1.2" before checking. The mod station tests open WeaponsModManager, pick an
 * entry from its inventory list and a slot, then install mods or inspect what is offered.
 */
using System.Linq;
using UnityEngine;
using Example;
using Xunit;

/// <summary>The station scene, level 0.</summary>
public class StationTests : GameTest
{
    /// <summary>
    /// Path prefix for objects under WeaponsModManager.
    /// </summary>
    const string S = "WeaponsModManager/";

    /// <summary>
    /// Counts every play of the clip since the test began, so expected counts add up across a test.
    /// </summary>
    static int Played(string clip)
    {
        return GameCameraMovement.instance.GetComponent<AudioSource>().played.Count(c => c.name == clip);
    }

    /// <summary>
    /// Row names in child order; the tests join them with commas to compare against the expected
    /// offer.
    /// </summary>
    static string[] Offered()
    {
        Transform parent = Commands.Find(S + "avParent").transform;
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray();
    }

    [Fact]
    public void StationButtonsHoverAndTakeTheCameraAround()
    {
        Start(0);
        // Hovering shows the selection effect and plays sound5 once; leaving hides the effect
        // again.
        Run("call StationButtons/Bar OnMouseEnter");
        Assert.True(Shown("StationButtons/Bar/selectionEffect"));
        Assert.Equal(1, Played("sound5"));
        Run("call StationButtons/Bar OnMouseExit");
        Assert.False(Shown("StationButtons/Bar/selectionEffect"));

        // The click plays sound6 and hides panel 0 at once, but panel 1 shows only after the wait.
        Run("call StationButtons/ShipService OnMouseDown");
        Assert.Equal(1, Played("sound6"));
        Assert.False(Shown("GameManager/panels/0"));
        Run("wait 1.2");
        Assert.True(Shown("GameManager/panels/1"));
        Assert.Equal("30/50", Label("GameManager/energyLabel"));
        // The shared return button holds which premade model to turn on and which to turn off on
        // return, 0 and 2 here, which the return below bears out.
        Assert.Equal((0, 2), (GameManager.instance.sharedReturnButton.activationModel, GameManager.instance.sharedReturnButton.deactiovationModel));
        Run("call StationButtons/ReturnToStation CLickByButton", "wait 1.2");
        Assert.True(Shown("GameManager/premadeModels/0"));
        Assert.False(Shown("GameManager/premadeModels/2"));
        Assert.True(Shown("GameManager/stationQuickMenuGo"));
        Assert.True(Shown("GameManager/panels/0"));

        Run("call StationButtons/Bar OnMouseDown", "wait 1.2");
        Assert.True(Shown("GameManager/premadeModels/1"));
        Assert.False(Shown("GameManager/premadeModels/0"));
        // After the move to the bar, the camera sits at (10, 2, -5).
        Assert.Equal("(10, 2, -5)", GameCameraMovement.instance.transform.position.ToString());
        Run("call StationButtons/ReturnFromBar CLickByButton", "wait 1.2");
        Assert.True(Shown("GameManager/premadeModels/0"));
        Assert.False(Shown("GameManager/premadeModels/1"));

        Run("call StationButtons/WeaponsShop OnMouseDown", "wait 1.2");
        Assert.True(Shown("GameManager/panels/2"));
        Assert.True(Shown("GameManager/premadeModels/3"));

        // Money set here must reach the "credits" preference when leaving for the ship, as the
        // last assertion checks.
        GameManager.instance.currentMoney = 77;
        Run("call StationButtons/ReturnToShip OnMouseDown", "wait 1.2");
        Assert.True(Shown("GameManager/nodsParent"));
        Assert.True(GameCameraMovement.instance.moving);
        Assert.Equal("(-5, 17, 20)", GameManager.instance.cameraScript.transform.position.ToString());
        Assert.Equal(77, PlayerPrefs.GetInt("credits", 0));
    }

    [Fact]
    public void ClickWithinPointFourSecondsOfTheLastIsIgnored()
    {
        Start(0);
        GameManager.instance.inTechShop = true;
        Run("call StationButtons/Bar OnMouseDown", "call StationButtons/Bar OnMouseDown");
        Assert.Equal(0, Played("sound6"));
        // Neither of the two quick clicks counted a sound6; after the 0.4 second wait one button
        // click is accepted, giving a count of exactly one.
        Run("wait 0.4", "call StationButtons/Bar CLickByButton");
        Assert.Equal(1, Played("sound6"));
    }

    [Fact]
    public void StationPropsAreRandomizedForANewGameAndRestoredFromASave()
    {
        Start(0);
        // One randomizer per station node button.
        StationContentRandomization[] stations = GameManager.instance.nodsButtons.Select(n => n.GetComponentInChildren<StationContentRandomization>()).ToArray();
        foreach (StationContentRandomization s in stations)
        {
            // Each station shows three to five of its props, and its seed matches the active props
            // both as read back from the objects and prop by prop through isObjectActive for all
            // six.
            Assert.InRange(s.randomizableObjects.Count(o => o.activeSelf), 3, 5);
            Assert.Equal(s.GetSeedFromObjects(), s.seed);
            for (int i = 0; i < 6; i++) Assert.Equal(s.randomizableObjects[i].activeSelf, s.isObjectActive(s.seed, i));
        }
        // Seeds are kept to compare with what the props show after saving and reloading.
        int[] seeds = stations.Select(s => s.seed).ToArray();
        // After saving and reloading level 0, the props read back to the same seeds.
        Run("call GameManager SaveGame", "level 0");
        stations = GameManager.instance.nodsButtons.Select(n => n.GetComponentInChildren<StationContentRandomization>()).ToArray();
        Assert.Equal(seeds, stations.Select(s => s.GetSeedFromObjects()).ToArray());

        // Worked example: seed 0b1101 (13) leaves props 0 and 2 active and the other four off, and
        // reading the objects back gives 0b1101000 (104), not the seed passed in.
        stations[0].SetObjectsFromSeed(0b1101);
        Assert.Equal(new[] { true, false, true, false, false, false }, stations[0].randomizableObjects.Select(o => o.activeSelf).ToArray());
        Assert.Equal(0b1101000, stations[0].GetSeedFromObjects());
    }

    [Fact]
    public void ModStationFitsAModAndShowsIt()
    {
        Start(0);
        // Opening the station shows panel 6 and model 22, lists eight inventory entries and starts
        // on soldier 1's weapon 3, whose stats fill the labels.
        Run("call WeaponsModManager OpenModStation");
        Assert.True(Shown("GameManager/panels/6"));
        Assert.True(Shown("GameManager/premadeModels/22"));
        Assert.Equal(8, Commands.Find(S + "invWeaponsParent").transform.childCount);
        Assert.Equal(("Weapon 3 (Soldier 1)", "100", "30", "7", "75%"), (Label(S + "weaponName"), Label(S + "currentMoneyLabel"), Label(S + "currentEnergyLabel"), Label(S + "damageLabel"), Label(S + "accuracyLabel")));
        Assert.True(Shown(S + "models/3"));

        // Slot 0 lists Improved barrel first, costing 5 energy and 10 credits.
        Run("call WeaponsModManager OnCurrentModClick " + S + "currentModsButtons/0");
        Assert.Equal(("Improved barrel", "5", "10"), (Label(S + "avParent/0/name"), Label(S + "avParent/0/enRequire"), Label(S + "avParent/0/crRequire")));
        // Worked numbers: money 100 − 10 = 90, energy 30 − 5 = 25, damage 7 + 2 = 9 and accuracy
        // 75% + 5 = 80%; the weapon's mods string now holds mod 0 in slot 0.
        Run("call WeaponsModManager OnInstallMod " + S + "avParent/0");
        Assert.Equal("0/-1/-1/-1", GameManager.instance.squad[0].weaponMain.mods);
        Assert.Equal(("90", "25", "25/50", "90"), (Label(S + "currentMoneyLabel"), Label(S + "currentEnergyLabel"), Label("GameManager/energyLabel"), Label("GameManager/creditsLabel")));
        Assert.Equal(("Barrel\n+2 to damage\n+5 to accuracy", "9", "80%"), (Label(S + "currentModsBonusesLabels/0"), Label(S + "damageLabel"), Label(S + "accuracyLabel")));
        Assert.True(Shown(S + "attachmentModels/3/attachments/0"));
        Assert.Equal(1, Played("sound14"));

        // Dragging with the button held turns the model: 60 pixels of drag give 15 degrees, and
        // the move after release adds nothing.
        Run("mouse 0 0 down", "mouse 30 0", "mouse 60 0 up", "mouse 90 0");
        Assert.Equal(15f, WeaponsModManager.instance.rotateTransform.rotation.eulerAngles.y, 3);

        // The language change shows up once a weapon is chosen, when the bonus text is rebuilt in
        // German; choosing also resets the rotation to 0.
        Localization.language = "German";
        Run("call WeaponsModManager OnChooseInventoryWeapon " + S + "invWeaponsParent/0");
        Assert.Equal("Gewehrlauf\n+2 zu Schaden\n+5 auf Genauigkeit", Label(S + "currentModsBonusesLabels/0"));
        Assert.Equal(0f, WeaponsModManager.instance.rotateTransform.rotation.eulerAngles.y);

        // CLoseAvailable hides the list of offered mods that the slot click opened.
        Run("call WeaponsModManager OnCurrentModClick " + S + "currentModsButtons/1", "call WeaponsModManager CLoseAvailable");
        Assert.False(Shown(S + "availableModsPanel"));
        // Closing returns to panel 0 and hides model 22.
        Run("call WeaponsModManager CloseModStation");
        Assert.True(Shown("GameManager/panels/0"));
        Assert.False(Shown("GameManager/premadeModels/22"));
    }

    [Fact]
    public void ModThatCostsMoreThanThereIsIsRefused()
    {
        Start(0);
        Run("call WeaponsModManager OpenModStation", "call WeaponsModManager OnCurrentModClick " + S + "currentModsButtons/0");
        // Two cases, each short of one resource only: 4 energy against the 5 needed, and 9 credits
        // against the 10 needed.
        foreach ((int energy, int money) in new[] { (4, 100), (30, 9) })
        {
            GameManager.instance.currentEnergy = energy;
            GameManager.instance.currentMoney = money;
            Run("call WeaponsModManager OnInstallMod " + S + "avParent/0");
            // A refused install leaves both resources and the mods string as they were and keeps
            // the list open.
            Assert.Equal((energy, money), (GameManager.instance.currentEnergy, GameManager.instance.currentMoney));
            Assert.Equal("-1/-1/-1/-1", GameManager.instance.squad[0].weaponMain.mods);
            Assert.True(Shown(S + "availableModsPanel"));
        }
    }

    [Fact]
    public void EachWeaponGroupAndBodyArmourIsOfferedItsSlots()
    {
        Start(0);
        Run("call WeaponsModManager OpenModStation");
        // List entry: soldier 1's weapon 3 (four slots), weapon 0 (three), armour; soldier 2's
        // blade 13, weapon 24 (none), armour; then the stored weapon 7 and body armour.
        var table = new[] {
            (entry: 0, slots: 4, offered: new[] { "0", "1,2", "3,4,5,6", "7,8,9" }),
            (entry: 1, slots: 3, offered: new[] { "0", "1,2", "3,6" }),
            (entry: 3, slots: 2, offered: new[] { "10,11", "12,13,14" }),
            (entry: 4, slots: 0, offered: new string[0]),
            (entry: 7, slots: 1, offered: new[] { "15,16,17,18" }) };
        // For each entry, exactly the first row.slots of the four slot buttons are shown, and each
        // listed slot offers the given mod rows in order.
        foreach (var row in table)
        {
            Run("call WeaponsModManager OnChooseInventoryWeapon " + S + "invWeaponsParent/" + row.entry);
            for (int slot = 0; slot < 4; slot++) Assert.Equal(slot < row.slots, Shown(S + "currentModsButtons/" + slot));
            for (int slot = 0; slot < row.offered.Length; slot++)
            {
                Run("call WeaponsModManager OnCurrentModClick " + S + "currentModsButtons/" + slot);
                Assert.Equal(row.offered[slot], string.Join(",", Offered()));
            }
        }
    }
}

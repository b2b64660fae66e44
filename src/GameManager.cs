using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running game in the station scene: squad, inventory, credits, energy, the station node the
/// ship is at, and the interface panels. Panel 0 is the station menu, 1 the ship shop, 2 the
/// weapon shop and 6 the mod station. At start a saved game is restored and a new game's stations
/// are randomized.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameMode { Campaign, Ofensiva }
    public enum InvItemType { weapon, armor, equipment }

    /// <summary>
    /// A stored item. dataId indexes Character.weaponsData or Character.armorData by type; mods is
    /// the item's mod string.
    /// </summary>
    public struct InventoryItem
    {
        public InvItemType type;
        public int dataId;
        public bool isHelmet;
        public string Icon;
        public string mods;
    }

    public static GameManager instance;

    public GameObject[] panels;
    public GameObject mainButtonsPanel;
    public GameObject stationQuickMenuGo;
    public GameObject returnFromChars;
    public UILabel energyLabel;
    public UILabel creditsLabel;
    public AudioClip[] interfaceSounds;

    public GameMode gameMode;
    public bool skipCutscenes;
    public bool inMenu;
    public bool inTechShop;
    public bool enteringStationButton;

    public int currentMoney;
    public int currentEnergy;
    public int maxEnergy;
    public int currentPosition;

    public List<Character> squad = new List<Character>();
    public List<InventoryItem> inventory = new List<InventoryItem>();

    public GameCameraMovement cameraScript;
    public Transform[] charCameraPos;
    public GameObject nodsParent;
    public GameObject[] nodsButtons;
    public GameObject[] premadeModels;
    public StationButton sharedReturnButton;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Restores what SaveGame wrote. A station with no saved seed, as in a new game, gets new
    /// props.
    /// </summary>
    void Start()
    {
        currentMoney = PlayerPrefs.GetInt("credits", currentMoney);
        currentEnergy = PlayerPrefs.GetInt("energy", currentEnergy);
        currentPosition = PlayerPrefs.GetInt("position", currentPosition);
        for (int i = 0; i < nodsButtons.Length; i++)
        {
            StationContentRandomization station = nodsButtons[i].GetComponentInChildren<StationContentRandomization>();
            if (PlayerPrefs.HasKey("station" + i))
            {
                station.SetObjectsFromSeed(PlayerPrefs.GetInt("station" + i, 0));
            }
            else
            {
                station.RandomizeObjects();
            }
        }
        CheckForShipStatus();
        ActivatePanel(0);
    }

    /// <summary>
    /// Shows panels[n] and hides all others, so an n outside the array hides everything.
    /// </summary>
    public void ActivatePanel(int n)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == n);
        }
    }

    /// <summary>
    /// "-1/3/-1/-1" gives {-1, 3, -1, -1}: one mod id a slot, -1 for an empty slot.
    /// </summary>
    public int[] ModsFromString(string mods)
    {
        return Array.ConvertAll(mods.Split('/'), s => Convert.ToInt32(s));
    }

    /// <summary>
    /// Puts the mod id into the slot of a mod string, replacing what was fitted there.
    /// </summary>
    public string InsertMods(string mods, int modId, int slot)
    {
        int[] slots = ModsFromString(mods);
        slots[slot] = modId;
        return string.Join("/", slots);
    }

    public int GetMaxEnergy()
    {
        return maxEnergy;
    }

    public void CheckForShipStatus()
    {
        energyLabel.text = currentEnergy + "/" + GetMaxEnergy();
        creditsLabel.text = currentMoney.ToString();
    }

    public void SaveGame()
    {
        PlayerPrefs.SetInt("credits", currentMoney);
        PlayerPrefs.SetInt("energy", currentEnergy);
        PlayerPrefs.SetInt("position", currentPosition);
        for (int i = 0; i < nodsButtons.Length; i++)
        {
            PlayerPrefs.SetInt("station" + i, nodsButtons[i].GetComponentInChildren<StationContentRandomization>().seed);
        }
    }

    public void RefreshShipShop()
    {
        ActivatePanel(1);
        CheckForShipStatus();
    }

    public void RefreshWeaponShop()
    {
        ActivatePanel(2);
        CheckForShipStatus();
    }
}

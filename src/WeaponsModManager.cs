/*
 * Runs a mod station where the player picks a squad member's weapon or armor, or an inventory
 * weapon or non-helmet armor, reads its stats, spins its 3D model with the mouse, and buys mods
 * for its slots with energy and money. OpenModStation sets up the camera and panels and calls
 * RefreshCurrentWeapons. That method rebuilds the `weapons` list and one button per entry. The
 * shared `chosen` index into that list drives RefreshModel, RefreshStats and RefreshCurrentMods. A
 * slot click stores `chosenSlot` and lists the allowed mods, and OnInstallMod charges for the
 * chosen mod, writes it into the item and refreshes all three views.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a static instance of itself and works on global game state through GameManager.instance:
/// squad, inventory, currentEnergy, currentMoney and several HUD labels. The mod tables below are
/// parallel arrays indexed by mod id.
/// </summary>
public class WeaponsModManager : MonoBehaviour {

	/// <summary>
	/// Points at one item listed on the station. When isInv is true, id indexes
	/// GameManager.instance.inventory; otherwise id indexes squad, and isMain picks the member's
	/// main weapon over the secondary one. isArmor marks body armor, and isMain is then not read.
	/// </summary>
	public struct WeaponSource {
		public bool isInv;
		public bool isMain;
		public bool isArmor;
		public int id;
	}
	/// <summary>
	/// Serializable so the inspector can fill one attachment set per weapon model.
	/// </summary>
	[System.Serializable]
	public struct AttachmentModels {
		/// <summary>
		/// Indexed by mod id: RefreshModel activates attachments[mod] for each installed mod, so a
		/// model's array must reach the highest mod id that can be fitted to weapons using that
		/// model.
		/// </summary>
		public GameObject[] attachments;
	}

	/// <summary>
	/// Assigned in Start, so it is only usable once that Start has run.
	/// </summary>
	public static WeaponsModManager instance;
	/// <summary>
	/// Turned by mouse drags in Update; reset to identity when the station opens and when another
	/// item is chosen, so each item starts facing the same way.
	/// </summary>
	public Transform rotateTransform;
	/// <summary>
	/// Mouse position from the previous frame while the station is open; Update measures the drag
	/// against it.
	/// </summary>
	private Vector3 lastMousePos;
	/// <summary>
	/// True from OpenModStation until CloseModStation; Update only reads the mouse while it is set.
	/// </summary>
	private bool inMod;
	/// <summary>
	/// Shows currentMoney on the station; refreshed on open and after each purchase.
	/// </summary>
	public UILabel currentMoneyLabel;
	public UILabel currentEnergyLabel;
	/// <summary>
	/// Weapon models indexed by the model number from weapon data; RefreshModel leaves at most one
	/// of them active.
	/// </summary>
	public GameObject[] models;
	public AttachmentModels[] attachmentModels;
	public GameObject invWeaponsParent;
	public GameObject invWeaponPrefab;
	/// <summary>
	/// Panel of purchasable mods for the clicked slot; hidden whenever the selected item changes,
	/// because its buttons were built for the previous item.
	/// </summary>
	public GameObject availableModsPanel;
	/// <summary>
	/// Up to four slot buttons, shown or hidden by RefreshCurrentMods according to the weapon id.
	/// </summary>
	public GameObject[] currentModsButtons;
	/// <summary>
	/// Per slot, a header line followed by one line per bonus of the installed mod;
	/// RefreshCurrentMods sets the header and then appends to it.
	/// </summary>
	public UILabel[] currentModsBonusesLabels;
	/// <summary>
	/// Per slot, the icon of the installed mod, disabled while the slot is empty.
	/// </summary>
	public UISprite[] currentModsIcons;
	public UILabel weaponName;
	public UILabel damageLabel;
	public UILabel bulletsLabel;
	public UILabel ammoLabel;
	public UILabel turnsLabel;
	public UILabel accuracyLabel;
	/// <summary>
	/// Slot picked by the last OnCurrentModClick; OnInstallMod passes it to InsertMods for weapons.
	/// Closing the option panel does not reset it.
	/// </summary>
	private int chosenSlot;
	/// <summary>
	/// Items listed on the station, in button order: for each squad member a valid main weapon, a
	/// valid secondary weapon and armor, then inventory weapons and non-helmet armor.
	/// </summary>
	public List<WeaponSource> weapons = new List<WeaponSource> ();
	/// <summary>
	/// Buttons parallel to weapons; each button's object name is its index in weapons.
	/// </summary>
	private List<GameObject> createdInvWeapons = new List<GameObject> ();
	/// <summary>
	/// Index into weapons of the selected entry, or -1 when nothing is listed. Every Refresh method
	/// indexes weapons with it, so they may only run while the list is non-empty.
	/// </summary>
	private int chosen = -1;
	public GameObject avParent;
	public GameObject avPrefab;
	/// <summary>
	/// Option buttons built by OnCurrentModClick; all are destroyed and rebuilt on each slot click.
	/// </summary>
	private List<GameObject> createdAvButtons = new List<GameObject> ();
	// 0-7 - damage, accuracy, bullets, ammo, turns, health, speed, dodge

	private string[] allModsIcons = new string[] {
		"Barrel", "Mag", "Mag", "Receiver2", "Receiver1", "Receiver2", "Receiver1", "Sight1", "Sight2", "Sight3", "Sharp1", "Sharp1", "Implant1", "Implant2", "Implant3", "Implant1", "Implant2", "Implant3", "Implant1", "Implant2", "Implant3"
	};
	/// <summary>
	/// Display name per mod id. This table, the icon table and both price tables are read with the
	/// same mod id and must stay aligned. Ids 0 to 14 are the weapon mods returned by
	/// GetPossibleModsForThisWeaponSlot, and ids 15 to 18 are the armor mods offered in
	/// OnCurrentModClick.
	/// </summary>
	private string[] allModsNames = new string[] {
		"Improved barrel", "Small ammo increase", "Huge ammo increase", "Efficient receiver", "Rapid receiver", "Light frame receiver", "Powerful receiver", "Standart sights", "Small scope", "Big scope", "Sharpening", "Enforced blade", "Health implant", "Speed implant", "Dodge implant", "Restoring Implant", "Psi-defense implant", "Armor fortitication", "Focus implant"
	};
	/// <summary>
	/// Energy cost per mod id; OnInstallMod refuses a purchase when currentEnergy is lower.
	/// Example: Small scope, id 8, costs 6 energy, and the next table gives it a money cost of 12.
	/// </summary>
	private int[] energiesPrices = new int[]{ 5, 2, 8, 2, 6, 6, 8, 2, 6, 8, 2, 6, 5, 8, 5, 5, 5, 5, 5 };
	/// <summary>
	/// Money cost per mod id, checked and subtracted together with the energy cost.
	/// </summary>
	private int[] moneyPrices = new int[]{ 10, 2, 12, 2, 9, 9, 14, 4, 12, 15, 2, 10, 10, 15, 10, 10, 10, 10, 10 };
	/// <summary>
	/// One row of eight bonuses per weapon mod id 0 to 14, with columns in the order given above.
	/// The armor ids 15 to 18 have no row here, so the armor paths print fixed effect texts
	/// instead. Example: row 5, Light frame receiver, holds -1 bullets and 1 in the turns column,
	/// and RefreshStats subtracts that 1 from turnsNeed.
	/// </summary>
	private int[][] allModsBonuses = new int[][] {
		new int[]{2, 5, 0, 0, 0, 0, 0, 0},
		new int[]{0, 0, 0, 1, 0, 0, 0, 0},
		new int[]{0, 0, 0, 2, 0, 0, 0, 0},
		new int[]{2, 0, 0, 0, 0, 0, 0, 0},
		new int[]{1, 0, 1, 0, 0, 0, 0, 0},
		new int[]{0, 0, -1, 0, 1, 0, 0, 0},
		new int[]{5, 0, 0, 0, 0, 0, 0, 0},
		new int[]{0, 3, 0, 0, 0, 0, 0, 0},
		new int[]{0, 5, 0, 0, 0, 0, 0, 0},
		new int[]{0, 10, 0, 0, 0, 0, 0, 0},
		new int[]{2, 0, 0, 0, 0, 0, 0, 0},
		new int[]{5, 0, 0, 0, 0, 0, 0, 0},
		new int[]{0, 0, 0, 0, 0, 10, 0, 0},
		new int[]{0, 0, 0, 0, 0, 0, 1, 0},
		new int[]{0, 0, 0, 0, 0, 0, 0, 3},
	};
	/// <summary>
	/// Registers this component as the shared instance; a later station's Start would replace it.
	/// </summary>
	void Start () {
		instance = this;
	}

	// Update is called once per frame
	void Update () {
		// Rotation runs only while the station is open, so drags elsewhere in the game do not turn
		// the model.
		if (inMod) {
			if (Input.GetMouseButton (0)) {
				// Only the horizontal mouse movement is used; vertical movement is ignored.
				Vector3 d = Input.mousePosition - lastMousePos;
				// Turns the model about its own Y axis by 30 degrees per pixel per second of frame
				// time. Example: a 10-pixel drag in a frame of 1/60 s turns it 10 × 0.0167 × 30 ≈
				// 5 degrees, which keeps the turn rate tied to frame time.
				rotateTransform.Rotate (new Vector3 (0, d.x * Time.deltaTime * 30, 0));
			}
			// Stored every frame whether or not the button is held, so the first frame of a new
			// drag measures from the previous frame and not from where the last drag ended.
			lastMousePos = Input.mousePosition;
		}
	}

	/// <summary>
	/// Enters the station. It flags the game as in a menu, shows panel 6 and premade model 22, and
	/// detaches the camera script so its own movement stops. It then parks the camera at
	/// charCameraPos[0], moved 0.2 units toward negative world x and with the same rotation.
	/// </summary>
	public void OpenModStation() {
		GameManager.instance.inMenu = true;
		GameManager.instance.ActivatePanel (6);
		GameManager.instance.premadeModels [22].SetActive (true);
		GameManager.instance.cameraScript.enabled = false;
		GameManager.instance.cameraScript.transform.position = GameManager.instance.charCameraPos [0].position - new Vector3 (0.2f, 0, 0);
		GameManager.instance.cameraScript.transform.rotation = GameManager.instance.charCameraPos [0].rotation;
		// Rebuilds the list and selects its first entry before the panels and counters are set.
		// With no items, the detail views keep whatever they showed before.
		RefreshCurrentWeapons ();
		// The option panel starts hidden because no slot has been clicked for the new selection.
		availableModsPanel.SetActive (false);
		currentEnergyLabel.text = GameManager.instance.currentEnergy.ToString ();
		currentMoneyLabel.text = GameManager.instance.currentMoney.ToString ();
		// Enables mouse rotation in Update only after the list and model are in place.
		inMod = true;
		// Each opening starts the model from the same facing.
		rotateTransform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Leaves the station and reverses OpenModStation. Mouse rotation stops, the menu flag clears
	/// and panel 0 returns. The camera script takes over again above the node at currentPosition.
	/// </summary>
	public void CloseModStation () {
		inMod = false;
		GameManager.instance.inMenu = false;
		GameManager.instance.ActivatePanel (0);
		GameManager.instance.cameraScript.enabled = true;
		// Camera sits 4 units along +x, at height 13 and 10 units along -z from the current node.
		// Example: a node at (20, 0, 30) puts the camera at (24, 13, 20).
		GameManager.instance.cameraScript.transform.position = new Vector3 (GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform.position.x + 4, 13, GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform.position.z - 10);
		// Fixed downward view matching the offset above, with centerVector pointed at the same
		// node so the camera script keeps it in view.
		GameManager.instance.cameraScript.transform.rotation = Quaternion.Euler (60, 45, 0);
		GameManager.instance.cameraScript.centerVector = GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform;
		GameManager.instance.premadeModels [22].SetActive (false);
	}

	/// <summary>
	/// Rebuilds the item list and its buttons from squad and inventory, selects and highlights the
	/// first entry, then refreshes model, stats and slots. It runs on every opening, so gear
	/// changed elsewhere in the game appears here.
	/// </summary>
	public void RefreshCurrentWeapons() {
		// Old buttons are destroyed before rebuilding so indexes in their names never point at a
		// stale list.
		for (int i = 0; i < createdInvWeapons.Count; i++) {
			Destroy (createdInvWeapons [i]);
		}
		createdInvWeapons.Clear ();
		weapons.Clear ();
		// Cleared so the first entry added below becomes the selection.
		chosen = -1;
		for (int i = 0; i < GameManager.instance.squad.Count; i++) {
			// A main weapon is listed only when its id is a valid index into
			// Character.weaponsData; a negative id skips it.
			if (GameManager.instance.squad [i].weaponMain.id >= 0 && GameManager.instance.squad [i].weaponMain.id < Character.weaponsData.Length) {
				GameObject go = NGUITools.AddChild (invWeaponsParent, invWeaponPrefab);
				go.SetActive (true);
				createdInvWeapons.Add (go);
				// Named with the index the entry is about to receive, e.g. the fourth entry is
				// named "3"; OnChooseInventoryWeapon parses it back.
				go.name = weapons.Count.ToString ();
				go.transform.Find ("icon").GetComponent<UISprite> ().spriteName = GameManager.instance.squad [i].weaponMain.icon;
				// Buttons are laid out 130 units apart from x = -400, so index 0 sits at -400 and
				// index 5 at 250.
				go.transform.localPosition = new Vector3 (-400 + weapons.Count * 130, 0, 0);
				// id here is the squad index, not a weapon id; the weapon is found again through
				// squad[id].weaponMain.
				weapons.Add(new WeaponSource () {
					isInv = false,
					id = i,
					isMain = true,
					isArmor = false
				});
				// Only the first entry added gets selected and its highlight enabled; later
				// entries keep the prefab's highlight state.
				if (chosen == -1) {
					chosen = weapons.Count - 1;
					go.transform.Find ("high").GetComponent<UISprite> ().enabled = true;
				}
			}
			// Secondary weapons use the same range check as main weapons.
			if (GameManager.instance.squad [i].weaponSecondary.id >= 0 && GameManager.instance.squad [i].weaponSecondary.id < Character.weaponsData.Length) {
				GameObject go = NGUITools.AddChild (invWeaponsParent, invWeaponPrefab);
				go.SetActive (true);
				createdInvWeapons.Add (go);
				go.name = weapons.Count.ToString ();
				go.transform.Find ("icon").GetComponent<UISprite> ().spriteName = GameManager.instance.squad [i].weaponSecondary.icon;
				go.transform.localPosition = new Vector3 (-400 + weapons.Count * 130, 0, 0);
				weapons.Add(new WeaponSource () {
					isInv = false,
					id = i,
					isMain = false,
					isArmor = false
				});
				if (chosen == -1) {
					chosen = weapons.Count - 1;
					go.transform.Find ("high").GetComponent<UISprite> ().enabled = true;
				}
			}
			// Armor needs only a non-negative id; it is not checked against a data table here.
			if (GameManager.instance.squad [i].armorItem.id >= 0) {
				GameObject go = NGUITools.AddChild (invWeaponsParent, invWeaponPrefab);
				go.SetActive (true);
				createdInvWeapons.Add (go);
				go.name = weapons.Count.ToString ();
				go.transform.Find ("icon").GetComponent<UISprite> ().spriteName = GameManager.instance.squad [i].armorItem.icon;
				go.transform.localPosition = new Vector3 (-400 + weapons.Count * 130, 0, 0);
				weapons.Add(new WeaponSource () {
					isInv = false,
					id = i,
					isMain = false,
					isArmor = true
				});
				if (chosen == -1) {
					chosen = weapons.Count - 1;
					go.transform.Find ("high").GetComponent<UISprite> ().enabled = true;
				}
			}
		}
		// Inventory entries follow all squad entries, so their buttons continue the same row of
		// positions.
		for (int i = 0; i < GameManager.instance.inventory.Count; i++) {
			if (GameManager.instance.inventory [i].type == GameManager.InvItemType.weapon) {
				GameObject go = NGUITools.AddChild (invWeaponsParent, invWeaponPrefab);
				go.SetActive (true);
				createdInvWeapons.Add (go);
				go.name = weapons.Count.ToString ();
				go.transform.Find ("icon").GetComponent<UISprite> ().spriteName = GameManager.instance.inventory [i].Icon;
				go.transform.localPosition = new Vector3 (-400 + weapons.Count * 130, 0, 0);
				// id is the inventory index. isMain keeps its default false and is not read for
				// inventory entries.
				weapons.Add(new WeaponSource () {
					isInv = true,
					id = i,
					isArmor = false
				});
				if (chosen == -1) {
					chosen = weapons.Count - 1;
					go.transform.Find ("high").GetComponent<UISprite> ().enabled = true;
				}
			}
			if (GameManager.instance.inventory [i].type == GameManager.InvItemType.armor) {
				// Helmets are skipped, so only body armor from the inventory is listed.
				if (!GameManager.instance.inventory [i].isHelmet) {
					GameObject go = NGUITools.AddChild (invWeaponsParent, invWeaponPrefab);
					go.SetActive (true);
					createdInvWeapons.Add (go);
					go.name = weapons.Count.ToString ();
					go.transform.Find ("icon").GetComponent<UISprite> ().spriteName = GameManager.instance.inventory [i].Icon;
					go.transform.localPosition = new Vector3 (-400 + weapons.Count * 130, 0, 0);
					weapons.Add(new WeaponSource () {
						isInv = true,
						id = i,
						isArmor = true
					});
					if (chosen == -1) {
						chosen = weapons.Count - 1;
						go.transform.Find ("high").GetComponent<UISprite> ().enabled = true;
					}
				}
			}
		}
		// The three refresh methods index weapons with chosen, so they run only when at least one
		// item exists.
		if (weapons.Count > 0) {
			RefreshModel ();
			RefreshStats ();
			RefreshCurrentMods ();
		}
	}

	/// <summary>
	/// Shows the selected weapon's 3D model with one attachment per installed mod, or hides every
	/// model for armor. The model number comes from Character.weaponsData via dataId for inventory
	/// items and from the member's weapon object for squad weapons.
	/// </summary>
	public void RefreshModel () {
		int id = 0;
		if (!weapons [chosen].isArmor) {
			if (weapons [chosen].isInv) {
				id = Character.weaponsData [GameManager.instance.inventory [weapons [chosen].id].dataId].model;
			} else {
				if (weapons [chosen].isMain) {
					id = GameManager.instance.squad [weapons [chosen].id].weaponMain.model;
				} else {
					id = GameManager.instance.squad [weapons [chosen].id].weaponSecondary.model;
				}
			}
			for (int i = 0; i < models.Length; i++) {
				// Activates only the model at index id; an id outside the array leaves all models
				// hidden.
				models [i].SetActive (i == id);
			}
			// Empty default for the case where no branch below assigns a mods array.
			int[] mods = new int[0];
			if (weapons [chosen].isInv) {
				mods = GameManager.instance.ModsFromString (GameManager.instance.inventory [weapons [chosen].id].mods);
			} else {
				if (weapons [chosen].isMain) {
					mods = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponMain.mods);
				} else {
					mods = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.mods);
				}
			}
			// All attachments of this model are hidden first and then re-enabled per installed
			// mod, so replaced mods disappear. Example: mods {0, 2, -1} shows attachments 0 and 2
			// of this model and leaves the rest hidden.
			for (int i = 0; i < attachmentModels [id].attachments.Length; i++) {
				attachmentModels [id].attachments [i].SetActive (false);
			}
			for (int i = 0; i < mods.Length; i++) {
				// A negative entry marks an empty slot and shows nothing.
				if (mods [i] >= 0) {
					attachmentModels [id].attachments [mods [i]].SetActive (true);
				}
			}
		} else {
			// Armor has no model among these, so every weapon model is hidden.
			for (int i = 0; i < models.Length; i++) {
				models [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Handles a click on an item button. The button name is its index in weapons, as set by
	/// RefreshCurrentWeapons. It moves the highlight, makes that item the selection and refreshes
	/// every view for it.
	/// </summary>
	public void OnChooseInventoryWeapon (GameObject go) {
		// Convert.ToInt32 throws FormatException if the clicked object's name is not a number.
		int id = System.Convert.ToInt32 (go.name);
		// Every highlight is cleared so exactly the clicked button stays marked.
		for (int i = 0; i < createdInvWeapons.Count; i++) {
			createdInvWeapons [i].transform.Find ("high").GetComponent<UISprite> ().enabled = false;
		}
		go.transform.Find ("high").GetComponent<UISprite> ().enabled = true;
		chosen = id;
		// All three refresh methods read chosen, so it is updated first.
		RefreshCurrentMods ();
		RefreshModel ();
		RefreshStats ();
		rotateTransform.rotation = Quaternion.identity;
		// The option panel still lists mods for the previous item's slot, so it is closed.
		availableModsPanel.SetActive (false);
	}

	/// <summary>
	/// Fills the slot buttons, headers, bonus lines and icons for the selected item. For weapons
	/// the data id picks one of four layouts: three slots, four slots, two melee slots or none.
	/// Armor always shows a single slot.
	/// </summary>
	public void RefreshCurrentMods () {
		// Weapon or armor data id, unlike RefreshModel, which works with the model number.
		int id = 0;
		if (!weapons [chosen].isArmor) {
			if (weapons [chosen].isInv) {
				id = GameManager.instance.inventory [weapons [chosen].id].dataId;
			} else {
				if (weapons [chosen].isMain) {
					id = GameManager.instance.squad [weapons [chosen].id].weaponMain.id;
				} else {
					id = GameManager.instance.squad [weapons [chosen].id].weaponSecondary.id;
				}
			}
		} else {
			if (weapons [chosen].isInv) {
				id = GameManager.instance.inventory [weapons [chosen].id].dataId;
			} else {
				id = GameManager.instance.squad [weapons [chosen].id].armorItem.id;
			}
		}
		// Each case group matches a slot layout. Ids in no group leave the buttons and labels as
		// they were.
		if (!weapons [chosen].isArmor) {
			switch (id) {
			case 0:
			case 1:
			case 2:
			case 7:
			case 8:
			case 14:
			case 15:
			case 17:
			case 19:
			case 20:
			case 21:
			case 22:
				// Three-slot layout: barrel, magazine and receiver, with the sights slot hidden.
				currentModsButtons [0].SetActive (true);
				currentModsButtons [1].SetActive (true);
				currentModsButtons [2].SetActive (true);
				currentModsButtons [3].SetActive (false);
				// Headers are set before the mod loop because the loop appends to them. Setting
				// them is what clears the previous item's bonus lines, and this happens only for
				// the six languages listed.
				switch (Localization.language) {
				case "English":
					currentModsBonusesLabels [0].text = "Barrel";
					currentModsBonusesLabels [1].text = "Magazine";
					currentModsBonusesLabels [2].text = "Receiver";
					break;
				case "Russian":
					currentModsBonusesLabels [0].text = "Ствол";
					currentModsBonusesLabels [1].text = "Патроны";
					currentModsBonusesLabels [2].text = "Ресивер";
					break;
				case "Chinese":
					currentModsBonusesLabels [0].text = "桶";
					currentModsBonusesLabels [1].text = "杂志";
					currentModsBonusesLabels [2].text = "接收器";
					break;
				case "French":
					currentModsBonusesLabels [0].text = "lecanon";
					currentModsBonusesLabels [1].text = "munitions";
					currentModsBonusesLabels [2].text = "receveur";
					break;
				case "German":
					currentModsBonusesLabels [0].text = "Gewehrlauf";
					currentModsBonusesLabels [1].text = "Munition";
					currentModsBonusesLabels [2].text = "Empfänger";
					break;
				case "Spanish":
					currentModsBonusesLabels [0].text = "cañón";
					currentModsBonusesLabels [1].text = "Revista";
					currentModsBonusesLabels [2].text = "Receptor";
					break;
				}
				int mod;
				// ModsFromString is parsed again for each slot and must yield at least three
				// entries for these weapons.
				for (int i = 0; i < 3; i++) {
					mod = 0;
					if (weapons [chosen].isInv) {
						mod = GameManager.instance.ModsFromString (GameManager.instance.inventory [weapons [chosen].id].mods) [i];
					} else {
						if (weapons [chosen].isMain) {
							mod = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponMain.mods) [i];
						} else {
							mod = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.mods) [i];
						}
					}
					// A negative mod id marks an empty slot: its icon is hidden and only the
					// header remains.
					if (mod >= 0) {
						currentModsIcons [i].enabled = true;
						currentModsIcons [i].spriteName = allModsIcons [mod];
						// Damage and bullets lines keep their sign, so negatives print as e.g.
						// "-1". The other columns print only when positive. The turns column
						// prints with a minus because RefreshStats subtracts it. Example: Light
						// frame receiver, row 5, adds "-1 to bullets fired" and "-1 to action
						// points to fire".
						switch (Localization.language) {
						case "English":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " to damage";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " to accuracy";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " to bullets fired";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " to ammo capacity";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " to action points to fire";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " to health";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " to speed";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						// Same selection and sign rules as the English case, with Russian texts.
						case "Russian":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " к урону";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " к точности";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " к количеству пуль";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " к патронам";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " к очкам действия для стрельбы";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " к здоровью";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " к скорости";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " к уклонению";
							}
							break;
						// Same rules again; the dodge line keeps the English text in this and the
						// next two languages.
						case "Chinese":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " 傷害";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " 到準確度";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " 發射子彈";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " 彈藥容量";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " 到行動點";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " 健康";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " 到速度";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "French":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " aux dégâts";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " à la précision";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " aux balles tirées";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " à la capacité en munitions";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " aux points d'action";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " à la santé";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " à la vitesse";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "German":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " zu Schaden";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " auf Genauigkeit";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " auf abgefeuerte Kugeln";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " auf Munitionskapazität";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " auf Aktionspunkte";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " zur Gesundheit";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " zu beschleunigen";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "Spanish":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " al daño";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " a precisión";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " a las balas disparadas";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " a la capacidad de munición";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " a los puntos de acción para disparar";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " a la salud";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " a la velocidad";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " para esquivar";
							}
							break;
						}
					} else {
						currentModsIcons [i].enabled = false;
					}
				}
				break;
			// Weapon id 24 shows no slot buttons at all. Its headers and icons are left untouched
			// because nothing can be clicked.
			case 24:
				currentModsButtons [0].SetActive (false);
				currentModsButtons [1].SetActive (false);
				currentModsButtons [2].SetActive (false);
				currentModsButtons [3].SetActive (false);
				
				break;
			// Four-slot layout that adds sights. It covers the same weapon ids that
			// GetPossibleModsForThisWeaponSlot offers sight mods for.
			case 3:
			case 4:
			case 5:
			case 6:
			case 9:
			case 10:
			case 11:
			case 12:
			case 16:
			case 18:
			case 23:
				currentModsButtons [0].SetActive (true);
				currentModsButtons [1].SetActive (true);
				currentModsButtons [2].SetActive (true);
				currentModsButtons [3].SetActive (true);
				// Four headers are set here, again before the loop appends bonus lines.
				switch (Localization.language) {
				case "English":
					currentModsBonusesLabels [0].text = "Barrel";
					currentModsBonusesLabels [1].text = "Magazine";
					currentModsBonusesLabels [2].text = "Receiver";
					currentModsBonusesLabels [3].text = "Sights";
					break;
				case "Russian":
					currentModsBonusesLabels [0].text = "Ствол";
					currentModsBonusesLabels [1].text = "Патроны";
					currentModsBonusesLabels [2].text = "Ресивер";
					currentModsBonusesLabels [3].text = "Прицел";
					break;
				case "Chinese":
					currentModsBonusesLabels [0].text = "桶";
					currentModsBonusesLabels [1].text = "杂志";
					currentModsBonusesLabels [2].text = "接收器";
					currentModsBonusesLabels [3].text = "景点";
					break;
				case "French":
					currentModsBonusesLabels [0].text = "lecanon";
					currentModsBonusesLabels [1].text = "munitions";
					currentModsBonusesLabels [2].text = "receveur";
					currentModsBonusesLabels [3].text = "des vues";
					break;
				case "German":
					currentModsBonusesLabels [0].text = "Gewehrlauf";
					currentModsBonusesLabels [1].text = "Munition";
					currentModsBonusesLabels [2].text = "Empfänger";
					currentModsBonusesLabels [3].text = "Sehenswürdigkeiten";
					break;
				case "Spanish":
					currentModsBonusesLabels [0].text = "cañón";
					currentModsBonusesLabels [1].text = "Revista";
					currentModsBonusesLabels [2].text = "Receptor";
					currentModsBonusesLabels [3].text = "Monumentos";
					break;
				}
				// Needs at least four entries from ModsFromString for these weapons.
				for (int i = 0; i < 4; i++) {
					mod = 0;
					if (weapons [chosen].isInv) {
						mod = GameManager.instance.ModsFromString (GameManager.instance.inventory [weapons [chosen].id].mods) [i];
					} else {
						if (weapons [chosen].isMain) {
							mod = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponMain.mods) [i];
						} else {
							mod = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.mods) [i];
						}
					}
					if (mod >= 0) {
						currentModsIcons [i].enabled = true;
						currentModsIcons [i].spriteName = allModsIcons [mod];
						switch (Localization.language) {
						case "English":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " to damage";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " to accuracy";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " to bullets fired";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " to ammo capacity";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " to action points to fire";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " to health";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " to speed";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "Russian":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " к урону";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " к точности";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " к количеству пуль";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " к патронам";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " к очкам действия для стрельбы";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " к здоровью";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " к скорости";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " к уклонению";
							}
							break;
						case "Chinese":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " 傷害";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " 到準確度";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " 發射子彈";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " 彈藥容量";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " 到行動點";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " 健康";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " 到速度";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "French":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " aux dégâts";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " à la précision";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " aux balles tirées";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " à la capacité en munitions";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " aux points d'action";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " à la santé";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " à la vitesse";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "German":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " zu Schaden";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " auf Genauigkeit";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " auf abgefeuerte Kugeln";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " auf Munitionskapazität";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " auf Aktionspunkte";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " zur Gesundheit";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " zu beschleunigen";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "Spanish":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " al daño";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " a precisión";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " a las balas disparadas";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " a la capacidad de munición";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " a los puntos de acción para disparar";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " a la salud";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " a la velocidad";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " para esquivar";
							}
							break;
						}
					} else {
						currentModsIcons [i].enabled = false;
					}
				}
				break;
			// Melee layout with two slots whose headers stay in English in every language.
			// GetPossibleModsForThisWeaponSlot offers blade mods 10 and 11 in slot 0 and implants
			// 12 to 14 in slot 1 for these ids.
			case 13:
			case 26:
				currentModsButtons [0].SetActive (true);
				currentModsButtons [1].SetActive (true);
				currentModsButtons [2].SetActive (false);
				currentModsButtons [3].SetActive (false);
				currentModsBonusesLabels [0].text = "Blade";
				currentModsBonusesLabels [1].text = "Implant";
				// Two entries from ModsFromString are read for these weapons.
				for (int i = 0; i < 2; i++) {
					mod = 0;
					if (weapons [chosen].isInv) {
						mod = GameManager.instance.ModsFromString (GameManager.instance.inventory [weapons [chosen].id].mods) [i];
					} else {
						if (weapons [chosen].isMain) {
							mod = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponMain.mods) [i];
						} else {
							mod = GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.mods) [i];
						}
					}
					if (mod >= 0) {
						currentModsIcons [i].enabled = true;
						currentModsIcons [i].spriteName = allModsIcons [mod];
						switch (Localization.language) {
						case "English":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " to damage";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " to accuracy";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " to bullets fired";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " to ammo capacity";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " to action points to fire";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " to health";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " to speed";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "Russian":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " к урону";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " к точности";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " к количеству пуль";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " к патронам";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " к очкам действия для стрельбы";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " к здоровью";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " к скорости";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " к уклонению";
							}
							break;
						case "Chinese":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " 傷害";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " 到準確度";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " 發射子彈";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " 彈藥容量";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " 到行動點";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " 健康";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " 到速度";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "French":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " aux dégâts";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " à la précision";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " aux balles tirées";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " à la capacité en munitions";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " aux points d'action";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " à la santé";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " à la vitesse";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "German":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " zu Schaden";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " auf Genauigkeit";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " auf abgefeuerte Kugeln";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " auf Munitionskapazität";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " auf Aktionspunkte";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " zur Gesundheit";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " zu beschleunigen";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " to dodge";
							}
							break;
						case "Spanish":
							if (allModsBonuses [mod] [0] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [0] > 0 ? "+" : "") + allModsBonuses [mod] [0] + " al daño";
							}
							if (allModsBonuses [mod] [1] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [1] + " a precisión";
							}
							if (allModsBonuses [mod] [2] != 0) {
								currentModsBonusesLabels [i].text += "\n" + (allModsBonuses [mod] [2] > 0 ? "+" : "") + allModsBonuses [mod] [2] + " a las balas disparadas";
							}
							if (allModsBonuses [mod] [3] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [3] + " a la capacidad de munición";
							}
							if (allModsBonuses [mod] [4] > 0) {
								currentModsBonusesLabels [i].text += "\n-" + allModsBonuses [mod] [4] + " a los puntos de acción para disparar";
							}
							if (allModsBonuses [mod] [5] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [5] + " a la salud";
							}
							if (allModsBonuses [mod] [6] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [6] + " a la velocidad";
							}
							if (allModsBonuses [mod] [7] > 0) {
								currentModsBonusesLabels [i].text += "\n+" + allModsBonuses [mod] [7] + " para esquivar";
							}
							break;
						}
					} else {
						currentModsIcons [i].enabled = false;
					}
				}
				break;
			}
		
		} else {
			// Armor takes one mod in slot 0; the other buttons are hidden and their headers
			// cleared below.
			currentModsButtons [0].SetActive (true);
			currentModsButtons [1].SetActive (false);
			currentModsButtons [2].SetActive (false);
			currentModsButtons [3].SetActive (false);
			switch (Localization.language) {
			case "English":
				currentModsBonusesLabels [0].text = "Modification";
				break;
			case "Russian":
				currentModsBonusesLabels [0].text = "Модификация";
				break;
			case "Chinese":
				currentModsBonusesLabels [0].text = "修改";
				break;
			case "French":
				currentModsBonusesLabels [0].text = "Modification";
				break;
			case "German":
				currentModsBonusesLabels [0].text = "Änderung";
				break;
			case "Spanish":
				currentModsBonusesLabels [0].text = "Modificación";
				break;
			}
			currentModsBonusesLabels [1].text = "";
			currentModsBonusesLabels [2].text = "";
			currentModsBonusesLabels [3].text = "";
			// An armor's mods string holds one mod id as plain digits, or is empty when nothing is
			// fitted, which leaves -1. Any other text makes Convert.ToInt32 throw.
			int mod = -1;
			if (weapons [chosen].isInv) {
				if (GameManager.instance.inventory [weapons [chosen].id].mods != "") {
					mod = System.Convert.ToInt32 (GameManager.instance.inventory [weapons [chosen].id].mods);
				}
			} else {
				if (GameManager.instance.squad[weapons[chosen].id].armorItem.mods != "") {
					mod = System.Convert.ToInt32 (GameManager.instance.squad [weapons [chosen].id].armorItem.mods);
				}
			}
			// Armor mod ids 15 to 18 have icons, but no bonus rows, so fixed texts are used below.
			if (mod >= 0) {
				currentModsIcons [0].enabled = true;
				currentModsIcons [0].spriteName = allModsIcons [mod];
				switch (Localization.language) {
				case "English":
					// The effect line replaces the header instead of being appended. A fitted
					// armor therefore shows only its effect, while ids outside 15 to 18 keep the
					// header.
					switch (mod) {
					case 15:
						currentModsBonusesLabels [0].text = "\n+ Health regeneration";
						break;
					case 17:
						currentModsBonusesLabels [0].text = "\n+ 3 to armor";
						break;
					case 18:
						currentModsBonusesLabels [0].text = "\n+ 50% energy regeneration";
						break;
					case 16:
						currentModsBonusesLabels [0].text = "\n+ psionic immunity";
						break;
					}
					break;
				case "Russian":
					switch (mod) {
					case 15:
						currentModsBonusesLabels [0].text = "\n+ к регенерации здоровья";
						break;
					case 17:
						currentModsBonusesLabels [0].text = "\n+ 3 к броне";
						break;
					case 18:
						currentModsBonusesLabels [0].text = "\n+ 50% регенерации энергии";
						break;
					case 16:
						currentModsBonusesLabels [0].text =  "\n+ пси-невосприимчивость";
						break;
					}
					break;
				case "Chinese":
					switch (mod) {
					case 15:
						currentModsBonusesLabels [0].text = "\n+健康再生";
						break;
					case 17:
						currentModsBonusesLabels [0].text = "\n+ 3护甲";
						break;
					case 18:
						currentModsBonusesLabels [0].text = "\n+ 50%能量再生";
						break;
					case 16:
						currentModsBonusesLabels [0].text = "\n+灵能免疫";
						break;
					}
					break;
				case "German":
					switch (mod) {
					case 15:
						currentModsBonusesLabels [0].text = "\n+ Regeneration der Gesundheit";
						break;
					case 17:
						currentModsBonusesLabels [0].text = "\n+ 3 zur Rüstung";
						break;
					case 18:
						currentModsBonusesLabels [0].text = "\n+ 50% zur Energierückgewinnung";
						break;
					case 16:
						currentModsBonusesLabels [0].text =  "\n+ psionische Immunität";
						break;
					}
					break;
				case "French":
					switch (mod) {
					case 15:
						currentModsBonusesLabels [0].text = "\n+ Régénération de la santé";
						break;
					case 17:
						currentModsBonusesLabels [0].text = "\n+ 3 à l'armure";
						break;
					case 18:
						currentModsBonusesLabels [0].text = "\n+ 50% de régénération d'énergie";
						break;
					case 16:
						currentModsBonusesLabels [0].text =  "\n+ immunité psionique";
						break;
					}
					break;
				case "Spanish":
					switch (mod) {
					case 15:
						currentModsBonusesLabels [0].text = "\n+ Regeneración de salud";
						break;
					case 17:
						currentModsBonusesLabels [0].text = "\n+ 3 a la armadura";
						break;
					case 18:
						currentModsBonusesLabels [0].text = "\n+ 50% de regeneración de energía";
						break;
					case 16:
						currentModsBonusesLabels [0].text =  "\n+ inmunidad psiónica";
						break;
					}
					break;
				}
			} else {
				currentModsIcons [0].enabled = false;
			}
		}
	}

	/// <summary>
	/// Fills the name and stat labels of the selected item. Each stat is the base stat plus the
	/// summed bonuses of the installed mods, and armor shows a name only.
	/// </summary>
	public void RefreshStats () {
		if (!weapons [chosen].isArmor) {
			if (weapons [chosen].isInv) {
				// Inventory weapons take their name and base stats from Character.weaponsData via
				// dataId.
				weaponName.text = Character.weaponsData [GameManager.instance.inventory [weapons [chosen].id].dataId].name;
				// Example: base damage 10 and turnsNeed 3 with Improved barrel and Light frame
				// receiver fitted give damage 12 and turns 2, since the turns column is
				// subtracted.
				int[] mods = GetModsBonuses (GameManager.instance.ModsFromString (GameManager.instance.inventory [weapons [chosen].id].mods));
				damageLabel.text = (Character.weaponsData [GameManager.instance.inventory [weapons [chosen].id].dataId].basicDamage + mods [0]).ToString ();
				// The coefficient is scaled to percent before the accuracy bonus is added.
				// Example: 0.5 with Improved barrel gives 50 + 5, shown as "55%".
				accuracyLabel.text = (Character.weaponsData [GameManager.instance.inventory [weapons [chosen].id].dataId].basicAccuracyKoefficent * 100 + mods [1]).ToString () + "%";
				bulletsLabel.text = (Character.weaponsData [GameManager.instance.inventory [weapons [chosen].id].dataId].projectilesAmount + mods [2]).ToString ();
				ammoLabel.text = (Character.weaponsData [GameManager.instance.inventory [weapons [chosen].id].dataId].maxAmmo + mods [3]).ToString ();
				turnsLabel.text = (Character.weaponsData [GameManager.instance.inventory [weapons [chosen].id].dataId].turnsNeed - mods [4]).ToString ();
			} else {
				
				// Squad weapons read base stats from the member's own weapon object. The member's
				// name is added in parentheses so equal weapons of different members can be told
				// apart.
				if (weapons [chosen].isMain) {
					weaponName.text = GameManager.instance.squad [weapons [chosen].id].weaponMain.name + " (" + GameManager.instance.squad [weapons [chosen].id].name + ")";
					int[] mods = GetModsBonuses (GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponMain.mods));
					damageLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponMain.basicDamage + mods [0]).ToString ();
					accuracyLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponMain.basicAccuracyKoefficent * 100 + mods [1]).ToString () + "%";
					bulletsLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponMain.projectilesAmount + mods [2]).ToString ();
					ammoLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponMain.maxAmmo + mods [3]).ToString ();
					turnsLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponMain.turnsNeed - mods [4]).ToString ();
				} else {
					weaponName.text = GameManager.instance.squad [weapons [chosen].id].weaponSecondary.name + " (" + GameManager.instance.squad [weapons [chosen].id].name + ")" ;
					int[] mods = GetModsBonuses (GameManager.instance.ModsFromString (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.mods));
					damageLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.basicDamage + mods [0]).ToString ();
					accuracyLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.basicAccuracyKoefficent * 100 + mods [1]).ToString () + "%";
					bulletsLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.projectilesAmount + mods [2]).ToString ();
					ammoLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.maxAmmo + mods [3]).ToString ();
					turnsLabel.text = (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.turnsNeed - mods [4]).ToString ();
				}
			}
		} else {
			// Armor has no weapon stats, so all five stat labels are blanked.
			if (weapons [chosen].isInv) {
				weaponName.text = Character.armorData [GameManager.instance.inventory [weapons [chosen].id].dataId].name;
				damageLabel.text = "";
				accuracyLabel.text = "";
				bulletsLabel.text = "";
				ammoLabel.text = "";
				turnsLabel.text = "";
			} else {
				weaponName.text = GameManager.instance.squad [weapons [chosen].id].armorItem.name + " (" + GameManager.instance.squad [weapons [chosen].id].name + ")";
				damageLabel.text = "";
				accuracyLabel.text = "";
				bulletsLabel.text = "";
				ammoLabel.text = "";
				turnsLabel.text = "";
			}
		}
	}

	/// <summary>
	/// Sums the eight bonus columns over all installed mods and skips negative ids, which mark
	/// empty slots. Each non-negative id must be a row of allModsBonuses, 0 to 14. Example: mods
	/// {0, 2, 5, -1} give damage 2, accuracy 5, bullets -1, ammo 2 and turns 1, with the rest 0.
	/// </summary>
	public int[] GetModsBonuses (int[] mods) {
		// New arrays start at zero, so an item with no mods gets all-zero bonuses.
		int[] ret = new int[8];
		for (int i = 0; i < mods.Length; i++) {
			if (mods [i] >= 0) {
				for (int z = 0; z < ret.Length; z++) {
					ret [z] += allModsBonuses [mods [i]] [z];
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Lists the mod ids that may be fitted into a slot for a weapon data id: slot 0 is barrel or
	/// blade, slot 1 magazine or implant, slot 2 receiver and slot 3 sights.
	/// </summary>
	public int[] GetPossibleModsForThisWeaponSlot (int weapon, int slot) {
		// Starts empty, so any slot or weapon id not matched below offers nothing.
		int[] possible = new int[0];
		switch (slot) {
		case 0:
			switch (weapon) {
			// Weapon ids 13 and 26 use blade mods in slot 0 and implants in slot 1 instead of gun
			// parts.
			case 13:
			case 26:
				possible = new int[]{ 10, 11 };
				break;
			default:
				// A one-element int array holds a single 0, so every other weapon is offered only
				// mod 0, Improved barrel.
				possible = new int[1];
				break;
			}
			break;
		case 1:
			switch (weapon) {
			case 13:
			case 26:
				possible = new int[]{ 12, 13, 14 };
				break;
			default:
				// Small and Huge ammo increase for every non-melee weapon.
				possible = new int[]{ 1, 2 };
				break;
			}
			break;
		case 2:
			switch (weapon) {
			case 13:
			case 26:
				possible = new int[0];
				break;
			case 0:
			case 1:
			case 2:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
				// These weapons may fit only Efficient or Powerful receiver.
				possible = new int[]{ 3, 6 };
				break;
			case 3:
			case 4:
			case 12:
			case 14:
			case 23:
				// These weapons also get Rapid and Light frame receivers, giving all four receiver
				// mods 3 to 6.
				possible = new int[]{ 3, 4, 5, 6 };
				break;
			// Weapon 22 gets every receiver except Light frame, id 5.
			case 22:
				possible = new int[]{ 3, 4, 6 };
				break;
			}
			break;
		case 3:
			switch (weapon) {
			case 0:
			case 1:
			case 2:
			case 7:
			case 8:
			case 13:
			case 19:
			case 20:
			case 26:
				possible = new int[0];
				break;
			case 3:
			case 4:
			case 5:
			case 6:
			case 9:
			case 10:
			case 11:
			case 12:
			case 16:
			case 18:
			case 23:
				// Sight mods 7 to 9 for the same weapon ids that RefreshCurrentMods shows with a
				// fourth slot.
				possible = new int[]{ 7, 8, 9 };
				break;
			}
			break;
		}
		return possible;
	}

	/// <summary>
	/// Handles a click on a slot button: remembers the slot, opens the option panel and builds one
	/// button per allowed mod with icon, name, costs and bonus text. Weapons get their options from
	/// GetPossibleModsForThisWeaponSlot, armor always gets mods 15 to 18.
	/// </summary>
	public void OnCurrentModClick (GameObject go) {
		// With nothing listed, chosen is -1 and the lookups below would fail, so the click is
		// ignored.
		if (createdInvWeapons.Count == 0) {
			return;
		}
		// The clicked object's name is parsed as the slot index 0 to 3.
		int modSlot = System.Convert.ToInt32 (go.name);
		// Kept for OnInstallMod, which runs on a later click and needs the slot.
		chosenSlot = modSlot;
		availableModsPanel.SetActive (true);
		// The options of the previous click are destroyed so only the current slot's options
		// remain.
		for (int i = 0; i < createdAvButtons.Count; i++) {
			Destroy (createdAvButtons [i]);
		}
		createdAvButtons.Clear ();
		int id = 0;
		if (!weapons [chosen].isArmor) {
			if (weapons [chosen].isInv) {
				id = GameManager.instance.inventory [weapons [chosen].id].dataId;
			} else {
				if (weapons [chosen].isMain) {
					id = GameManager.instance.squad [weapons [chosen].id].weaponMain.id;
				} else {
					id = GameManager.instance.squad [weapons [chosen].id].weaponSecondary.id;
				}
			}
			// The weapon data id, not the model number, chooses the options.
			int[] ids = GetPossibleModsForThisWeaponSlot (id, modSlot);
			for (int i = 0; i < ids.Length; i++) {
				GameObject go2 = NGUITools.AddChild (avParent, avPrefab);
				go2.SetActive (true);
				createdAvButtons.Add (go2);
				// Named with the mod id, which OnInstallMod parses back to look up prices and
				// install it.
				go2.name = ids [i].ToString ();
				// Options stack downward 135 units apart: y = 160, 25, -110 and -245 for the first
				// four.
				go2.transform.localPosition = new Vector3 (85, 160 - 135 * i, 0);
				go2.transform.Find ("icon").GetComponent<UISprite> ().spriteName = allModsIcons [ids [i]];
				go2.transform.Find ("name").GetComponent<UILabel> ().text = allModsNames [ids [i]];
				// Energy and money costs shown on the option, the same values OnInstallMod checks.
				go2.transform.Find ("enRequire").GetComponent<UILabel> ().text = energiesPrices [ids [i]].ToString ();
				go2.transform.Find ("crRequire").GetComponent<UILabel> ().text = moneyPrices [ids [i]].ToString ();
				go2.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
				// Built with the same sign rules as the slot labels in RefreshCurrentMods, but
				// with no line breaks between entries.
				string desc = "";
				switch (Localization.language) {
				case "English":
					if (allModsBonuses [ids [i]] [0] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [0] > 0 ? "+" : "") + allModsBonuses [ids [i]] [0] + " to damage";
					}
					if (allModsBonuses [ids [i]] [1] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [1] + " to accuracy";
					}
					if (allModsBonuses [ids [i]] [2] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [2] > 0 ? "+" : "") + allModsBonuses [ids [i]] [2] + " to bullets fired";
					}
					if (allModsBonuses [ids [i]] [3] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [3] + " to ammo capacity";
					}
					if (allModsBonuses [ids [i]] [4] > 0) {
						desc += "-" + allModsBonuses [ids [i]] [4] + " to action points to fire";
					}
					if (allModsBonuses [ids [i]] [5] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [5] + " to health";
					}
					if (allModsBonuses [ids [i]] [6] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [6] + " to speed";
					}
					if (allModsBonuses [ids [i]] [7] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [7] + " to dodge";
					}
					break;
				case "Russian":
					if (allModsBonuses [ids [i]] [0] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [0] > 0 ? "+" : "") + allModsBonuses [ids [i]] [0] + " к урону";
					}
					if (allModsBonuses [ids [i]] [1] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [1] + " к точности";
					}
					if (allModsBonuses [ids [i]] [2] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [2] > 0 ? "+" : "") + allModsBonuses [ids [i]] [2] + " к количеству пуль";
					}
					if (allModsBonuses [ids [i]] [3] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [3] + " к патронам";
					}
					if (allModsBonuses [ids [i]] [4] > 0) {
						desc += "-" + allModsBonuses [ids [i]] [4] + " к очкам действия для стрельбы";
					}
					if (allModsBonuses [ids [i]] [5] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [5] + " к здоровью";
					}
					if (allModsBonuses [ids [i]] [6] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [6] + " к скорости";
					}
					if (allModsBonuses [ids [i]] [7] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [7] + " к уклонению";
					}
					break;
				case "Chinese":
					if (allModsBonuses [ids [i]] [0] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [0] > 0 ? "+" : "") + allModsBonuses [ids [i]] [0] + " 傷害";
					}
					if (allModsBonuses [ids [i]] [1] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [1] +" 到準確度";
					}
					if (allModsBonuses [ids [i]] [2] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [2] > 0 ? "+" : "") + allModsBonuses [ids [i]] [2] + " 發射子彈";
					}
					if (allModsBonuses [ids [i]] [3] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [3] + " 彈藥容量";
					}
					if (allModsBonuses [ids [i]] [4] > 0) {
						desc += "-" + allModsBonuses [ids [i]] [4] + " 到行動點";
					}
					if (allModsBonuses [ids [i]] [5] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [5] + " 健康";
					}
					if (allModsBonuses [ids [i]] [6] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [6] + " 到速度";
					}
					if (allModsBonuses [ids [i]] [7] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [7] + " to dodge";
					}
					break;
				case "French":
					if (allModsBonuses [ids [i]] [0] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [0] > 0 ? "+" : "") + allModsBonuses [ids [i]] [0] + " aux dégâts";
					}
					if (allModsBonuses [ids [i]] [1] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [1] + " à la précision";
					}
					if (allModsBonuses [ids [i]] [2] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [2] > 0 ? "+" : "") + allModsBonuses [ids [i]] [2] + " aux balles tirées";
					}
					if (allModsBonuses [ids [i]] [3] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [3] + " à la capacité en munitions";
					}
					if (allModsBonuses [ids [i]] [4] > 0) {
						desc += "-" + allModsBonuses [ids [i]] [4] + " aux points d'action";
					}
					if (allModsBonuses [ids [i]] [5] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [5] + " à la santé";
					}
					if (allModsBonuses [ids [i]] [6] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [6] + " à la vitesse";
					}
					if (allModsBonuses [ids [i]] [7] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [7] + " to dodge";
					}
					break;
				case "German":
					if (allModsBonuses [ids [i]] [0] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [0] > 0 ? "+" : "") + allModsBonuses [ids [i]] [0] + " zu Schaden";
					}
					if (allModsBonuses [ids [i]] [1] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [1] + " auf Genauigkeit";
					}
					if (allModsBonuses [ids [i]] [2] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [2] > 0 ? "+" : "") + allModsBonuses [ids [i]] [2] + " auf abgefeuerte Kugeln";
					}
					if (allModsBonuses [ids [i]] [3] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [3] + " auf Munitionskapazität";
					}
					if (allModsBonuses [ids [i]] [4] > 0) {
						desc += "-" + allModsBonuses [ids [i]] [4] + " auf Aktionspunkte";
					}
					if (allModsBonuses [ids [i]] [5] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [5] + " zur Gesundheit";
					}
					if (allModsBonuses [ids [i]] [6] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [6] + " zu beschleunigen";
					}
					if (allModsBonuses [ids [i]] [7] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [7] + " to dodge";
					}
					break;
				case "Spanish":
					if (allModsBonuses [ids [i]] [0] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [0] > 0 ? "+" : "") + allModsBonuses [ids [i]] [0] + " al daño";
					}
					if (allModsBonuses [ids [i]] [1] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [1] + " a precisión";
					}
					if (allModsBonuses [ids [i]] [2] != 0) {
						desc += "" + (allModsBonuses [ids [i]] [2] > 0 ? "+" : "") + allModsBonuses [ids [i]] [2] + " a las balas disparadas";
					}
					if (allModsBonuses [ids [i]] [3] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [3] + " a la capacidad de munición";
					}
					if (allModsBonuses [ids [i]] [4] > 0) {
						desc += "-" + allModsBonuses [ids [i]] [4] + " a los puntos de acción para disparar";
					}
					if (allModsBonuses [ids [i]] [5] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [5] + " a la salud";
					}
					if (allModsBonuses [ids [i]] [6] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [6] + " a la velocidad";
					}
					if (allModsBonuses [ids [i]] [7] > 0) {
						desc += "+" + allModsBonuses [ids [i]] [7] + " para esquivar";
					}
					break;
				}
				go2.transform.Find ("description").GetComponent<UILabel> ().text = desc;
			}
		} else {
			if (weapons [chosen].isInv) {
				id = GameManager.instance.inventory [weapons [chosen].id].dataId;
			} else {
				id = GameManager.instance.squad [weapons [chosen].id].armorItem.id;
			}
			// Armor options are the same four mods whatever the armor is.
			int[] ids = new int[]{ 15, 16, 17, 18 };
			for (int i = 0; i < ids.Length; i++) {
				GameObject go2 = NGUITools.AddChild (avParent, avPrefab);
				go2.SetActive (true);
				createdAvButtons.Add (go2);
				go2.name = ids [i].ToString ();
				go2.transform.localPosition = new Vector3 (85, 160 - 135 * i, 0);
				go2.transform.Find ("icon").GetComponent<UISprite> ().spriteName = allModsIcons [ids [i]];
				go2.transform.Find ("name").GetComponent<UILabel> ().text = allModsNames [ids [i]];
				go2.transform.Find ("enRequire").GetComponent<UILabel> ().text = energiesPrices [ids [i]].ToString ();
				go2.transform.Find ("crRequire").GetComponent<UILabel> ().text = moneyPrices [ids [i]].ToString ();
				go2.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
				// Armor texts start with a line break and come from a fixed switch, because mods
				// 15 to 18 have no bonus rows.
				string desc = "";
				switch (Localization.language) {
				case "English":
					switch (ids [i]) {
					case 15:
						desc = "\n+ Health regeneration";
						break;
					case 17:
						desc = "\n+ 3 to armor";
						break;
					case 18:
						desc = "\n+ 50% energy regeneration";
						break;
					case 16:
						desc =  "\n+ psionic immunity";
						break;
					}
					break;
				case "Russian":
					switch (ids [i]) {
					case 15:
						desc = "\n+ к регенерации здоровья";
						break;
					case 17:
						desc = "\n+ 3 к броне";
						break;
					case 18:
						desc = "\n+ 50% регенерации энергии";
						break;
					case 16:
						desc =  "\n+ пси-невосприимчивость";
						break;
					}
					break;
				case "Chinese":
					switch (ids [i]) {
					case 15:
						desc = "\n+健康再生";
						break;
					case 17:
						desc = "\n+ 3护甲";
						break;
					case 18:
						desc = "\n+ 50%能量再生";
						break;
					case 16:
						desc = "\n+灵能免疫";
						break;
					}
					break;
				case "German":
					switch (ids [i]) {
					case 15:
						desc = "\n+ Regeneration der Gesundheit";
						break;
					case 17:
						desc = "\n+ 3 zur Rüstung";
						break;
					case 18:
						desc = "\n+ 50% zur Energierückgewinnung";
						break;
					case 16:
						desc =  "\n+ psionische Immunität";
						break;
					}
					break;
				case "French":
					switch (ids [i]) {
					case 15:
						desc = "\n+ Régénération de la santé";
						break;
					case 17:
						desc = "\n+ 3 à l'armure";
						break;
					case 18:
						desc = "\n+ 50% de régénération d'énergie";
						break;
					case 16:
						desc =  "\n+ immunité psionique";
						break;
					}
					break;
				case "Spanish":
					switch (ids [i]) {
					case 15:
						desc = "\n+ Regeneración de salud";
						break;
					case 17:
						desc = "\n+ 3 a la armadura";
						break;
					case 18:
						desc = "\n+ 50% de regeneración de energía";
						break;
					case 16:
						desc =  "\n+ inmunidad psiónica";
						break;
					}
					break;
				}
				go2.transform.Find ("description").GetComponent<UILabel> ().text = desc;
			}
		}
	}

	/// <summary>
	/// Hides the option panel only; chosenSlot and the built option buttons stay until the next
	/// slot click.
	/// </summary>
	public void CLoseAvailable () {
		availableModsPanel.SetActive (false);
	}

	/// <summary>
	/// Buys the clicked mod for the selected item and slot. It takes the mod id from the button
	/// name, checks and subtracts both costs, and updates the station and HUD counters. It then
	/// writes the mod into the item's mods string and refreshes every view.
	/// </summary>
	public void OnInstallMod (GameObject go) {
		int modId = System.Convert.ToInt32 (go.name);
		// Both costs are checked before anything is subtracted, so a purchase that cannot be paid
		// changes nothing and gives no feedback.
		if (GameManager.instance.currentEnergy < energiesPrices [modId]) {
			return;
		}
		if (GameManager.instance.currentMoney < moneyPrices [modId]) {
			return;
		}
		// The panel closes only on a successful purchase; on a refused one it stays open.
		availableModsPanel.SetActive (false);
		GameManager.instance.currentEnergy -= energiesPrices [modId];
		GameManager.instance.currentMoney -= moneyPrices [modId];
		currentEnergyLabel.text = GameManager.instance.currentEnergy.ToString ();
		currentMoneyLabel.text = GameManager.instance.currentMoney.ToString ();
		// The global HUD is updated as well, with energy shown as current over maximum, so it
		// matches after the station closes.
		GameManager.instance.energyLabel.text = GameManager.instance.currentEnergy.ToString () + "/" + GameManager.instance.GetMaxEnergy ();
		GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString ();
		if (!weapons [chosen].isArmor) {
			if (weapons [chosen].isInv) {
				// The inventory item is read into a local, changed and stored back at the same
				// index. This way the change reaches the list even if the element type is a value
				// type.
				GameManager.InventoryItem inv = GameManager.instance.inventory [weapons [chosen].id];
				// InsertMods receives the current string, the mod id and the slot picked in
				// OnCurrentModClick, and its result replaces the stored string.
				inv.mods = GameManager.instance.InsertMods (GameManager.instance.inventory [weapons [chosen].id].mods, modId, chosenSlot);
				GameManager.instance.inventory [weapons [chosen].id] = inv;
			} else {
				if (weapons [chosen].isMain) {
					GameManager.instance.squad [weapons [chosen].id].weaponMain.mods = GameManager.instance.InsertMods (GameManager.instance.squad [weapons [chosen].id].weaponMain.mods, modId, chosenSlot);
				} else {
					GameManager.instance.squad [weapons [chosen].id].weaponSecondary.mods = GameManager.instance.InsertMods (GameManager.instance.squad [weapons [chosen].id].weaponSecondary.mods, modId, chosenSlot);
				}
			}
		
		} else {
			if (weapons [chosen].isInv) {
				GameManager.InventoryItem inv = GameManager.instance.inventory [weapons [chosen].id];
				// Armor holds one mod, so the string is overwritten with the new id and any
				// previous armor mod is replaced without refund.
				inv.mods = modId.ToString ();
				GameManager.instance.inventory [weapons [chosen].id] = inv;
			} else {
				GameManager.instance.squad [weapons [chosen].id].armorItem.mods = modId.ToString ();
			}
		}
		// Slots, stats and model are all rebuilt from the updated mods string so the purchase
		// shows at once.
		RefreshCurrentMods ();
		RefreshStats ();
		RefreshModel (); 
		// Plays interface sound 14 through the AudioSource on the game camera object.
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource> ().PlayOneShot (GameManager.instance.interfaceSounds [14]);
	}



}

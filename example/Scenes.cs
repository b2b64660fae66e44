/*
 * Builds level objects by reflection. Build creates one root per script through Script<T>, which
 * adds the component to an inactive object and calls Wire. Wire reads the script's Spec and fills
 * each public field: preset values come from Values, a single GameObject or Component field
 * becomes a child named after the field, and an array becomes numbered children under a holder
 * with that name. AddParts adds the children and components listed in Children and wires any game
 * script it adds, so nested scripts get their own tables. Every root stays inactive until the end
 * of Build, after the station-level placement, so the scripts start only once all wiring is in
 * place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Builds the two levels as Unity loads them: each scene script is a root named after its
    /// class, each object wired into one of its fields is a child named after the field, and array
    /// items are named by index. A short table per script gives array sizes, prefab children, the
    /// inspector's values and the objects that start hidden.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The per-script table. A field missing from Sizes gets size 0, that is, an empty array.
        /// </summary>
        class Spec
        {
            /// <summary>
            /// Maps an array field's name to its length.
            /// </summary>
            public Dictionary<string, int> Sizes = new Dictionary<string, int>();
            /// <summary>Children of each item of an array, or of a prefab: "path:Type,Type" entries.</summary>
            public Dictionary<string, string> Children = new Dictionary<string, string>();
            /// <summary>
            /// Each factory runs once per wired script, so a lambda that builds a new list gives
            /// every script its own. A field with a value here gets no child objects.
            /// </summary>
            public Dictionary<string, Func<object>> Values = new Dictionary<string, Func<object>>();
            /// <summary>
            /// Hidden single objects, and every item of a hidden array, are deactivated right after
            /// they are made.
            /// </summary>
            public HashSet<string> Hidden = new HashSet<string>();
            /// <summary>
            /// These are kept inactive like hidden objects, but only single-object fields are
            /// checked against this set.
            /// </summary>
            public HashSet<string> Prefabs = new HashSet<string>();
        }

        /// <summary>
        /// The tables are keyed by the exact runtime type from GetType, so a subclass does not use
        /// its base's entry. Children strings are space-separated entries: "name:UILabel Edit
        /// Delete toggle:UIToggle" makes a child "name" with a UILabel, bare children "Edit" and
        /// "Delete", and "toggle" with a UIToggle, while ":WeaponSkin" puts the component on the
        /// item itself.
        /// </summary>
        static readonly Dictionary<Type, Spec> specs = new Dictionary<Type, Spec>
        {
            [typeof(SteamWorkshopManager)] = new Spec
            {
                Sizes = {
                    ["panels"] = 13, ["classabilitiesLabels"] = 7, ["abPassiveStats"] = 8, ["abTypesSubPanels"] = 5,
                    ["specEffectsBuff"] = SteamWorkshopManager.BuffSpecEffectsNames.Length,
                    ["SpecEffectsDirect"] = SteamWorkshopManager.DirectSpecEffectsNames.Length,
                    ["SpecEffectsGrenade"] = SteamWorkshopManager.GrenadeEffectsResourceNames.Length,
                    ["effectInputs"] = 9, ["weapInputs"] = 7, ["weapToggles"] = 3, ["weapLabels"] = 5, ["weaponModels"] = 5,
                    ["armorInputs"] = 8, ["armorModels"] = 4, ["helmetModels"] = 3, ["customEquipInputs"] = 10,
                    ["actionsGos"] = 4, ["defaultResultsGos"] = 5, ["successResultsGos"] = 3, ["failResultsGos"] = 3,
                    ["successActionGos"] = 3, ["failActionsGos"] = 3, ["afterBattleResultsGos"] = 4 },
                Children = {
                    ["modsPrefab"] = "name:UILabel Edit Delete toggle:UIToggle", ["modContentPrefab"] = "name:UILabel",
                    ["weaponModels"] = ":WeaponSkin", ["actionsGos"] = "label:UILabel", ["defaultResultsGos"] = "label:UILabel",
                    ["successResultsGos"] = "label:UILabel", ["failResultsGos"] = "label:UILabel", ["successActionGos"] = "label:UILabel",
                    ["failActionsGos"] = "label:UILabel", ["afterBattleResultsGos"] = "label:UILabel" },
                Values = {
                    ["buffSPecEffectsNames"] = () => SteamWorkshopManager.BuffSpecEffectsNames,
                    ["directSpecEffectNames"] = () => SteamWorkshopManager.DirectSpecEffectsNames,
                    ["grenadeSpecEffectNames"] = () => SteamWorkshopManager.GrenadeEffectsResourceNames,
                    ["weaponIconsNames"] = () => new[] { "Pistol1", "Rifle1", "Shotgun1", "Sniper1", "Blade1" },
                    ["armorIconsNames"] = () => new[] { "Armor1", "Armor2", "Helmet1" },
                    ["possibleModels"] = () => new List<int> { 0, 1, 2, 3, 4 } },
                Hidden = { "weaponModels", "armorModels", "helmetModels", "specEffectsBuff", "SpecEffectsDirect", "SpecEffectsGrenade" },
                Prefabs = { "modsPrefab", "modContentPrefab" },
            },
            [typeof(SteamWorkshopIntegrationManager)] = new Spec
            {
                Children = { ["listItemsPrefab"] = "name:UILabel description:UILabel icon:UITexture Subscribe Subscribe/label:UILabel thumbs:UILabel " +
                    "tUp:Collider tUp/image:UITexture tDown:Collider tDown/image:UITexture hearts:UILabel Fav:Collider Fav/image:UITexture slider:UISlider" },
                Prefabs = { "listItemsPrefab" },
            },
            [typeof(GameManager)] = new Spec
            {
                Sizes = { ["panels"] = 7, ["charCameraPos"] = 2, ["nodsButtons"] = 3, ["premadeModels"] = 23 },
                Children = { ["nodsButtons"] = "props:StationContentRandomization", ["premadeModels"] = "cameraPoint" },
                Values = {
                    ["interfaceSounds"] = () => Enumerable.Range(0, 15).Select(i => new AudioClip { name = "sound" + i }).ToArray(),
                    ["cameraScript"] = () => null, ["sharedReturnButton"] = () => null,
                    ["currentMoney"] = () => 100, ["currentEnergy"] = () => 30, ["maxEnergy"] = () => 50,
                    ["squad"] = () => new List<Character> { Soldier("Soldier 1", 3, 0, 0), Soldier("Soldier 2", 13, 24, 1) },
                    ["inventory"] = () => new List<GameManager.InventoryItem> {
                        Item(GameManager.InvItemType.weapon, 7, Character.weaponsData[7].icon, "-1/-1/-1/-1", false),
                        Item(GameManager.InvItemType.armor, 2, Character.armorData[2].icon, "", false),
                        Item(GameManager.InvItemType.armor, 8, Character.armorData[8].icon, "", true) } },
                Hidden = { "premadeModels", "returnFromChars", "stationQuickMenuGo" },
            },
            [typeof(StationContentRandomization)] = new Spec { Sizes = { ["randomizableObjects"] = 6 } },
            [typeof(StationButton)] = new Spec { Hidden = { "selectionEffect" } },
            [typeof(WeaponsModManager)] = new Spec
            {
                Sizes = { ["models"] = Character.weaponsData.Length, ["currentModsButtons"] = 4, ["currentModsBonusesLabels"] = 4, ["currentModsIcons"] = 4 },
                Children = { ["invWeaponPrefab"] = "icon:UISprite high:UISprite",
                    ["avPrefab"] = "icon:UISprite name:UILabel enRequire:UILabel crRequire:UILabel description:UILabel" },
                Values = { ["attachmentModels"] = () => new WeaponsModManager.AttachmentModels[Character.weaponsData.Length] },
                Hidden = { "models", "availableModsPanel" },
                Prefabs = { "invWeaponPrefab", "avPrefab" },
            },
        };

        /// <summary>Builds level 0, the station, or level 1, the mod editor. Set as the engine's level builder.</summary>
        public static void Build(int level)
        {
            List<GameObject> roots = new List<GameObject>();
            // Level 1 builds the mod editor, and every other level number builds the station.
            if (level == 1)
            {
                roots.Add(Script<SteamWorkshopManager>().gameObject);
                roots.Add(Script<SteamWorkshopIntegrationManager>().gameObject);
            }
            else
            {
                // The scripts are created in this order, but none of them runs yet because each
                // root is still inactive.
                GameManager game = Script<GameManager>();
                GameCameraMovement camera = Script<GameCameraMovement>();
                camera.gameObject.AddComponent<AudioSource>();
                InterfaceManager ui = Script<InterfaceManager>();
                ModImplementationManager loader = Script<ModImplementationManager>();
                WeaponsModManager station = Script<WeaponsModManager>();
                roots.AddRange(new[] { game.gameObject, camera.gameObject, ui.gameObject, loader.gameObject, station.gameObject });

                // The table sets cameraScript to null, so it is pointed at the camera built just
                // above.
                game.cameraScript = camera;
                // The table hides all premade models, and model 0 is shown again here.
                game.premadeModels[0].SetActive(true);
                for (int i = 0; i < game.premadeModels.Length; i++)
                {
                    // "cameraPoint" exists because the table gives each premade model that child.
                    // For example, model 3's point sits at (30, 2, -5).
                    game.premadeModels[i].transform.Find("cameraPoint").localPosition = new Vector3(i * 10, 2, -5);
                }
                for (int i = 0; i < game.nodsButtons.Length; i++)
                {
                    // The node buttons are spaced 20 units apart along x, all at z 30.
                    game.nodsButtons[i].transform.localPosition = new Vector3(20 * i, 0, 30);
                }
                GameObject buttons = new GameObject("StationButtons");
                // The container stays inactive while its buttons are wired, and it is switched on
                // with the other roots at the end.
                buttons.SetActive(false);
                roots.Add(buttons);
                // Name, type, the model shown and the model hidden by each station button. The bar has
                // a return button of its own; the shops re-point the shared one.
                var table = new[] { ("ReturnToShip", StationButton.StationButtonType.ReturnToShip, 0, 0), ("Bar", StationButton.StationButtonType.Bar, 1, 0),
                    ("ShipService", StationButton.StationButtonType.ShipService, 2, 0), ("WeaponsShop", StationButton.StationButtonType.WeaponsShop, 3, 0),
                    ("ReturnFromBar", StationButton.StationButtonType.ReturnToStation, 0, 1), ("ReturnToStation", StationButton.StationButtonType.ReturnToStation, 0, 0) };
                // For example, ReturnFromBar shows model 0 and hides model 1, the bar's model.
                foreach (var (name, type, shown, hidden) in table)
                {
                    GameObject go = new GameObject(name);
                    go.transform.SetParent(buttons.transform);
                    go.AddComponent<Collider>();
                    StationButton button = go.AddComponent<StationButton>();
                    // Wire hides the button's selectionEffect and creates its cameraGoTo child
                    // before that child is positioned below.
                    Wire(button);
                    button.type = type;
                    button.activationModel = shown;
                    button.deactiovationModel = hidden;
                    // x follows the shown model, so WeaponsShop (model 3) gets (30, 5, -10), above
                    // that model's camera point at x 30.
                    button.cameraGoTo.localPosition = new Vector3(10 * shown, 5, -10);
                }
                // The table leaves the shared button null, so it is set to the ReturnToStation
                // button found under the container.
                game.sharedReturnButton = buttons.transform.Find("ReturnToStation").GetComponent<StationButton>();

                // The table only allocates this array, so no holder exists yet and Child creates
                // it here.
                GameObject parent = Child(station.gameObject, "attachmentModels");
                for (int i = 0; i < station.attachmentModels.Length; i++)
                {
                    // One attachment a weapon mod id (0 to 14) on each preview model.
                    station.attachmentModels[i].attachments = Items(Child(Child(parent, i.ToString()), "attachments"), 15, typeof(GameObject), "").Cast<GameObject>().ToArray();
                    // Every attachment starts hidden.
                    foreach (GameObject a in station.attachmentModels[i].attachments) a.SetActive(false);
                }
                // With the prefab's "high" sprite disabled, show leaves it out of the listing.
                station.invWeaponPrefab.transform.Find("high").GetComponent<UISprite>().enabled = false;
            }
            // The roots are activated last, after all wiring and placement.
            foreach (GameObject root in roots) root.SetActive(true);
        }

        static T Script<T>() where T : MonoBehaviour
        {
            // The object is deactivated before the component is added, so in Unity terms the
            // script's Awake waits until its root is switched on.
            GameObject root = new GameObject(typeof(T).Name);
            root.SetActive(false);
            T script = root.AddComponent<T>();
            Wire(script);
            return script;
        }

        /// <summary>Fills the script's public fields from its table, as the scene file holds them.</summary>
        static void Wire(MonoBehaviour script)
        {
            // A script with no table gets an empty Spec, so its arrays are empty and each single
            // scene field still gets a plain child.
            Spec spec = specs.TryGetValue(script.GetType(), out Spec s) ? s : new Spec();
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Fields declared in the engine's assembly are skipped, so only the game's own
                // fields are filled.
                if (f.DeclaringType.Assembly == typeof(MonoBehaviour).Assembly) continue;
                // A preset value takes priority over child creation.
                if (spec.Values.TryGetValue(f.Name, out Func<object> value))
                {
                    f.SetValue(script, value());
                    continue;
                }
                Type t = f.FieldType;
                // A field with no entry leaves children null, which AddParts ignores.
                spec.Children.TryGetValue(f.Name, out string children);
                // Only arrays of GameObjects or Components are built; other arrays and plain
                // fields keep what the script gives them.
                if (t.IsArray && IsSceneType(t.GetElementType()))
                {
                    spec.Sizes.TryGetValue(f.Name, out int size);
                    GameObject holder = Child(script.gameObject, f.Name);
                    Array items = Items(holder, size, t.GetElementType(), children);
                    if (spec.Hidden.Contains(f.Name)) foreach (object o in items) ObjectOf(o).SetActive(false);
                    f.SetValue(script, items);
                }
                else if (IsSceneType(t))
                {
                    GameObject go = Child(script.gameObject, f.Name);
                    AddParts(go, children);
                    if (spec.Hidden.Contains(f.Name) || spec.Prefabs.Contains(f.Name)) go.SetActive(false);
                    // A GameObject field gets the child itself, and a component field gets the
                    // child's existing or newly added component of that type.
                    f.SetValue(script, t == typeof(GameObject) ? go : Part(go, t));
                }
            }
        }

        /// <summary>
        /// This is true for GameObject and for every Component type, including Transform and all
        /// behaviours.
        /// </summary>
        static bool IsSceneType(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        /// <summary>
        /// The array items are either GameObjects or Components, so this gives the object that owns
        /// each one.
        /// </summary>
        static GameObject ObjectOf(object o) { return o as GameObject ?? ((Component)o).gameObject; }

        /// <summary>
        /// When the children entry has already added a component of the field's type, that
        /// component is reused instead of adding a second one.
        /// </summary>
        static Component Part(GameObject go, Type t) { return go.GetComponent(t) ?? go.AddComponent(t); }

        static GameObject Child(GameObject parent, string name)
        {
            // An existing child of that name is reused, so an entry like "Subscribe/label"
            // attaches to the "Subscribe" made by an earlier entry.
            Transform found = parent.transform.Find(name);
            if (found != null) return found.gameObject;
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        static Array Items(GameObject holder, int size, Type type, string children)
        {
            // Size 0 gives an empty array with no children under the holder.
            Array items = Array.CreateInstance(type, size);
            for (int i = 0; i < size; i++)
            {
                // Items are named by index, from "0" up to size minus 1.
                GameObject go = Child(holder, i.ToString());
                AddParts(go, children);
                items.SetValue(type == typeof(GameObject) ? go : Part(go, type), i);
            }
            return items;
        }

        /// <summary>Adds "path:Type,Type" entries: a child at path (or the object itself for an empty path) with those components.</summary>
        static void AddParts(GameObject go, string children)
        {
            if (string.IsNullOrEmpty(children)) return;
            // An entry with no type list only creates the child, as "Edit" does.
            foreach (string entry in children.Split(' '))
            {
                string[] parts = entry.Split(':');
                GameObject target = go;
                // A slash path makes or reuses one level at a time, and an empty path puts the
                // components on the object itself.
                if (parts[0].Length > 0) foreach (string name in parts[0].Split('/')) target = Child(target, name);
                if (parts.Length < 2) continue;
                foreach (string typeName in parts[1].Split(','))
                {
                    // Each comma-separated type name is added as its own component.
                    Component c = target.AddComponent(FindType(typeName));
                    // Game scripts added this way are wired at once. For example, each node
                    // button's StationContentRandomization gets its 6 randomizableObjects from its
                    // own table.
                    if (c is MonoBehaviour mb && mb.GetType().Assembly == typeof(GameManager).Assembly) Wire(mb);
                }
            }
        }

        static Type FindType(string name)
        {
            // Each assembly is tried in order, first with the plain name and then with the
            // "UnityEngine." prefix. First throws InvalidOperationException if no assembly has the
            // type.
            return new[] { typeof(GameManager).Assembly, typeof(MonoBehaviour).Assembly, typeof(UILabel).Assembly }
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(t => t != null);
        }

        static Character Soldier(string name, int main, int secondary, int armor)
        {
            Character c = new Character();
            c.name = name;
            // The table entries are copied, so setting this soldier's mods leaves the shared
            // weaponsData and armorData unchanged.
            c.weaponMain = Copy(Character.weaponsData[main]);
            c.weaponMain.mods = "-1/-1/-1/-1";
            c.weaponSecondary = Copy(Character.weaponsData[secondary]);
            c.weaponSecondary.mods = "-1/-1/-1/-1";
            c.armorItem = Copy(Character.armorData[armor]);
            c.armorItem.mods = "";
            return c;
        }

        static GameManager.InventoryItem Item(GameManager.InvItemType type, int dataId, string icon, string mods, bool helmet)
        {
            return new GameManager.InventoryItem { type = type, dataId = dataId, Icon = icon, mods = mods, isHelmet = helmet };
        }

        static T Copy<T>(T original)
        {
            // This calls object's protected MemberwiseClone by reflection. The copy is shallow, so
            // objects referenced from the fields are shared with the original.
            return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(original, null);
        }
    }
}

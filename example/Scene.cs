// The engine's part of the example: builds in code what the game's scene and prefabs would hold (no scene or prefab
// came with the scripts), with blank placeholder art, and fills the Resources table.
using System;
using SytaVex;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Assembles both scenes and every prefab the game scripts reference, wiring each script's
    /// serialized fields by hand. The helpers region creates named children, UI rects,
    /// material-only renderers and boxes.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Sky sprites are registered as Sprites/Skies/sky1 up to sky3.
        /// </summary>
        public const int NB_SKIES = 3;
        /// <summary>
        /// One character prefab and one character sprite per entry of Characters.infos, numbered
        /// from 1.
        /// </summary>
        public static readonly int NB_CHARACTERS = Characters.infos.Length;
        /// <summary>
        /// Canvas size in pixels. Driver.Start sets the screen resolution to match, and every
        /// full-screen menu uses it.
        /// </summary>
        public const float WIDTH = 1242;
        public const float HEIGHT = 2208;

        /// <summary>
        /// Parent of every prefab. Build assigns it before anything uses it, so Prefab, PopupRoot
        /// and the other helpers that parent to it must run after that.
        /// </summary>
        private static Transform prefabs;

        /// <summary>
        /// Builds the park scene, then the game scene, each inactive until filled, and wakes them in that order.
        /// </summary>
        public static Game Build()
        {
            GameObject holder = new GameObject("Prefabs");
            // Deactivated before any prefab goes under it, so in Unity's model no prefab component
            // becomes active while parked here.
            holder.SetActive(false);
            prefabs = holder.transform;
            new GameObject("EventSystem").AddComponent<EventSystem>();
            // Must follow the assignment of prefabs, since the character, platform and beam
            // prefabs are parented to it.
            FillResources();

            GameObject scenePark = new GameObject("scenePark");
            // Both scene roots stay inactive while their children are added and wired, so no
            // script is activated before its references are set.
            scenePark.SetActive(false);
            GameObject sceneGame = new GameObject("sceneGame");
            sceneGame.SetActive(false);

            // The resources manager lives under sceneGame. It is filled first because both
            // BuildPark and BuildGame take it.
            ResourcesManager rm = Child("resourcesManager", sceneGame.transform).AddComponent<ResourcesManager>();
            FillPrefabs(rm);
            Park park = BuildPark(scenePark, sceneGame, rm);
            Game game = BuildGame(sceneGame, scenePark, park, rm);

            // The park is woken before the game, the order the summary gives.
            scenePark.SetActive(true);
            sceneGame.SetActive(true);
            return game;
        }

        #region helpers

        private static GameObject Child(string name, Transform parent, params Type[] types)
        {
            GameObject go = new GameObject(name);
            // worldPositionStays false keeps the child's local position, rotation and scale as
            // created, under the new parent.
            go.transform.SetParent(parent, false);
            // Components are added in the order given.
            foreach (Type t in types)
            {
                go.AddComponent(t);
            }
            return go;
        }

        private static GameObject Child(string name, Transform parent, Vector3 position, params Type[] types)
        {
            GameObject go = Child(name, parent, types);
            go.transform.localPosition = position;
            return go;
        }

        private static GameObject Prefab(string name, params Type[] types)
        {
            return Child(name, prefabs, types);
        }

        private static MeshRenderer Mesh(GameObject go, params string[] materials)
        {
            MeshRenderer r = go.AddComponent<MeshRenderer>();
            // One fresh Material per name, in argument order, so material slot indices follow the
            // names. No mesh or mesh filter is added.
            Material[] m = new Material[materials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                m[i] = new Material(materials[i]);
            }
            r.materials = m;
            return r;
        }

        private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
        {
            BoxCollider b = go.AddComponent<BoxCollider>();
            b.center = center;
            b.size = size;
            b.isTrigger = trigger;
            return b;
        }

        private static Sprite Blank(string name, int width = 4, int height = 4)
        {
            // The sprite covers the whole width x height texture with a centred pivot. The default
            // is 4 x 4.
            Sprite s = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        private static RectTransform Ui(string name, Transform parent, float x, float y, float w, float h, params Type[] types)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            // Layer 5 is Unity's built-in UI layer.
            go.layer = 5;
            go.transform.SetParent(parent, false);
            foreach (Type t in types)
            {
                go.AddComponent(t);
            }
            RectTransform r = (RectTransform)go.transform;
            // Anchors and pivot keep their centred defaults, so (x, y) is an offset from the
            // centre of the parent rect and (w, h) is the full size.
            r.anchoredPosition = new Vector2(x, y);
            r.sizeDelta = new Vector2(w, h);
            return r;
        }

        private static RectTransform Canvas(string name, Transform parent)
        {
            // Full-screen rect of WIDTH x HEIGHT, offset by (621, 1104) from its parent.
            return Ui(name, parent, WIDTH / 2, HEIGHT / 2, WIDTH, HEIGHT, typeof(Canvas));
        }

        private static Button Btn(string name, Transform parent, float x, float y, float w = 300, float h = 150)
        {
            // The Image gives the button a graphic. The default size is 300 x 150.
            return Ui(name, parent, x, y, w, h, typeof(Image), typeof(Button)).GetComponent<Button>();
        }

        private static Text Txt(string name, Transform parent, float x, float y, string text = "")
        {
            Text t = Ui(name, parent, x, y, 400, 100, typeof(Text)).GetComponent<Text>();
            t.text = text;
            // Labels do not take raycasts, so a label placed over a button does not block touches
            // meant for that button.
            t.raycastTarget = false;
            return t;
        }

        private static Image Img(string name, Transform parent, float x, float y, float w = 100, float h = 100)
        {
            return Ui(name, parent, x, y, w, h, typeof(Image)).GetComponent<Image>();
        }

        private static ParkActivity.Slot[] Slots(Transform parent, params Vector3[] positions)
        {
            ParkActivity.Slot[] slots = new ParkActivity.Slot[positions.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                // Slots are named slot1, slot2 and so on at the given local positions. Array order
                // follows argument order.
                slots[i] = new ParkActivity.Slot { transform = Child("slot" + (i + 1), parent, positions[i]).transform };
            }
            return slots;
        }

        #endregion

        private static void FillResources()
        {
            for (int i = 1; i <= NB_SKIES; i++)
            {
                // Column 0 of a sky holds its colours: water, slot bottom, slot top, pillar, beam.
                Sprite sky = Blank("sky" + i, 1, 5);
                for (int y = 0; y < 5; y++)
                {
                    // Red rises and blue falls with the sky index, and green rises with the row.
                    // For sky 3, row 2 is (1, 0.4, 0).
                    sky.texture.SetPixel(0, y, new Color(i / (float)NB_SKIES, y / 5f, 1f - i / (float)NB_SKIES));
                }
                Resources.Add("Sprites/Skies/sky" + i, sky);
            }
            for (int i = 1; i <= NB_CHARACTERS; i++)
            {
                GameObject character = Prefab("character" + i);
                // The model is a child named main_character with two material slots: the
                // per-character body material first, then eyes.
                Mesh(Child("main_character", character.transform), "_4body" + i, "eyes");
                Resources.Add("Characters/character" + i, character);
                Resources.Add("Sprites/Characters/character" + i, Blank("character" + i));
            }
            GameObject platform = Prefab("platform1");
            // Material order is bottom then top.
            Mesh(platform, "platformBottom", "platformTop");
            Resources.Add("Platforms/platform1", platform);
            GameObject beam = Prefab("beam1");
            Mesh(beam, "beam");
            Resources.Add("Beams/beam1", beam);
        }

        private static Player PlayerObject(string name, Transform parent)
        {
            // Used both for the player prefab and for the in-game player. Layer 9 and the Player
            // tag are set before the components are added.
            GameObject go = Child(name, parent);
            go.tag = "Player";
            go.layer = 9;
            // A 1.6-high box centred at y 0.8 puts the box's bottom at the object's origin.
            Box(go, new Vector3(0, 0.8f, 0), new Vector3(0.6f, 1.6f, 0.6f));
            Player player = go.AddComponent<Player>();
            GameObject pseudo = Child("playerPseudo", go.transform, typeof(Canvas));
            // The name canvas floats 2.6 above the feet, higher than the 1.6 box.
            pseudo.transform.localPosition = new Vector3(0, 2.6f, 0);
            player.playerPseudo = pseudo.AddComponent<PlayerPseudo>();
            player.playerPseudo.pseudoText = Txt("pseudoText", pseudo.transform, 0, 0);
            return player;
        }

        private static GameObject DiamondObject(string name, Transform parent)
        {
            GameObject go = Child(name, parent);
            Mesh(go, "diamond");
            // A trigger, so the diamond reports overlaps instead of blocking movement.
            Box(go, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
            go.AddComponent<Diamond>();
            return go;
        }

        /// <summary>
        /// With confirm, two buttons sit at x -250 and 250. Without it, only buttonLeft is made,
        /// centred at x 0, and buttonRight is left unassigned. The buttons are children of content,
        /// beside buttonGroups rather than inside it.
        /// </summary>
        private static GameObject PopUpObject(string name, bool confirm)
        {
            RectTransform root = Canvas(name, prefabs);
            PopUp popup = root.gameObject.AddComponent<PopUp>();
            Transform content = Img("content", root, 0, 0, 1000, 900).transform;
            popup.content = content.gameObject;
            popup.titleText = Txt("titleText", content, 0, 350);
            popup.mainText = Txt("mainText", content, 0, 100);
            popup.buttonGroups = Ui("buttonGroups", content, 0, 0, 800, 300).gameObject;
            popup.buttonLeft = Btn("buttonLeft", content, confirm ? -250 : 0, -300);
            popup.buttonLeftText = Txt("buttonLeftText", popup.buttonLeft.transform, 0, 0);
            if (confirm)
            {
                popup.buttonRight = Btn("buttonRight", content, 250, -300);
                popup.buttonRightText = Txt("buttonRightText", popup.buttonRight.transform, 0, 0);
            }
            return root.gameObject;
        }

        /// <summary>
        /// Makes a full-screen canvas prefab carrying T and returns its 1000 x 1400 content image,
        /// where callers add their buttons. The added component comes back through the out
        /// parameter.
        /// </summary>
        private static Transform PopupRoot<T>(string name, out T component) where T : MonoBehaviour
        {
            RectTransform root = Canvas(name, prefabs);
            component = root.gameObject.AddComponent<T>();
            return Img("content", root, 0, 0, 1000, 1400).transform;
        }

        private static GameObject Activity(string name)
        {
            GameObject go = Prefab(name);
            // Activities share layer 14 and a 4 x 2 x 4 box whose bottom sits at the origin.
            go.layer = 14;
            Box(go, new Vector3(0, 1, 0), new Vector3(4, 2, 4));
            // The material is named after the lowercased prefab name, e.g. "toboggan" for
            // Toboggan.
            Mesh(go, name.ToLowerInvariant());
            return go;
        }

        /// <summary>
        /// Fills the ResourcesManager fields one prefab at a time. Every object built here sits
        /// under the inactive holder, while the icons are bare sprites.
        /// </summary>
        private static void FillPrefabs(ResourcesManager rm)
        {
            rm.PlayerSlot = Prefab("PlayerSlot", typeof(PlayerSlot));
            Box(rm.PlayerSlot, Vector3.zero, new Vector3(1.2f, 1f, 1.2f));
            rm.Player = PlayerObject("Player", prefabs).gameObject;
            rm.PlayerName = Txt("PlayerName", prefabs, 0, 0).gameObject;
            rm.Beam = Prefab("Beam");
            rm.Beam.tag = "Beam";
            // A trigger box 6 long along z, centred at z 3, so it spans z 0 to 6 from the beam's
            // origin.
            Box(rm.Beam, new Vector3(0, 0.3f, 3f), new Vector3(0.1f, 0.2f, 6f), true);
            rm.Beam.AddComponent<Beam>();

            Transform content = PopupRoot("popupSetting", out PopupSetting setting);
            setting.content = content.gameObject;
            setting.buttonClose = Btn("buttonClose", content, 400, 600, 150, 150);
            setting.buttonSoundEffect = Btn("buttonSoundEffect", content, 0, 300);
            setting.buttonVibration = Btn("buttonVibration", content, 0, 100);
            setting.buttonRestorePurchase = Btn("buttonRestorePurchase", content, 0, -100);
            setting.buttonDataPrivacy = Btn("buttonDataPrivacy", content, 0, -300);
            rm.popupSetting = setting.gameObject;

            rm.diamond = DiamondObject("diamond", prefabs);
            rm.popUpConfirm = PopUpObject("popUpConfirm", true);
            rm.popUpAlert = PopUpObject("popUpAlert", false);
            rm.popUpMenu = PopUpObject("popUpMenu", false);
            rm.button = Btn("button", prefabs, 0, 0).gameObject;

            content = PopupRoot("popUpCharacters", out PopupCharacters characters);
            characters.content = content.gameObject;
            characters.characters = Ui("characters", content, 0, 100, 800, 400).gameObject;
            characters.bLater = Btn("bLater", content, -250, -500);
            characters.bGo = Btn("bGo", content, 250, -500);
            rm.popUpCharacters = characters.gameObject;

            content = PopupRoot("popUpUnlockableItem", out PopupUnlackableParkItem unlockable);
            unlockable.content = content.gameObject;
            // Seven images, one per ParkMapElement.Activity value 0 to 6, each named by its enum
            // name. They are spaced 150 apart from x -450 to 450 and all start hidden.
            unlockable.contents = new Image[7];
            for (int i = 0; i < 7; i++)
            {
                unlockable.contents[i] = Img(((ParkMapElement.Activity)i).ToString(), content, -450 + i * 150, 200);
                unlockable.contents[i].gameObject.SetActive(false);
            }
            unlockable.parkMapElement = Img("parkMapElement", content, 0, -100);
            unlockable.bLater = Btn("bLater", content, -250, -500);
            unlockable.bGo = Btn("bGo", content, 250, -500);
            rm.popUpUnlockableItem = unlockable.gameObject;

            rm.FXWin = Prefab("FXWin", typeof(FXAutoDestroy));
            rm.FXImpact = Prefab("FXImpact", typeof(FXAutoDestroy));
            rm.FXImpactDouble = Prefab("FXImpactDouble", typeof(FXAutoDestroy));
            rm.FXFloatingText = Prefab("FXFloatingText", typeof(TextMesh), typeof(Floating));
            rm.FXUnlockItem = Prefab("FXUnlockItem", typeof(FXAutoDestroy));
            rm.FXFallInWater = Prefab("FXFallInWater", typeof(FXAutoDestroy));
            // Empty controllers that carry only a name.
            rm.animatorControllerGame = new RuntimeAnimatorController { name = "game" };
            rm.animatorControllerPark = new RuntimeAnimatorController { name = "park" };

            // Theme cell: the button is the cell itself, with sky, level count, lock and selection
            // mark as children.
            RectTransform theme = Ui("MCTheme", prefabs, 0, 0, 300, 380, typeof(Image), typeof(Button), typeof(Theme));
            Theme t = theme.GetComponent<Theme>();
            t.button = theme.GetComponent<Button>();
            t.iSky = Img("iSky", theme, 0, 0, 280, 360);
            t.tLevels = Txt("tLevels", theme, 0, -150);
            t.iLocked = Img("iLocked", theme, 0, 0);
            t.iSelected = Img("iSelected", theme, 100, 150, 60, 60);
            rm.MCTheme = theme.gameObject;

            // Character cell laid out like the theme cell, with separate locked and unlocked
            // images.
            RectTransform cell = Ui("MCCharacter", prefabs, 0, 0, 300, 380, typeof(Image), typeof(Button), typeof(Character));
            Character c = cell.GetComponent<Character>();
            c.button = cell.GetComponent<Button>();
            c.iCharacter = Img("iCharacter", cell, 0, 40, 250, 250);
            c.tDiamonds = Txt("tDiamonds", cell, 0, -150);
            c.iLocked = Img("iLocked", cell, 0, 0);
            c.iUnlocked = Img("iUnlocked", cell, 0, 0);
            c.iSelected = Img("iSelected", cell, 100, 150, 60, 60);
            rm.MCCharacter = cell.gameObject;

            RectTransform challenge = Ui("Challenge", prefabs, 0, 0, 202, 202, typeof(Image), typeof(Button), typeof(Challenge));
            Challenge ch = challenge.GetComponent<Challenge>();
            ch.button = challenge.GetComponent<Button>();
            ch.tNum = Txt("tNum", challenge, 0, 0);
            ch.iDone = Img("iDone", challenge, 60, 60, 60, 60);
            rm.Challenge = challenge.gameObject;

            RectTransform line = Ui("ChallengeLine", prefabs, 0, 0, 900, 160, typeof(ChallengeLine));
            ChallengeLine l = line.GetComponent<ChallengeLine>();
            l.tIco = Img("tIco", line, -350, 0);
            l.tCheck = Img("tCheck", line, 350, 0);
            l.tCounter = Txt("tCounter", line, -150, 0);
            l.tLabel = Txt("tLabel", line, 100, 0);
            rm.ChallengeLine = line.gameObject;

            rm.IcoSimpleJump = Blank("IcoSimpleJump");
            rm.IcoDoubleJump = Blank("IcoDoubleJump");
            rm.IcoSeconds = Blank("IcoSeconds");
            rm.IcoPoints = Blank("IcoPoints");
            rm.IcoBadcule = Blank("IcoBadcule");
            rm.IcoBench = Blank("IcoBench");
            rm.IcoSandbox = Blank("IcoSandbox");
            rm.IcoSwing = Blank("IcoSwing");
            rm.IcoToboggan = Blank("IcoToboggan");
            rm.IcoTree = Blank("IcoTree");
            rm.IcoTurnstile = Blank("IcoTurnstile");
            rm.EditButtonSpriteOn = Blank("EditButtonSpriteOn");
            rm.EditButtonSpriteOff = Blank("EditButtonSpriteOff");

            GameObject visitor = Prefab("ParkCharacter");
            // Layer 10, with a box whose bottom sits at the origin like the player's.
            visitor.layer = 10;
            Box(visitor, new Vector3(0, 0.8f, 0), new Vector3(1f, 1.6f, 1f));
            // Walking speed comes from ParkCharacter.SPEED.
            visitor.AddComponent<NavMeshAgent>().speed = ParkCharacter.SPEED;
            ParkCharacter pc = visitor.AddComponent<ParkCharacter>();
            pc.selected = Child("selected", visitor.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            GameObject bubble = Child("infobulle", visitor.transform, typeof(Canvas));
            bubble.transform.localPosition = new Vector3(0, 3, 0);
            pc._infobulle = bubble.AddComponent<Infobulle>();
            // The bubble holds a reference back to its character. Its 1 x 1 image takes no
            // raycasts.
            pc._infobulle.parkCharacter = pc;
            pc._infobulle.infobulle = Img("infobulle", bubble.transform, 0, 0, 1, 1);
            pc._infobulle.infobulle.raycastTarget = false;
            rm.ParkCharacter = visitor;

            GameObject tile = Prefab("ParkMapElement", typeof(NavMeshSurface));
            ParkMapElement pme = tile.AddComponent<ParkMapElement>();
            pme.navMeshSurface = tile.GetComponent<NavMeshSurface>();
            pme.element = Child("element", tile.transform);
            Mesh(pme.element, "ground");
            // The ground box is SIZE x SIZE. Its centre at -0.1 with height 0.2 puts its top face
            // at y 0.
            Box(pme.element, new Vector3(0, -0.1f, 0), new Vector3(ParkMapElement.SIZE, 0.2f, ParkMapElement.SIZE));
            pme.unlock = Child("unlock", tile.transform);
            // The unlock marker uses layer 11 and the add-activity area uses layer 13. The
            // add-activity area has a box but no mesh.
            pme.unlock.layer = 11;
            Mesh(pme.unlock, "unlock");
            Box(pme.unlock, new Vector3(0, 0.5f, 0), new Vector3(4, 1, 4));
            pme.buttonsAddActivities = Child("buttonsAddActivities", tile.transform);
            pme.buttonsAddActivities.layer = 13;
            Box(pme.buttonsAddActivities, new Vector3(0, 0.5f, 0), new Vector3(3, 1, 3));
            // Four enclosure children, 5 units out on each side along x and z.
            pme.enclosureRight = Child("enclosureRight", tile.transform, new Vector3(5, 0.5f, 0));
            pme.enclosureLeft = Child("enclosureLeft", tile.transform, new Vector3(-5, 0.5f, 0));
            pme.enclosureTop = Child("enclosureTop", tile.transform, new Vector3(0, 0.5f, 5));
            pme.enclosureBottom = Child("enclosureBottom", tile.transform, new Vector3(0, 0.5f, -5));
            rm.ParkMapElement = tile;

            content = PopupRoot("PopupAddActivity", out PopupAddActivity add);
            add.content = content.gameObject;
            add.bClose = Btn("bClose", content, 400, 600, 150, 150);
            add.bAddToboggan = Btn("bAddToboggan", content, -250, 300);
            add.bAddTree = Btn("bAddTree", content, 250, 300);
            add.bAddSwing = Btn("bAddSwing", content, -250, 100);
            add.bAddTurnstile = Btn("bAddTurnstile", content, 250, 100);
            add.bAddBench = Btn("bAddBench", content, -250, -100);
            add.bAddSandbox = Btn("bAddSandbox", content, 250, -100);
            add.bAddbadcule = Btn("bAddbadcule", content, 0, -300);
            rm.PopupAddActivity = add.gameObject;

            rm.Toboggan = Activity("Toboggan");
            // Three slots, with queue start points named WaitingQueueStartPoint behind the
            // toboggan, swing, turnstile and badcule.
            rm.Toboggan.AddComponent<ParkToboggan>().usedSlots = Slots(rm.Toboggan.transform, new Vector3(0, 2, -1.5f), new Vector3(0, 2, 0), new Vector3(0, 0.2f, 2.5f));
            Child("WaitingQueueStartPoint", rm.Toboggan.transform, new Vector3(0, 0, -3));

            rm.Swing = Activity("Swing");
            GameObject swingMain = Child("swing-main", rm.Swing.transform, new Vector3(0, 3, 0));
            GameObject swingLow = Child("swing-low", swingMain.transform, new Vector3(0, -2, 0));
            // The slot hangs under swing-low, itself under swing-main, so it sits at local y 3 - 2
            // + 0.4 = 1.4 and follows both parents when they move.
            rm.Swing.AddComponent<ParkSwing>().usedSlots = Slots(swingLow.transform, new Vector3(0, 0.4f, 0));
            Child("WaitingQueueStartPoint", rm.Swing.transform, new Vector3(0, 0, -3));

            rm.Tree = Activity("Tree");
            rm.Tree.AddComponent<ParkTree>().usedSlots = Slots(rm.Tree.transform, new Vector3(1, 2, 0), new Vector3(-1, 2, 0), new Vector3(0, 2.5f, 1));

            rm.TurnStile = Activity("TurnStile");
            Vector3[] seats = new Vector3[6];
            for (int i = 0; i < 6; i++)
            {
                // Six seats 60 degrees apart on a circle of radius 1.5 at height 0.3. Seat 0 is at
                // (0, 0.3, 1.5), seat 1 at about (1.30, 0.3, 0.75).
                seats[i] = new Vector3(Mathf.Sin(i * 60 * Mathf.Deg2Rad) * 1.5f, 0.3f, Mathf.Cos(i * 60 * Mathf.Deg2Rad) * 1.5f);
            }
            rm.TurnStile.AddComponent<ParkTurnstile>().usedSlots = Slots(rm.TurnStile.transform, seats);
            Child("WaitingQueueStartPoint", rm.TurnStile.transform, new Vector3(0, 0, -3.5f));

            rm.Bench = Activity("Bench");
            rm.Bench.AddComponent<ParkBench>().usedSlots = Slots(rm.Bench.transform, new Vector3(-0.6f, 0.5f, 0), new Vector3(0.6f, 0.5f, 0));

            rm.Badcule = Activity("Badcule");
            GameObject plank = Child("badcule 1", rm.Badcule.transform, new Vector3(0, 0.5f, 0));
            // Slots are parented to the plank at its two ends, x ±1.5, so they move with it.
            rm.Badcule.AddComponent<ParkBadcule>().usedSlots = Slots(plank.transform, new Vector3(-1.5f, 0.3f, 0), new Vector3(1.5f, 0.3f, 0));
            Child("WaitingQueueStartPoint", rm.Badcule.transform, new Vector3(0, 0, -3));

            rm.Sandbox = Activity("Sandbox");
            rm.Sandbox.AddComponent<ParkSandbox>().usedSlots = Slots(rm.Sandbox.transform, new Vector3(1, 0.2f, 1), new Vector3(-1, 0.2f, 1), new Vector3(1, 0.2f, -1), new Vector3(-1, 0.2f, -1));

            // A world-space-sized rect of 2 x 1 at height 3, holding a 1 x 1 rotation button.
            RectTransform edit = Ui("ActivityEditMenu", prefabs, 0, 3, 2, 1, typeof(Canvas), typeof(ActivityEditMenu));
            ActivityEditMenu aem = edit.GetComponent<ActivityEditMenu>();
            aem.canvas = edit.GetComponent<Canvas>();
            aem.bRotation = Btn("bRotation", edit, 0, 0, 1, 1);
            rm.ActivityEditMenu = edit.gameObject;
        }


        private static Park BuildPark(GameObject scenePark, GameObject sceneGame, ResourcesManager rm)
        {
            Transform root = scenePark.transform;
            // Each helper script below gets park as a back reference, and park holds each of them,
            // plus both scene roots and the resources manager.
            Park park = Child("park", root).AddComponent<Park>();
            park.sceneGame = sceneGame;
            park.scenePark = scenePark;
            park.resourcesManager = rm;
            park.water = Mesh(Child("water", root, new Vector3(0, -1, 0)), "parkWater");

            park.cam = Child("cam", root).AddComponent<ParkCam>();
            park.cam.park = park;
            GameObject camera = Child("cam", park.cam.transform, typeof(Camera));
            // Both this camera and the game's camera are tagged MainCamera.
            camera.tag = "MainCamera";
            // Pitched 45 degrees down.
            camera.transform.localEulerAngles = new Vector3(45, 0, 0);
            park.cam.cam = camera.GetComponent<Camera>();

            park.characterController = Child("characterController", root).AddComponent<ParkCharacterController>();
            park.characterController.park = park;
            park.navMeshBaker = Child("navMeshBaker", root).AddComponent<DynamicNavMeshBaker>();
            park.parkItemManager = Child("parkItemManager", root).AddComponent<ParkItemManager>();
            park.parkItemManager.park = park;

            RectTransform canvas = Canvas("parkCanvas", root);
            ParkMenu menu = Ui("parkMenu", canvas, 0, 0, WIDTH, HEIGHT, typeof(ParkMenu)).GetComponent<ParkMenu>();
            menu.park = park;
            // Offsets of ±470 and ±950 place the buttons near the edges of the 1242 x 2208 canvas,
            // whose half sizes are 621 and 1104.
            menu.bBack = Btn("bBack", menu.transform, -470, 950, 200, 150);
            menu.bFocus = Btn("bFocus", menu.transform, 470, -950, 200, 150);
            menu.bZoomPlus = Btn("bZoomPlus", menu.transform, 470, -750, 150, 150);
            menu.bZoomMinus = Btn("bZoomMinus", menu.transform, 470, -600, 150, 150);
            menu.bCharacterAdd = Btn("bCharacterAdd", menu.transform, -470, -950, 200, 150);
            menu.tNb = Txt("tNb", menu.bCharacterAdd.transform, 0, 0);
            park.parkMenu = menu;
            // bEdit hangs from the canvas directly, beside the menu rather than inside it, and
            // belongs to parkItemManager.
            park.parkItemManager.bEdit = Btn("bEdit", canvas, 470, 950, 200, 150);
            return park;
        }

        private static Game BuildGame(GameObject sceneGame, GameObject scenePark, Park park, ResourcesManager rm)
        {
            Transform root = sceneGame.transform;
            MasterAudioManager audio = Child("MasterAudioManager", root).AddComponent<MasterAudioManager>();
            // Two separate sources under the audio manager, one for general sound and one for
            // buttons.
            audio.m_audioSource = Child("m_audioSource", audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            audio.ButtonSource = Child("ButtonSource", audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();

            // Game and Center share one object at the origin, so the opponents Game spawns are Center's to clean.
            GameObject world = Child("game", root);
            Game game = world.AddComponent<Game>();
            Center center = world.AddComponent<Center>();
            game.sceneGame = sceneGame;
            game.scenePark = scenePark;
            game.park = park;
            game.resourcesManager = rm;
            game.center = center;
            center.game = game;
            center.pillar = Child("pillar", world.transform);
            Mesh(center.pillar, "pillarBeam", "pillarBase");
            center.circle = Child("circle", world.transform);
            Mesh(center.circle, "circleTop", "circleBottom");

            game.diamonds = Child("diamonds", center.circle.transform).AddComponent<Diamonds>();
            game.diamonds.game = game;
            // Twelve diamonds 30 degrees apart on a circle of Center.AREA_RADIUS at height 0.5.
            // They are children of circle, so they follow it. diamond1 sits at (0, 0.5,
            // AREA_RADIUS) and diamond4 at (AREA_RADIUS, 0.5, 0).
            for (int i = 0; i < 12; i++)
            {
                float angle = i * 30 * Mathf.Deg2Rad;
                DiamondObject("diamond" + (i + 1), game.diamonds.transform).transform.localPosition = new Vector3(Mathf.Sin(angle) * Center.AREA_RADIUS, 0.5f, Mathf.Cos(angle) * Center.AREA_RADIUS);
            }

            GameObject centerPlayer = Child("centerPlayer", world.transform);
            game.player = PlayerObject("player", centerPlayer.transform);
            // The player starts on the same radius at angle 180, below diamond7's spot at y 0. It
            // is parented to centerPlayer, which PlayerController also holds.
            game.player.transform.localPosition = new Vector3(0, 0, -Center.AREA_RADIUS);
            game.player.game = game;
            PlayerController controller = game.player.gameObject.AddComponent<PlayerController>();
            controller.player = game.player;
            controller.game = game;
            controller.centerPlayer = centerPlayer;

            game.cam = Child("cam", root).AddComponent<Cam>();
            game.cam.game = game;
            // The camera sits 7 up and 12 back from its rig, pitched 20 degrees down.
            GameObject camera = Child("cam", game.cam.transform, new Vector3(0, 7, -12), typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.localEulerAngles = new Vector3(20, 0, 0);
            game.cam.cam = camera.GetComponent<Camera>();

            game.water = Child("water", root, new Vector3(0, -3, 0));
            game.water.tag = "Water";
            Mesh(game.water, "water");
            // The water is a 40 x 1 x 40 trigger tagged Water, 3 below the origin.
            Box(game.water, Vector3.zero, new Vector3(40, 1, 40), true);

            // The background canvas is created before the main canvas and kept separate from it.
            RectTransform back = Canvas("canvasBack", root);
            game.canvasBack = back.GetComponent<Canvas>();
            game.background = Ui("background", back, 0, 0, WIDTH, HEIGHT, typeof(Image), typeof(Background)).GetComponent<Background>();
            game.background.game = game;
            game.background.image = game.background.GetComponent<Image>();
            game.backGroundEffect = Ui("backGroundEffect", back, 0, 0, WIDTH, HEIGHT, typeof(BackGroundEffect)).GetComponent<BackGroundEffect>();
            game.backGroundEffect.bkgColor = Img("bkgColor", game.backGroundEffect.transform, 0, 0, WIDTH, HEIGHT);
            // The colour overlay starts hidden.
            game.backGroundEffect.bkgColor.gameObject.SetActive(false);

            RectTransform canvas = Canvas("canvas", root);
            Transform t;

            game.menu = Ui("menu", canvas, 0, 0, WIDTH, HEIGHT, typeof(Menu)).GetComponent<Menu>();
            game.menu.game = game;
            t = Ui("buttons", game.menu.transform, 0, 0, WIDTH, HEIGHT).transform;
            game.menu.buttons = t.gameObject;
            game.menu.bPlay = Btn("bPlay", t, 0, -500, 500, 200);
            game.menu.bCustom = Btn("bCustom", t, -350, -750);
            game.menu.bChallenges = Btn("bChallenges", t, 0, -750);
            game.menu.bPark = Btn("bPark", t, 350, -750);
            game.menu.bSetting = Btn("bSetting", t, 470, 1000, 150, 150);
            game.menu.bNoAds = Btn("bNoAds", t, -470, 1000, 150, 150);
            // SoundButton is added to five of the menu buttons. bNoAds gets none.
            foreach (Button b in new[] { game.menu.bPlay, game.menu.bCustom, game.menu.bChallenges, game.menu.bPark, game.menu.bSetting })
            {
                b.gameObject.AddComponent<SoundButton>();
            }
            game.menu.iAlert = Img("iAlert", game.menu.bCustom.transform, 120, 60, 60, 60);
            NameInputField name = Ui("nameInputField", game.menu.transform, 0, 280, 600, 120, typeof(NameInputField)).GetComponent<NameInputField>();
            name.game = game;
            name.inputField = Ui("inputField", name.transform, 0, 0, 600, 120, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            // The placeholder and the typed-name labels are both children of the input field.
            name.PlaceOlderPlayerName = Txt("PlaceOlderPlayerName", name.inputField.transform, 0, 0);
            name.TextPlayerName = Txt("TextPlayerName", name.inputField.transform, 0, 0);
            game.menu.nameInputField = name;

            game.menuGame = Ui("menuGame", canvas, 0, 0, WIDTH, HEIGHT, typeof(MenuGame)).GetComponent<MenuGame>();
            game.menuGame.game = game;
            game.menuGame.textSpeed = Txt("textSpeed", game.menuGame.transform, 0, 600);
            game.menuGame.iPressToPlay = Img("iPressToPlay", game.menuGame.transform, 0, -600, 600, 200);
            game.menuGame.iPressToRun = Img("iPressToRun", game.menuGame.transform, 0, -600, 600, 200);

            game.menuChallenge = Ui("menuChallenge", canvas, 0, 0, WIDTH, HEIGHT, typeof(MenuChallenge)).GetComponent<MenuChallenge>();
            game.menuChallenge.game = game;
            game.menuChallenge.rtChallenges = Ui("challenges", game.menuChallenge.transform, 0, 0, 1000, 940, typeof(Image));
            game.menuChallenge.challenges = game.menuChallenge.rtChallenges.gameObject;
            game.menuChallenge.layout = Ui("layout", game.menuChallenge.rtChallenges, 0, 0, 1000, 800).gameObject;
            game.menuChallenge.bStart = Btn("bStart", game.menuChallenge.transform, 0, -700, 500, 200);

            game.menuCustom = Ui("menuCustom", canvas, 0, 0, WIDTH, HEIGHT, typeof(MenuCustom)).GetComponent<MenuCustom>();
            // menuCustom and menuChallenges start inactive. menu, menuGame, menuChallenge and
            // menuWin start active.
            game.menuCustom.gameObject.SetActive(false);
            game.menuCustom.game = game;
            game.menuCustom.bBack = Btn("bBack", game.menuCustom.transform, -470, 1000, 150, 150);
            game.menuCustom.bCharacters = Btn("bCharacters", game.menuCustom.transform, -200, 800);
            game.menuCustom.bThemes = Btn("bThemes", game.menuCustom.transform, 200, 800);
            game.menuCustom.characters = Ui("characters", game.menuCustom.transform, 0, 0, WIDTH, 1400, typeof(Characters)).GetComponent<Characters>();
            game.menuCustom.characters.game = game;
            game.menuCustom.characters.contentScroll = Ui("contentScroll", game.menuCustom.characters.transform, 0, 0, WIDTH, 1400).gameObject;
            game.menuCustom.themes = Ui("themes", game.menuCustom.transform, 0, 0, WIDTH, 1400, typeof(Themes)).GetComponent<Themes>();
            game.menuCustom.themes.game = game;
            game.menuCustom.themes.contentScroll = Ui("contentScroll", game.menuCustom.themes.transform, 0, 0, WIDTH, 1400).gameObject;

            game.menuChallenges = Ui("menuChallenges", canvas, 0, 0, WIDTH, HEIGHT, typeof(MenuChallenges)).GetComponent<MenuChallenges>();
            game.menuChallenges.gameObject.SetActive(false);
            game.menuChallenges.game = game;
            game.menuChallenges.bBack = Btn("bBack", game.menuChallenges.transform, -470, 1000, 150, 150);
            game.menuChallenges.contentScroll = Ui("contentScroll", game.menuChallenges.transform, 0, 0, 994, 1600).gameObject;

            game.menuWin = Ui("menuWin", canvas, 0, 0, WIDTH, HEIGHT, typeof(MenuWin)).GetComponent<MenuWin>();
            game.menuWin.game = game;
            game.menuWin.levelText = Txt("levelText", game.menuWin.transform, 0, 300);
            game.menuWin.rankingText = Txt("rankingText", game.menuWin.transform, 0, 100);

            // Shown only through Display, so it sleeps until then.
            game.menuRevive = Ui("menuRevive", canvas, 0, 0, WIDTH, HEIGHT, typeof(MenuRevive)).GetComponent<MenuRevive>();
            game.menuRevive.gameObject.SetActive(false);
            game.menuRevive.game = game;
            game.menuRevive.iProgressBar = Img("iProgressBar", game.menuRevive.transform, 0, 300, 800, 60);
            game.menuRevive.bRiveveRewardVideo = Btn("bRiveveRewardVideo", game.menuRevive.transform, 0, 100);
            game.menuRevive.bReviveLife = Btn("bReviveLife", game.menuRevive.transform, -250, -150);
            game.menuRevive.bBuyLife = Btn("bBuyLife", game.menuRevive.transform, 250, -150);
            game.menuRevive.textLife = Txt("textLife", game.menuRevive.bReviveLife.transform, 0, 0);
            game.menuRevive.bSkip = Btn("bSkip", game.menuRevive.transform, 0, -500);
            // The skip button's own Image, kept so its look can be changed.
            game.menuRevive.iButtonSkip = game.menuRevive.bSkip.GetComponent<Image>();

            DiamondsCounter diamonds = Ui("DiamondsCounter", canvas, 450, 1000, 250, 120, typeof(DiamondsCounter)).GetComponent<DiamondsCounter>();
            diamonds.tDiamons = Txt("tDiamons", diamonds.transform, 0, 0);
            // The in-world diamonds are pointed at the on-screen counter object.
            game.diamonds.target = diamonds.gameObject;
            LevelCounter level = Ui("LevelCounter", canvas, 0, 1000, 300, 120, typeof(LevelCounter)).GetComponent<LevelCounter>();
            level.game = game;
            level.tLevel = Txt("tLevel", level.transform, -80, 0);
            level.tNumLevel = Txt("tNumLevel", level.transform, 80, 0);
            ButtonMoreDiamonds more = Ui("ButtonMoreDiamonds", canvas, 450, 850, 250, 120, typeof(Image), typeof(Button), typeof(ButtonMoreDiamonds)).GetComponent<ButtonMoreDiamonds>();
            // The button field refers to the Button on the same object as the script.
            more.button = more.GetComponent<Button>();
            more.text = Txt("text", more.transform, 0, 0);
            return game;
        }
    }
}

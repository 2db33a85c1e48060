/*
 * Builds the menu scene from code and gives a Menu script on the camera rig every HUD object,
 * sound and sprite it works with. Each sliding screen is built as three objects: the panel, an
 * onscreen anchor and an offscreen anchor under the same parent. The pop-up windows are created
 * and then hidden. Every button's action goes into the shared click map, so the shell can call it
 * by object name. Tile builds the shop's unlock tiles, and SaveInfoPrefab builds the character
 * materials and trail prefabs that the Menu keeps.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The number of stars needed for each world after the first. Entry w gates "World w + 2",
        /// so World 2 needs 25 stars and World 3 needs 60, and the gate arrays below take their
        /// size from this array's length.
        /// </summary>
        public static readonly int[] WorldStars = { 25, 60 };

        // Build index 0: the title, the level map, the shop and the ad offer, on a 1080 x 1920
        // screen.
        static void MenuScene()
        {
            Clear();
            // HUD coordinates below are pixels on this 1080 x 1920 layout, so (540, 960) is the
            // centre.
            Screen.width = 1080;
            Screen.height = 1920;
            GameObject rig = Thing("Camera Rig", null, 0, 0);
            rig.AddComponent<AudioSource>();
            Menu menu = rig.AddComponent<Menu>();
            menu.cameraMenuPos = Thing("Menu Camera Spot", null, 0, 0);
            // The two camera spots are one screen width, 1080, apart.
            menu.cameraLevelPos = Thing("Level Camera Spot", null, 1080, 0);
            menu.buttons = new AudioClip("Button Sound");
            menu.levelSound = new AudioClip("Level Sound");
            Sprite[] stars = StarSprites();
            menu.zeroStar = stars[0];
            menu.oneStar = stars[1];
            menu.twoStar = stars[2];
            menu.threeStar = stars[3];

            GameObject hud = Ui("HUD", null, 0, 0);
            menu.title = Picture("Title", hud, 540, 1500, "Title").gameObject;
            // The title and the menu buttons start at their onscreen anchors; the offscreen
            // anchors lie 1100 higher for the title (y 2600) and 1400 lower for the buttons (y
            // -700).
            menu.titleOnscreen = Ui("Title Onscreen", hud, 540, 1500);
            menu.titleOffscreen = Ui("Title Offscreen", hud, 540, 2600);
            menu.menuButtons = Ui("Menu Buttons", hud, 540, 700);
            menu.menuButtonsOnScreen = Ui("Menu Buttons Onscreen", hud, 540, 700);
            menu.menuButtonsOffscreen = Ui("Menu Buttons Offscreen", hud, 540, -700);
            Button("Play", menu.menuButtons, 0, 200, menu.LevelScreen);
            Button("Shop", menu.menuButtons, 0, 0, menu.ShopScreen);
            Button("Quit", menu.menuButtons, 0, -200, menu.ExitGame);
            menu.bankedPrisms = Label("Prisms", hud, 200, 1850, "0");
            menu.lives = Label("Lives", hud, 540, 1850, "0");
            menu.totalStars = Label("Total Stars", hud, 880, 1850, "0");
            GameObject clouds = Picture("Clouds", hud, 540, 1750, "Clouds").gameObject;
            ScrollTexture scroll = clouds.AddComponent<ScrollTexture>();
            // The cloud ends lie one screen width either side of the centre, at x -540 and x 1620.
            scroll.posL = Ui("Clouds Left End", hud, -540, 1750).transform;
            scroll.posR = Ui("Clouds Right End", hud, 1620, 1750).transform;

            // The level map: child 0 of the list is its start, child i the button of level i.
            menu.levels = Ui("Level Map", hud, 1620, 0);
            // The map itself starts at x 1620, the same place as its offscreen anchor.
            menu.levelsOnscreen = Ui("Level Map Onscreen", hud, 0, 0);
            menu.levelsOffscreen = Ui("Level Map Offscreen", hud, 1620, 0);
            menu.worldBack = Ui("World Back", menu.levels, 100, 1700);
            Button("Back", menu.worldBack, 0, 0, menu.MenuScreen);
            menu.levelList = Ui("Level List", menu.levels, 0, 0);
            // Made before the loop, so Map Start is child 0 and level i's button is child i.
            Ui("Map Start", menu.levelList, 540, 960);
            for (int i = 1; i <= Endless; i++)
            {
                // A C# for loop shares one i across all passes, so without this per-pass copy
                // every lambda would see 52, the value i holds after the loop.
                int level = i;
                // Buttons are 200 apart, starting at x 740 for level 1; when i equals Endless
                // (51), the last button is the Endless one at x 10740.
                GameObject button = Button(i < Endless ? "Level " + i : "Endless", menu.levelList, 540 + 200 * i, 960, () => menu.StartLevel(level));
                Label("Number", button, 0, 0, i < Endless ? i.ToString() : "ENDLESS");
                Picture("Stars", button, 0, -80, "0 Stars");
            }
            menu.requiredStars = WorldStars;
            menu.requiredStarLevels = new GameObject[WorldStars.Length];
            menu.requiredStarGates = new GameObject[WorldStars.Length];
            for (int w = 0; w < WorldStars.Length; w++)
            {
                // Gate w sits at the x of level 17(w + 1) + 8: w 0 gives level 25 at x 5540 and w
                // 1 gives level 42 at x 8940. Each gate is 240 above the button row.
                float x = 540 + 200 * (17 * (w + 1) + 8);
                menu.requiredStarLevels[w] = Picture("World " + (w + 2), menu.levelList, x, 960, "World " + (w + 2)).gameObject;
                menu.requiredStarGates[w] = Picture("World " + (w + 2) + " Gate", menu.levelList, x, 1200, "Lock").gameObject;
                Label("Stars Needed", menu.requiredStarGates[w], 0, 0, "");
            }

            menu.levelWindow = Picture("Level Window", hud, 540, 960, "Window").gameObject;
            menu.levelTitle = Label("Level Title", menu.levelWindow, 0, 300, "");
            menu.levelSelectedStars = Picture("Level Stars", menu.levelWindow, 0, 150, "0 Stars");
            menu.levelPrisms = Label("Best Prisms", menu.levelWindow, 0, 0, "");
            menu.levelTime = Label("Best Time", menu.levelWindow, 0, -100, "");
            Button("Start", menu.levelWindow, -150, -300, menu.StartPlayingLevel);
            Button("Cancel", menu.levelWindow, 150, -300, menu.CancelLevel);
            menu.levelWindow.SetActive(false);
            // A null sprite leaves the blocker blank; like the level window, it starts hidden.
            menu.buttonBlocker = Picture("Button Blocker", hud, 540, 960, null).gameObject;
            menu.buttonBlocker.SetActive(false);
            menu.adWindow = Picture("Ad Window", hud, 540, 960, "Window").gameObject;
            Label("Offer", menu.adWindow, 0, 200, "OUT OF LIVES: WATCH AN AD FOR 10 MORE?");
            Button("Watch Ad", menu.adWindow, -150, -300, menu.WatchAd);
            Button("No Thanks", menu.adWindow, 150, -300, menu.CancelAd);
            menu.adWindow.SetActive(false);

            // The shop: row 0 characters, row 1 trails; tiles 1 to 6 cost prisms, 7 to 9 stars.
            menu.shopWindow = Picture("Shop Window", hud, 540, 960, "Window").gameObject;
            Button("Close Shop", menu.shopWindow, 400, 800, menu.ShopScreenClose);
            // The four arrays each hold ten entries, matching the ten StarCosts entries that Tile
            // indexes by item.
            menu.characters = new GameObject[10];
            menu.characterUnlocks = new GameObject[10];
            menu.trails = new GameObject[10];
            menu.trailUnlocks = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                int item = i;
                float x = -450 + 100 * i;
                menu.characters[i] = Button("Character " + i, menu.shopWindow, x, 400, () => menu.SelectCharacter(item));
                // A character's select button and its unlock tile share the same spot.
                menu.characterUnlocks[i] = Tile("Unlock Character " + i, menu.shopWindow, x, 400, i);
                GameObject tile = menu.characterUnlocks[i];
                // Tile adds a Button but wires no action, so the buy call is registered here; tile
                // is declared inside the loop, so each lambda keeps its own tile.
                clicks[tile] = () => menu.BuyCharacter(tile);
                menu.trails[i] = Button("Trail " + i, menu.shopWindow, x, 0, () => menu.SelectTrail(item));
                menu.trailUnlocks[i] = Tile("Unlock Trail " + i, menu.shopWindow, x, 0, i);
                GameObject trailTile = menu.trailUnlocks[i];
                clicks[trailTile] = () => menu.BuyTrail(trailTile);
            }
            // Both selectors start on item 0 at x -450, the first of ten spots from -450 to 450
            // spaced 100 apart.
            menu.characterSelector = Picture("Character Selector", menu.shopWindow, -450, 400, "Selector").gameObject;
            menu.trailSelector = Picture("Trail Selector", menu.shopWindow, -450, 0, "Selector").gameObject;

            menu.logo = Picture("Logo", hud, 540, 960, "Logo").gameObject;
            menu.screen = Picture("Fade Screen", hud, 540, 960, "Black");

            new GameObject("AdManager").AddComponent<AdManager>();
            menu.infoObject = SaveInfoPrefab();
        }

        /// <summary>
        /// Items 0 to 6 cost no stars, and items 7, 8 and 9 need 10, 25 and 50 stars.
        /// </summary>
        static readonly int[] StarCosts = { 0, 0, 0, 0, 0, 0, 0, 10, 25, 50 };

        static GameObject Tile(string name, GameObject parent, float x, float y, int item)
        {
            GameObject tile = Picture(name, parent, x, y, "Tile").gameObject;
            tile.AddComponent<Button>();
            ShopCost cost = tile.AddComponent<ShopCost>();
            cost.theCharacter = item;
            // isBuyable is true exactly when the star cost is 0; an item of 10 or more would
            // throw, because StarCosts has only ten entries.
            cost.isBuyable = StarCosts[item] == 0;
            cost.starCost = StarCosts[item];
            Picture("Icon", tile, 0, 30, null);
            Label("Cost", tile, 0, -30, "");
            return tile;
        }

        /// <summary>
        /// Pairs character material i with trail prefab i, each trail drawn in its own material,
        /// for i from 0 to 9.
        /// </summary>
        static SaveInfo SaveInfoPrefab()
        {
            SaveInfo info = Host.Prefab("SaveInfo").AddComponent<SaveInfo>();
            info.prismIcon = new Sprite("Prism Icon");
            info.starIcon = new Sprite("Star Icon");
            info.characters = new Material[10];
            info.trails = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                info.characters[i] = new Material("Character " + i);
                info.trails[i] = Host.Prefab("Trail " + i);
                Draw(info.trails[i], "Trail " + i);
            }
            return info;
        }
    }
}

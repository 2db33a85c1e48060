/*
 * Builds the play scenes from code: one shared base for both the levels and endless mode, then
 * either the fixed level course or the endless room pools. LevelBase empties the wired-input maps
 * and creates the engine, player, camera, floor, start door and the whole canvas, then hands the
 * engine back. LevelScene and EndlessScene each call it first and then add their own objects. The
 * small builders Door, Block, Bulb, Prism and Room each combine Thing, Box and Draw into one
 * tagged object and set its script fields. Thing sets world positions, so a child is given the
 * same world coordinates as its parent, not an offset from it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // What every level and endless mode has: the engine, its UI, the camera, the player, the
        // floor and the start door at x 0.
        static GameEngine LevelBase()
        {
            // Empties the click, press and release maps before anything is wired, so no action
            // from the previous scene stays mapped; every entry added below belongs to this scene.
            Clear();
            GameObject engineObject = new GameObject("GameEngine");
            engineObject.AddComponent<AudioSource>();
            GameEngine engine = engineObject.AddComponent<GameEngine>();
            engine.red = new Color(1, 0, 0);
            engine.cyan = new Color(0, 1, 1);
            engine.yellow = new Color(1, 1, 0);
            engine.green = new Color(0, 1, 0);
            engine.blue = new Color(0, 0, 1);
            engine.purple = new Color(0.5f, 0, 1);
            engine.white = new Color(1, 1, 1);
            engine.black = new Color(0, 0, 0);
            engine.blueBulb = true;
            // StarSprites returns four sprites with index 0 meaning no stars; the engine takes
            // only indices 1 to 3.
            Sprite[] stars = StarSprites();
            engine.oneStar = stars[1];
            engine.twoStar = stars[2];
            engine.threeStar = stars[3];
            engine.buttons = new AudioClip("Button Sound");
            engine.collectedSound = new AudioClip("Prism Sound");
            engine.death = new AudioClip("Death Sound");
            engine.victory = new AudioClip("Victory Sound");
            engine.secondsToBeat = 20;

            // The player spawns at (0, 1), the same x as the start door made below.
            GameObject player = Thing("Player", null, 0, 1);
            player.tag = "Player";
            PlayerControls controls = player.AddComponent<PlayerControls>();
            player.AddComponent<Rigidbody>();
            player.AddComponent<Animator>();
            player.AddComponent<AudioSource>();
            Box(player, false);
            // Thing sets a world position, so the Body child is given the player's own (0, 1) to
            // sit exactly on it.
            Draw(Thing("Body", player.transform, 0, 1), "Default Character");
            controls.leftUp = new Sprite("Left");
            controls.leftDown = new Sprite("Left Pressed");
            controls.rightUp = new Sprite("Right");
            controls.rightDown = new Sprite("Right Pressed");
            controls.run = new AudioClip("Run Sound");
            controls.jump = new AudioClip("Jump Sound");
            engine.thePlayer = controls;

            GameObject camera = Thing("Main Camera", null, 0, 5);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            CameraControls follow = camera.AddComponent<CameraControls>();
            follow.thePlayer = player;
            follow.lockY = true;

            // Scaled to 160 wide about x 50, the floor reaches from x -30 to x 130 if its box is
            // centred, under the course up to the exit at x 80 and the objects left of the start
            // down to x -20.
            Thing("Floor", null, 50, 0, 160, 1).AddComponent<Collider>();
            Door("Start Door", 0, true);
            new GameObject("AdManager").AddComponent<AdManager>();

            GameObject canvas = Ui("Canvas", null, 0, 0);
            engine.screen = Picture("Fade Screen", canvas, 540, 960, "Black");
            Label("Lives Left", canvas, 100, 1850, "");
            Label("Timer Text", Ui("Timer", canvas, 540, 1850), 0, 0, "0.0s");
            Label("Restart Tooltip", canvas, 900, 1700, "STUCK? RESTART");

            GameObject controlsUi = Ui("Controls", canvas, 0, 0);
            GameObject left = Picture("Move Left", controlsUi, 150, 150, "Left").gameObject;
            GameObject right = Picture("Move Right", controlsUi, 400, 150, "Right").gameObject;
            // The arrow pictures get no Button component and live only in the press and release
            // maps, so the shell's press and release commands reach them but click does not;
            // releasing either arrow calls MoveOver.
            presses[left] = controls.MoveLeft;
            presses[right] = controls.MoveRight;
            releases[left] = controls.MoveOver;
            releases[right] = controls.MoveOver;
            Button("Jump", controlsUi, 930, 150, controls.Jump);
            Button("Pause", controlsUi, 980, 1850, engine.Pause);
            // The pad is the left half of the screen: centred at x 270, its rect is set next to
            // 540 wide and the full 1920 tall.
            GameObject pad = Ui("TouchPad", controlsUi, 270, 960);
            ((RectTransform)pad.transform).rect = new Rect(0, 0, 540, 1920);
            TouchPad touchPad = pad.AddComponent<TouchPad>();
            touchPad.player = player;
            touchPad.smoothing = 0.1f;
            // Both joystick pictures start at the pad's centre; the background is sized 200 x 200.
            touchPad.joystickBackground = Picture("Joystick Background", pad, 0, 0, "Joystick");
            ((RectTransform)touchPad.joystickBackground.transform).rect = new Rect(0, 0, 200, 200);
            touchPad.joystickThumb = Picture("Joystick Thumb", pad, 0, 0, "Thumb");

            GameObject pause = Picture("Pause Menu", canvas, 540, 960, "Window").gameObject;
            Label("Level Indicator", pause, 0, 300, "");
            Button("Resume", pause, 0, 100, engine.Pause);
            Button("Restart", pause, 0, -50, engine.RestartLevel);
            Button("Map", pause, 0, -200, engine.LoadMap);
            Button("Menu", pause, 0, -350, engine.LoadMenu);
            GameObject ad = Picture("Ad Window", canvas, 540, 960, "Window").gameObject;
            Label("Offer", ad, 0, 200, "OUT OF LIVES: WATCH AN AD FOR 10 MORE?");
            Button("Watch Ad", ad, -150, -300, engine.WatchAd);
            Button("No Thanks", ad, 150, -300, engine.CancelAd);

            // The win and lose screens wait off screen and ease to the centre.
            engine.pos = Ui("Screen Centre", canvas, 540, 960);
            // The titles start at y 2600 and the button groups at y -800, both beyond the
            // 1920-high screen; pos at (540, 960) is the centre they move to.
            engine.titleWin = Label("Win Title", canvas, 540, 2600, "LEVEL COMPLETE").gameObject;
            // The stars picture and the count and time labels are children of the win title, so
            // they move with it.
            Picture("Stars", engine.titleWin, 0, -150, "0 Stars");
            Label("Final Count", engine.titleWin, 0, -300, "");
            Label("Final Time", engine.titleWin, 0, -400, "");
            // Each button is placed 600 below its group object, so the buttons keep their layout
            // as the group moves.
            engine.buttonsWin = Ui("Win Buttons", canvas, 540, -800);
            Button("Next", engine.buttonsWin, 0, -600, engine.NextLevel);
            Button("Replay", engine.buttonsWin, -250, -600, engine.RestartLevel);
            Button("Level Map", engine.buttonsWin, 250, -600, engine.LoadMap);
            engine.titleLose = Label("Lose Title", canvas, 540, 2600, "GAME OVER").gameObject;
            engine.buttonsLose = Ui("Lose Buttons", canvas, 540, -800);
            Button("Try Again", engine.buttonsLose, -150, -600, engine.RestartLevel);
            Button("Back To Map", engine.buttonsLose, 150, -600, engine.LoadMap);
            return engine;
        }

        /// <summary>
        /// Makes a 2 x 3 door raised 1.5 at the given x. Door adds no collider itself; LevelScene
        /// gives only the exit door a trigger box.
        /// </summary>
        static Exit Door(string name, float x, bool isStart)
        {
            GameObject door = Thing(name, null, x, 1.5f, 2, 3);
            door.AddComponent<Animator>();
            door.AddComponent<AudioSource>();
            Exit exit = door.AddComponent<Exit>();
            exit.isStart = isStart;
            exit.open = new AudioClip("Door Open Sound");
            exit.close = new AudioClip("Door Close Sound");
            // The panel is a child, but Thing places it in world space, so the door's x is passed
            // again.
            Draw(Thing("Door Panel", door.transform, x, 1.5f), "Door");
            return exit;
        }

        /// <summary>
        /// The caller picks the tag: Color for the walls, Moveable for the crates and the cart,
        /// Untagged for the shield. startingColor keeps the upper-case colour name.
        /// </summary>
        static ColoredBlock Block(string name, string tag, string color, float x, float y, float width = 1, float height = 3)
        {
            GameObject go = Thing(name, null, x, y, width, height);
            go.tag = tag;
            // Turns an upper-case colour into its material name, for example "PURPLE" into
            // "Purple"; an empty colour string would throw here.
            Draw(go, color[0] + color.Substring(1).ToLower());
            Box(go, false);
            ColoredBlock block = go.AddComponent<ColoredBlock>();
            block.startingColor = color;
            return block;
        }

        static void Bulb(string color, float x)
        {
            // The name comes from the colour, so "RED" gives "Red Bulb"; the bulb is a 1 x 3
            // trigger tagged Switch.
            GameObject go = Thing(color[0] + color.Substring(1).ToLower() + " Bulb", null, x, 1.5f, 1, 3);
            go.tag = "Switch";
            Box(go, true);
            go.AddComponent<AudioSource>();
            go.AddComponent<Animator>();
            // The bulb picture is a child raised to y 3 and starts with the off material; the
            // Lightbulb script holds both the on and off materials.
            Draw(Thing("Bulb", go.transform, x, 3), "Bulb Off");
            Lightbulb bulb = go.AddComponent<Lightbulb>();
            bulb.theColor = color;
            bulb.switchSound = new AudioClip("Switch Sound");
            bulb.bulbColorOn = new Material("Bulb On");
            bulb.bulbColorOff = new Material("Bulb Off");
        }

        static void Prism(string name, float x, float y, ParticleSystem sparkles)
        {
            GameObject go = Thing(name, null, x, y);
            go.tag = "Prism";
            Box(go, true);
            Draw(go, "Prism");
            // Every prism is handed the same sparkles system, so LevelScene makes it only once.
            go.AddComponent<Collectable>().sparkles = sparkles;
        }

        // Levels 1 to 50, laid out along x. The scene starts BLUE; walking right, the red bulb
        // makes it PURPLE, the blue bulb RED and the green bulb YELLOW, each hiding the next wall.
        static void LevelScene()
        {
            GameEngine engine = LevelBase();
            // Found by the tag that LevelBase gave it.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            ParticleSystem sparkles = Host.Prefab("Sparkles").AddComponent<ParticleSystem>();

            // Walls and bulbs alternate along x: blue wall at 3, red bulb at 5, purple wall at 11,
            // blue bulb at 14, red wall at 17, green bulb at 22 and yellow wall at 26. Each wall
            // is a 1 x 3 block at y 2.
            Block("Blue Block", "Color", "BLUE", 3, 2);
            Bulb("RED", 5);
            Prism("Prism 1", 8, 1, sparkles);
            Block("Purple Block", "Color", "PURPLE", 11, 2);
            Bulb("BLUE", 14);
            Block("Red Block", "Color", "RED", 17, 2);
            // The windmill is a 4 x 1 bar high at y 8, with no collider and no material.
            Thing("Windmill", null, 20, 8, 4, 1).AddComponent<Rotate>();
            Bulb("GREEN", 22);
            Prism("Prism 2", 24, 1, sparkles);
            Block("Yellow Block", "Color", "YELLOW", 26, 2);

            // A crate with a landing sensor, a block that drops onto it and bounces back from the
            // bumper, and the untag zone that ignores both.
            ColoredBlock crate = Block("Crate", "Moveable", "CYAN", 30, 1, 1, 1);
            crate.gameObject.AddComponent<Rigidbody>().mass = 2;
            // The sensor is a 0.9 x 0.9 trigger at the crate's world position, slightly smaller
            // than the crate, and it moves with the crate as its child.
            GameObject sensor = Thing("Crate Sensor", crate.transform, 30, 1, 0.9f, 0.9f);
            Box(sensor, true);
            sensor.AddComponent<AudioSource>();
            sensor.AddComponent<DetectCollision>().land = new AudioClip("Land Sound");
            GameObject bouncer = Thing("Bouncer", null, 30, 6);
            Draw(bouncer, "Bouncer");
            Collider bouncerBox = Box(bouncer, false);
            // Gravity is off, so the bouncer's motion comes only from the Bounce values set next:
            // horizontal 0 and vertical -10 point straight down from y 6 toward the crate at y 1.
            bouncer.AddComponent<Rigidbody>().useGravity = false;
            Bounce bounce = bouncer.AddComponent<Bounce>();
            bounce.horizontal = 0;
            bounce.vertical = -10;
            bounce.moveSpeed = 4;
            // The bumper is an undrawn trigger at y 10, four above the bouncer's start.
            Box(Thing("Bumper", null, 30, 10), true);
            // Centred at x 37 and 18 wide, the zone spans x 28 to 46, which holds the crate at 30
            // and the cart's end point at 40.
            GameObject zone = Thing("Untag Zone", null, 37, 2.6f, 18, 4);
            Box(zone, true);
            zone.AddComponent<DisableMoveable>();
            // GetComponent on the crate returns the crate's own box, not the box of its child
            // sensor.
            zone.AddComponent<IgnoreCollision>().theColliders = new[] { crate.GetComponent<Collider>(), bouncerBox };

            // A cart on a conveyer over the path runs left into the untag zone and snaps back.
            ColoredBlock cart = Block("Cart", "Moveable", "GREEN", 52, 4, 2, 1);
            // Gravity is off, so the cart keeps its height of 4.
            cart.gameObject.AddComponent<Rigidbody>().useGravity = false;
            ConveyerBelt belt = cart.gameObject.AddComponent<ConveyerBelt>();
            // The start point is the cart's own spot at x 52 and the end lies 12 units left at x
            // 40; at moveSpeed 3 that run takes 4 seconds if the speed is in units per second.
            belt.startPoint = Thing("Cart Start", null, 52, 4).transform;
            belt.endPoint = Thing("Cart End", null, 40, 4).transform;
            belt.moveSpeed = 3;

            // A lift that waits for a rider and carries it once from x 58 to x 70.
            GameObject lift = Thing("Lift", null, 58, 0.1f, 4, 1);
            Draw(lift, "Lift");
            Box(lift, false);
            MovingPlatform platform = lift.AddComponent<MovingPlatform>();
            // The stops are bare transforms at x 58, the lift's own start, and at x 70;
            // needsPlayer and the one-second delay are left for MovingPlatform to read.
            platform.waypoints = new[] { Thing("Lift Stop 1", null, 58, 0.1f).transform, Thing("Lift Stop 2", null, 70, 0.1f).transform };
            platform.needsPlayer = true;
            platform.delay = 1;
            // Prism 3 sits at x 64, halfway between the lift's stops.
            Prism("Prism 3", 64, 1, sparkles);
            Exit exit = Door("Exit Door", 80, false);
            // Door adds no collider, so the exit gets its trigger box here; the start door has
            // none.
            Box(exit.gameObject, true);

            // Off the path, left of the start: the restart zone, the shield over the hazard's
            // right half, and a stayOn crate of the scene colour.
            RestartTimer restart = Box(Thing("Restart Zone", null, 0, 1.5f, 2, 3), true).gameObject.AddComponent<RestartTimer>();
            // Box returns the collider, whose gameObject is the 2 x 3 zone at x 0, the start
            // door's spot.
            restart.Target = player;
            ColoredBlock shield = Block("Shield", "Untagged", "WHITE", -8, 1, 6, 2);
            // Block gives every block a solid box, so the shield is switched to a trigger
            // afterwards.
            shield.GetComponent<Collider>().isTrigger = true;
            GameObject hazard = Thing("Static", null, -12, 1, 2, 2);
            Box(hazard, true);
            Draw(hazard, "Static");
            // A 2 x 2 trigger at x -12 that is drawn with the Static material and runs the Static
            // script.
            hazard.AddComponent<Static>();
            ColoredBlock stayOn = Block("Button Crate", "Moveable", "BLUE", -20, 1, 1, 1);
            stayOn.gameObject.AddComponent<Rigidbody>();
            // Among the blocks, only this crate sets stayOn and the normal and hidden materials.
            stayOn.stayOn = true;
            stayOn.normal = new Material("Blue");
            stayOn.hidden = new Material("Blue Ghost");
        }

        // Endless mode: rooms come from six colour pools; each room's end colour names the pool of
        // the next, and the purple room's WHITE names none, so the chain stops there.
        static void EndlessScene()
        {
            // The engine it returns is not needed here, but the call must come first: the spawner
            // below looks up the Main Camera that LevelBase creates.
            LevelBase();
            RoomSpawner spawner = new GameObject("Room Spawner").AddComponent<RoomSpawner>();
            spawner.firstRoom = Thing("First Room Spot", null, 10, 0).transform;
            // The spawn spot is a child of the camera, placed at world x 40 while the camera is at
            // x 0, so it keeps that 40-unit lead as the camera moves.
            spawner.roomSpawn = Thing("Room Spawn Spot", GameObject.Find("Main Camera").transform, 40, 0).transform;
            spawner.blueRooms = new[] { Room("Blue Room A", "BLUE", "red"), Room("Blue Room B", "BLUE", "RED") };
            spawner.redRooms = new[] { Room("Red Room", "RED", "YELLOW") };
            spawner.yellowRooms = new[] { Room("Yellow Room", "YELLOW", "GREEN") };
            spawner.greenRooms = new[] { Room("Green Room", "GREEN", "CYAN") };
            spawner.cyanRooms = new[] { Room("Cyan Room", "CYAN", "PURPLE") };
            spawner.purpleRooms = new[] { Room("Purple Room", "PURPLE", "WHITE") };
        }

        /// <summary>
        /// Builds one room prefab. Its Rooms script holds the colour that picks the next pool, and
        /// a 4 x 1 block tagged Color in the room's own colour sits inside it.
        /// </summary>
        static GameObject Room(string name, string color, string endColor)
        {
            GameObject room = Host.Prefab(name);
            room.AddComponent<Rooms>().endColor = endColor;
            // Thing sets world coordinates, so the block is placed at world (0, 4).
            GameObject block = Thing("Block", room.transform, 0, 4, 4, 1);
            block.tag = "Color";
            Draw(block, color[0] + color.Substring(1).ToLower());
            Box(block, false);
            block.AddComponent<ColoredBlock>().startingColor = color;
            return room;
        }
    }
}

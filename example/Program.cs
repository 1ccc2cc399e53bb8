// The start: plays the part of Unity's player and of the Android activity. It builds in code the
// objects the game's scripts look up (no scene file), hands "type,url" to
// CanvasManager.CallBackModifyLoginType as the activity does on create, runs frames, and turns
// typed commands into a player's taps. Sprites and clips are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>Game time let pass after each command.</summary>
    public const float Moment = 0.2f;

    /// <summary>
    /// Build sets this, and Launch, Do and Show all read it, so none of them can be called before
    /// Build.
    /// </summary>
    public static GameObject Manager;

    /// <summary>
    /// The parent is attached before the active flag is set, so an inactive parent such as Assets
    /// also hides all of its children. Components are added after the flag is set, so a node
    /// created inactive gets its components while it is inactive.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true, params Type[] components)
    {
        var node = new GameObject(name);
        node.transform.parent = parent?.transform;
        node.SetActive(active);
        foreach (Type type in components) node.AddComponent(type);
        return node;
    }

    static Text Label(string name, GameObject parent) => Node(name, parent, true, typeof(Text)).GetComponent<Text>();

    /// <summary>
    /// Child i gets the name name(i) and is made in index order, so its sibling index equals i. For
    /// example, i =&gt; "face" + (i + 1) gives face1 at index 0 up to face23 at index 22.
    /// </summary>
    static GameObject[] Children(GameObject parent, int count, bool active, Func<int, string> name, params Type[] components) =>
        Enumerable.Range(0, count).Select(i => Node(name(i), parent, active, components)).ToArray();

    /// <summary>Builds the scene in a new world; returns the object tagged "GameManager".</summary>
    public static GameObject Build()
    {
        Player.Clear();
        var canvas = Node("Canvas", null);
        var assets = Node("Assets", null, false);   // prefabs, inactive as assets are
        // All managers share one object, and it is tagged "GameManager" because HttpManager.Start
        // finds its sibling managers with FindGameObjectWithTag("GameManager").
        Manager = Node("GameManager", null, true, typeof(GameManager), typeof(CanvasManager), typeof(HttpManager),
            typeof(SoundManager), typeof(RedpaperManager), typeof(DailySignManager), typeof(GuideManager), typeof(TaskManager),
            typeof(SlotManager), typeof(WithdrawalRecordMgr), typeof(ButtonManager));
        Manager.tag = "GameManager";

        // Every panel, text, image and input field CanvasManager names, under the canvas by its name.
        var canvasManager = Manager.GetComponent<CanvasManager>();
        // GetFields with no flags returns only public fields. Each GameObject field gets a fresh
        // node named after the field. Each field of a Component type gets a node carrying that
        // component, so the InputField fields the "type" command writes to are real InputFields.
        // Fields of other types are left alone.
        foreach (FieldInfo field in typeof(CanvasManager).GetFields())
        {
            if (field.FieldType == typeof(GameObject)) field.SetValue(canvasManager, Node(field.Name, canvas));
            else if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(canvasManager, Node(field.Name, canvas).AddComponent(field.FieldType));
        }
        // GetField gives null for a name CanvasManager does not have, so a misspelt panel name
        // throws here.
        GameObject Panel(string name) => (GameObject)typeof(CanvasManager).GetField(name).GetValue(canvasManager);
        foreach (string hidden in new[] { "canvas_aboutus", "canvas_lianxiao", "canvas_successtask", "tipsbox" }) Panel(hidden).SetActive(false);
        canvasManager.addredpapertext.gameObject.SetActive(false);

        // The creation order fixes the sibling indexes: tipsbox holds box at 0 and tips at 1, and
        // canvas_fcm holds box at 0 and texts at 1, which contains title and content.
        Node("box", canvasManager.tipsbox);
        Label("tips", canvasManager.tipsbox);
        Node("box", canvasManager.canvas_fcm);
        var fcmTexts = Node("texts", canvasManager.canvas_fcm);
        Label("title", fcmTexts);
        Label("content", fcmTexts);
        // Seven amount buttons are made, but only the first three get a count label. This matches
        // the three entries of HttpManager.suramount.
        for (int i = 0; i < 7; i++)
        {
            var amount = Node("amount" + i, canvasManager.withdrawalbtnall, true, typeof(Image));
            Node("label", amount);
            if (i < 3) Label("count", Node("count", amount));
        }
        // single and ten are moved under the bubble reward panel, and each gets ten inactive digit
        // images named 0 to 9, each at the index of its own digit.
        foreach (GameObject digits in new[] { canvasManager.single, canvasManager.ten })
        {
            digits.transform.parent = canvasManager.canvas_bubblereward.transform;
            Children(digits, 10, false, d => d.ToString(), typeof(Image));
        }
        foreach (string name in new[] { "canvas_privacy", "canvas_useragreement", "canvas_privacy_open", "canvas_useragreement_open" })
            Node("TheToggle", Panel(name), true, typeof(TheToggle));
        Node("ToggleChange", canvasManager.canvas_enter, true, typeof(ToggleChange));
        canvasManager.canvas_dailytask.transform.parent = canvasManager.canvas_task.transform;
        canvasManager.canvas_successtask.transform.parent = canvasManager.canvas_task.transform;

        var sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "blank" + i }).ToArray();
        var gameManager = Manager.GetComponent<GameManager>();
        gameManager.gameboxparent = Node("gameboxparent", canvasManager.canvas_game);
        gameManager.blocktarget = Node("blocktarget", canvasManager.canvas_game);
        gameManager.blocktarget.transform.position = new Vector3(0, 900, 0);
        gameManager.gameboxprefab = Node("gamebox", assets, true, typeof(GridLayoutGroup));
        // Each block's children sit at fixed indexes: index text at 0, face1 to face23 at 1 to 23,
        // value at 24, clock at 25 and effect at 26. Show relies on 0, 24, 25 and 26, and the
        // "tile" command relies on 0.
        var block = gameManager.blockprefab = Node("block", assets, true, typeof(Image), typeof(ButtonEvent));
        Label("index", block);
        Children(block, 23, false, i => "face" + (i + 1), typeof(Image));
        Label("value", block);
        Node("clock", block, false);
        // The effect's frame animation gets the four blank sprites as its frames.
        Node("effect", block, false, typeof(FrameAnimtion3D)).GetComponent<FrameAnimtion3D>().animSprite = sprites;

        var taskManager = Manager.GetComponent<TaskManager>();
        taskManager.dailytaskparent = Node("dailytaskparent", canvasManager.canvas_dailytask);
        taskManager.achievetaskparent = Node("achievetaskparent", canvasManager.canvas_successtask);
        // Both task prefabs share the layout built by TaskRow; only the button's event component
        // differs.
        taskManager.taskprefab_daily = TaskRow("dailytask", assets, typeof(DailyTaskButtonEvent));
        taskManager.taskprefab_success = TaskRow("successtask", assets, typeof(SuccessTaskButtonEvent));

        var records = Manager.GetComponent<WithdrawalRecordMgr>();
        records.recordparent = canvasManager.withdrawalrecordparent;
        records.recordparent.transform.parent = canvasManager.canvas_withdrawalrecord.transform;
        records.recordprefab = canvasManager.withdrawalrecordprefab;
        // The record prefab moves under the inactive Assets node, and its labels addtime and
        // withdrawalprice take the names of HttpManager's record arrays.
        records.recordprefab.transform.parent = assets.transform;
        Label("addtime", records.recordprefab);
        Label("withdrawalprice", records.recordprefab);

        var turntable = Node("Turntable", canvasManager.canvas_turntable, true, typeof(TurntableManager));
        // The turntable gets its own "Turntable" tag so it can be found apart from the manager
        // object.
        turntable.tag = "Turntable";
        var reward = turntable.GetComponent<TurntableManager>().turntablereward = Node("turntablereward", canvasManager.canvas_turntable, false);
        Node("box", reward);
        Node("title", reward);
        Label("reward", reward);

        var slotManager = Manager.GetComponent<SlotManager>();
        string[] symbols = { "seven", "bar", "bell", "cherry", "melon" };
        slotManager.slot1 = Node("slot1", canvasManager.canvas_slot).transform;
        slotManager.slot2 = Node("slot2", canvasManager.canvas_slot).transform;
        slotManager.slot3 = Node("slot3", canvasManager.canvas_slot).transform;
        // Each of the three reels gets five symbol images, ordered from seven at index 0 to melon
        // at index 4.
        foreach (Transform reel in new[] { slotManager.slot1, slotManager.slot2, slotManager.slot3 })
            Children(reel.gameObject, symbols.Length, true, i => symbols[i], typeof(Image));
        slotManager.slotreward = Node("slotreward", canvasManager.canvas_slot, false);

        // Seven day nodes, day1 to day7, become DailySignManager.dailysign, and each has a label
        // and a hidden "signed" mark.
        var days = Manager.GetComponent<DailySignManager>().dailysign = Children(canvasManager.canvas_dailysign, 7, true, i => "day" + (i + 1));
        foreach (GameObject day in days)
        {
            Label("label", day);
            Node("signed", day, false);
        }

        var guide = Manager.GetComponent<GuideManager>();
        guide.thisguide = Node("guide", canvas);
        guide.thefirst = Node("page1", guide.thisguide);
        guide.thelast = Node("page2", guide.thisguide, false);
        guide.closebutton = Node("close", guide.thisguide, false);

        var sound = Manager.GetComponent<SoundManager>();
        // Two separate AudioSources let background music and sound effects play at the same time;
        // the clips are empty and named only.
        sound.audio_BGM = Manager.AddComponent<AudioSource>();
        sound.audio_sound = Manager.AddComponent<AudioSource>();
        sound.audio_click = new AudioClip { name = "click" };
        sound.audio_clean = new AudioClip { name = "clean" };
        sound.audio_reward = new AudioClip { name = "reward" };
        sound.audio_bgm = new AudioClip { name = "bgm" };
        return Manager;
    }

    /// <summary>Child 1 title, 2 bar and count, 3 the button: its index text and three state marks.</summary>
    static GameObject TaskRow(string name, GameObject assets, Type buttonEvent)
    {
        var row = Node(name, assets);
        Node("box", row);
        Label("title", row);
        var bar = Node("bar", row);
        Node("fill", bar, true, typeof(Image));
        Label("count", bar);
        // Box, title and bar come before the button, which puts the button at index 3; the "task"
        // command taps row.GetChild(3). Inside the button, the index label sits at 0 and the
        // hidden state1 to state3 at 1 to 3.
        var button = Node("button", row, true, buttonEvent);
        Label("index", button);
        Children(button, 3, false, i => "state" + (i + 1));
        return row;
    }

    /// <summary>The first frame, then the activity's hand-over of login type and server address.</summary>
    public static void Launch(string typeAndUrl)
    {
        // One frame runs before the hand-over, as in Unity, where Start methods run before the
        // first frame. HttpManager.Start is where the managers' cross references are looked up.
        Player.Frame();
        Manager.GetComponent<CanvasManager>().CallBackModifyLoginType(typeAndUrl);
        Player.Run(Moment);
    }

    /// <summary>Carries out one typed command, then lets a moment of game time pass.</summary>
    public static void Do(string command)
    {
        // The split keeps at most three parts, and the third keeps its inner spaces. For example,
        // "type email a b" gives ["type", "email", "a b"].
        string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Because this return leaves the method, an empty line lets no game time pass.
            if (words.Length == 0) return;
            switch (words[0])
            {
                case "tile":
                    // The tile is found by its index label at child 0, so "tile 7" taps the block
                    // whose index text is "7". A missing argument or a missing tile throws, and
                    // the catch below prints the error.
                    Tap(Object.FindObjectsOfType(typeof(ButtonEvent)).Cast<Component>().FirstOrDefault(b => b.transform.GetChild(0).GetComponent<Text>().text == words[1])
                        ?? throw new ArgumentException("no tile " + words[1]));
                    break;
                case "task":
                    var tasks = Manager.GetComponent<TaskManager>();
                    // "daily" picks the daily list and any other word the achievement list. The
                    // number is the row's child index under that parent.
                    Transform row = (words[1] == "daily" ? tasks.dailytaskparent : tasks.achievetaskparent).transform.GetChild(int.Parse(words[2]));
                    Tap(row.GetChild(3).GetComponent<MonoBehaviour>());
                    break;
                case "type":
                    ((InputField)typeof(CanvasManager).GetField(words[1]).GetValue(Manager.GetComponent<CanvasManager>())).text = words.Length > 2 ? words[2] : "";
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same under any system locale.
                    Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    // Anything else is read as "Type.Method [argument]". "HttpManager.Login" calls
                    // Login with no parameters on the first HttpManager found. "HttpManager.Tixian
                    // 0.3" picks the one-parameter overload and converts "0.3" to float.
                    string[] target = words[0].Split('.');
                    Type type = typeof(GameManager).Assembly.GetType(target[0]) ?? throw new ArgumentException("no component " + target[0]);
                    Object component = Object.FindObjectsOfType(type).FirstOrDefault() ?? throw new ArgumentException("no active " + target[0]);
                    MethodInfo method = type.GetMethods().First(m => m.Name == target[1] && m.GetParameters().Length == words.Length - 1);
                    method.Invoke(component, method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                    break;
            }
        }
        catch (Exception e)
        {
            // Method.Invoke wraps exceptions thrown by game code in a TargetInvocationException,
            // so the inner message is printed when there is one.
            Console.WriteLine("? " + (e.InnerException ?? e).Message);
        }
        // A failed command still lets the moment pass.
        Player.Run(Moment);
    }

    /// <summary>
    /// OnClick is invoked by name with no arguments, as a button press would call it; a component
    /// without a public OnClick throws here.
    /// </summary>
    static void Tap(Component button) => button.GetType().GetMethod("OnClick").Invoke(button, null);

    /// <summary>Open panels, texts, the board (index:value, column by column; * selected) and the balance.</summary>
    public static void Show()
    {
        var canvasManager = Manager.GetComponent<CanvasManager>();
        var board = Manager.GetComponent<GameManager>().gameboxparent.transform;
        // The list depends on the find returning only active objects, so a hidden panel does not
        // show.
        var open = Object.FindObjectsOfType(typeof(RectTransform)).Cast<Component>()
            .Where(t => t.name.StartsWith("canvas_") || new[] { "guide", "turntablereward", "slotreward" }.Contains(t.name));
        Console.WriteLine("panels: " + string.Join(", ", open.Select(t => t.name)));
        // Block labels are left out here: their parent is a block, and the block's parent is a
        // column of the board.
        foreach (Text text in Object.FindObjectsOfType(typeof(Text)).Cast<Text>().Where(t => t.text != "" && !board.Cast<Transform>().Contains(t.transform.parent?.parent)))
            Console.WriteLine("  " + text.name + ": " + text.text);
        // Each column prints its blocks whose effect (child 26) is inactive, as index:value, with
        // "*" when the clock (child 25) is shown. A column could read "| 3:5* 4:2".
        foreach (Transform column in board)
            Console.WriteLine("  | " + string.Join(" ", column.Cast<Transform>().Where(b => !b.GetChild(26).gameObject.activeSelf)
                .Select(b => b.GetChild(0).GetComponent<Text>().text + ":" + b.GetChild(24).GetComponent<Text>().text + (b.GetChild(25).gameObject.activeSelf ? "*" : ""))));
        Console.WriteLine("balance: " + canvasManager.moneytext.text);
    }

    public static void Main(string[] args)
    {
        bool quit = false;
        // The loop checks this flag, so a command that quits the application ends the session
        // after it runs.
        Application.quitting += () => quit = true;
        Build();
        Launch(args.Length > 0 ? args[0] : "1,http://127.0.0.1:5080");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Echoing each piped command keeps the output readable as a transcript.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Do(line);
        }
    }
}

// The example host: does what Unity would do for this game, in a terminal. It builds the scenes
// and prefabs in code, as the scene files would have them, runs the frames, prints the screen
// when it changes and turns typed lines into taps. The game's rules all stay in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The last screen text handed to show; it lives across Run calls, so a command that changes
    /// nothing prints nothing, and it starts null, so the first screen always prints.
    /// </summary>
    private static string shown;

    public static void Main(string[] args)
    {
        Register();
        // With no argument the home scene opens. LoadScene only queues the load, and the first
        // Frame inside Run builds it, so Register must come first; a name with no builder makes
        // that Frame throw.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "home");
        Console.WriteLine("Type a card's number to tap it, ok / cancel for the dialog's buttons, easy / hard at home, q to quit.");
        Run(Console.WriteLine);
        string line;
        // Ends at end of input, where ReadLine gives null, or when Command returns false for q;
        // every other line is followed by a Run so its effects settle before the next prompt.
        while ((line = Console.ReadLine()) != null && Command(line.Trim()))
        {
            Run(Console.WriteLine);
        }
    }

    // Registers the prefabs and a builder for each scene.
    public static void Register()
    {
        // The card prefab: an Image whose sprite Card swaps, and a Card whose cardBtn points at
        // the same object's Button; each stage gets it as CardPre, and AddPrefab takes it out of
        // the scene it joined on creation.
        GameObject card = new GameObject("Card");
        card.AddComponent<Image>();
        card.AddComponent<Card>().cardBtn = card.AddComponent<Button>();
        Engine.AddPrefab("Card", card);
        // Prefab names are the ones MessageBox.Open loads; button names must match the dialog
        // scripts' public fields, because Dialog wires them by name.
        Engine.AddPrefab("MessageBox", Dialog<UIMessage>("MessageBox", "Sure"));
        Engine.AddPrefab("MessageBox2", Dialog<UIMessage2>("MessageBox2", "Sure", "Cancle"));

        Engine.AddScene("home", Home);
        Engine.AddScene("hard", () => Stage<Card_GameManagerHard>(card));
        Engine.AddScene("hard2", () => Stage<Card_GameManagerHard2>(card));
        Engine.AddScene("hard3", () => Stage<Card_GameManagerHard3>(card));
    }

    // Runs frames until no scene load or coroutine waits, showing the screen each time it changes.
    public static void Run(Action<string> show)
    {
        // A do-while, so at least one frame runs even when nothing is pending; that frame is how
        // Awake and Start reach objects that a command just created, such as a dialog. While a
        // coroutine waits, the loop polls every 10 ms, so Run blocks for as long as the game's
        // waits last.
        do
        {
            Engine.Frame();
            string screen = Screen();
            if (screen != shown)
            {
                shown = screen;
                show(screen);
            }
            Thread.Sleep(10);
        }
        while (Engine.Waiting);
    }

    // Acts on one typed line; false ends the program.
    public static bool Command(string line)
    {
        if (line == "q")
        {
            return false;
        }
        List<Card> cards = Cards();
        // Numbers are the 1-based ones Screen prints: with 16 cards, 16 taps the last card, while
        // 0, 17 and non-numbers match no branch and are ignored.
        if (int.TryParse(line, out int number) && number >= 1 && number <= cards.Count)
        {
            cards[number - 1].GetComponent<Button>().onClick.Invoke();
        }
        else if (line == "ok" || line == "cancel")
        {
            // The open dialog's button whose text is named so.
            All().FirstOrDefault(o => o.name == line)?.transform.parent.GetComponent<Button>().onClick.Invoke();
        }
        else if ((line == "easy" || line == "hard") && SceneManager.GetActiveScene().name == "home")
        {
            // The chosen toggle is turned on before the other is turned off; isOn fires only on a
            // real change, so choosing the mode already set fires nothing. Outside home, Find
            // would return null, hence the scene check.
            GameObject.Find("Canvas/" + line).GetComponent<Toggle>().isOn = true;
            GameObject.Find("Canvas/" + (line == "easy" ? "hard" : "easy")).GetComponent<Toggle>().isOn = false;
        }
        return true;
    }

    // The cards under CardsView, in grid order.
    public static List<Card> Cards()
    {
        GameObject view = GameObject.Find("Canvas/CardsView");
        // Outside a stage there is no CardsView, so the list is empty: numbers do nothing and
        // Screen prints no grid.
        return view == null ? new List<Card>()
            : Enumerable.Range(0, view.transform.childCount).Select(i => view.transform.GetChild(i).GetComponent<Card>()).ToList();
    }

    private static IEnumerable<GameObject> All(Transform parent = null)
    {
        IEnumerable<GameObject> children = parent == null ? SceneManager.GetActiveScene().GetRootGameObjects()
            : Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject);
        // Depth first, each object ahead of its descendants: home yields Canvas, Image, bestscore,
        // easy, hard. Prefabs are out of the scene and never appear.
        return children.SelectMany(o => All(o.transform).Prepend(o));
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        List<Card> cards = Cards();
        // Cards per row is the floor of the square root: 16 gives 4, 25 gives 5 and 36 gives 6.
        // With no cards, the loop never uses it.
        int row = (int)Math.Sqrt(cards.Count);
        for (int i = 0; i < cards.Count; i++)
        {
            screen.Append(string.Format("{0,4} {1,-3}", i + 1, cards[i].GetComponent<Image>().sprite.name));
            screen.Append((i + 1) % row == 0 ? "\n" : "");
        }
        foreach (GameObject obj in All())
        {
            Text text = obj.GetComponent<Text>();
            Toggle toggle = obj.GetComponent<Toggle>();
            if (text != null)
            {
                screen.AppendLine(obj.name + ": " + string.Join(" ", text.text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
            }
            if (toggle != null)
            {
                screen.AppendLine(obj.name + (toggle.isOn ? ": [x]" : ": [ ]"));
            }
        }
        return screen.ToString();
    }

    private static void Home()
    {
        GameObject canvas = new GameObject("Canvas");
        Child(Child(canvas, "Image"), "bestscore").AddComponent<Text>();
        GameObject easy = Child(canvas, "easy");
        easy.AddComponent<Toggle>().isOn = true;
        easy.AddComponent<CharacterChooseToggleEasy>();
        GameObject hard = Child(canvas, "hard");
        hard.AddComponent<Toggle>();
        hard.AddComponent<CharacterChooseToggleHard>();
    }

    // A stage scene: the labels, CardsView and the manager, its fields wired as in the editor.
    private static void Stage<T>(GameObject card) where T : MonoBehaviour
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject labels = Child(Child(canvas, "game_pic"), "game_text_bg");
        foreach (string name in new[] { "level", "score", "life" })
        {
            Child(labels, name).AddComponent<Text>();
        }
        // The manager sits on its own root object outside the Canvas; each Wire below names a
        // public field that T must have.
        T manager = new GameObject("GameManager").AddComponent<T>();
        Wire(manager, "CardPre", card);
        Wire(manager, "CardsView", Child(canvas, "CardsView").transform);
        Wire(manager, "BackSprite", new Sprite { name = "?" });
        Wire(manager, "FrontSprite", new Sprite { name = "x" });
        for (int i = 1; i <= 18; i++)
        {
            Wire(manager, "SuccessSprite" + i, new Sprite { name = i.ToString() });
        }
    }

    // A dialog prefab: Title, Content and its buttons, each with its text.
    private static GameObject Dialog<T>(string name, params string[] buttons) where T : MonoBehaviour
    {
        GameObject dialog = new GameObject(name);
        T message = dialog.AddComponent<T>();
        Wire(message, "Title", Child(dialog, "Title").AddComponent<Text>());
        Wire(message, "Content", Child(dialog, "Content").AddComponent<Text>());
        foreach (string button in buttons)
        {
            GameObject obj = Child(dialog, button);
            Wire(message, button, obj.AddComponent<Button>());
            // Each button's Text sits in a child named ok for Sure and cancel for any other
            // button, the names that Command's ok and cancel look for. For MessageBox2 this wires
            // fields Cancle and CancleText, the latter on Cancle/cancel.
            Wire(message, button + "Text", Child(obj, button == "Sure" ? "ok" : "cancel").AddComponent<Text>());
        }
        return dialog;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static void Wire(MonoBehaviour behaviour, string field, object value)
    {
        // Only public fields are found: a missing name gives null, and the call then throws, as
        // SetValue also does for a value of the wrong type.
        behaviour.GetType().GetField(field).SetValue(behaviour, value);
    }
}

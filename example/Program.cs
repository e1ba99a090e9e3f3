// The host's part: builds the scene, runs the frames, moves the orbs and feeds the keys and the cursor.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a catch game from engine objects, drives it with text commands, and moves the orbs and
/// tests their hits itself. The constructor resets the engine's static lists first, so a new Game
/// starts at frame zero with only its own objects live. Command sets the cursor or presses a key by
/// its lower-case name, then runs one frame, or n frames for "wait n". Main runs each line of
/// standard input and prints ToString after it.
/// </summary>
public class Game
{
    const float orbSpeed = .1f;  // world units a frame
    public readonly GameObject score, resultui, controlui, blob, catcher;

    public Game()
    {
        Engine.Reset();
        new GameObject("Main Camera", new Camera()) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -20);
        score = new GameObject("Score", new Text(), new Score());
        resultui = new GameObject("ResultUI", new Text());
        resultui.SetActive(false);
        controlui = new GameObject("ControlUI", new Text { text = "Space: start. S, A, W, D: bottom, left, top, right edge. Mouse: move." });
        var orb = new GameObject("Orb", new OrbController()) { tag = "Orb" };
        // Off the live list, the template gets no script messages and is neither moved nor counted
        // by Orbs, yet Instantiate can still copy it.
        Engine.live.Remove(orb);  // a prefab
        blob = new GameObject("Blob", new BlobController { orb = orb });
        catcher = new GameObject("Catcher", new CatcherController { resultui = resultui, controlui = controlui });
        catcher.transform.position = new Vector3(0, -9);
        catcher.transform.rotation = Quaternion.Euler(0, 0, 90);
    }

    public GameObject[] Orbs() => Engine.live.Where(o => o.tag == "Orb").ToArray();

    // A frame, then the physics: the orbs fly out and may hit the catcher's box.
    public void Frame()
    {
        Engine.Frame();
        var box = catcher.transform;
        bool across = box.rotation.z != 0;
        // The box is 0.5 thick. Euler(0, 0, 90) gives rotation.z of about 0.707, so a turned box
        // lies along x: length 4 gives halfX 2 and halfY 0.25.
        float half = box.localScale.y / 2, halfX = across ? half : .25f, halfY = across ? .25f : half;
        foreach (var orb in Orbs())
        {
            var p = orb.transform.position;
            float d = MathF.Sqrt(p.x * p.x + p.y * p.y), r = orb.transform.localScale.x / 2;
            orb.transform.position = p = p + new Vector3(p.x / d * orbSpeed, p.y / d * orbSpeed);
            // Treats the orb as a square of half-size r, and sends the message on every frame the
            // two overlap, not just the first.
            if (Math.Abs(p.x - box.position.x) <= halfX + r && Math.Abs(p.y - box.position.y) <= halfY + r)
                catcher.GetComponent<CatcherController>().SendMessage("OnCollisionEnter", new Collision { gameObject = orb });
        }
    }

    public void Command(string line)
    {
        var words = line.Trim().Split(' ');
        if (words[0] == "mouse") Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            if (key.ToString().ToLower() == words[0]) Input.down.Add(key);
        // Keys pressed above count only for the first of these frames, since Engine.Frame clears
        // them.
        for (int i = words[0] == "wait" ? int.Parse(words[1]) : 1; i > 0; i--) Frame();
    }

    static string At(Transform t) => $"({t.position.x:0.00}, {t.position.y:0.00})";
    static string Ui(GameObject ui) => ui.activeSelf ? $"shown \"{ui.GetComponent<Text>().text}\"" : "hidden";

    public override string ToString() => $"t={Engine.time:0.00}s score={score.GetComponent<Text>().text} catcher={At(catcher.transform)}"
        + $" length={catcher.transform.localScale.y} blob={blob.transform.localScale.x:0.00} orbs=[{string.Join(" ", Orbs().Select(o => At(o.transform)))}]"
        + $" controls: {Ui(controlui)} result: {Ui(resultui)}";

    static void Main()
    {
        var game = new Game();
        for (string line; (line = Console.ReadLine()) != null; Console.WriteLine(game)) game.Command(line);
    }
}

/*
 * Builds one scene and plays it line by line from standard input until the input ends or a "quit"
 * arrives. Each line is split into words and reduced to a command, which run maps onto GameScene
 * calls. show prints every character, the screen controls and counts of the map's items.
 */
namespace miritra.doll.example {
  using System;
  using System.Globalization;
  using UnityEngine.UI;

  /// <summary>
  /// Starts the game and plays it from commands typed one a line; see README.md.
  /// </summary>
  public static class Program {
    public static void Main(string[] args) {
      // With the invariant culture, float.Parse reads "0.5" in any locale, and show prints
      // decimals with a dot.
      CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
      // A first argument that is not an integer throws here, outside the try, and ends the
      // program.
      GameScene scene = new GameScene(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
      string line;
      while ((line = Console.ReadLine()) != null) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "speed" followed by a word becomes a two-word command such as "speed on". A bare "speed"
        // falls through to "unknown command".
        string command = words.Length > 1 && words[0] == "speed" ? "speed " + words[1] : (words.Length > 0 ? words[0] : "");
        try {
          run(scene, command, words);
        } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
          Console.WriteLine("usage: move X Y, stop, shoot, speed on, speed off, wait S, show, quit");
        }
        // Checked after run, so "quit" followed by extra words also quits.
        if (command == "quit") {
          return;
        }
      }
    }

    private static void run(GameScene scene, string command, string[] words) {
      switch (command) {
        case "":
        case "quit":
          break;
        case "move":
          scene.Drag(float.Parse(words[1]), float.Parse(words[2]));
          break;
        case "stop":
          scene.Lift();
          break;
        case "shoot":
          // The press and release happen in the same frame, with no engine step between them.
          scene.Press(scene.shootButton);
          scene.Release(scene.shootButton);
          break;
        case "speed on":
          // The button stays pressed until "speed off", however many waits come between.
          scene.Press(scene.speedupButton);
          break;
        case "speed off":
          scene.Release(scene.speedupButton);
          break;
        case "wait":
          scene.Wait(float.Parse(words[1]));
          break;
        case "show":
          show(scene);
          break;
        default:
          Console.WriteLine("unknown command: " + string.Join(" ", words));
          break;
      }
    }

    private static void show(GameScene scene) {
      foreach (Personer personer in UnityEngine.Object.FindObjectsOfType<Personer>()) {
        Console.WriteLine("{0} \"{1}\" at {2}: blood {3:F2}, energy {4:F0}, score {5}, gems {6}, gold {7}, kills {8}, {9}{10}",
          personer.name, personer.transform.Find("name").GetComponent<UnityEngine.TextMesh>().text,
          personer.transform.position, personer.Blood, personer.Energy, personer.Score, personer.Gem,
          personer.Gold, personer.Kills, personer.PersonerState, personer.transform.Find("hat").gameObject.activeSelf ? ", wears the hat" : "");
      }
      Image[] bloods = scene.gamePanel.bloods;
      Console.WriteLine("screen: energy bar {0:F2}, shoot button {1}, speed-up button {2}, blood slots {3:F2} {4:F2} {5:F2}",
        scene.energyBar.GetComponent<Image>().fillAmount, look(scene.shootButton), look(scene.speedupButton),
        bloods[0].fillAmount, bloods[1].fillAmount, bloods[2].fillAmount);
      Console.WriteLine("map: {0} gold, {1} energy orbs, {2} gems, {3} darts",
        UnityEngine.Object.FindObjectsOfType<Gold>().Length, UnityEngine.Object.FindObjectsOfType<EnergyOrb>().Length,
        UnityEngine.Object.FindObjectsOfType<GemStone>().Length, UnityEngine.Object.FindObjectsOfType<Dart>().Length);
    }

    private static string look(VButton button) {
      // Shows the current sprite's name, such as "shooting" or "shootIdle", plus a "(disabled)"
      // mark.
      return button.GetComponent<Image>().sprite.name + (button.Disabled ? " (disabled)" : "");
    }
  }
}

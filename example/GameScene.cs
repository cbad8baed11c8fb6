namespace miritra.doll.example {
  using System.Collections.Generic;
  using StandIn;
  using UnityEngine;
  using UnityEngine.EventSystems;
  using UnityEngine.UI;

  /// <summary>
  /// Does the engine's part: builds the scene the scripts expect, with blank placeholder sprites
  /// and materials, runs its frames and feeds touches to the screen controls.
  /// </summary>
  public class GameScene {
    public const float frameTime = 1f / 30;

    public Player player;
    public List<Enemy> enemies = new List<Enemy>();
    public VJoyStick joyStick;
    public VButton shootButton;
    public VButton speedupButton;
    public VProgressBar energyBar;
    public GamePanel gamePanel;

    public GameScene(int seed) {
      // Clears the engine, fixes the random sequence and restarts Personer.s_ID at 100 on every
      // construction, so a scene never inherits objects or counters from an earlier one.
      Engine.Reset();
      Random.InitState(seed);
      Personer.s_ID = 100;

      GameObject managers = new GameObject("Managers");
      PersonersManager personers = managers.AddComponent<PersonersManager>();
      personers.bodySpriteList = sprites("body", 4);
      personers.chipSpriteList = sprites("chip", 4);
      // Order matters: index 0 is the full blood pip and index 1 the empty one.
      personers.bloodSpriteList = new List<Sprite> { sprite("bloodFull"), sprite("bloodEmpty") };
      personers.speedupMaterialList = new List<Material>();
      for (int i = 0; i < 4; i++) {
        personers.speedupMaterialList.Add(new Material { name = "speedup" + i });
      }

      // Prefabs get a tag, a SpriteRenderer and a trigger radius from thing. The engine sends them
      // no messages or triggers until Instantiate clones them.
      GameObject dart = thing(Engine.Prefab("dart"), "Dart", 0.2f);
      dart.AddComponent<Dart>();
      // The line prefab goes through no thing call, so it has no collider and takes part in no
      // trigger.
      GameObject line = Engine.Prefab("line");
      line.AddComponent<LineRenderer>();
      line.AddComponent<Line>();
      GameObject gem = thing(Engine.Prefab("gem"), "Untagged", 0.2f);
      gem.AddComponent<GemStone>().gemSpriteList = sprites("gem", 4);
      personers.dartPrefab = dart;
      personers.linePrefab = line;
      personers.gemPrefab = gem;

      GameObject floatingText = Engine.Prefab("floatingText");
      floatingText.AddComponent<TextMesh>();
      floatingText.AddComponent<FloatingText>();
      GameObject gold = thing(Engine.Prefab("gold"), "Untagged", 0.25f);
      gold.AddComponent<Gold>().goldFloatingTextProfab = floatingText;
      managers.AddComponent<GoldManager>().goldProfab = gold;
      GameObject energyOrb = thing(Engine.Prefab("energyOrb"), "Untagged", 0.25f);
      energyOrb.AddComponent<EnergyOrb>();
      managers.AddComponent<EnergyOrbManger>().energyProfab = energyOrb;

      GameObject panel = new GameObject("GamePanel");
      gamePanel = panel.AddComponent<GamePanel>();
      // Exactly three slots, because GamePanel.onLoadBloods writes indices 0, 1 and 2.
      gamePanel.bloods = new Image[3];
      for (int i = 0; i < 3; i++) {
        gamePanel.bloods[i] = child(panel, "blood" + (i + 1), Vector3.zero).AddComponent<Image>();
      }
      new GameObject("Panels").AddComponent<PanelsReference>().gamePanel = panel;

      // The names "JoyStick", "ShootButton", "SpeedupButton" and "EnergyProgress" must match the
      // strings in Util's GameObject.Find helpers.
      joyStick = new GameObject("JoyStick").AddComponent<VJoyStick>();
      // Drag measures from this point. With the default radius of 50, Drag(1, 0) touches (150,
      // 100).
      joyStick.transform.position = new Vector3(100, 100, 0);
      shootButton = button("ShootButton", "shootIdle");
      shootButton.shootingSprite = sprite("shooting");
      // The sprite from the constructor's Image is reused as the idle look, so
      // onMessageRecive("shootIdle") brings back exactly the starting sprite.
      shootButton.shootIdleSprite = shootButton.GetComponent<Image>().sprite;
      speedupButton = button("SpeedupButton", "speedup");
      GameObject bar = new GameObject("EnergyProgress");
      // The Image is added first because VProgressBar.onMessageRecive sets its fillAmount.
      bar.AddComponent<Image>();
      energyBar = bar.AddComponent<VProgressBar>();

      for (int i = 0; i < 8; i++) {
        // Eight clones with x in [-10, 10) and y in [-6, 6). Their positions follow from the seed.
        Object.Instantiate(gem, new Vector3(Random.Range(Global.mapMinX, Global.mapMaxX), Random.Range(Global.mapMinY, Global.mapMaxY), 0), Quaternion.identity, null);
      }

      // The casts hold because character returns a Player only when isPlayer is true and an Enemy
      // otherwise.
      player = (Player)character(new Vector3(0, 0, 0), true);
      enemies.Add((Enemy)character(new Vector3(-7, 4, 0), false));
      enemies.Add((Enemy)character(new Vector3(7, 4, 0), false));
      enemies.Add((Enemy)character(new Vector3(7, -4, 0), false));
    }

    /// <summary>
    /// A character as Personer.Awake expects it; the wide collider is the range that pulls gems.
    /// </summary>
    private Personer character(Vector3 position, bool isPlayer) {
      GameObject root = new GameObject("character");
      root.transform.position = position;
      thing(child(root, "body", new Vector3(0, 0, -2)), "Body", 0.5f).AddComponent<Body>();
      GameObject shaft = child(root, "shaft", Vector3.zero);
      // The clip sits 0.72 along the shaft's local x axis, so turning the shaft, as
      // Enemy.rotateImmediately does, swings the clip around the character.
      thing(child(shaft, "clip", new Vector3(0.72f, 0, 0)), "Clip", 0.2f).AddComponent<Clip>();
      GameObject particle = child(root, "particle", Vector3.zero);
      particle.AddComponent<ParticleSystem>();
      particle.AddComponent<ParticleSystemRenderer>();
      // Program.show looks up the "name" and "hat" children by these names. The hat starts
      // inactive.
      child(root, "name", new Vector3(0, 0.8f, 0)).AddComponent<TextMesh>();
      child(root, "hat", new Vector3(0, 0.5f, 0)).SetActive(false);
      GameObject blood = child(root, "blood", new Vector3(0, -0.8f, 0));
      for (int i = 1; i <= 3; i++) {
        child(blood, "blood" + i, Vector3.zero).AddComponent<SpriteRenderer>();
      }
      root.AddComponent<CircleCollider2D>().radius = 1.5f;
      if (isPlayer) {
        return root.AddComponent<Player>();
      }
      Enemy enemy = root.AddComponent<Enemy>();
      root.AddComponent<BehaviourTree>();
      return enemy;
    }

    private static GameObject child(GameObject parent, string name, Vector3 localPosition) {
      GameObject gameObject = new GameObject(name);
      gameObject.transform.parent = parent.transform;
      gameObject.transform.localPosition = localPosition;
      return gameObject;
    }

    private static GameObject thing(GameObject gameObject, string tag, float radius) {
      gameObject.tag = tag;
      gameObject.AddComponent<SpriteRenderer>();
      gameObject.AddComponent<CircleCollider2D>().radius = radius;
      return gameObject;
    }

    private static VButton button(string name, string look) {
      GameObject gameObject = new GameObject(name);
      gameObject.AddComponent<Image>().sprite = sprite(look);
      return gameObject.AddComponent<VButton>();
    }

    private static Sprite sprite(string name) {
      return new Sprite { name = name };
    }

    private static List<Sprite> sprites(string name, int count) {
      List<Sprite> list = new List<Sprite>();
      for (int i = 0; i < count; i++) {
        list.Add(sprite(name + i));
      }
      return list;
    }

    public void Wait(float seconds) {
      // The frame count is rounded: 1 second gives 30 steps, while 0.01 seconds rounds 0.3 to 0,
      // and a negative value also runs nothing.
      for (int frames = (int)System.Math.Round(seconds / frameTime); frames > 0; frames--) {
        Engine.Step(frameTime);
      }
    }

    /// <summary>
    /// The finger on the joystick at (x, y) radii from its centre.
    /// </summary>
    public void Drag(float x, float y) {
      // The offset is scaled by the joystick radius. Drag(3, 4) touches 150, 200 from the centre,
      // and VJoyStick shortens that direction to (0.6, 0.8).
      joyStick.OnDrag(touch(joyStick.transform.position + new Vector3(x, y, 0) * joyStick.radius));
    }

    public void Lift() {
      // The position is irrelevant here, because OnPointerUp sends a zero direction whatever it
      // is.
      joyStick.OnPointerUp(touch(joyStick.transform.position));
    }

    public void Press(VButton button) {
      // A disabled button ignores the press, but Release still sends false.
      button.OnPointerDown(touch(button.transform.position));
    }

    public void Release(VButton button) {
      button.OnPointerUp(touch(button.transform.position));
    }

    private static PointerEventData touch(Vector3 position) {
      // Only the position is set. The Vector3 is converted to a Vector2, dropping z.
      return new PointerEventData { position = position };
    }
  }
}

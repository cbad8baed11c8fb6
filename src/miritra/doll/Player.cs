/*
 * Makes the Personer the user controls. Awake loads the skin id and display name from PlayerPrefs,
 * names the clip, body and player objects after the id, starts the player invincible, and hooks up
 * the joystick, shoot button, speed-up button and energy bar. The base class reports through the
 * last* overrides, and these drive the on-screen controls: button states, the energy bar and the
 * blood display. OnDestroy detaches the joystick handler and clears the button listeners.
 */
namespace miritra.doll {
  using UnityEngine;

  public class Player : Personer {
    private VJoyStick vJoyThumb;
    private VButton _shootButton;
    private VButton _speedUpButton;
    private VProgressBar _progressBar;

    public Player() : base() {

    }

    protected void Awake() {
      base.Awake();

      gameObject.tag = "Player";

      _id = PlayerPrefs.GetInt("Skin", 0);
      // Giving clip, body and player the same id name lets Body and Dart skip the player's own
      // hits, and the numeric name also picks the sprites.
      _clip.name = _id.ToString();
      _body.name = _id.ToString();
      _player.name = _id.ToString();
      Name = PlayerPrefs.GetString("PlayerName", "monster."+_id);

      PersonerState = Personer.ActionState.Invincible;

      // joystick
      vJoyThumb = Util.FindJoyStick().GetComponent<VJoyStick>();
      // The handler is removed in OnDestroy; without that the joystick would keep calling a
      // destroyed player.
      vJoyThumb.EvenDelegateHandler += moveEvenHandler;

      _shootButton = Util.FindShootButton().GetComponent<VButton>();
      _shootButton.onDownValue.AddListener(shoot);

      _speedUpButton = Util.FindSpeedupButton().GetComponent<VButton>();
      _speedUpButton.onPressedValue.AddListener(speedup);

      _progressBar = Util.FindEnergyProgress().GetComponent<VProgressBar>();
    }

    // Use this for initialization
    protected void Start () {
      base.Start();

      setInvincible();
    }
    
    // Update is called once per frame
    protected void Update () {
      base.Update();
    }

    protected void OnDestroy() {
      base.OnDestroy();

      // joystick
      vJoyThumb.EvenDelegateHandler -= moveEvenHandler;
      // RemoveAllListeners clears every listener on these events, not only the ones added here.
      _shootButton.onDownValue.RemoveAllListeners();
      _speedUpButton.onPressedValue.RemoveAllListeners();
    }

    public override void moveEvenHandler(Vector3 direction, float rotation) {
      _moveDirection = direction;
      _moveRotation = rotation;
    }

    protected override void lastShoot() {
      if (_shootButton) {
        _shootButton.onMessageRecive("shooting");
      }
    }

    protected override void lastProgress(float percentage) {
      if (_progressBar) {
        _progressBar.onMessageRecive(percentage);
      }

      if (_speedUpButton) {
        // Once energy is empty the button is disabled, and it returns only while energy is
        // recharging: at 0.10 it stays off, at 0.15 it comes back.
        if (_energyState == EnergyState.Empty) {
          _speedUpButton.SetDisabled(true);
        } else if (_energyState == EnergyState.Plusing && percentage >= 0.15f) {
          _speedUpButton.SetDisabled(false);
        }
      }
    }

    protected override void lastCompleteShoot() {
      if (_shootButton) {
        _shootButton.onMessageRecive("shootIdle");
      }
    }

    protected override void lastSetBloods() {
      // Blood is split over three display slots: Blood 1 gives (1,0,0), 2 gives (1,1,0), 5 gives
      // (1,1,3).
      if (Blood <= 1) {
        PanelsReference.Instance.gamePanel.GetComponent<GamePanel>().onLoadBloods(Blood, 0, 0);
      } else if (Blood > 1 && Blood <= 2) {
        PanelsReference.Instance.gamePanel.GetComponent<GamePanel>().onLoadBloods(1, Blood - 1, 0);
      } else {
        PanelsReference.Instance.gamePanel.GetComponent<GamePanel>().onLoadBloods(1, 1, Blood - 2);
      }
    }

    protected override void lastSetState(Personer.ActionState state) {
      // Only Invincible and Idel change the shoot button; other states leave it as it is.
      if (state == ActionState.Invincible) {
        if (_shootButton) {
          _shootButton.SetDisabled(true);
        }
      } else if (state == ActionState.Idel) {
        if (_shootButton) {
          _shootButton.SetDisabled(false);
        }
      }
    }
  }
}

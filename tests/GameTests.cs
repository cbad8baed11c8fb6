namespace miritra.doll.tests {
  using System.Linq;
  using miritra.doll.example;
  using UnityEngine;
  using UnityEngine.UI;
  using Xunit;

  /// <summary>
  /// Each test builds the game as the example does, with Random seeded, and plays it through the
  /// screen controls and the game's own calls.
  /// </summary>
  public class GameTests {
    private static T[] all<T>() where T : Object {
      return Object.FindObjectsOfType<T>();
    }

    private static string label(Personer personer) {
      return personer.transform.Find("name").GetComponent<TextMesh>().text;
    }

    /// <summary>
    /// The clip is the child of "shaft" named after the character's id, so its world position
    /// follows the shaft's turn.
    /// </summary>
    private static Vector3 clip(Personer personer) {
      return personer.transform.Find("shaft").Find(personer.name).position;
    }

    private static float fill(Component control) {
      return control.GetComponent<Image>().fillAmount;
    }

    [Fact]
    public void StartNamesTheCharactersAndBlinksThePlayerInvincible() {
      GameScene scene = new GameScene(1);
      // At 0.1 s the player is still in its opening invincibility, during which the shoot button
      // is disabled; both have ended by 3.1 s.
      scene.Wait(0.1f);

      Assert.Equal(new[] { "0", "101", "102", "103" }, all<Personer>().Select(p => p.name).ToArray());
      Assert.Equal("monster.0", label(scene.player));
      Assert.Equal("monster.102", label(scene.enemies[1]));
      Assert.Equal("body2", scene.enemies[1].transform.Find("102").GetComponent<SpriteRenderer>().sprite.name);
      Assert.NotNull(scene.enemies[1].transform.Find("shaft").Find("102"));
      Assert.Equal(Personer.ActionState.Invincible, scene.player.PersonerState);
      Assert.True(scene.shootButton.Disabled);

      scene.Wait(3);
      Assert.Equal(Personer.ActionState.Idel, scene.player.PersonerState);
      Assert.False(scene.shootButton.Disabled);
    }

    [Fact]
    public void TheJoystickMovesThePlayerAndTurnsItsShaftUpToTheMapsEdge() {
      GameScene scene = new GameScene(1);
      scene.Drag(0, 0.5f);
      // Facing up after the drag, the shaft puts the clip 0.72 above the player's centre.
      scene.Wait(1);

      Assert.Equal(1, scene.player.transform.position.y, 3);
      Assert.Equal(0.72, clip(scene.player).y - scene.player.transform.position.y, 3);

      scene.Drag(0, 3);
      scene.Wait(1);
      Assert.Equal(3, scene.player.transform.position.y, 3);
      // A further 4 s of dragging is expected to reach the top edge, where the position stops at
      // exactly mapMaxY and stays after the stick is lifted.
      scene.Wait(4);
      Assert.Equal(Global.mapMaxY, scene.player.transform.position.y);
      scene.Lift();
      scene.Wait(0.5f);
      Assert.Equal(Global.mapMaxY, scene.player.transform.position.y);
    }

    [Fact]
    public void TheDartFliesToItsRangeOnItsTetherAndComesBack() {
      GameScene scene = new GameScene(1);
      scene.Wait(3.5f);
      scene.Press(scene.shootButton);
      Assert.Equal("shooting", scene.shootButton.GetComponent<Image>().sprite.name);

      float farthest = 0;
      // One frame after the press the dart exists; the loop runs until it is destroyed, which
      // makes it read as false.
      scene.Wait(GameScene.frameTime);
      Dart dart = all<Dart>().Single();
      while (dart) {
        LineRenderer tether = all<LineRenderer>().Single();
        Assert.InRange(Vector3.Distance(tether.GetPosition(0), dart.transform.position), 0, 0.3f);
        farthest = Mathf.Max(farthest, Vector3.Distance(dart.transform.position, scene.player.transform.position));
        scene.Wait(GameScene.frameTime);
      }
      // The farthest reach lands at shootDistance, overshooting by at most 0.2, and after the
      // return the tether is gone.
      Assert.InRange(farthest, Global.shootDistance, Global.shootDistance + 0.2f);
      Assert.Equal("shootIdle", scene.shootButton.GetComponent<Image>().sprite.name);
      Assert.False(scene.player.IsShooting);
      Assert.Empty(all<LineRenderer>());

      // A second press 0.3 s into a new flight is expected to cut it short, so this dart's
      // farthest reach must lie between 1 and 2 units.
      scene.Press(scene.shootButton);
      scene.Wait(0.3f);
      scene.Press(scene.shootButton);
      dart = all<Dart>().Single();
      farthest = 0;
      while (dart) {
        farthest = Mathf.Max(farthest, Vector3.Distance(dart.transform.position, scene.player.transform.position));
        scene.Wait(GameScene.frameTime);
      }
      Assert.InRange(farthest, 1, 2);
    }

    [Fact]
    public void TheBoostDrainsEnergyOnTheBarAndComesBackAtFifteenPercent() {
      GameScene scene = new GameScene(1);
      scene.Wait(3.5f);
      // Boost held with the stick fully left: after 1 s the player is at x -4 and the bar has gone
      // from 1 to 0.75.
      scene.Press(scene.speedupButton);
      scene.Drag(-1, 0);
      scene.Wait(1);
      Assert.Equal(-4, scene.player.transform.position.x, 2);
      Assert.Equal(0.75, fill(scene.energyBar), 2);

      // The boost still drains with the stick lifted: 0.75 less 3.1 s at 0.25 a second is below
      // zero, so the bar empties and the button is disabled.
      scene.Lift();
      scene.Wait(3.1f);
      Assert.True(scene.speedupButton.Disabled);
      Assert.InRange(fill(scene.energyBar), 0, 0.01f);
      // Without energy a full drag covers 1 unit in 0.5 s, from x -4 to -3, which is 2 units a
      // second.
      scene.Drag(1, 0);
      scene.Wait(0.5f);
      Assert.Equal(-3, scene.player.transform.position.x, 2);

      scene.Lift();
      scene.Release(scene.speedupButton);
      scene.Wait(1.5f);
      Assert.True(scene.speedupButton.Disabled);
      scene.Wait(1.5f);
      Assert.False(scene.speedupButton.Disabled);
      Assert.InRange(fill(scene.energyBar), 0.15f, 0.2f);
    }

    // Puts the enemy 2 to the right of the point and shoots leftward, as ShootAction does.
    private static void shootFromTheRight(Enemy enemy, Vector3 point) {
      enemy.transform.position = point + new Vector3(2, 0, 0);
      // Angle 180 faces left toward the point; rotateImmediately turns to it at once, before shoot
      // fires.
      enemy.moveEvenHandler(Vector3.zero, 180);
      enemy.rotateImmediately();
      enemy.shoot(1);
    }

    [Fact]
    public void HitsTakePipsAndKnockBackAndTheLastRemovesTheCharacterForItsKiller() {
      GameScene scene = new GameScene(1);
      Player player = scene.player;
      Enemy rival = scene.enemies[0];
      scene.Wait(0.5f);
      // At 0.5 s the player is still invincible, so this hit leaves Blood at 3.
      shootFromTheRight(rival, player.transform.position);
      scene.Wait(0.5f);
      Assert.Equal(3, player.Blood);

      scene.Wait(3);
      Vector3 start = player.transform.position;
      shootFromTheRight(rival, start);
      scene.Wait(0.3f);
      Assert.Equal(2, player.Blood);
      Assert.Equal(new[] { 1f, 1f, 0f }, scene.gamePanel.bloods.Select(b => b.fillAmount).ToArray());
      // The shot came from the right, so within a second the player is pushed 2.3 to 3 units to
      // the left.
      scene.Wait(1);
      Assert.InRange(player.transform.position.x, start.x - 3, start.x - 2.3f);

      scene.Press(scene.shootButton);
      scene.Wait(1.5f);
      Assert.False(player.IsShooting);
      Assert.Equal(2, player.Blood);

      Enemy victim = scene.enemies[1];
      // The victim carries 2 gems and loses two pips, so one frame of contact with the player's
      // clip, 0.5 to its right, is expected to finish it.
      victim.addGem(2);
      victim.decreaseBlood(2);
      int score = player.Score;
      victim.transform.position = clip(player) + new Vector3(0.5f, 0, 0);
      scene.Wait(GameScene.frameTime);
      Assert.False(victim);
      Assert.Equal(1, player.Kills);
      Assert.Equal(score + 20, player.Score);
      Assert.Equal(2, all<GemStone>().Count(g => g.name == "102"));
      // The hat is shown on the killer and on no surviving enemy; the e && test skips destroyed
      // enemies, which read as false.
      Assert.True(player.transform.Find("hat").gameObject.activeSelf);
      Assert.DoesNotContain(scene.enemies, e => e && e.transform.Find("hat").gameObject.activeSelf);
    }

    [Fact]
    public void PickupsAreCollectedAndGoldAndOrbsSpawnUpToFive() {
      GameScene scene = new GameScene(1);
      foreach (Enemy enemy in scene.enemies) {
        PersonersManager.Instance.deletePersoner(enemy.gameObject);
      }
      scene.Wait(2.9f);
      Assert.Empty(all<Gold>());
      scene.Wait(0.2f);
      Assert.Single(all<Gold>());
      Assert.Single(all<EnergyOrb>());

      Player player = scene.player;
      // The gem is placed 1.2 right and 0.5 up, off the player's centre, and is still collected
      // within 0.5 s.
      Object.Instantiate(PersonersManager.Instance.gemPrefab, player.transform.position + new Vector3(1.2f, 0.5f, 0), Quaternion.identity, null);
      scene.Wait(0.5f);
      Assert.Equal(1, player.Gem);
      Assert.Equal(2, player.Score);

      // At 16.6 s five of each are out, and three more seconds add no gold: five is the cap.
      scene.Wait(13);
      Assert.Equal(5, all<Gold>().Length);
      Assert.Equal(5, all<EnergyOrb>().Length);
      scene.Wait(3);
      Assert.Equal(5, all<Gold>().Length);

      all<Gold>()[0].transform.position = player.transform.position;
      scene.Wait(GameScene.frameTime);
      Assert.Equal(1, player.Gold);
      Assert.Equal("+10 Gold", all<FloatingText>().Single().GetComponent<TextMesh>().text);
      scene.Wait(1.1f);
      Assert.Empty(all<FloatingText>());

      // Two seconds of boost lower the energy so the orb's 25 is not cut off by the maximum.
      scene.Press(scene.speedupButton);
      scene.Wait(2);
      scene.Release(scene.speedupButton);
      float energy = player.Energy;
      all<EnergyOrb>()[0].transform.position = player.transform.position;
      scene.Wait(GameScene.frameTime);
      Assert.Equal(energy + 25, player.Energy, 0);
    }

    [Fact]
    public void AnEnemyWandersAloneWithinTheMap() {
      GameScene scene = new GameScene(1);
      PersonersManager.Instance.deletePersoner(scene.player.gameObject);
      PersonersManager.Instance.deletePersoner(scene.enemies[1].gameObject);
      PersonersManager.Instance.deletePersoner(scene.enemies[2].gameObject);
      Enemy enemy = scene.enemies[0];
      for (int second = 0; second < 10; second++) {
        Vector3 before = enemy.transform.position;
        scene.Wait(1);
        Vector3 after = enemy.transform.position;
        Assert.True(Vector3.Distance(before, after) > 0.3f);
        Assert.InRange(after.x, Global.mapMinX, Global.mapMaxX);
        Assert.InRange(after.y, Global.mapMinY, Global.mapMaxY);
      }
    }

    [Fact]
    public void AnEnemyChasesTheOneRivalInTrackingRange() {
      GameScene scene = new GameScene(1);
      PersonersManager.Instance.deletePersoner(scene.enemies[1].gameObject);
      PersonersManager.Instance.deletePersoner(scene.enemies[2].gameObject);
      Enemy enemy = scene.enemies[0];
      Vector3 target = scene.player.transform.position;
      bool chased = false;
      for (int frame = 0; frame < 150 && !chased; frame++) {
        // The enemy is put back 2.8 to the right every frame, since chasing moves it; up to 150
        // frames give it time to start the chase.
        Vector3 start = target + new Vector3(2.8f, 0, 0);
        enemy.transform.position = start;
        scene.Wait(GameScene.frameTime);
        Vector3 step = enemy.transform.position - start;
        // A chase step is straight left at full speed: with 30 frames a second, step.x × 30 should
        // equal -moveSpeed within 0.01.
        chased = step.x < 0 && Mathf.Abs(step.y) < 1E-4f && Mathf.Abs(step.x * 30 + Global.moveSpeed) < 0.01f;
      }
      Assert.True(chased);
    }

    [Fact]
    public void AnEnemyShootsARivalCloseByAndTheRivalFleesFromIt() {
      GameScene scene = new GameScene(2);
      PersonersManager.Instance.deletePersoner(scene.player.gameObject);
      PersonersManager.Instance.deletePersoner(scene.enemies[2].gameObject);
      Enemy first = scene.enemies[0];
      Enemy second = scene.enemies[1];
      first.transform.position = new Vector3(0, 0, 0);
      second.transform.position = new Vector3(0, 1.3f, 0);
      for (int frame = 0; frame < 60 && !first.IsShooting && !second.IsShooting; frame++) {
        scene.Wait(GameScene.frameTime);
      }
      Enemy shooter = first.IsShooting ? first : second;
      Enemy target = first.IsShooting ? second : first;
      Vector3 away = target.transform.position - shooter.transform.position;
      // attackedDirections is keyed by attacker name, so a single key equal to the shooter's name
      // shows only that shooter is marked.
      Assert.Equal(new[] { shooter.name }, target.attackedDirections.Keys.ToArray());
      Dart dart = all<Dart>().Single();
      Assert.True(Vector3.Distance(dart.transform.position, target.transform.position) < away.magnitude);

      for (int frame = 0; frame < 150 && target.IsAttacked; frame++) {
        scene.Wait(GameScene.frameTime);
      }
      Assert.False(target.IsAttacked);
      Vector3 fleeing = target.transform.position;
      scene.Wait(0.5f);
      Vector3 fled = target.transform.position - fleeing;
      Assert.True(target.Energy < target.energyMax);
      // The 0.9 works as a cosine: the target's movement must lie within about 26 degrees of the
      // line from shooter to target, that is, away from the shooter.
      Assert.True(fled.x * away.x + fled.y * away.y > 0.9f * fled.magnitude * away.magnitude);
    }

    [Fact]
    public void TheSavedSkinAndNameBecomeThePlayersIdAndLabel() {
      // These saved settings are read when the scene is built; the finally clears them so the
      // other tests get the default id "0" and label "monster.0".
      PlayerPrefs.SetInt("Skin", 5);
      PlayerPrefs.SetString("PlayerName", "Ann");
      try {
        GameScene scene = new GameScene(1);
        scene.Wait(0.1f);
        Assert.Equal("5", scene.player.name);
        Assert.Equal("Ann", label(scene.player));
        Assert.Equal("body1", scene.player.transform.Find("5").GetComponent<SpriteRenderer>().sprite.name);
      } finally {
        PlayerPrefs.DeleteAll();
      }
    }

    [Fact]
    public void BloodPointsMakePipsAndClipPointsGrowTheClipInSteps() {
      GameScene scene = new GameScene(1);
      Player player = scene.player;
      Transform clipTransform = player.transform.Find("shaft").Find("0");

      player.decreaseBlood(1);
      Assert.Equal(2, player.Blood);
      Assert.Equal(40, player.BloodShit);
      Assert.Equal("bloodEmpty", player.transform.Find("blood").Find("blood3").GetComponent<SpriteRenderer>().sprite.name);

      player.addShit(25);
      // 25 points refill part of the third pip: 25/60 is 0.4167, seen in both Blood and the third
      // bar's fillAmount.
      Assert.Equal(2 + 25 / 60f, player.Blood, 4);
      Assert.Equal(25 / 60f, scene.gamePanel.bloods[2].fillAmount, 4);
      player.decreaseBlood(1);
      Assert.Equal(1, player.Blood);
      Assert.Equal(0, player.ClipShit);

      // 19 points leave ClipScale at 1 and one more raises it to 1.2, so the clip grows in steps.
      player.addShit(19);
      Assert.Equal(1f, player.ClipScale);
      player.addShit(1);
      Assert.Equal(1.2f, player.ClipScale, 4);
      Assert.Equal(0.75f, clipTransform.localPosition.x, 4);
      // 100 more points fill all three pips and bring ClipScale to 2; localScale.x × 0.6 = 1.2
      // means the clip's localScale.x is also 2.
      player.addShit(100);
      Assert.Equal(3, player.Blood);
      Assert.Equal(2f, player.ClipScale, 4);
      Assert.Equal(1.2f, clipTransform.localScale.x * 0.6f, 4);

      // Taking 5 pips from 3 stops at 0 rather than going below it.
      player.decreaseBlood(5);
      Assert.Equal(0, player.Blood);
      Assert.Equal(0, player.BloodShit);
    }
  }
}

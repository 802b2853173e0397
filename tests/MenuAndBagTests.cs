/*
 * Runs whole rounds from Play's command script and checks both what `look` prints and the state
 * reached through the DirectorScript singleton. Pausing freezes Time.time, and quitting runs the
 * iris back to the menu with every pool and power-up panel empty. Shaking the bag adds to the
 * score, and the round-end bonuses, the high score and the free-coins popup follow. Each test
 * builds its own Play, and its prefs text decides whether the tutorial runs. The last three tests
 * set ScorePanelScript's counters by hand and check which bonuses and high score result.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 9 (pause, resume, back to the menu), jobs 10-11 (the bag after the round); then their rules.
public class MenuAndBagTests {
	/// <summary>
	/// Read on every use instead of cached, so each assertion sees whatever instance is current at
	/// that moment.
	/// </summary>
	static DirectorScript D { get { return DirectorScript.instance; } }

	/// <summary>
	/// Screen pixels: one touch, five drags swinging between y 550–600 and 300–350, then a release.
	/// Job 10 expects each run of this script to count as one popcorn shaken worth 5 points.
	/// </summary>
	static readonly string[] Shake = { "touch 240 600", "drag 240 550", "drag 240 300", "drag 240 350", "drag 240 600", "drag 240 300", "release" };

	/// <summary>
	/// Cast throws InvalidCastException if any element is not an Achievement.
	/// </summary>
	static string[] Names(ArrayList bonuses) {
		return bonuses.Cast<ScorePanelScript.Achievement>().Select(a => a.displayName).ToArray();
	}

	[Fact]
	public void Job9_PauseResumeAndBackToMenu() {
		using (Play p = new Play()) {
			string seen = p.Do("wait 2", "click Microwave", "wait 5", "click PauseButton", "wait 1", "look");
			float pausedAt = Time.time;
			Assert.Contains("label PausedLabel: PAUSED", seen);
			// With the time scale at 0, two seconds of waiting must leave Time.time exactly where
			// the pause left it.
			Assert.Contains("(time scale 0)", p.Do("wait 2", "look"));
			Assert.Equal(pausedAt, Time.time);

			seen = p.Do("click ResumeButton", "wait 1", "look");
			Assert.DoesNotContain("PausedLabel", seen);
			Assert.Contains("sprite PauseButton: pause", seen);
			// After resuming, one second of waiting must move Time.time forward again.
			Assert.True(Time.time > pausedAt + 0.9f);

			// Escape reopens the pause panel before the quit. Three tenths of a second in, the
			// game is still frozen and the iris is shown with its radius already under 1.4.
			p.Do("key escape", "click QuitToMenuButton", "wait 0.3");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(D.pausePanelScript.irisScript.gameObject.activeSelf);
			Assert.True(D.pausePanelScript.irisScript.renderer.material.GetFloat("_IrisRadius") < 1.4f);

			// Four seconds later time runs again, the iris is hidden, the camera is at the menu,
			// and no kernels or score remain.
			seen = p.Do("wait 4", "look");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(D.pausePanelScript.irisScript.gameObject.activeSelf);
			Assert.True(D.mainCameraScript.InMenuPosition());
			Assert.Contains("label PlayLabel:", seen);
			Assert.DoesNotContain("kernel ", seen);
			Assert.DoesNotContain("ScoreLabel", seen);
			Assert.Equal(0, D.kernelLauncherScript.kernelPool.activeObjects.Count + D.kernelLauncherScript.popcornPool.activeObjects.Count
				+ D.kernelLauncherScript.shakeCoinPool.activeObjects.Count + D.obtainedPowerupsScript.powerupPanels.Count);

			seen = p.Do("click Microwave", "wait 5", "look");
			Assert.Contains("sprite PauseButton: pause", seen);
			// Contains accepts any timer reading from 0:2 to 0:29, so the new round has started
			// counting.
			Assert.Contains("text MicrowaveTimerText: 0:2", seen);

			// Back to the menu from the bag's shake; the next round ends with the bag again.
			Assert.Contains("text ShakePopcornText: 0", p.Do("wait 30", "look"));
			p.Do("click PauseButton", "wait 1", "click QuitToMenuButton", "wait 5", "click PopupCancelButton", "wait 1", "click Microwave", "wait 35");
			Assert.True(D.microwaveScript.popcornBagAfter.activeSelf);
			Assert.Contains("text ShakePopcornText: 0", p.Do("look"));
		}
	}

	[Fact]
	public void MenuButtonsHiddenAtTheirOffScreenSpotMoveBackIn() {
		using (Play p = new Play()) {
			p.Do("wait 2");
			PositionAtScreenPos s = D.mainCameraScript.positionAtLocationScripts[0];
			s.transform.position = D.nguiCamera.ViewportToWorldPoint(s.offScreenPosition) + s.localPosOffset;
			s.gameObject.SetActive(false);
			D.mainCameraScript.MoveMainMenuButtonsIntoPosition(true);
			Assert.Contains("CoinsButton", p.Do("wait 2", "look"));
		}
	}

	[Fact]
	public void Job10_ShakingTheBagCountsIntoTheScore() {
		using (Play p = new Play()) {
			p.Do("wait 2", "click Microwave", "wait 25");
			BlurPlaneFadeInScript blur = D.microwaveScript.popcornBagAfter.GetComponent<PopcornShakeBagScript>().blurPlaneFadeInScript;
			float waited = 0f;
			// Polls in 0.01 s steps for up to 10 s, and waited records how long the blur took to
			// appear.
			for (; waited < 10f && !blur.gameObject.activeSelf; waited += 0.01f) p.Do("wait 0.01");
			// The blur fades in over half a second: 0.2 s in it is still short of full (0.7).
			p.Do("wait 0.2");
			Assert.True(blur.renderer.material.GetFloat("_MainTexAmt") < 0.5f);
			// Tops the wait up to 10 s past the 25 s mark. For example, if the blur appeared after
			// 3 s, this waits 6.8 s, since 3 + 0.2 + 6.8 = 10.
			string seen = p.Do("wait " + (9.8f - waited), "look");
			Assert.DoesNotContain("label ScoreLabel", seen);
			Assert.Contains("text ShakePopcornText: 0", seen);
			Assert.True(D.microwaveScript.popcornBagAfter.activeSelf);
			Assert.True(D.mainCameraScript.InMenuPosition());

			for (int i = 0; i < 3; i++) p.Do(Shake);
			Assert.Contains("text ShakePopcornText: 15", p.Do("look"));
			Assert.Equal(3, D.scorePanelScript.numPopcornsShaken);

			// Six seconds later the shake has ended and the final score is exactly the 3 × 5
			// shaken points.
			seen = p.Do("wait 6", "look");
			Assert.DoesNotContain("ShakePopcornText", seen);
			Assert.Contains("text FinalScoreText: 15", seen);
			Assert.Equal(15, D.scorePanelScript.GetCurrentPoints());
		}
	}

	[Fact]
	public void Job11_BagBonusesHighScoreAndBackToMenu() {
		using (Play p = new Play()) {
			string seen = p.Do("wait 2", "click Microwave", "wait 38");
			// Polls for up to 100 × 0.1 s. Bonuses are shown one at a time, so only the first is
			// on screen when its 50 points appear.
			for (int i = 0; i < 100 && !seen.Contains("BonusPoints0: 50"); i++) seen = p.Do("wait 0.1", "look");
			Assert.Contains("text BonusName0: Saver", seen);
			Assert.DoesNotContain("BonusName1", seen);

			seen = p.Do("wait 6", "look");
			Assert.Contains("text BonusName0: Saver", seen);
			Assert.Contains("text BonusName1: Perfectly\nPopped", seen);
			Assert.Contains("text BonusName2: Finish\nLine", seen);
			Assert.Contains("text FinalScoreText: 65", seen);
			Assert.Contains("text HighScoreLabel: NEW HIGH SCORE!", seen);
			Assert.Equal(65, PlayerPrefs.GetInt("HighScore"));
			// The same 65 must be kept as HighScore and also be the last score recorded by the
			// NerdGPG stub.
			Assert.Equal(65, NerdGPG.SubmittedScores.Last().Value);

			// A tap on the bag returns to the menu and opens the free-coins popup, which holds the
			// time scale at 0 until it is cancelled.
			seen = p.Do("touch 240 400", "release", "wait 2", "look");
			Assert.False(D.microwaveScript.popcornBagAfter.activeSelf);
			Assert.Contains("label PlayLabel:", seen);
			Assert.Contains("label PopupTitleLabel: Free Coins", seen);
			Assert.Equal(0f, Time.timeScale);
			Assert.DoesNotContain("PopupTitleLabel", p.Do("click PopupCancelButton", "wait 1", "look"));
			Assert.Equal(1f, Time.timeScale);

			seen = p.Do("click Microwave", "wait 50", "touch 240 400", "release", "wait 2", "click PopupOkButton", "wait 1", "look");
			// Pressing OK reaches the Tapjoy stub, whose log line is captured in the output, and
			// the popup closes with time running again.
			Assert.Contains("Tapjoy: offer wall shown", seen);
			Assert.DoesNotContain("PopupTitleLabel", seen);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void PauseButtonDoesNothingDuringATutorialStep() {
		// Empty prefs leave TutorialShown unset, so the tutorial runs, and neither the pause
		// button nor escape may pause it.
		using (Play p = new Play("")) {
			p.Do("wait 2", "click Microwave", "wait 4", "click PauseButton", "key escape", "wait 0.5");
			Assert.False(D.pausePanelScript.isPaused());
			Assert.DoesNotContain("PausedLabel", p.Do("look"));
		}
	}

	[Fact]
	public void RoundEarnsTheBonusesItsCountsReach() {
		using (Play p = new Play()) {
			p.Do("wait 2");
			// With every counter still untouched after start-up, these three are the bonuses
			// expected.
			Assert.Equal(new[] { "Money\nMaker", "Saver", "Perfectly\nPopped" }, Names(D.scorePanelScript.GetAchievements()));
			ScorePanelScript s = D.scorePanelScript;
			s.numPopped = 46; s.totalNumKernelsSpawned = 50; s.poptasticAchieved = true; s.numTimesBonusWheelSpun = 2;
			s.numBurntPopcornsHit = 1; s.numCoinsSpawned = 2; s.numCoinsCollected = 1; s.numPopcornsShaken = 26;
			Assert.Equal(new[] { "Pop King", "Combo\nMaster", "Shakey", "Popper" }, Names(s.GetAchievements()));
		}
	}

	[Fact]
	public void BagShowsTheThreeBestBonusesByPoints() {
		using (Play p = new Play()) {
			p.Do("wait 2");
			ScorePanelScript s = D.scorePanelScript;
			s.numPopped = 10; s.totalNumKernelsSpawned = 10; s.x2ButterAchieved = true;
			Assert.Equal(new[] { "Pop King", "Money\nMaker", "Butter\nFinger" }, Names(s.ReturnThreeBestAchievements(s.GetAchievements())));
		}
	}

	[Fact]
	public void LowerScoreDoesNotReplaceTheHighScore() {
		// Two pref lines skip the tutorial and store a high score of 100. The 60 points added
		// afterwards do not beat it, so RecordHighScore returns false and the stored value stays
		// 100.
		using (Play p = new Play("i\tTutorialShown\t1\ni\tHighScore\t100")) {
			p.Do("wait 2");
			D.scorePanelScript.AddPoints(60);
			Assert.False(D.playLabelScript.RecordHighScore());
			Assert.Equal(100, PlayerPrefs.GetInt("HighScore"));
		}
	}
}

/*
 * Checks coins, the bonus wheel and the power-ups inside a running round, driving Play commands
 * and reading KernelLauncherScript through the director. Helpers start a round, poll in 0.1 s
 * steps for a condition, read the whole seconds off the microwave timer, and fake a wheel landing.
 * The theory lands each power-up, checks its own effect, then waits its duration plus half a
 * second and checks that every trace of it is gone. Those traces are the icon, the time scale,
 * finger mode, the four power-up slots and the spiral's alpha.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 6-8: coins, the bonus wheel and the power-ups.
public class PowerupTests {
	/// <summary>
	/// Five coins are enough for one spin: Job 7 sees it cost 3 (5 → 2), and with only 2 coins the
	/// spin is refused.
	/// </summary>
	const string FiveCoins = "i\tTutorialShown\t1\ni\tNumCoins\t5";
	static DirectorScript D { get { return DirectorScript.instance; } }
	static KernelLauncherScript L { get { return D.kernelLauncherScript; } }

	// Waits (0.1 s steps, up to the given seconds) until the condition holds.
	static bool Until(Play p, Func<bool> ok, float seconds) {
		// Checks before each 0.1 s wait and once more at the end. For example, seconds = 2 gives
		// about 20 waits and about 21 checks.
		for (float t = 0f; t < seconds; t += 0.1f) { if (ok()) return true; p.Do("wait 0.1"); }
		return ok();
	}

	/// <summary>
	/// Two seconds for the menu, start the round, then two seconds into it.
	/// </summary>
	static string Round(Play p) { return p.Do("wait 2", "click Microwave", "wait 2"); }

	// The wheel's landing: the sprite shown last scales up and AwardBonus follows AwardBonusTime later.
	static void Land(string powerup) {
		BonusSpinnerPanelScript w = D.bonusSpinnerPanelScript;
		w.activeSprite = Array.FindIndex(w.spinnerSprites, s => s.spriteName == "game_powerup_" + powerup);
		w.KickOffFinalItemScaleUp(w.activeSprite);
	}

	/// <summary>
	/// Call only while the timer shows 0:ss. Texts such as "+10" or "FRZY" leave the group empty,
	/// and int.Parse then throws.
	/// </summary>
	static int TimerSeconds() { return int.Parse(Regex.Match(L.microwaveTimerText.GetComponent<TextMesh>().text, @"0:(\d+)").Groups[1].Value); }

	[Fact]
	public void Job6_TappedCoinFliesToCounterAndIsKept() {
		string prefs;
		// Music is off and effects are on, so the coin's sound must come from the second
		// AudioSource.
		using (Play p = new Play(FiveCoins + "\ni\tNotFirstAppOpen\t1\ni\tMUSIC\t0\ni\tSFX\t1")) {
			Round(p);
			// Waits up to 1800 × 0.01 s = 18 s for a coin to appear.
			for (int frame = 0; frame < 1800 && L.shakeCoinPool.activeObjects.Count == 0; frame++) p.Do("wait 0.01");
			AudioSource sfx = D.GetComponents<AudioSource>()[1];
			Assert.False(sfx.isPlaying);
			p.Do("click ShakeCoin(Clone)");	// in the frame the coin shows up, before its Start
			Assert.True(sfx.isPlaying);	// on the effects channel, heard with the music off
			Assert.Contains("label CoinLabel: 5", p.Do("look"));
			Assert.Contains("label CoinLabel: 6", p.Do("wait 1.5", "look"));
			Assert.Empty(L.shakeCoinPool.activeObjects);
			// The prefs file is read back after the coin is banked, and the second Play starts
			// from it to show the 6 coins were saved.
			prefs = File.ReadAllText(p.PrefsFile);
		}
		using (Play p = new Play(prefs))
			Assert.Contains("label CoinLabel: 6", p.Do("wait 2", "look"));
	}

	[Fact]
	public void Job7_SpinTakesCoinsAndAwardsWhereTheWheelLands() {
		using (Play p = new Play(FiveCoins, 3)) {
			Round(p);
			p.Do("click ActivateSpinnerButton");
			Assert.Contains("label CoinLabel: 2", p.Do("look"));
			Assert.Contains("ActivateSpinnerButton: game_powerup_btn_off", p.Do("look"));
			// Two looks one second apart must each show a Spinner_ sprite while the wheel turns.
			string spin = p.Do("wait 1", "look", "wait 1", "look");
			Assert.Equal(2, Regex.Matches(spin, "sprite Spinner_").Count);
			// The sprite shown 3.8 s after the spin must match the SpinnerBonus line logged 1.5 s
			// later, and must also become the power-up icon.
			string stopped = Regex.Match(p.Do("wait 1.8", "look"), @"sprite Spinner_\S+ (\S+)").Groups[1].Value;
			Assert.StartsWith("game_powerup_", stopped);
			Assert.Equal(stopped, Regex.Match(p.Do("wait 1.5", "look"), @"SpinnerBonus=(\S+)").Groups[1].Value);
			Assert.Contains("PowerupIconSprite: " + stopped, p.Do("look"));
			Assert.Contains("label CoinLabel: 2", p.Do("look"));
		}
		// With 2 coins the button turns off, no coins are taken and no wheel or power-up appears.
		using (Play p = new Play("i\tTutorialShown\t1\ni\tNumCoins\t2")) {
			Round(p);
			string seen = p.Do("click ActivateSpinnerButton", "wait 5", "look");
			Assert.Contains("ActivateSpinnerButton: game_powerup_btn_off", seen);
			Assert.Contains("label CoinLabel: 2", seen);
			Assert.DoesNotContain("Spinner_", seen);
			Assert.DoesNotContain("PowerupIconSprite", seen);
		}
	}

	/// <summary>
	/// The second value is the power-up's duration in seconds, used for the waits below; bomb
	/// returns before the shared tail.
	/// </summary>
	[Theory]
	[InlineData("frenzy", 10f)]
	[InlineData("+100", 1f)]
	[InlineData("laser", 10f)]
	[InlineData("x2", 10f)]
	[InlineData("finger", 10f)]
	[InlineData("magnet", 15f)]
	[InlineData("slowmotion", 5f)]
	[InlineData("bomb", 0f)]
	[InlineData("10sec", 1f)]
	public void Job8_PowerupActsAndTimesOut(string powerup, float duration) {
		using (Play p = new Play()) {
			Round(p);
			// The laser needs a burnt kernel to aim at, so the test waits up to 20 s for one.
			if (powerup == "laser") Assert.True(Until(p, () => L.kernelPool.activeObjects.Cast<GameObject>().Any(k => k.GetComponent<KernelScript>().isBurnt), 20f));
			// Read before landing, so the 10sec case can compare against it.
			int timer = TimerSeconds();
			Land(powerup);
			string icon = "PowerupIconSprite: game_powerup_" + powerup;
			// The 1.05 s lets AwardBonus follow the landing.
			string seen = p.Do("wait 1.05", "look");
			Assert.Contains(icon, seen);
			ScorePanelScript score = D.scorePanelScript;
			switch (powerup) {
			case "frenzy":
				Assert.Contains("text MicrowaveTimerText: FRZY", seen);
				Assert.Contains("sprite FrenzySprite", seen);
				Assert.True(Until(p, () => L.kernelPool.activeObjects.Count > 0, 2f));
				break;
			case "+100":
				Assert.True(Until(p, () => score.GetCurrentPoints() == 100, 1f));
				break;
			case "laser":
				// Waits up to duration − 1 = 9 s for a kernel to be lased.
				Assert.True(Until(p, () => L.kernelBeingLased != null, duration - 1f));
				GameObject burnt = L.kernelBeingLased;
				p.Do("wait 0.05");
				Vector3 lasedAt = burnt.transform.position, o1 = L.laserOrigin1.position, o2 = L.laserOrigin2.position;
				// The beam is measured from whichever laser origin is nearer the kernel.
				Vector3 origin = Vector3.Distance(lasedAt, o1) > Vector3.Distance(lasedAt, o2) ? o2 : o1;
				Quaternion beam = GameObject.Find("wave billboard 11(Clone)").transform.rotation;
				// A dot product above 0.99 keeps the beam's down axis within about 8° of the line
				// from origin to kernel.
				Assert.True(Vector3.Dot(beam * Vector3.down, (lasedAt - origin).normalized) > 0.99f);
				p.Do("wait 1");
				Assert.False(burnt.activeSelf);
				Assert.NotEmpty(L.shakeCoinPool.activeObjects);
				break;
			case "x2":
				// While doubling, the 3 points are held in the pre-x2 label with the score at 0.
				// When the power-up ends, +6 shows and the score reaches 3 × 2 = 6.
				score.AddPoints(3);
				Assert.Contains("label PreX2ScoreLabel: 3", p.Do("look"));
				Assert.Equal(0, score.GetCurrentPoints());
				Assert.Contains("label x2Label: +6", p.Do("wait " + (duration + 0.3f), "look"));
				Assert.True(Until(p, () => score.GetCurrentPoints() == 6, 2f));
				break;
			case "finger":
				Assert.True(L.isFingerPowerupMode);
				// Waits for a kernel more than 100 px up the screen; a touch 60 px to its right
				// must still remove it in finger mode.
				Assert.True(Until(p, () => L.kernelPool.activeObjects.Count > 0 && Camera.main.WorldToScreenPoint(((GameObject)L.kernelPool.activeObjects[0]).transform.position).y > 100f, 5f));
				KernelScript k = ((GameObject)L.kernelPool.activeObjects[0]).GetComponent<KernelScript>();
				Vector3 at = Camera.main.WorldToScreenPoint(k.transform.position);
				p.Do("touch " + (int)(at.x + 60f) + " " + (int)at.y, "release");
				Assert.False(k.gameObject.activeSelf);
				break;
			case "magnet":
				GameObject coin = L.shakeCoinPool.GetObject();
				// Places a coin at the top centre of the popcorn camera's view, 1.5 units ahead.
				// Default prefs give no coins, so the magnet must bring the counter from 0 to 1.
				coin.transform.position = D.popcornCamera.ViewportToWorldPoint(new Vector3(0.5f, 1f, 1.5f));
				coin.GetComponent<ShakeCoinScript>().Reset();
				Assert.Contains("label CoinLabel: 1", p.Do("wait 2", "look"));
				break;
			case "slowmotion":
				Assert.Contains("(time scale 0.5)", seen);
				Assert.True(D.cameraFlashScript.gameObject.activeSelf);
				Assert.True(D.wallFlowerScript.spiral.gameObject.activeSelf);
				break;
			case "bomb":
				// Snapshots at least two live kernels. They must still be active 0.05 s after the
				// tap, all be gone a second later, and have scored at least one point each.
				Assert.True(Until(p, () => L.kernelPool.activeObjects.Count > 1, 5f));
				GameObject[] kernels = L.kernelPool.activeObjects.Cast<GameObject>().ToArray();
				p.Do("click PowerupPanel(Clone)", "wait 0.05");
				Assert.Contains(kernels, kn => kn.activeSelf);
				Assert.DoesNotContain(icon, p.Do("wait 1", "look"));
				Assert.DoesNotContain(kernels, kn => kn.activeSelf);
				Assert.True(score.GetCurrentPoints() >= kernels.Length);
				return;
			case "10sec":
				// The timer shows "+10" within 3 s, and two seconds later its seconds exceed the
				// reading taken before landing.
				Assert.True(Until(p, () => L.microwaveTimerText.GetComponent<TextMesh>().text == "+10", 3f));
				p.Do("wait 2");
				Assert.True(TimerSeconds() > timer);
				break;
			}
			// Shared tail: half a second past the duration, nothing of any power-up may remain.
			string after = p.Do("wait " + (duration + 0.5f), "look");
			Assert.DoesNotContain(icon, after);
			Assert.DoesNotContain("time scale", after);
			Assert.False(L.isFingerPowerupMode);
			Assert.True(D.obtainedPowerupsScript.magnetPowerup == null && D.obtainedPowerupsScript.laserPowerup == null && D.obtainedPowerupsScript.x2Powerup == null && D.obtainedPowerupsScript.frenzyPowerup == null);
			Assert.Equal(0f, D.wallFlowerScript.spiral.alpha);
			// Frenzy mode may outlast the icon, so the test allows it up to 10 s more to end.
			if (powerup == "frenzy") Assert.True(Until(p, () => !L.IsFrenzyMode(), 10f));
		}
	}
}

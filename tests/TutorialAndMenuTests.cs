/*
 * Walks through the first-run tutorial, the settings switches, the shop panels and purchases, and
 * the leaderboard and achievement calls, using scripted `Play` sessions. `Where` reads screen
 * points out of `look` text, and `Volumes` reads the music, sound and microwave volumes directly.
 * Persistence is checked by quitting, reading `PrefsFile`, and starting a second `Play` with that
 * text. The static purchase-success flag is set only inside a try and cleared in finally, so later
 * tests see purchases fail again.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 12 to 15: the first-run tutorial, settings, the shop and its upgrades, leaderboards and achievements.
public class TutorialAndMenuTests {
	// Screen positions `look` gives for one kind of thing ("kernel", "popcorn"), as touch arguments.
	static List<string> Where(string seen, string kind) {
		List<string> at = new List<string>();
		// The pattern is anchored at each line start and allows one name token, so "kernel" skips
		// "burnt kernel" lines and "kernel Kernel(Clone) at -12 340" gives "-12 340".
		foreach (Match m in Regex.Matches(seen, "^" + kind + " \\S+ at (-?\\d+ -?\\d+)", RegexOptions.Multiline)) at.Add(m.Groups[1].Value);
		return at;
	}

	static float[] Volumes() {
		// Two of the director's audio sources, taken by component order, plus the microwave's.
		// Music is the first, which is why only it returns to 0.6.
		AudioSource[] sources = DirectorScript.instance.GetComponents<AudioSource>();
		return new[] { sources[0].volume, sources[1].volume, DirectorScript.instance.microwaveScript.audio.volume };
	}

	[Fact]
	public void FirstRunTutorialStepsThenNeverAgain() {
		string prefs;
		// Empty preferences make this a first run.
		using (Play p = new Play("")) {
			string seen = p.Do("wait 2", "click Microwave", "wait 4", "look");
			Assert.Contains("label TutorialPopLabel: Tap the kernels", seen);
			// Each tutorial step freezes the game with time scale 0 until the player acts.
			Assert.Contains("(time scale 0)", seen);
			Assert.True(DirectorScript.instance.kernelLauncherScript.blurPlaneFadeInScript.gameObject.activeSelf);
			List<string> kernels = Where(seen, "kernel");
			Assert.Equal(2, kernels.Count);
			Assert.Single(Where(seen, "burnt kernel"));

			seen = p.Do("touch " + kernels[0], "release", "touch " + kernels[1], "release", "wait 1", "look");
			Assert.DoesNotContain("TutorialPopLabel", seen);
			Assert.Contains("label TutorialButterLabel: Touch the popcorn", seen);
			Assert.Contains("(time scale 0)", seen);

			seen = p.Do("touch " + Where(seen, "popcorn")[0], "release", "wait 3", "look");
			Assert.DoesNotContain("TutorialButterLabel", seen);
			Assert.Contains("label TutorialConnectLabel: Drag across the kernels", seen);
			kernels = Where(seen, "kernel");
			// Sorts the kernels by x, so the drag crosses them left to right in order.
			kernels.Sort((a, b) => int.Parse(a.Split(' ')[0]).CompareTo(int.Parse(b.Split(' ')[0])));
			Assert.Equal(4, kernels.Count);

			seen = p.Do("touch " + kernels[0], "drag " + kernels[1], "drag " + kernels[2], "drag " + kernels[3], "release", "wait 1.6", "look");
			Assert.DoesNotContain("TutorialConnectLabel", seen);
			Assert.Contains("label TutorialShakeCoinLabel: Tap the coin", seen);
			Assert.Contains("coin ShakeCoin(Clone)", seen);
			Assert.Contains("(time scale 0)", seen);

			seen = p.Do("click ShakeCoin(Clone)", "wait 3", "look");
			Assert.Contains("label CoinLabel: 1", seen);
			Assert.Contains("sprite ActivateSpinnerButton: game_powerup_btn_on", seen);
			Assert.Contains("label SpinnerTutorialLabel: Coins spin the bonus wheel.", seen);
			DirectorScript d = DirectorScript.instance;
			// The finger and the button are under different cameras, so both are converted to
			// screen points and must agree within 1 pixel.
			Vector3 finger = d.popcornCamera.WorldToScreenPoint(GameObject.Find("TutorialFinger(Clone)").transform.position);
			Vector3 button = d.nguiCamera.WorldToScreenPoint(d.activateSpinnerButtonScript.transform.position);
			Assert.True(Mathf.Abs(finger.x - button.x) < 1f && Mathf.Abs(finger.y - button.y) < 1f);

			seen = p.Do("click ActivateSpinnerButton", "wait 5", "look");
			Assert.Contains("label TutorialFinishedText: Tutorial complete!", seen);
			// The tutorial spin leaves the coin count at 1.
			Assert.Contains("label CoinLabel: 1", seen);
			Assert.Null(GameObject.Find("TutorialFinger(Clone)"));

			// The preferences file is read after quit, and its text starts the second session.
			seen = p.Do("wait 3", "look", "quit");
			Assert.Contains("NerdGPG: increment achievement ACHIEVEMENT_ID_TUTORIAL_MASTER by 100", seen);
			Assert.DoesNotContain("TutorialFinishedText", seen);
			Assert.False(d.kernelLauncherScript.blurPlaneFadeInScript.gameObject.activeSelf);
			prefs = File.ReadAllText(p.PrefsFile);
			Assert.Contains("i\tTutorialShown\t1", prefs);
		}
		using (Play p = new Play(prefs)) {
			string seen = p.Do("wait 2", "click Microwave", "wait 5", "look");
			Assert.DoesNotContain("Tutorial", seen);
			Assert.DoesNotContain("time scale", seen);
			Assert.NotEmpty(Where(seen, "kernel"));
		}
	}

	[Fact]
	public void SettingsSwitchMusicAndSoundAndKeepThem() {
		string prefs;
		using (Play p = new Play()) {
			string seen = p.Do("wait 2", "click SettingsButton", "wait 1", "look");
			Assert.Contains("label MusicLabel: MUSIC ON", seen);
			Assert.Contains("label SfxLabel: SFX ON", seen);
			Assert.True(DirectorScript.instance.settingsMusicButtonScript.settingsPanelAnimatedSpriteScript.loopAnimation);
			// Defaults: music at 0.6, the other two at full volume.
			Assert.Equal(new[] { 0.6f, 1f, 1f }, Volumes());

			seen = p.Do("click MusicButton", "click SfxButton", "wait 0.5", "look", "quit");
			Assert.Contains("label MusicLabel: MUSIC OFF", seen);
			Assert.Contains("label SfxLabel: SFX OFF", seen);
			Assert.Contains("sprite MusicIcon: settings_music_0", seen);
			Assert.Contains("sprite SfxIcon: settings_sfx_0", seen);
			// Switching sound off also silences the microwave.
			Assert.Equal(new[] { 0f, 0f, 0f }, Volumes());
			prefs = File.ReadAllText(p.PrefsFile);
		}
		using (Play p = new Play(prefs)) {
			string seen = p.Do("wait 2", "click SettingsButton", "wait 1", "look");
			Assert.Contains("label MusicLabel: MUSIC OFF", seen);
			Assert.Contains("label SfxLabel: SFX OFF", seen);
			Assert.Equal(new[] { 0f, 0f, 0f }, Volumes());

			seen = p.Do("click MusicButton", "wait 0.5", "look");
			Assert.Contains("label MusicLabel: MUSIC ON", seen);
			// Only music is switched back on, so only the first volume returns.
			Assert.Equal(0.6f, Volumes()[0]);
		}
	}

	[Fact]
	public void ShopPanelsRowsRefusedAndGrantedPurchasesAndUpgrades() {
		using (Play p = new Play()) {
			// With the shop open, the microwave click does not start a round.
			string seen = p.Do("wait 2", "click CoinsButton", "click Microwave", "wait 1", "look");
			Assert.DoesNotContain("GameStart", seen);
			Assert.Contains("sprite ShopPanelTitle: shop_title_coins", seen);
			Assert.Contains("label coins_pack_10_Title: coins_pack_10", seen);
			Assert.Contains("label coins_pack_150_Title: coins_pack_150", seen);

			// Purchases fail by default. The contacting label shows briefly, then clears, and no
			// coins are added.
			seen = p.Do("click Row_coins_pack_10", "wait 0.3", "look");
			Assert.Contains("label ContactingAppStoreLabel", seen);
			Assert.Contains("Purchase Failed", seen);
			seen = p.Do("wait 1", "look");
			Assert.DoesNotContain("ContactingAppStoreLabel", seen);
			Assert.Contains("label CoinLabel: 0", seen);

			// The flag is static and outlives this `Play`, hence the finally that clears it.
			GoogleIAB.TestPurchasesSucceed = true;
			try {
				seen = p.Do("click Row_coins_pack_50", "wait 1", "look", "click ShopPanelCloseButton", "wait 1", "look");
				Assert.Contains("label CoinLabel: 50", seen);
				// Only the text after the last "time " marker, from the final look, is checked, so
				// the earlier look that showed the panel does not count.
				Assert.DoesNotContain("ShopPanelTitle", seen.Substring(seen.LastIndexOf("time ")));

				seen = p.Do("click UpgradesButton", "wait 1", "click Row_upgrade_spinner_cost", "click Row_upgrade_game_duration",
					"click Row_upgrade_bonus_duration", "wait 1", "look", "click ShopPanelCloseButton", "wait 1");
				Assert.Contains("sprite ShopPanelTitle: shop_title_upgrades", seen);
				Assert.Equal(3, Regex.Matches(seen, "_Price: PURCHASED").Count);
			} finally {
				GoogleIAB.TestPurchasesSucceed = false;
			}
			seen = p.Do("click PowerupsButton", "wait 1", "look", "click ShopPanelCloseButton", "wait 1");
			Assert.Contains("sprite ShopPanelTitle: shop_title_powerups", seen);
			// The power-ups panel hides the upgrade list.
			Assert.False(GameObject.Find("PowerupsButton").GetComponent<ShopMenuButtonScript>().shopPanelScript.upgradePurchaseScrollPanel.gameObject.activeSelf);

			// The upgrades: a 50 s round, a spin for two coins, power-ups 30% longer (the magnet: 19.5 s, not 15 s).
			seen = p.Do("click Microwave", "wait 3", "look", "click ActivateSpinnerButton", "wait 5", "look");
			// Matching on the prefix "0:4" accepts any time in the forties.
			Assert.Contains("text MicrowaveTimerText: 0:4", seen);
			// A spin now costs two coins: 50 − 2.
			Assert.Contains("label CoinLabel: 48", seen);
			Assert.Contains("sprite PowerupIconSprite: game_powerup_magnet", seen);
			// Still shown 22 s after the spin click and gone 3 s later, which only a magnet
			// lasting longer than 15 s fits.
			Assert.Contains("sprite PowerupIconSprite: game_powerup_magnet", p.Do("wait 17", "look"));
			Assert.DoesNotContain("PowerupIconSprite", p.Do("wait 3", "look"));
		}
	}

	[Fact]
	public void LeaderboardsAchievementsAndProgressIncrements() {
		using (Play p = new Play("i\tTutorialShown\t1\ni\tTotalCoinsCollected\t74\ni\tLastAchievementValReported_KA_CHING_150\t40")) {
			// The leaderboard call appears only after the wait, not on the click itself.
			string seen = p.Do("wait 2", "click LeaderboardButton", "click Microwave");
			Assert.DoesNotContain("show all leaderboards", seen);
			seen = p.Do("wait 0.5");
			Assert.Contains("NerdGPG: show all leaderboards", seen);
			Assert.DoesNotContain("GameStart", seen);
			Assert.Contains("NerdGPG: show achievements", p.Do("click AchievementsButton"));

			seen = p.Do("click Microwave", "wait 6", "click ShakeCoin(Clone)", "wait 2", "quit");
			// 74 coins plus one makes 75, which is 50% of 150 and 25% of 300. Each increment is
			// the rise from the last reported value: 40 to 50, and 0 to 25.
			Assert.Contains("NerdGPG: increment achievement ACHIEVEMENT_ID_KA_CHING_150 by 10", seen);
			Assert.Contains("NerdGPG: increment achievement ACHIEVEMENT_ID_KA_CHING_300 by 25", seen);
			string prefs = File.ReadAllText(p.PrefsFile);
			Assert.Contains("i\tLastAchievementValReported_KA_CHING_150\t50", prefs);
			Assert.Contains("i\tLastAchievementValReported_KA_CHING_300\t25", prefs);
		}
	}
}

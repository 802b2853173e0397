/*
 * Plays the game through scripted `Play` sessions that wait, click, touch, drag, release and
 * `look`. Each test checks the text `look` returns and the live state reached through the director
 * singleton. `At` and `Y` pull screen points out of that text. `WaitForGroup` polls until a
 * launched group has settled near its peak. `Swipe` turns a list of points into one drag gesture,
 * and `PopGroup` chains the two so a test can pop the next group in one call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1-5: the start, a round, popping kernels and buttering popcorn; then the pop rules.
public class RoundTests {
	/// <summary>
	/// Reads the singleton on every access instead of caching it, so each test sees the director of
	/// the `Play` it is running in.
	/// </summary>
	static DirectorScript D { get { return DirectorScript.instance; } }

	// Screen positions `look` gives for the lines starting with kind ("kernel", "burnt kernel", "popcorn Popcorn(Clone)").
	static List<string> At(string seen, string kind) {
		// The match is on kind plus a space at the start of the line, so "kernel" does not pick up
		// "burnt kernel" lines. The text after the last " at " is kept, so "kernel Kernel(Clone)
		// at 120 340" gives "120 340".
		List<string> points = new List<string>();
		foreach (string line in seen.Split('\n'))
			if (line.StartsWith(kind + " ")) points.Add(line.Substring(line.LastIndexOf(" at ") + 4).Trim());
		return points;
	}

	/// <summary>
	/// Parses the second field of a point with the invariant culture; "120 340" gives 340.
	/// </summary>
	static int Y(string point) { return int.Parse(point.Split(' ')[1], CultureInfo.InvariantCulture); }

	// Waits until a launched group is high on screen near its top (every kernel above y 300, barely rising); returns the last look.
	static string WaitForGroup(Play p) {
		// The previous poll's points, compared against the current ones.
		List<string> last = new List<string>();
		// Up to 200 polls of 0.05 s each. If the group never settles, the empty string is returned
		// and `At` finds no points in it.
		for (int i = 0; i < 200; i++) {
			string seen = p.Do("wait 0.05", "look");
			List<string> all = At(seen, "kernel").Concat(At(seen, "burnt kernel")).ToList();
			// Settled means the same count as the last poll, every y above 300, and each y up by
			// less than 10 since then. For example, 410 and 405 followed by 415 and 412 rise by 5
			// and 7, so that look is returned. `Zip` pairs the points by their order in the text,
			// and a falling kernel (negative rise) also passes.
			if (all.Count > 0 && all.Count == last.Count && all.All(pt => Y(pt) > 300) && all.Zip(last, (a, b) => Y(a) - Y(b)).All(dy => dy < 10)) return seen;
			last = all;
		}
		return "";
	}

	// Touches the first point, drags across the others, lifts and looks.
	static string Swipe(Play p, List<string> points) {
		// Needs at least one point. The first is touched and the rest are dragged through in list
		// order.
		List<string> commands = new List<string> { "touch " + points[0] };
		foreach (string pt in points.Skip(1)) commands.Add("drag " + pt);
		commands.Add("release");
		// The closing look shows the state right after release.
		commands.Add("look");
		return p.Do(commands.ToArray());
	}

	static string PopGroup(Play p) {
		return Swipe(p, At(WaitForGroup(p), "kernel"));
	}

	[Fact]
	public void Job1_LoadingScreenThenMenuWithMusic() {
		using (Play p = new Play()) {
			Assert.Contains("label LoadingLabel: Loading...", p.Do("look"));
			string menu = p.Do("wait 2", "look");
			Assert.DoesNotContain("LoadingLabel", menu);
			Assert.Contains("label PlayLabel: TAP THE MICROWAVE TO PLAY", menu);
			Assert.True(D.audio.isPlaying);
			Assert.Equal(D.menuMusicVolume, D.audio.volume);
		}
		// Preferences are newline-separated lines, each a tag, key and value split by tabs; MUSIC
		// 0 silences the menu music.
		using (Play p = new Play("i\tTutorialShown\t1\ni\tNotFirstAppOpen\t1\ni\tMUSIC\t0")) {
			p.Do("wait 2");
			Assert.Equal(0f, D.audio.volume);
		}
	}

	[Fact]
	public void Job2_MicrowaveStartsARound() {
		using (Play p = new Play()) {
			// The short wait catches the door animation while it is still playing.
			p.Do("wait 2", "click Microwave", "wait 0.1");
			Assert.True(D.microwaveScript.animation.IsPlaying("MicrowaveDoorClose"));
			string seen = p.Do("wait 3", "look");
			Assert.True(D.kernelLauncherScript.started);
			Assert.NotEqual(D.mainCameraScript.menuPos, D.mainCameraScript.transform.position);
			Assert.DoesNotContain("PlayLabel", seen);
			Assert.Contains("label ScoreLabel: 0", seen);
			Assert.Contains("sprite PauseButton", seen);
		}
	}

	[Fact]
	public void Job3_GroupsLaunchTimerCountsDownRoundEnds() {
		using (Play p = new Play()) {
			string seen = p.Do("wait 2", "click Microwave", "wait 4.5", "look");
			Assert.NotEmpty(At(seen, "kernel"));
			Assert.Contains("text MicrowaveTimerText: 0:27", seen);
			AudioSource beep = D.kernelLauncherScript.microwaveTimerText.audio;
			Assert.False(beep.isPlaying);
			// 24 s later the timer reads 0:03, and by then the beep has started.
			Assert.Contains("text MicrowaveTimerText: 0:03", p.Do("wait 24", "look"));
			Assert.True(beep.isPlaying);
			// Polls for up to 10 s for the round to end, then checks that both pools were emptied.
			for (int i = 0; i < 20 && D.kernelLauncherScript.started; i++) p.Do("wait 0.5");
			Assert.False(D.kernelLauncherScript.started);
			Assert.Empty(D.kernelLauncherScript.kernelPool.activeObjects);
			Assert.Empty(D.kernelLauncherScript.popcornPool.activeObjects);
			Assert.Contains("text FinalScoreText", p.Do("wait 2", "look"));
		}
	}

	[Fact]
	public void Job4_ConnectedKernelsPopAndScore() {
		using (Play p = new Play("i\tTutorialShown\t1", 3)) {
			p.Do("wait 2", "click Microwave");
			string seen = PopGroup(p);
			Assert.Equal(2, At(seen, "popcorn Popcorn(Clone)").Count);
			Assert.Empty(At(seen, "kernel"));
			Assert.Contains("label MultiplierScoreLabel(Clone): +2 x2", seen);
			Assert.Contains("label ScoreLabel: 2", seen);
			Assert.Equal(2, D.scorePanelScript.numPopped);
			// The flying popcorn brings 2 x 2 to the star.
			Assert.Contains("label ScoreLabel: 6", p.Do("wait 2", "look"));
			// Gives the flying popcorn up to 4 s to reach the star and return to the pool.
			for (int i = 0; i < 40 && D.kernelLauncherScript.popcornPool.activeObjects.Count > 0; i++) p.Do("wait 0.1");
			Assert.Empty(D.kernelLauncherScript.popcornPool.activeObjects);
		}
	}

	[Fact]
	public void Job5_ButteredPopcornBuildsSplashThatPaysWhenItFades() {
		using (Play p = new Play("i\tTutorialShown\t1", 2)) {
			p.Do("wait 2", "click Microwave");
			PopGroup(p);
			// The group just popped left five popcorn on screen, and swiping across them butters
			// each one in turn.
			List<string> popcorn = At(p.Do("wait 0.2", "look"), "popcorn Popcorn(Clone)");
			Assert.Equal(5, popcorn.Count);
			string seen = Swipe(p, popcorn);
			// 1, 2, 3, then doubling: 4 -> 8, 9 -> 18.
			Assert.Contains("label ButterSplashLabel: +18", seen);
			// Each buttered popcorn also shows its own +1.
			Assert.Equal(5, seen.Split('\n').Count(l => l.StartsWith("label PlusPointsLabel(Clone): +1")));
			foreach (GameObject pc in D.kernelLauncherScript.popcornPool.activeObjects) {
				Assert.True(pc.GetComponent<PoppedCornScript>().IsButtered());
				Assert.Equal(new Color(1, 0.9f, 0, 1), pc.renderer.material.color);
			}
			Assert.Equal(5, D.butterParticlePool.activeObjects.Count);
			int before = D.scorePanelScript.GetCurrentPoints();
			p.Do("wait 1");
			// The 25 equals 5 x 5, the same n x n the flying popcorn pays in the other tests.
			Assert.Equal(before + 25, D.scorePanelScript.GetCurrentPoints());
			// Polls for up to 6 s until the splash fades and pays its 18.
			for (int i = 0; i < 60 && D.butterSplashPool.activeObjects.Count > 0; i++) p.Do("wait 0.1");
			Assert.Equal(before + 25 + 18, D.scorePanelScript.GetCurrentPoints());
		}
	}

	[Fact]
	public void NewShotGroupStartsANewSplash() {
		using (Play p = new Play()) {
			p.Do("wait 2", "click Microwave", "wait 2");
			// A point 8 units above the launcher.
			Vector3 at = D.kernelLauncherScript.transform.position + Vector3.up * 8;
			D.AddButterSplash(at);
			// Records the scale of a splash holding one butter, before the second butter grows it.
			Vector3 scale = ((GameObject)D.butterSplashPool.activeObjects[0]).transform.localScale;
			D.AddButterSplash(at);
			// The launcher lets the splash go when a group launches; the next butter starts another.
			D.DisassociateCurrentButterSplash();
			D.AddButterSplash(at);
			string seen = p.Do("look");
			Assert.Contains("label ButterSplashLabel: +2", seen);
			Assert.Contains("label ButterSplashLabel: +1", seen);
			int before = D.scorePanelScript.GetCurrentPoints();
			// After 3 s both splashes have faded, paying 2 + 1.
			p.Do("wait 3");
			Assert.Empty(D.butterSplashPool.activeObjects);
			Assert.Equal(before + 3, D.scorePanelScript.GetCurrentPoints());
			// A faded splash comes back from the pool at its own size.
			D.AddButterSplash(at);
			// Unity's Vector3 == compares approximately, so a reused splash only needs to be reset
			// close to its first-use scale.
			Assert.True(scale == ((GameObject)D.butterSplashPool.activeObjects[0]).transform.localScale);
		}
	}

	[Fact]
	public void QueueWithBurntKernelPaysNothing() {
		using (Play p = new Play("i\tTutorialShown\t1", 6)) {
			p.Do("wait 2", "click Microwave");
			string group = WaitForGroup(p);
			List<string> points = At(group, "kernel");
			// The burnt kernel goes second, so the drag crosses it between two good kernels.
			points.Insert(1, At(group, "burnt kernel")[0]);
			string seen = Swipe(p, points);
			Assert.Contains("increment achievement ACHIEVEMENT_ID_BURNER", seen);
			Assert.Equal(1, D.scorePanelScript.numBurntPopcornsHit);
			Assert.True(D.wallColorOverlay.gameObject.activeSelf);
			Assert.Equal(new Color(1, 0, 0, 0), D.wallColorOverlay.renderer.material.color);
			// Nothing popped: all four kernels remain and no popcorn appeared.
			Assert.Equal(4, At(seen, "kernel").Count + At(seen, "burnt kernel").Count);
			Assert.Empty(At(seen, "popcorn"));
			p.Do("wait 1");
			Assert.Equal(0, D.scorePanelScript.GetCurrentPoints());
			Assert.Equal(0, D.scorePanelScript.numPopped);
			// The broken queue is cleared from every kernel still in play.
			foreach (GameObject k in D.kernelLauncherScript.kernelPool.activeObjects)
				Assert.Null(k.GetComponent<KernelScript>().queueAddedTo);
		}
	}

	[Fact]
	public void ThirdPerfectPopInARowPays15() {
		using (Play p = new Play("i\tTutorialShown\t1", 10)) {
			p.Do("wait 2", "click Microwave");
			// The first two perfect pops pay no bonus; only the third in a row does.
			Assert.DoesNotContain("PERFECT", PopGroup(p));
			Assert.DoesNotContain("PERFECT", PopGroup(p));
			List<string> kernels = At(WaitForGroup(p), "kernel");
			int before = D.scorePanelScript.GetCurrentPoints(), popped = D.scorePanelScript.numPopped;
			Assert.Contains("PERFECT +15", Swipe(p, kernels));
			// Takes n from the pop counter, so the check holds whatever the third group's size is.
			int n = D.scorePanelScript.numPopped - popped;
			p.Do("wait 3");
			// Each kernel's point, then the flying popcorn's n x n + 15.
			Assert.Equal(before + n + n * n + 15, D.scorePanelScript.GetCurrentPoints());
		}
	}

	[Fact]
	public void StreakBonusPaysAt3And5And7AndResetsOnAPartialPop() {
		using (Play p = new Play()) {
			p.Do("wait 2", "click Microwave", "wait 3");
			KernelLauncherScript launcher = D.kernelLauncherScript;
			bool perfect;
			// The minimum multiplier is passed as a full pop, which counts toward the streak.
			int full = ScoreLabelScript.minMultiplier;
			// The eighth call still pays 30, so the bonus does not wrap after the seventh.
			int[] bonuses = Enumerable.Range(0, 8).Select(i => launcher.CheckAndUpdateNumPerfectBounsMul(full, out perfect)).ToArray();
			Assert.Equal(new[] { 0, 0, 15, 0, 20, 0, 30, 30 }, bonuses);
			// A multiplier of 1 is a partial pop: it pays 0, breaks the streak, and two more full
			// pops are then needed before 15 is paid again.
			Assert.Equal(0, launcher.CheckAndUpdateNumPerfectBounsMul(1, out perfect));
			Assert.False(perfect);
			launcher.CheckAndUpdateNumPerfectBounsMul(full, out perfect);
			launcher.CheckAndUpdateNumPerfectBounsMul(full, out perfect);
			Assert.Equal(15, launcher.CheckAndUpdateNumPerfectBounsMul(full, out perfect));
		}
	}
}

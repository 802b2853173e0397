/*
 * Forwards achievements, leaderboards and scores to Google Play Games through the NerdGPG
 * singleton. Start initializes NerdGPG, signs in and publishes this object as the static instance.
 * GPGAuthResult records whether sign-in worked. A click only plays the inherited press animation,
 * and AnimationFinished then opens all leaderboards.
 */
using UnityEngine;

public class GameCenterManagerScript : MenuButtonScript {

	public enum Achievements {
		TUTORIAL_MASTER,
		POPTASTIC,
		RISKY,
		STEADY_FINGER,
		BURNER,
		KA_CHING_150,
		KA_CHING_300,
		KA_CHING_600,
		SHAKEIT_BABY,
		BUTTER_BLASTER,
		POWERUP_MASTER
	};

	public static GameCenterManagerScript instance;

	enum GPLoginState
	{
		loggedout,
		loggedin
	}

	GPLoginState m_loginState;
	bool needFullSignin = false;

	/// <summary>
	/// Indexed by the integer value of Achievements, so the order must match the enum entry for
	/// entry; both lists hold eleven names.
	/// </summary>
	static string[] achievementIDs = new string[] {
		"ACHIEVEMENT_ID_TUTORIAL_MASTER",
		"ACHIEVEMENT_ID_POPTASTIC",
		"ACHIEVEMENT_ID_RISKY",
		"ACHIEVEMENT_ID_STEADY_FINGER",
		"ACHIEVEMENT_ID_BURNER",
		"ACHIEVEMENT_ID_KA_CHING_150",
		"ACHIEVEMENT_ID_KA_CHING_300",
		"ACHIEVEMENT_ID_KA_CHING_600",
		"ACHIEVEMENT_ID_SHAKEIT_BABY",
		"ACHIEVEMENT_ID_BUTTER_BLASTER",
		"ACHIEVEMENT_ID_POWERUP_MASTER",
	};

	string leaderboardID = "LEADERBOARD_ID";

	public void GPGAuthResult(string result)
	{
		if(result == "success")
		{
			m_loginState = GPLoginState.loggedin;
			needFullSignin = false;
		}
		else
		{
			m_loginState = GPLoginState.loggedout;
		}
	}

	void Start()
	{
		NerdGPG.Instance().init();
		NerdGPG.Instance().signIn();

		instance = this;
	}

	public void ResetPlayerStats () {
		// Mandatory part of Gamecenter API, but this doesn't apply to Google
	}

	/// <summary>
	/// Stores the last reported progress for each achievement in encrypted prefs and sends only
	/// increases, as a difference. Example: with 40 stored and progress 100, the stored value
	/// becomes 100 and NerdGPG receives an increment of 60. The stored value is written before the
	/// sign-in check, so a report made while signed out is not sent again later.
	/// </summary>
	public void ReportAchievement ( Achievements achievement, int progress = 100 ) {
		int previousAchievementComplete = EncryptedPlayerPrefs.GetInt("LastAchievementValReported_" + achievement.ToString());
		// Lower or equal progress does nothing, so repeated reports at 100 cause no further calls.
		if( progress > previousAchievementComplete ) {
			EncryptedPlayerPrefs.SetInt("LastAchievementValReported_" + achievement.ToString(), progress);
			if(NerdGPG.Instance().isSignedIn()) {
				NerdGPG.Instance().incrementAchievement(achievementIDs[((int) achievement)], progress - previousAchievementComplete);
			}
		}
	}

	public void OnClick() {
		Debug.Log("Opening game center leaderboards");

		AnimatePress();
	}

	private void AnimationFinished() {
		director.MenuButtonOpening = false;
		Debug.Log("Showing all gpg leaderboards");
		NerdGPG.Instance().showAllLeaderBoards();
	}

	public void OpenAchievementsView() {
		Debug.Log("Opening Achievements view");
		NerdGPG.Instance().showAchievements();
	}

	public void postScoreToLeaderboard ( int score ) {
		NerdGPG.Instance().submitScore(leaderboardID, score);
	}

}

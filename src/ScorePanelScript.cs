/*
 * Keeps the round's score and the counters used to pick end-of-round awards, shows the score label
 * and an animated star, and handles a double-points phase. AddPoints is the single entry point for
 * scoring. While the x2 panel is active and not ending, it banks points separately; otherwise it
 * adds to the total, clamps at zero and pulses the star, whose scale tween drives the spin in
 * Update. At round end, GetAchievements builds the qualifying awards and
 * ReturnThreeBestAchievements trims them to the top three by points.
 */
using UnityEngine;
using System.Collections;

public class ScorePanelScript : MonoBehaviour {

//	class to store achievements
	public class Achievement
	{
		public string achievementName;
		public string displayName;
		public int points;
	}
	
	/// <summary>
	/// Running total shown in scoreLabel; AddPoints never leaves it negative.
	/// </summary>
	private int pts = 0;
	public GameObject ScorePlusPointsLabelPrefab;
	
	public int numPopped = 0;
	public int totalNumKernelsSpawned = 0;
	
	public bool poptasticAchieved;
	public bool x2ButterAchieved;
	public int numSlowmotions;
	public int numCoinsCollected;
	public int numCoinsSpawned;
	public int numPopcornsShaken;
	public int numPointsInFrenzyMode;
	public bool usedBombInFrenzyMode;
	public int numTimesBonusWheelSpun;
	public int numBurntPopcornsHit;
	
	public UILabel scoreLabel;
	public GameObject starSpritePanel;
	/// <summary>
	/// Points banked during x2 mode, shown in preX2Score and doubled when the mode ends.
	/// </summary>
	int preX2Points = 0;
	public x2PanelScript x2ScorePanel;
	public UILabel preX2Score;
	public PolynomialPath x2Path;
	Vector3 origx2ScorePos;
	
	public TweenScale starTweenScale;
	bool TurnOnTween = false;
	float lastSpinSpeed = 0;
	/// <summary>
	/// Spin direction, -1 or 1, picked at random on each scored addition. It stays 0, so the star
	/// does not spin, until the first AddPoints.
	/// </summary>
	int rotSign = 0;
	
	public Vector2 cornerOffset;
	
	public SpringPosition sp;
	
	DirectorScript directorScript;
	
	//---------------------
	
	public System.Collections.ArrayList GetAchievements()
	{
		System.Collections.ArrayList achievements = new System.Collections.ArrayList();

		// The float cast avoids integer division. When nothing was spawned, 0/0 gives NaN and the
		// check fails.
		if(((float)numPopped / totalNumKernelsSpawned)  > 0.90f) // if 90 % popped
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_kingofpop";
			achievement.displayName = "Pop King";
			achievement.points = 100;
			achievements.Add(achievement);
		}

		if(poptasticAchieved)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_combomaster";
			achievement.displayName = "Combo\nMaster";
			achievement.points = 80;
			achievements.Add(achievement);		
		}
		
		if(x2ButterAchieved)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_butterFinger";
			achievement.displayName = "Butter\nFinger";
			achievement.points = 60;
			achievements.Add(achievement);
		}
		
		if(numSlowmotions > 2)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_timetraveler";
			achievement.displayName = "Time\nTraveller";
			achievement.points = 20;
			achievements.Add(achievement);			
		}
		
		
		if(numPopcornsShaken > 25)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_shakey";
			achievement.displayName = "Shakey";
			achievement.points = 10;
			achievements.Add(achievement);			
		}
		
		// Also true when no coins were spawned, since 0 >= 0.
		if(numCoinsCollected >= numCoinsSpawned)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_coincollector";
			achievement.displayName = "Money\nMaker";
			achievement.points = 75;
			achievements.Add(achievement);			
		}
		
		if(numPointsInFrenzyMode >= 70)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_mrfrenzy";
			achievement.displayName = "Mr.\nFrenzy";
			achievement.points = 30;
			achievements.Add(achievement);			
		}
		
		if(usedBombInFrenzyMode)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_bomber";
			achievement.displayName = "Bomber";
			achievement.points = 50;
			achievements.Add(achievement);			
		}
		
		// Spinner and Saver are exclusive: more than three spins earns Spinner, no spins earns
		// Saver, and one to three spins earn neither.
		if(numTimesBonusWheelSpun > 3 )
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_gambler";
			achievement.displayName = "Spinner";
			achievement.points = 20;
			achievements.Add(achievement);			
		}
		else if(numTimesBonusWheelSpun <= 0)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_piggybank";
			achievement.displayName = "Saver";
			achievement.points = 50;
			achievements.Add(achievement);		
		}
			
		if(numBurntPopcornsHit <= 0)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_perfectpop";
			achievement.displayName = "Perfectly\nPopped";
			achievement.points = 10;
			achievements.Add(achievement);			
		}
		
		if(numPopped >= 1)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_popper";
			achievement.displayName = "Popper";
			achievement.points = 5;
			achievements.Add(achievement);			
		}
			
		// GameObject.Find returns only active objects, so this award is given only while an object
		// with that name is active.
		if(GameObject.Find("popcornBag_after") != null)
		{
			Achievement achievement = new Achievement();
			achievement.achievementName = "bonus_icon_finishline";
			achievement.displayName = "Finish\nLine";
			achievement.points = 5;
			achievements.Add(achievement);		
		}
		
		return achievements;
	}
	
	public System.Collections.ArrayList ReturnThreeBestAchievements(System.Collections.ArrayList achievements)
	{
		// sort achievements
		for(int i=0; i<achievements.Count; i++)
		{
			for(int j=i+1; j<achievements.Count; j++)
			{
				// Equal points never trigger a swap.
				if(((Achievement)achievements[j]).points > ((Achievement)achievements[i]).points)
				{
					Achievement tmp = (Achievement)achievements[i];
					achievements[i] = achievements[j];
					achievements[j] = tmp;
				}
			}
		}
		
		if(achievements.Count > 3)
			achievements.RemoveRange(3, achievements.Count - 3);
		
		return achievements;
	}
	
	//----------------
	
	
	// Use this for initialization
	void Awake () {
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
		Reset();
		
		origx2ScorePos = preX2Score.transform.localPosition;
		
		// Starts one star pulse when the panel wakes.
		TurnOnTween = true;
		starTweenScale.Toggle();
	}
	
	public void Reset()
	{
		TurnOnTween = false;
		
		scoreLabel.text = "0";
		pts = 0;		

		numPopped = 0;
		totalNumKernelsSpawned = 0;
		poptasticAchieved = false;
		x2ButterAchieved = false;
		numSlowmotions = 0;
		numCoinsCollected = 0;
		numCoinsSpawned = 0;
		numPopcornsShaken = 0;
		numPointsInFrenzyMode = 0;
		usedBombInFrenzyMode = false;
		numTimesBonusWheelSpun = 0;
		numBurntPopcornsHit = 0;
		
		MoveIntoPosition(false);
		
		Endx2Score();
	}
	
	public int GetCurrentPoints()
	{
		return pts;
	}
	
	public void TweenDone()
	{
		// When the forward half of the tween has finished, toggling plays it back to the start, so
		// each score pulses the star out and back.
		if(starTweenScale.direction == AnimationOrTween.Direction.Forward)
		{
			starTweenScale.Toggle();
		}
		
		TurnOnTween = false;
	}
	
	public void PlayMedalAnimation()
	{
		GameObject particlesToCreate = directorScript.MedalFXParticles;
		// The medal effect is created from the director's prefab, parented to the star panel and
		// zeroed so it plays on the star.
		particlesToCreate = (GameObject)Instantiate(particlesToCreate, this.transform.position, particlesToCreate.transform.localRotation);
		particlesToCreate.transform.parent = starSpritePanel.transform;
		particlesToCreate.transform.localPosition = Vector3.zero;
	}

	//---
	
	public void MoveIntoPosition(bool moveIntoPos)
	{
		Vector2 screenSize = directorScript.GetEffectiveNGUIScreenSize();
		if(moveIntoPos)
		{
			sp.target = (new Vector2(-screenSize.x / 2.0f, screenSize.y / 2.0f) - cornerOffset);
		}
		else
		{
			// Off-screen spot: the same corner pushed up by twice cornerOffset.y. Example:
			// screenSize (800,480) and offset (50,40) gives (-450,200) in place and (-450,280) hidden.
			sp.target = (new Vector2(-screenSize.x / 2.0f, screenSize.y / 2.0f) - cornerOffset + Vector2.up * cornerOffset.y * 2);
		}
		
		// Enabling SpringPosition makes the panel move toward the new target.
		sp.enabled = true;
	}
	
	public void Enablex2Score()
	{
		x2ScorePanel.gameObject.SetActive(true);
		x2ScorePanel.Startx2Mode();
		preX2Points = 0;
	}
	
	public void Endx2Score()
	{
		if(x2ScorePanel.gameObject.activeSelf)
		{
			// Hands the panel the doubled banked amount; FinalAddx2Points is what moves it into
			// the total.
			x2ScorePanel.Endx2Mode(preX2Points * 2);
		}
	}
	
	public void FinalAddx2Points()
	{
		// This goes through AddPoints, so it reaches pts only if the x2 panel is inactive or
		// ending by then; otherwise the doubled sum is banked again.
		AddPoints(preX2Points * 2);
		preX2Points = 0;
		preX2Score.text = "0";
	}
	
	public Vector3 GetStarSpritePosition()
	{
		return starSpritePanel.transform.position;
	}
	
	public void DisplayPlusPointsLabel(int numPoints)
	{
		GameObject plusPointsLabel = NGUITools.AddChild(this.gameObject, ScorePlusPointsLabelPrefab);
		plusPointsLabel.transform.parent = this.transform;
		// Copies the prefab's local position and scale so the label appears where the prefab
		// places it under this panel; ScorePlusPointsLabelScript then shows the amount.
		plusPointsLabel.transform.localPosition = ScorePlusPointsLabelPrefab.transform.localPosition;
		plusPointsLabel.transform.localScale = ScorePlusPointsLabelPrefab.transform.localScale;
		
		ScorePlusPointsLabelScript plusPointsScript = plusPointsLabel.GetComponent<ScorePlusPointsLabelScript>();
		plusPointsScript.SetPoints(numPoints);
	}
	
	public void AddPoints(int pointsIn)
	{
		// kernel in frenzy mode still;
		if(directorScript.kernelLauncherScript.IsFrenzyMode())
		{
			// Frenzy points are tallied before the x2 check, so banked points also count.
			numPointsInFrenzyMode += pointsIn;
		}
		
		if(x2ScorePanel.gameObject.activeSelf && !x2ScorePanel.ending)
		{
			preX2Points += pointsIn;
			preX2Score.text = "" + preX2Points;
			
			return;
		}
		
		pts += pointsIn;
		
		// Negative additions can lower the score, but not below 0.
		if(pts < 0)
		{
			pts = 0;
		}
		
		scoreLabel.text = pts.ToString();
		
		starTweenScale.Toggle();
		TurnOnTween = true;
		
		// Random.Range with ints excludes 2, so this picks 0 or 1, giving an even chance of either
		// spin direction.
		rotSign = Random.Range(0, 2) > 0 ? -1 : 1;
	}
	
	// Update is called once per frame, to handle rotation of the star 
	public void Update () 
	{
		// Spin follows how far the star's scale is from the tween's to value. A scale of 1.5
		// against 1.0 gives 20, so the star turns about 6.7 degrees per frame, times rotSign.
		float spinSpeed = (starSpritePanel.transform.localScale.x - starTweenScale.to.x) * 40;
		
		// Once the value stops changing, the tween has settled and the star stops turning.
		if(lastSpinSpeed != spinSpeed)
		{
			starSpritePanel.transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, spinSpeed * rotSign / 3));
		}
		else
		{
			starSpritePanel.transform.localRotation *= Quaternion.identity;
		}
		
		lastSpinSpeed = spinSpeed;
	}
}

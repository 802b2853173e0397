/*
 * Keeps the row of active power-up panels in a screen corner. AddPowerup restarts the countdown of
 * a panel that has the same name, unless it is the bomb; otherwise it adds a child panel, stores
 * it in a named field when it is one of four known names, and records the use for an achievement.
 * RemovePowerup destroys a panel and lines up the rest. Update springs the newest panel toward x =
 * 0 and keeps the others at fixed spacing to its left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObtainedPowerupsPanelScript : MonoBehaviour 
{
	/// <summary>
	/// Holds PowerupPanelScript items in the order they were added; the last one is the newest.
	/// </summary>
	public ArrayList powerupPanels;
	public float powerupPanelSpacing;
	public GameObject PowerupPanelPrefab;
	public Vector2 cornerOffset;
	public PowerupPanelScript laserPowerup;
	public PowerupPanelScript frenzyPowerup;
	public PowerupPanelScript x2Powerup;
	public PowerupPanelScript magnetPowerup;
	public float springStrength;
	public float dampingAmt;
	
	private DirectorScript director;
	
	void Awake()
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		Reset();
		
		Vector2 screenSize = director.GetEffectiveNGUIScreenSize();
		
		// Half the screen size plus the offset, with z set to 0; for example, 1024x768 with offset
		// (-50, -50) gives (462, 334).
		transform.localPosition = screenSize/2 + cornerOffset;
	}
	
	public void Reset()
	{
		// The list is null on the first Reset, called from Awake.
		if (powerupPanels != null)
		{
			foreach (PowerupPanelScript panel in powerupPanels)
			{
				panel.TimeoutSelf();
			}
		}
		
		powerupPanels = new ArrayList();
	}
	
	// Adds the specified powerup onto the list of powerups, causing it to appear on screen
	public void AddPowerup(string powerupName, BonusSpinnerPanelScript.Powerups powerup)
	{
		// A bomb that is already shown still gets a new panel, so bombs can stack.
		PowerupPanelScript powerupPanelFound = FindPowerup(powerupName);
		// if the player powerup already exists and the new powerup isn't a bomb
		if(powerupPanelFound != null && powerupPanelFound.GetPowerupName().CompareTo("game_powerup_bomb")!=0)
		{
			// then restart the countdown on that powerup
			powerupPanelFound.RestartPowerupCountdown();
		}
		else
		{
			PowerupPanelScript newPowerup = NGUITools.AddChild(gameObject, PowerupPanelPrefab).GetComponent<PowerupPanelScript>();
			newPowerup.SetPowerupName(powerupName);
			newPowerup.transform.localScale = PowerupPanelPrefab.transform.localScale;
			// The new panel starts one spacing to the right, and Update's spring slides it in
			// toward 0.
			newPowerup.transform.localPosition = Vector3.right*powerupPanelSpacing;
			
			powerupPanels.Add(newPowerup);
			
			// Hide all the spinner sprites
			director.bonusSpinnerPanelScript.HideAllSpinnerSprites();
			
			if (powerupName == "game_powerup_laser")
				laserPowerup = newPowerup;
			if (powerupName == "game_powerup_frenzy")
				frenzyPowerup = newPowerup;
			if (powerupName == "game_powerup_x2")
				x2Powerup = newPowerup;
			if (powerupName == "game_powerup_magnet")
				magnetPowerup = newPowerup;
			
			// Only new panels are tracked; restarted ones are not.
			PreformPowerupMasterTracking(powerup);
		}
	}
	void PreformPowerupMasterTracking(BonusSpinnerPanelScript.Powerups powerup)
	{
		EncryptedPlayerPrefs.SetInt("PowerupHasBeenUsed_" + powerup.ToString(), 1);
		System.Array powerups = System.Enum.GetValues(typeof(BonusSpinnerPanelScript.Powerups));
		float numPowerupsHaveBeenUsed = 0;
		foreach (BonusSpinnerPanelScript.Powerups kind in powerups)
		{
			if (EncryptedPlayerPrefs.GetInt("PowerupHasBeenUsed_" + kind.ToString(), 0) > 0)
				numPowerupsHaveBeenUsed++;
		}
		// Reports the share of enum kinds ever used, truncated; for example, 3 of 8 gives 37.5,
		// reported as 37.
		GameCenterManagerScript.instance.ReportAchievement(GameCenterManagerScript.Achievements.POWERUP_MASTER, (int)(numPowerupsHaveBeenUsed / powerups.Length * 100 ));
	}
	
	public PowerupPanelScript FindPowerup(string powerupName)
	{
		foreach (PowerupPanelScript powerup in powerupPanels)
		{
			if (powerup.GetPowerupName().CompareTo(powerupName) == 0)
				return powerup;
		}
		return null;
	}
	
	// Returns true if the given powerup exists in the current list
	public bool HasPowerup(string powerupName)
	{
		for (int i = 0; i < powerupPanels.Count; i++)
		{
			if (((PowerupPanelScript)(powerupPanels[i])).GetPowerupName().CompareTo(powerupName) == 0)
				return true;
		}
		return false;
	}
	
	// Removes the powerup from the list
	public void RemovePowerup(PowerupPanelScript powerupPanel)
	{
		if (powerupPanels.Contains(powerupPanel))
		{
			powerupPanels.Remove(powerupPanel);
		}
		// The panel is destroyed even if it was not in the list.
		Destroy(powerupPanel.gameObject);

		// Update each sprite
		for (int i = 0; i < powerupPanels.Count; i++)
		{
			((PowerupPanelScript)(powerupPanels[i])).transform.localPosition = Vector3.left*powerupPanelSpacing*i;
		}
	}
	
	void Update()
	{
		if (powerupPanels.Count > 0)
		{
			PowerupPanelScript lastPanel = (PowerupPanelScript)powerupPanels[powerupPanels.Count-1];
			float accel = -lastPanel.transform.localPosition.x*springStrength;
			// Moves a fixed share of the distance each frame; for example, x 100 with strength 0.1
			// and damping 0.2 gives -10, then -8, so x becomes 92.
			accel -= accel*dampingAmt;
			lastPanel.transform.localPosition += new Vector3(accel, 0, 0);
			for (int i = powerupPanels.Count-2; i >= 0; i--)
			{
				PowerupPanelScript curPanel = (PowerupPanelScript)powerupPanels[i];
				// Each older panel sits one spacing further left per place from the end, and one
				// unit forward in z.
				curPanel.transform.localPosition = lastPanel.transform.localPosition + Vector3.forward + Vector3.left*powerupPanelSpacing*(powerupPanels.Count-1-i);
			}
		}
	}
}

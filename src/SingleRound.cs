/*
 * A serialized round holding its scene object, its intro camera positions, its coin and potable
 * counts and its camera sizes. Unlock flags and best stars are saved in PlayerPrefs under keys
 * built from levelIndex and roundIndex. Round 0 writes its own unlock flag whenever it is queried.
 * The stored star score only ever goes up and is capped at 3.
 */
using System;
using UnityEngine;

[Serializable]
public class SingleRound
{
    public GameObject myRound;
    public int roundIndex;
    public int levelIndex;

    
    [Header("Intro Information")]
	public bool restrictPan;
    public bool hasIntro;
    public float introStartPosX;
    public float introEndPosX;
    public float finalPosX;

    public int totalCoinsAvailable = 2;
    public int totalPotables = 1;

    public float startingCameraSize = 8;
    public float endingCameraSize = 12;
    public float maxCameraZoomOut = 15;

	public float camRightPanUnits = 3;


	public bool IsUnlocked()
	{
		if (GameManager._instance.forceUnlockAll) {
			return true;
		}
		if (roundIndex == 0) {
			UnlockRound ();
		}
		return PlayerPrefs.GetInt ("Level" + levelIndex + "Round" + roundIndex + "IsUnlocked", 0) == 1;
	}

	public void UnlockRound()
	{
		PlayerPrefs.SetInt ("Level" + levelIndex + "Round" + roundIndex + "IsUnlocked", 1);
	}

	public int GetStarsEarned()
	{
		return PlayerPrefs.GetInt ("Level" + levelIndex + "Round" + roundIndex + "StarsEarned", 0);
	}

	public void SetStarsEarned(int starCount)
	{
		// Example: with 2 stored, passing 5 is capped to 3 and saved, while passing 1 is ignored.
		if (starCount <= GetStarsEarned ()) {
			return;
		}
		if (starCount >= 3)
			starCount = 3;
		PlayerPrefs.SetInt ("Level" + levelIndex + "Round" + roundIndex + "StarsEarned", starCount);
	}
}

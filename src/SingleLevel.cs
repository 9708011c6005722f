/*
 * A serialized level with its environment object, its rounds and optional alternate backgrounds.
 * Selecting a round activates that round, turns the underwater effect on or off, shows one
 * background and can limit the camera's right pan. Unlock state is saved in PlayerPrefs under a
 * key built from levelIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class SingleLevel
{
	public GameObject levelEnv;
	public int levelIndex;
	public SingleRound selectedRound;
	public List<SingleRound> myRounds = new List<SingleRound>();
	[SerializeField] bool useSpecialEffect;
	[SerializeField] int changeBackgroundFrom;
	[SerializeField] GameObject[] backgrounds;

	public void SelectRound (int roundIndex)
	{
		selectedRound = myRounds [roundIndex];
		selectedRound.myRound.SetActive (true);
		// Example: with useSpecialEffect on and changeBackgroundFrom 5, the effect is enabled from
		// roundIndex 4, the fifth round.
		GameManager._instance.underwaterEffect.enableEffect=useSpecialEffect ? roundIndex>= changeBackgroundFrom-1 : false;


		//for backgrounds
		if (backgrounds.Length > 0)
		{
			foreach (var item in backgrounds)
			{
				item.SetActive (false);
			}
			// index 1 for level greater than 4 is specilly made for switching different background images.
			backgrounds[roundIndex>= changeBackgroundFrom-1 ? 1: 0].SetActive (true);
			// The pan limit is applied only inside the backgrounds branch, so a level with no
			// backgrounds never limits the pan.
			if (selectedRound.restrictPan)
			{
				CameraController._instance.RestrictRightPanTo (selectedRound.camRightPanUnits);
			}
		}
	}

	public void UnlockLevel()
	{

		PlayerPrefs.SetInt ("isLevelUnlocked" + levelIndex.ToString (), 1);
	}

	public bool IsUnlocked()
	{
		if (GameManager._instance.forceUnlockAll) {
			return true;
		}
		return  PlayerPrefs.GetInt ("isLevelUnlocked" + levelIndex.ToString (), 0) == 1;
	}
}

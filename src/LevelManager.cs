/*
 * Holds the serialized list of levels and the current one. Selecting first deactivates every level
 * environment and every round object, then activates the chosen level's environment and passes the
 * round index on to that level. Without the reset, rounds shown earlier stay active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelManager
{
	public SingleLevel currentLevel;
	public List<SingleLevel> myLevels = new List<SingleLevel>();

	public void SelectLevelAndRound(int levelIndex, int roundIndex)
	{
		ResetLevels ();
		SelectLevel (levelIndex);
		SelectRound (roundIndex);
	}



	//function to disable all other levels and rounds
	public void ResetLevels() {
		for (int i = 0; i < myLevels.Count; i++) {
			for (int j = 0; j < myLevels [i].myRounds.Count; j++) {
				myLevels [i].myRounds [j].myRound.SetActive (false);
				
			}
			myLevels[i].levelEnv.SetActive(false);
		}
	}

	private void SelectLevel(int levelIndex)
	{
		currentLevel = myLevels [levelIndex];
		currentLevel.levelEnv.SetActive (true);
	}

	private void SelectRound(int roundIndex)
	{
		currentLevel.SelectRound (roundIndex);
	}
}

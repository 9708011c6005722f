/*
 * Runs the round flow. It keeps the selected level and round, refuses shots when no coins remain,
 * and counts potted and missed coins to choose between aiming again, completing the round and game
 * over. Stars and unlocks are saved through the round and level objects. Setting MyGameState to
 * Intro starts a tweened camera intro, and the end of that intro sets GamePlay.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class GameManager : MonoBehaviour
{
	public bool forceUnlockAll;
	public UnderwaterEffect underwaterEffect;
	public static GameManager _instance;

	//Public referances
	public int currentStarcount;
	public GameObject yellowWineParticles;
	public GameObject redWineParticles;
	public LevelManager levelManager = new LevelManager();
	private GameState myGameState;
	private int coinCountForFailed;

	/// <summary>
	/// Static accessor over the instance field. Only the Intro value has a side effect, so
	/// assigning GamePlay or GameOver just records the state.
	/// </summary>
	public static GameState MyGameState {
		get {
			return _instance.myGameState;
		}

		set {
			_instance.myGameState = value;

			if (value == GameState.Intro) {
				_instance.StartIntroOfRound();
			}
		}
	}

	void Awake()
	{
		_instance = this;
		// Level 0 is written unlocked on every launch, so it always reads as unlocked. This needs
		// at least one entry in myLevels.
		levelManager.myLevels [0].UnlockLevel ();
	}

	public void StartIntroOfRound() {

		CameraController._instance.ChangeCameraSize (levelManager.currentLevel.selectedRound.startingCameraSize);
		CameraController._instance.ChangeCameraXPos (levelManager.currentLevel.selectedRound.introStartPosX);

		// After a 1 s wait the camera pans from introStartPosX to introEndPosX over 2 s. When that
		// pan ends, the x move to finalPosX and the zoom to endingCameraSize both start after 0.5
		// s and each take 1 s, about 4.5 s in all.
		LeanTween.value (levelManager.currentLevel.selectedRound.introStartPosX, 
			levelManager.currentLevel.selectedRound.introEndPosX, 2f).setDelay (1f).setOnUpdate ((float val) => {
				CameraController._instance.ChangeCameraXPos (val);	
			}).setOnComplete (() => {

				LeanTween.value (levelManager.currentLevel.selectedRound.introEndPosX, 
					levelManager.currentLevel.selectedRound.finalPosX, 1f).setDelay (0.5f).setOnUpdate ((float val) => {
						CameraController._instance.ChangeCameraXPos (val);	
					});	


				LeanTween.value (levelManager.currentLevel.selectedRound.startingCameraSize, 
					levelManager.currentLevel.selectedRound.endingCameraSize, 1f).setDelay (0.5f).setOnUpdate((float val)=>{
						CameraController._instance.ChangeCameraSize(val);	
					}).setOnComplete(()=>{
						MyGameState = GameState.GamePlay;
					});

			});
	}

	public void Add2CoinsAsReward()
	{
		levelManager.currentLevel.selectedRound.totalCoinsAvailable += 2;
	}

	public void AddStar()
	{
		Debug.Log("Star added");
		currentStarcount++;
	}

	public bool IsRoundUnlock(int levelNum, int roundNum)
	{
		return  levelManager.myLevels [levelNum].myRounds [roundNum].IsUnlocked ();
	}

	public void VelocityToApply(Vector3 velocity)
	{
		// A request with no coins left is dropped without any message. The count is lowered
		// afterwards in CoinShot, which ShotCoin calls.
		if (levelManager.currentLevel.selectedRound.totalCoinsAvailable > 0)
			GameController._instance.ShotCoin (velocity);
	}


	public void SelectLevelAndRound(int selectedLevelIndex, int selectedRoundIndex)
	{
		levelManager.SelectLevelAndRound (selectedLevelIndex, selectedRoundIndex);
	}


	public void CoinShot()
	{
		// This counter rises with each shot and falls when the coin is potted or fails to pot.
		coinCountForFailed++;
		Debug.Log("CoinShot");
		levelManager.currentLevel.selectedRound.totalCoinsAvailable--;
		UIManager._instance.CoinsRemaining(levelManager.currentLevel.selectedRound.totalCoinsAvailable);
	}
		

	public void SuccessfullyPotted()
	{
		Debug.Log ("SuccessfullyPotted");
		coinCountForFailed--;


		levelManager.currentLevel.selectedRound.totalPotables--;
		if (levelManager.currentLevel.selectedRound.totalPotables <= 0)
		{
			//State Game Complete
			levelManager.currentLevel.selectedRound.SetStarsEarned(currentStarcount);
			// SetStarsEarned keeps only a higher score. The next round opens only at 3 or more
			// stars, so 2 stars are saved but the next round stays locked.
			if (currentStarcount >= 3)
			{
				UnlockNextRoundOfLevel ();
			}
			UIManager._instance.LevelCompleted();
		}
		else {
			// Aiming resumes only while coins remain. With none left and none in flight, the round
			// is lost.
			if(levelManager.currentLevel.selectedRound.totalCoinsAvailable >0 )
			PlayerController._instance.StartAiming ();
			else if (coinCountForFailed == 0)
			GameIsOver();
		}

	}

	public void FailedToPot()
	{
		Debug.Log ("FailedToPot");
		coinCountForFailed--;

		//updated to check for both coins count to fail round
		if (levelManager.currentLevel.selectedRound.totalCoinsAvailable == 0
			&& coinCountForFailed == 0)
		{
			GameIsOver();
		}
		else {
			PlayerController._instance.StartAiming ();
		}
	}

	public void GameIsOver()
	{
		//State Game is Complete /fail
		UIManager._instance.LevelFailed();
		MyGameState = GameState.GameOver;
	}

	public void UnlockNextRoundOfLevel()
	{
		// Uses the UI's selected round index, not the LevelManager's. On the last round, for
		// example index 4 of 5 rounds, nothing is unlocked.
		if (UIManager._instance.selectedRound < levelManager.currentLevel.myRounds.Count-1) {
			levelManager.currentLevel.myRounds [UIManager._instance.selectedRound + 1].UnlockRound ();
		}
	}

	//Unlocking Levels from IAP
	public void  UnlockLevelSuccess(int levelIndex)
	{
		levelManager.myLevels [levelIndex].UnlockLevel ();
	}

	public void UnlockLevelFailure(Product product, PurchaseFailureReason reason)
	{
		print("IAP: Failed to buy " + product.metadata.localizedTitle + " because " + reason.ToString());
	}

	public void MakeRigidBodyDynamic(Rigidbody2D rb){
		rb.bodyType = RigidbodyType2D.Dynamic;
	}

	public void MakeRigidBodyStatic(Rigidbody2D rb){
		rb.bodyType = RigidbodyType2D.Static;
	}

	public SingleLevel GetSelectedLevel(){
		return levelManager.myLevels [UIManager._instance.selectedLevel];
	}

	public void MakeAllChildrenRigidbodiesDynamic(Transform rbsParent){
		Rigidbody2D[] rbs = rbsParent.GetComponentsInChildren<Rigidbody2D> ();
		foreach (Rigidbody2D rb in rbs) {
			rb.bodyType = RigidbodyType2D.Dynamic;
		}
	}

}

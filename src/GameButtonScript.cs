/*
 * Drives the in-game panels and the level flow. Pause, resume, fail and complete each set
 * gameStat, show one panel through EnablePanel, and swap which native ad slots the ad manager
 * shows. Pause, fail and complete freeze play: they set timeScale to 0, pause all HOTween tweens,
 * hide the audio object and turn off the camera follow script, and resume undoes this. Scene
 * changes first reset timeScale to 1, since timeScale is global and would stay frozen in the
 * loaded scene.
 */
using UnityEngine;

public class GameButtonScript : MonoBehaviour {
	
	private GameManagerScript 	gameManager;

	
	[System.Serializable]
	public class Panels{
		public GameObject		mainPanel;
		public GameObject		pausePanel;
		public GameObject		levelFailedPanel;
		public GameObject		levelCompletedPanel;
		public GameObject		audioObject;
		public GameObject		loadinPanel;
	}
	public Panels		panels;
	
	
	private MonoBehaviour 	cameraFollow = null;
	private GameObject 		cameraObject = null;

	public AudioClip		completeAudio;
	public AudioClip 		failedAudio;
	public AudioClip		hornAudio;
	
	public GameObject 		transmission;
	public GameObject 		engine;
	
	void Awake(){
		AdsManagerLhr.Instace.DestroyNativeSmallTopLeft ();
		AdsManagerLhr.Instace.DestroyNativeSmallTopRight ();
		AdsManagerLhr.Instace.ShowNativeSmallTopCentre ();
	}
	
	void Start () {
		
		gameManager  = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		
		cameraObject = Camera.main.gameObject;
		cameraFollow = cameraObject.GetComponent("CamSmoothFollow") as MonoBehaviour;
		int rand=Random.Range(0,5);
		if (rand==1){
			
		}
		CheckSoundOnOff();
		
	}
	
	/// <summary>
	/// Escape toggles only between Main and Pause, so it does nothing on the failed or completed
	/// screens.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(gameManager.gameStat == GameStatus.Main){
				PauseGame();
			}else if(gameManager.gameStat == GameStatus.Pause){
				ResumeGame();
			}
		}
	}
	
	public void GotoMainMenu(){
		gameManager.isApplicationQuitting = true;
		Time.timeScale = 1f;
		panels.loadinPanel.SetActive(true);
		Application.LoadLevel(0);
		AdsManagerLhr.Instace.DestroyNativeSmallTopLeft ();
		AdsManagerLhr.Instace.DestroyNativeSmallTopRight ();
	}
	
	public void Restart(){
		gameManager.isApplicationQuitting = true;
		Time.timeScale = 1f;
		panels.loadinPanel.SetActive(true);
		Application.LoadLevel(Application.loadedLevel);
		AdsManagerLhr.Instace.DestroyNativeSmallTopLeft ();
		AdsManagerLhr.Instace.DestroyNativeSmallTopRight ();
		AdsManagerLhr.Instace.ShowNativeSmallTopCentre ();
	}
	
	/// <summary>
	/// Advances by saving levelNo + 1 under LevelNo and reloading the same scene, whose game
	/// manager reads it back at start; level 3 stores 4. On the last level it goes to the main menu
	/// instead.
	/// </summary>
	public void GotoNextLevel(){
		if(!gameManager.lastLevel){
			Time.timeScale = 1f;
			
			int levelNo = gameManager.levelNo;
			levelNo++;
			PlayerPrefs.SetInt("LevelNo",levelNo);
			panels.loadinPanel.SetActive(true);
			Application.LoadLevel(Application.loadedLevel);
			AdsManagerLhr.Instace.DestroyNativeSmallTopLeft ();
			AdsManagerLhr.Instace.DestroyNativeSmallTopRight ();
			AdsManagerLhr.Instace.ShowNativeSmallTopCentre ();
		}else{
			GotoMainMenu();
		}
	}
	
	/// <summary>
	/// Hides the four state panels before showing the target, so only that one of them is visible.
	/// The audio object and the loading panel are left as they are.
	/// </summary>
	public void EnablePanel(GameObject objectToEnable){
		panels.mainPanel.SetActive(false);
		panels.pausePanel.SetActive(false);
		panels.levelFailedPanel.SetActive(false);
		panels.levelCompletedPanel.SetActive(false);
		
		objectToEnable.SetActive(true);
	}

	/// <summary>
	/// Runs through Invoke from ResumeGame. Pause, fail and complete cancel it, so a pending call
	/// can't re-enable the camera while play is frozen.
	/// </summary>
	private void EnableCameraScript(){
		cameraFollow.enabled=true;
	}
	
	public void PauseGame(){
		gameManager.gameStat = GameStatus.Pause;
		EnablePanel(panels.pausePanel);
		CancelInvoke("EnableCameraScript");
		cameraFollow.enabled=false;
		panels.audioObject.SetActive(false);
		Time.timeScale = 0f;
		Holoville.HOTween.HOTween.Pause();
		AdsManagerLhr.Instace.DestroyNativeSmallTopCentre ();
		AdsManagerLhr.Instace.ShowNativeSmallTopLeft ();
		AdsManagerLhr.Instace.ShowNativeSmallTopRight ();
		AdsManagerLhr.Instace.ShowUnityHeyzapAppLovinAdmob ();

	}
	
	public void ResumeGame(){
		gameManager.gameStat = GameStatus.Main;
		EnablePanel(panels.mainPanel);
		panels.audioObject.SetActive(true);
		Time.timeScale = 1f;
		Holoville.HOTween.HOTween.Play();
		// The camera follow comes back 0.2 seconds of scaled time after timeScale returns to 1.
		Invoke("EnableCameraScript",0.2f);
		AdsManagerLhr.Instace.DestroyNativeSmallTopLeft ();
		AdsManagerLhr.Instace.DestroyNativeSmallTopRight ();
		AdsManagerLhr.Instace.ShowNativeSmallTopCentre ();
	}
	
	public void LevelFailed(){
		audio.PlayOneShot(failedAudio);
		gameManager.gameStat = GameStatus.LevelFailed;
		EnablePanel(panels.levelFailedPanel);
		CancelInvoke("EnableCameraScript");
		cameraFollow.enabled=false;
		panels.audioObject.SetActive(false);
		Time.timeScale = 0f;
		Holoville.HOTween.HOTween.Pause();
		AdsManagerLhr.Instace.DestroyNativeSmallTopCentre ();
		AdsManagerLhr.Instace.ShowNativeSmallTopLeft ();
		AdsManagerLhr.Instace.ShowNativeSmallTopRight ();
		AdsManagerLhr.Instace.ShowHeyzapAdmobUnityApplovin ();

	}
	
	public void LevelCompleted(){
		audio.PlayOneShot(completeAudio);
		gameManager.gameStat = GameStatus.LevelCompleted;
		EnablePanel(panels.levelCompletedPanel);
		// Marks the level done under a key of stage number plus level, e.g. stage 1 level 3 gives
		// "1Level3".
		PlayerPrefs.SetInt(gameManager.stageNo+"Level"+gameManager.levelNo,1);
		// Raises the stage's unlocked count to levelNo + 1 only when the stored count isn't
		// already higher and levelNo is below 9. For example, stored 2 with level 2 gives 3, while
		// replaying level 1 leaves 3.
		if(PlayerPrefs.GetInt(gameManager.stageNo+"LevelsCompleted") <= gameManager.levelNo && gameManager.levelNo < 9){
			PlayerPrefs.SetInt(gameManager.stageNo+"LevelsCompleted",gameManager.levelNo+1);
		}
		CancelInvoke("EnableCameraScript");
		cameraFollow.enabled=false;
		panels.audioObject.SetActive(false);
		Time.timeScale = 0f;
		Holoville.HOTween.HOTween.Pause();
		AdsManagerLhr.Instace.DestroyNativeSmallTopCentre ();
		AdsManagerLhr.Instace.ShowNativeSmallTopLeft ();
		AdsManagerLhr.Instace.ShowNativeSmallTopRight ();
		AdsManagerLhr.Instace.ShowUnityAdmobAppLovin ();
	}
	
	public void CheckSoundOnOff(){
		// Engine and own audio start only when the Sound preference is exactly 1. Any other value,
		// including an unset key read as 0, leaves them silent.
		if(PlayerPrefs.GetInt("Sound") == 1){
			engine.audio.Play();
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void Horn(){
		audio.PlayOneShot(hornAudio);
	}
}

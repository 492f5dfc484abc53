/*
 * Switches between three menu panels that live in one Unity scene by toggling their GameObjects.
 * Start loads the saved cash and rank from PlayerPrefs into GameConstants, fills the two text
 * meshes, and hides the loading background and every panel. It then shows level selection if
 * GameConstants.Action is 1 and the main menu otherwise, and resets Action to 0 so that choice
 * applies only once. Each Load method deactivates the caller's current panel before activating its
 * target.
 */
using UnityEngine;

public class SceneSwitcher : MonoBehaviour
{
	public GameObject MainMenuScene;
	public GameObject LevelSelectionScene;
	public GameObject WeaponSelectionScene;
	
	
	private TextMesh text_cash;
	private TextMesh text_rank;

	
	public GameObject LoadingBackground;
	// Use this for initialization
	void Start ()
	{

		GameConstants.totalCash = PlayerPrefs.GetInt ("totalcash",0);
		
		GameConstants.rank = PlayerPrefs.GetInt ("rank",0);


		text_cash      = GameObject.Find ("text_total_cash").GetComponent<TextMesh>();
		text_rank      = GameObject.Find ("text_total_rank").GetComponent<TextMesh>();
		
		text_cash.text = GameConstants.totalCash + "";
		// The rank label shows the number of unlocked levels, which defaults to 1, not the rank
		// value read above.
		text_rank.text = PlayerPrefs.GetInt ("unlockedlevels", 1) + "";
		LoadingBackground.SetActive (false);

		MainMenuScene.SetActive (false);
		LevelSelectionScene.SetActive (false);
		WeaponSelectionScene.SetActive (false);

		if (GameConstants.Action == 1) {
			LevelSelectionScene.SetActive (true);
		} else {
			MainMenuScene.SetActive (true);
		}
		GameConstants.Action = 0;
	}
	
	public void ShowLoading(bool s)
	{
			LoadingBackground.SetActive(s);
	}
	
	public void LoadMainMenuScene(GameObject currentScene)
	{	
		currentScene.SetActive(false);
		MainMenuScene.SetActive(true);
	}
	public void LoadLevelSelectionScene(GameObject currentScene)
	{
		currentScene.SetActive(false);
		LevelSelectionScene.SetActive(true);
	}
	
	public void LoadWeaponSelectionScene(GameObject currentScene)
	{
		currentScene.SetActive(false);
		WeaponSelectionScene.SetActive(true);
	}
	
	public void LoadGamePlayScene(GameObject currentScene)
	{
		currentScene.SetActive(false);
	}

	public GameObject GetMainMenuScene()
	{
		return MainMenuScene;
	}
	
	public GameObject GetLevelSelectionScene()
	{
		return LevelSelectionScene;
	}
	
	public GameObject GetWeaponSelectionScene()
	{
		return WeaponSelectionScene;
	}
	
}

/*
 * Swaps the menu and game GUI objects. Start spawns the main menu and the particles, StartMainGame
 * destroys both and spawns the game GUI, RestartMainGame replaces the game GUI with a fresh copy,
 * and ReturnToMenu reloads the current scene so Start runs again.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
	public GameObject MainMenuGUIPrefab;
	public GameObject MainGameGUIPrefab;
	public GameObject ParticlePrefab;

	protected GameObject MainMenuInstance;
	protected GameObject MainGameInstance;
	protected GameObject TerrainInstance;
	protected GameObject ParticleInstance;
	
	public void StartMainGame()
	{
		Destroy(MainMenuInstance);
		Destroy(ParticleInstance);
		MainGameInstance = (GameObject)Instantiate(MainGameGUIPrefab);
	}
	
	public void RestartMainGame()
	{
		Destroy(MainGameInstance);
		MainGameInstance = (GameObject)Instantiate(MainGameGUIPrefab);
	}
	
	public void ReturnToMenu()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	void Start()
	{
		MainMenuInstance = (GameObject)Instantiate(MainMenuGUIPrefab);
		ParticleInstance = (GameObject)Instantiate(ParticlePrefab);
	}
}

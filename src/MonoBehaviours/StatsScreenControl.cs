/*
 * Fills the end-of-run score, time and escape texts from GameController. If the RemoveAds product
 * is both unbought and available, it hides and disables the restart and menu buttons, then after
 * two seconds spawns a buy screen as a child. The buy screen gets a back reference so it can call
 * CloseBuyScreen, which destroys it and restores both buttons. FixedUpdate also closes it as soon
 * as PurchaseManager reports the purchase. Awake finds both controllers by tag so that Start can
 * use them.
 */
using System.Collections;
using UnityEngine;

public class StatsScreenControl : MonoBehaviour
{
	// Components
	public TextMesh ScoreText;
	public TextMesh TimeText;
	public TextMesh EscapeText;
	public RestartButton Restart;
	public ShowMenuButton MainMenu;
	
	// Prefabs
	public GameObject BuyScreenPrefab;

	// Post and Pre
	protected GameController GameControlScript;
	protected BuyScreenScript BuyScreen;
	protected PurchaseManager PurchaseScript;
	
	protected IEnumerator SpawnBuyScreen()
	{
		Restart.renderer.enabled = false;
		Restart.collider.enabled = false;
		MainMenu.renderer.enabled = false;
		MainMenu.collider.enabled = false;
		
		yield return new WaitForSeconds(2f);
		
		// Create the buy screen and assign it as a dependent
		GameObject Obj = (GameObject)Instantiate(BuyScreenPrefab);
		Obj.transform.parent = transform;
		Obj.transform.localPosition = new Vector3(0, 0, -50);
		BuyScreen = Obj.GetComponent<BuyScreenScript>();
		BuyScreen.StatsScreen = this;
	}
	
	public void CloseBuyScreen()
	{
		// Remove the purchase screen
		Destroy(BuyScreen.gameObject);
		BuyScreen = null;
		Restart.renderer.enabled = true;
		Restart.collider.enabled = true;
		MainMenu.renderer.enabled = true;
		MainMenu.collider.enabled = true;
	}
	
	// Estabilishes any gameobject/component relationships
	void Awake ()
	{
		GameObject Obj = GameObject.FindWithTag("GameController");
		GameControlScript = Obj.GetComponent<GameController>();
		
		Obj = GameObject.FindWithTag("PurchaseManager");
		PurchaseScript = Obj.GetComponent<PurchaseManager>();
	}
	
	void Start()
	{
		ScoreText.text = GameControlScript.GetPoints().ToString();
		// Shows the elapsed seconds since the level start, rounded; for example, 83.6 minus 10.2
		// gives 73.4, which shows as 73s.
		TimeText.text = Mathf.Round(Time.timeSinceLevelLoad - GameControlScript.ReturnLevelStartTime()).ToString() + "s";
		
		// The shown count is one less than the value GameLoop_Return gives.
		EscapeText.text = (GameControlScript.GameLoop_Return() - 1).ToString() + " TIME(S)";
		
		Debug.Log("HasBoughtProduct: " + PurchaseScript.HasBoughtProduct(InAppPurchaseId.RemoveAds));
		Debug.Log("ProductIsAvailable: " + PurchaseScript.ProductIsAvailable(InAppPurchaseId.RemoveAds));
		
		// Do we need a buy screen?
		if(!PurchaseScript.HasBoughtProduct(InAppPurchaseId.RemoveAds)
			&& PurchaseScript.ProductIsAvailable(InAppPurchaseId.RemoveAds))
		{
			StartCoroutine(SpawnBuyScreen());
		}
	}
	
	void FixedUpdate ()
	{
		// There is nothing to watch until the coroutine has created the buy screen, or after
		// CloseBuyScreen has cleared it.
		if(BuyScreen == null)
			return;
		
		if(PurchaseScript.HasBoughtProduct(InAppPurchaseId.RemoveAds))
		{
			CloseBuyScreen();
		}
	}
}

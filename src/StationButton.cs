/*
 * Turns a clickable station object into a timed scene transition, started either by a mouse click
 * or by a UI button. Each click re-enables the colliders of the sibling objects and hides the
 * panels. It then fades to black, tweens the camera to cameraGoTo and waits, then swaps which
 * premade model is active according to type. GameManager holds the shared state:
 * enteringStationButton blocks a second transition while one is running, and inTechShop turns a
 * click into simply leaving the tech shop. A 0.4 second debounce on both entry points drops rapid
 * repeat clicks.
 */
using UnityEngine;
using System.Collections;

public class StationButton : MonoBehaviour 
{
	public enum StationButtonType {ReturnToShip, Bar, ShipService, WeaponsShop, ReturnToStation}

	public StationButtonType type;
	public GameObject selectionEffect;
	public Transform cameraGoTo;
	public int activationModel;
	public int deactiovationModel;
	/// <summary>
	/// Holds the earliest Time.time at which the next click is accepted, not the time of the last
	/// click.
	/// </summary>
	private float lastClick;

	public void OnMouseEnter()
	{
		selectionEffect.SetActive(true);
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[5]);
	}
	public void OnMouseExit()
	{
		selectionEffect.SetActive(false);
	}
	public void OnMouseDown()
	{
		// Debounce example: a click at t=10.0 sets lastClick to 10.4, so a click at t=10.2 returns
		// here with no effect.
		if(Time.time < lastClick){return;}
		lastClick = Time.time + .4f;
		selectionEffect.SetActive(false);
		// Inside the tech shop a click only leaves it and shows panel 0; no transition coroutine
		// starts.
		if(!GameManager.instance.inTechShop)
		{
			if(!GameManager.instance.enteringStationButton)
			{
				StartCoroutine(Enter());
			}
		}
		else
		{
			GameManager.instance.inTechShop = false;
			GameManager.instance.ActivatePanel(0);
		}
	}
	/// <summary>
	/// Mirrors OnMouseDown for a UI button, but on leaving the tech shop it also clears inMenu and
	/// shows returnFromChars.
	/// </summary>
	public void CLickByButton()
	{
		if(Time.time < lastClick){return;}
		lastClick = Time.time + .4f;
		selectionEffect.SetActive(false);
		if(!GameManager.instance.inTechShop)
		{
			if(!GameManager.instance.enteringStationButton)
			{
				StartCoroutine(Enter());
			}
		}
		else
		{
			GameManager.instance.inTechShop = false;
			GameManager.instance.ActivatePanel(0);
			GameManager.instance.inMenu = false;
			GameManager.instance.returnFromChars.SetActive(true);
		}	}
	private IEnumerator Enter()
	{
		//turn on all colliders
		for(int i = 0; i < transform.parent.childCount; i++)
		{
			// Re-enables every disabled collider among this object's siblings, this object
			// included, before this object's own collider is switched off further down.
			Collider child = transform.parent.GetChild(i).GetComponent<Collider>();
			if(child != null)
			{
				if(!child.enabled)
				{
					child.enabled = true;
				}
			}
		}
		//we will change camera settings
		GameManager.instance.enteringStationButton = true;
		//choose the sound
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[6]);
		//hide button panel
		GameManager.instance.ActivatePanel(-1);
		//hide collider
		GetComponent<Collider>().enabled = false;
		//start screen fade
		InterfaceManager.instance.blackScreen.PlayForward();
		//move the camera
		iTween.MoveTo(GameCameraMovement.instance.gameObject, iTween.Hash("position", cameraGoTo, "easetype", iTween.EaseType.linear, "time", (GameManager.instance.skipCutscenes) ? .65f : 1f));
		// Both tweens run 0.65s when cutscenes are skipped and 1s otherwise, and the wait below is
		// 0.75s or 1.1s, so the wait outlasts the tween before the camera is snapped.
		iTween.RotateTo(GameCameraMovement.instance.gameObject,iTween.Hash("rotation", cameraGoTo, "easetype", iTween.EaseType.linear, "time", (GameManager.instance.skipCutscenes) ? .65f : 1f));
		//wait for the camera movement to finish
		yield return new WaitForSeconds((GameManager.instance.skipCutscenes) ? .75f : 1.1f);
		//we reset the variables
		GameManager.instance.enteringStationButton = false;
		// The entering flag and this collider are restored only after the wait, so clicks during
		// the transition are ignored; the fade then plays back out.
		GetComponent<Collider>().enabled = true;
		InterfaceManager.instance.blackScreen.PlayReverse();
		GameManager.instance.stationQuickMenuGo.SetActive(false);
		//snap the camera
		switch(type)
		{
			// Goes back to the map view and centres the camera on the node at currentPosition.
			case (StationButtonType.ReturnToShip):
				GameManager.instance.mainButtonsPanel.SetActive(true);
				GameManager.instance.ActivatePanel(0);
				//activate nods
				GameManager.instance.nodsParent.SetActive(true);
				//place camera over nod
				GameManager.instance.cameraScript.transform.position = new Vector3(GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.x - 5, 17, GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.z - 10);
				// The position set above is offset from the node by -5 in x and -10 in z at height
				// 17, seen from a fixed 60/45 degree angle.
				GameManager.instance.cameraScript.transform.rotation = Quaternion.Euler(60, 45, 0);
				GameManager.instance.cameraScript.centerVector = GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform;
				GameManager.instance.cameraScript.maxX = 120;
				GameManager.instance.cameraScript.minX = -120;
				// Ofensiva mode gets a narrower Y panning range (-45 to 30) than other modes (-135
				// to 120); the X range is ±120 in both.
				if(GameManager.instance.gameMode == GameManager.GameMode.Ofensiva)
				{
					GameManager.instance.cameraScript.maxY = 30;
					GameManager.instance.cameraScript.minY = -45;
				}
				else
				{
					GameManager.instance.cameraScript.maxY = 120;
					GameManager.instance.cameraScript.minY = -135;
				}
				GameManager.instance.cameraScript.maxHeight = 40;
				GameCameraMovement.instance.moving = true;
				//deactivate model
				GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
				GameCameraMovement.instance.zoom = true;
				GameManager.instance.CheckForShipStatus();
				// Re-reads the station's seed from its currently visible objects before SaveGame,
				// so the saved seed matches what is shown.
				StationContentRandomization randomization = GameManager.instance.nodsButtons[GameManager.instance.currentPosition].GetComponentInChildren<StationContentRandomization>();
				int checkSeed = randomization.GetSeedFromObjects();
				if(checkSeed != randomization.seed)
				{
					randomization.seed = checkSeed;
				}
				GameManager.instance.SaveGame();
				GameManager.instance.stationQuickMenuGo.SetActive(false);
			break;
			case (StationButtonType.Bar):
				// Each shop case puts the camera on the "cameraPoint" child of the model being
				// shown and stops camera movement.
				Transform barCameraTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
				GameCameraMovement.instance.gameObject.transform.position = barCameraTransform.position;
				GameCameraMovement.instance.gameObject.transform.rotation = barCameraTransform.rotation;
				GameCameraMovement.instance.moving = false;
				GameManager.instance.premadeModels[activationModel].SetActive(true);
				GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
				
			break;
			case (StationButtonType.ShipService):
				Transform shipCameraTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
				GameCameraMovement.instance.gameObject.transform.position = shipCameraTransform.position;
				GameCameraMovement.instance.gameObject.transform.rotation = shipCameraTransform.rotation;
				GameCameraMovement.instance.moving = false;
				GameManager.instance.premadeModels[activationModel].SetActive(true);
				GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
				GameManager.instance.RefreshShipShop();
				// Stores the swap reversed in sharedReturnButton, so its ReturnToStation case
				// shows the model this button hid again and hides this shop model.
				GameManager.instance.sharedReturnButton.deactiovationModel = activationModel;
				GameManager.instance.sharedReturnButton.activationModel = deactiovationModel;
			break;
			case (StationButtonType.WeaponsShop):
				Transform storeCameraTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
				GameCameraMovement.instance.gameObject.transform.position = storeCameraTransform.position;
				GameCameraMovement.instance.gameObject.transform.rotation = storeCameraTransform.rotation;
				GameCameraMovement.instance.moving = false;
				GameManager.instance.RefreshWeaponShop();
				GameManager.instance.premadeModels[activationModel].SetActive(true);
				GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
				GameManager.instance.sharedReturnButton.deactiovationModel = activationModel;
				GameManager.instance.sharedReturnButton.activationModel = deactiovationModel;
			break;
			case (StationButtonType.ReturnToStation):
				// The model is activated before its camera point is read and before the other
				// model is hidden.
				GameManager.instance.premadeModels[activationModel].SetActive(true);
				Transform cameraTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
				GameCameraMovement.instance.gameObject.transform.position = cameraTransform.position;
				GameCameraMovement.instance.gameObject.transform.rotation = cameraTransform.rotation;
				GameManager.instance.ActivatePanel(0);
				GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
				GameManager.instance.stationQuickMenuGo.SetActive(true);
				GameManager.instance.returnFromChars.SetActive(true);
			break;
			default:
			break;
		}
        
	}
}

/*
 * Drives the Steam Workshop browse and upload panels through the SteamWorkshopMain events
 * registered in Start and removed in OnDestroy. Browsing goes through LoadItems, which shows the
 * loading indicator. The list-loaded event then reaches SetItems, which rebuilds one row per item
 * and names each row by its index, so the vote, favourite and subscribe handlers can map a row
 * back to currentLoadedList.Items. Subscribing starts a coroutine that polls download progress
 * while isDownloading is set, and the subscribe, install and unsubscribe callbacks clear that
 * flag. Uploading runs from opening the panel, through loading the preview jpg, to publishing;
 * progress is polled while isUploading is set, until CompleteUpload clears it.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;
using LapinerTools.Steam.Data;
using LapinerTools.Steam;
using System.Collections.Generic;
public class SteamWorkshopIntegrationManager : MonoBehaviour 
{
	public static SteamWorkshopIntegrationManager instance;

	public GameObject listItemsParent;

	public GameObject listItemsPrefab;
	public GameObject loading;
	/// <summary>
	/// Page count reported by the most recently loaded list; NextPage stops at it.
	/// </summary>
	private uint maxPages;
	public UILabel pageLabel;
	List<GameObject> createdListItems = new List<GameObject>();
	/// <summary>
	/// 1-based page number shown in pageLabel.
	/// </summary>
	private int currentPage = 1;
	/// <summary>
	/// Rows are matched to this list's Items by index, through the row names and by their order.
	/// </summary>
	private WorkshopItemList currentLoadedList;


	public HUDText errorMessage;
	/// <summary>
	/// Only one subscription download is tracked at a time, guarded by isDownloading.
	/// </summary>
	private WorkshopItem currentlySubscribingTo;
	private bool isDownloading;

	public GameObject publishButton;

	public UITexture previewIcon;
	public UIInput descriptionInput;
	public UILabel modName;

	private ModData currentMod;

	/// <summary>
	/// Kept so that UploadProgress can query progress for the same update object that was passed to
	/// Upload.
	/// </summary>
	protected WorkshopItemUpdate updateItemData;

	private bool isUploading;
	public UILabel uploadingProgressLabel;
	/// <summary>
	/// startup
	/// </summary>
	void Start()
	{
		instance = this;
		SteamWorkshopMain.Instance.IsDebugLogEnabled = true;
		// Results from GetItemList, Subscribe, Upload and Unsubscribe arrive through these events,
		// since those calls pass null callbacks.
		SteamWorkshopMain.Instance.OnItemListLoaded += SetItems;
		SteamWorkshopMain.Instance.OnError += ShowErrorMessage;
		SteamWorkshopMain.Instance.OnUploaded += CompleteUpload;
		SteamWorkshopMain.Instance.OnSubscribed += CompleteSubscription;
		SteamWorkshopMain.Instance.OnInstalled += CompleteInstallation;
		SteamWorkshopMain.Instance.OnUnsubscribed += CompleteUnsub;
	}
	public void OpenBrowseWindow()
	{
		SteamWorkshopManager.instance.ActivatePanel(8);
		currentPage = 1;
		// Opening the browser always restarts from the first page.
		LoadItems(1);
	}

	/// <summary>
	/// callback for setting the items
	/// </summary>
	protected virtual void SetItems(WorkshopItemListEventArgs p_itemListArgs)
	{
		if (!p_itemListArgs.IsError)
		{
			SetItems(p_itemListArgs.ItemList);
		}
		else
		{
			loading.SetActive(false);
			listItemsParent.SetActive(true);
			ShowErrorMessage(p_itemListArgs.ErrorMessage);
		}
	}

	/// <summary>
	/// inserts the items into the UI
	/// </summary>
	public void SetItems(WorkshopItemList p_itemList)
	{
		loading.SetActive(false);
		listItemsParent.SetActive(true);
		// Rows from the previous page are destroyed before the new list is built.
		for (int i = 0; i < createdListItems.Count; i++) 
		{
			Destroy(createdListItems[i]);
		}
		createdListItems.Clear();
		maxPages = p_itemList.PagesItems;
		currentLoadedList = p_itemList;
		for (int i = 0; i < p_itemList.Items.Count; i++)
		{
			GameObject newItem = NGUITools.AddChild(listItemsParent, listItemsPrefab);
			// Naming the row by its index lets OnVoteUp, OnVoteDown, OnFavourite and Subscribe
			// recover the item with Convert.ToInt32.
			newItem.name = i.ToString();
			// Mathf.Repeat cycles 0 to 3: i=0 sits at y=290, i=1 at 180 and i=3 at -40, while i=4
			// returns to 290, so every group of four rows shares the same four positions.
			newItem.transform.localPosition = new Vector3(0, 290f - (Mathf.Repeat (i, 4f) * 110), 0);
			UILabel itemName = newItem.transform.Find("name").GetComponent<UILabel>();
			
			itemName.text = p_itemList.Items[i].Name;
			UILabel description = newItem.transform.Find("description").GetComponent<UILabel>();
			description.text = p_itemList.Items[i].Description;
			UITexture image = newItem.transform.Find("icon").GetComponent<UITexture>();
			 
			StartCoroutine(DownloadPreview(p_itemList.Items[i].PreviewImageURL, image));
			UILabel subscribe = newItem.transform.Find("Subscribe").GetComponentInChildren<UILabel>();
			
			if(p_itemList.Items[i].IsSubscribed)
			{
				subscribe.text = "sub";
			}
			else
			{
				subscribe.text = "+";
			}
			UILabel thumbs = newItem.transform.Find("thumbs").GetComponent<UILabel>();
			thumbs.text = p_itemList.Items[i].VotesUp + "/" + p_itemList.Items[i].VotesDown;
			GameObject tUp = newItem.transform.Find("tUp").gameObject;
			// Both vote buttons are disabled once either vote has been cast; the cast vote is
			// coloured green for up or red for down, and the rest grey.
			tUp.GetComponent<Collider>().enabled = (!p_itemList.Items[i].IsVotedUp && !p_itemList.Items[i].IsVotedDown);
			tUp.GetComponentInChildren<UITexture>().color = (p_itemList.Items[i].IsVotedUp)? Color.green : Color.grey;
			GameObject tDown = newItem.transform.Find("tDown").gameObject;
			tDown.GetComponent<Collider>().enabled = (!p_itemList.Items[i].IsVotedUp && !p_itemList.Items[i].IsVotedDown);
			tDown.GetComponentInChildren<UITexture>().color = (p_itemList.Items[i].IsVotedDown)? Color.red : Color.grey;

			UILabel hearts = newItem.transform.Find("hearts").GetComponent<UILabel>();
			hearts.text = p_itemList.Items[i].Favorites.ToString();
			GameObject heart = newItem.transform.Find("Fav").gameObject;
			heart.GetComponent<Collider>().enabled = !(p_itemList.Items[i].IsFavorited);
			heart.GetComponentInChildren<UITexture>().color = (p_itemList.Items[i].IsFavorited)? Color.green : Color.grey;
			newItem.SetActive(true);	
			createdListItems.Add(newItem);
		}
		pageLabel.text = currentPage + "/" + maxPages;
		

	}
	/// <summary>
	/// callback that is used by the SetItems function for preview images to be loaded
	/// </summary>
	protected virtual IEnumerator DownloadPreview(string p_URL, UITexture where)
	{
		// An item with no preview URL keeps its row texture unchanged and shows no error.
		if (!string.IsNullOrEmpty(p_URL))
		{
			// A download of its own for each row: rows load together, and one shared field would
			// leave all but one without their image.
			WWW imageDownload= new WWW(p_URL);
			yield return imageDownload;
			//load complete and no error, then we set our texture
			if (imageDownload.isDone && string.IsNullOrEmpty(imageDownload.error))
			{
				// The row can be destroyed by a page change before the download finishes.
				if (where != null)
				{
					where.mainTexture = imageDownload.texture;
				} 
			}
			else//error
			{
				ShowErrorMessage("SteamWorkshopItemNode: DownloadPreview: could not load preview image at '" + p_URL + "'\n" + imageDownload.error);
			}
		}
	}
	/// <summary>
	/// load next 
	/// </summary>
	public void NextPage()
	{
		// currentPage is compared with the uint page count, so with a count of 0 the next page
		// never loads.
		if(currentPage < maxPages)
		{
			currentPage++;
			LoadItems(currentPage);
		}
	}
	/// <summary>
	/// load the previous page
	/// </summary>
	public void PreviousPage()
	{
		if(currentPage > 1)
		{
			currentPage--;
			LoadItems(currentPage);
		}
	}
	public void OnVoteUp(GameObject go)
	{
		int index = System.Convert.ToInt32(go.name);
		SteamWorkshopMain.Instance.Vote(currentLoadedList.Items[index], true, OnVoted);
	}
	public void OnVoteDown(GameObject go)
	{
		int index = System.Convert.ToInt32(go.name);
		SteamWorkshopMain.Instance.Vote(currentLoadedList.Items[index], false, OnVoted);
	}
	/// <summary>
	/// Ignores args and rewrites every row from currentLoadedList, pairing rows with items by
	/// position in createdListItems.
	/// </summary>
	public void OnVoted(WorkshopItemEventArgs args)
	{
		int i = 0;
		foreach (GameObject item in createdListItems)
		{
			UILabel thumbs = item.transform.Find("thumbs").GetComponent<UILabel>();
			thumbs.text = currentLoadedList.Items[i].VotesUp + "/" + currentLoadedList.Items[i].VotesDown;
			GameObject tUp = item.transform.Find("tUp").gameObject;
			tUp.GetComponent<Collider>().enabled = (!currentLoadedList.Items[i].IsVotedUp && !currentLoadedList.Items[i].IsVotedDown);
			tUp.GetComponentInChildren<UITexture>().color = (currentLoadedList.Items[i].IsVotedUp)? Color.green : Color.grey;
			GameObject tDown = item.transform.Find("tDown").gameObject;
			tDown.GetComponent<Collider>().enabled = (!currentLoadedList.Items[i].IsVotedUp && !currentLoadedList.Items[i].IsVotedDown);
			tDown.GetComponentInChildren<UITexture>().color = (currentLoadedList.Items[i].IsVotedDown)? Color.red : Color.grey;

			UILabel hearts = item.transform.Find("hearts").GetComponent<UILabel>();
			hearts.text = currentLoadedList.Items[i].Favorites.ToString();
			GameObject heart = item.transform.Find("Fav").gameObject;
			heart.GetComponent<Collider>().enabled = !(currentLoadedList.Items[i].IsFavorited);
			heart.GetComponentInChildren<UITexture>().color = (currentLoadedList.Items[i].IsFavorited)? Color.green : Color.grey;
			i++;
		}
	}
	public void OnFavourite(GameObject go)
	{
		int index = System.Convert.ToInt32(go.name);
		// Favouriting reuses OnVoted as its callback to refresh the rows.
		SteamWorkshopMain.Instance.AddFavorite(currentLoadedList.Items[index], OnVoted);
	}
	/// <summary>
	/// prints out an error message
	/// </summary>
	protected virtual void ShowErrorMessage(LapinerTools.Steam.Data.ErrorEventArgs p_errorArgs)
	{
		ShowErrorMessage(p_errorArgs.ErrorMessage);
	}
	protected virtual void ShowErrorMessage(string message)
	{
		// The message is shown in red, with 2f passed to HUDText.Add.
		errorMessage.Add(message, Color.red, 2f);
	}
	/// <summary>
	/// Cleanup
	/// </summary>
	protected virtual void OnDestroy()
	{
		// Removal is skipped when SteamWorkshopMain's instance is not set.
		if (SteamWorkshopMain.IsInstanceSet)
		{
			SteamWorkshopMain.Instance.OnItemListLoaded -= SetItems;
			SteamWorkshopMain.Instance.OnError -= ShowErrorMessage;
			SteamWorkshopMain.Instance.OnUploaded -= CompleteUpload;
			SteamWorkshopMain.Instance.OnSubscribed -= CompleteSubscription;
			SteamWorkshopMain.Instance.OnInstalled -= CompleteInstallation;
			SteamWorkshopMain.Instance.OnUnsubscribed -= CompleteUnsub;
		}
	}
	/// <summary>
	/// remote method to load items
	/// </summary>
	public void LoadItems(int p_page)
	{
		loading.SetActive(true);
		listItemsParent.SetActive(false);
		// Results arrive through OnItemListLoaded into SetItems, not through a callback here.
		SteamWorkshopMain.Instance.GetItemList((uint)p_page, null);
	}	
	/// <summary>
	/// return to the initial panel
	/// </summary>
	public void Return()
	{
		SteamWorkshopManager.instance.ActivatePanel(1);
	}

	public void Subscribe(GameObject go)
	{
		
		//subscribe to item
		int index = System.Convert.ToInt32(go.name);
		// The isDownloading guard applies only to new subscriptions; unsubscribing is allowed at
		// any time.
		if(!currentLoadedList.Items[index].IsSubscribed)
		{
			if (isDownloading)
			{
				return;
			}
			SteamWorkshopMain.Instance.Subscribe(currentLoadedList.Items[index], null);
			currentlySubscribingTo = currentLoadedList.Items[index];
			// The row label switches at once, before the subscription result arrives.
			go.transform.Find("Subscribe").GetComponentInChildren<UILabel>().text = "sub";
			isDownloading = true;
			// Polls until a failed subscription, CompleteInstallation or CompleteUnsub clears isDownloading.
			StartCoroutine(DownloadProgress(go.GetComponentInChildren<UISlider>()));
		}
		else
		{
			SteamWorkshopMain.Instance.Unsubscribe(currentLoadedList.Items[index], null);
			go.transform.Find("Subscribe").GetComponentInChildren<UILabel>().text = "+";
		}
	}
	
	public void CompleteUnsub(WorkshopItemEventArgs args)
	{
		// Unsubscribing from the item still downloading ends that download.
		if(args.Item == currentlySubscribingTo)
		{
			isDownloading = false;
		}
	}
	public void CompleteSubscription(WorkshopItemEventArgs args)
	{
		if(args.IsError)
		{
			ShowErrorMessage(args.ErrorMessage);
			// No installation follows a failed subscription, so the download ends here.
			isDownloading = false;
		}
	}
	public void CompleteInstallation(WorkshopItemEventArgs args)
	{
		if(args.IsError)
		{
			ShowErrorMessage(args.ErrorMessage);
		}
		isDownloading = false;
	}
	private IEnumerator DownloadProgress(UISlider bar)
	{
		bar.gameObject.SetActive(true);
		while(isDownloading)
		{
			float progress = SteamWorkshopMain.Instance.GetDownloadProgress(currentlySubscribingTo);
			// The progress value is divided by 100 for the slider, so 40 becomes 0.4.
			bar.value = progress / 100;
			yield return new WaitForSeconds(.5f);
		}
		bar.gameObject.SetActive(false);
	}
	/// <summary>
	/// opens the panel for uploading the current mod
	/// </summary>
	public void OnOpenUploadNewItem()
	{
		SteamWorkshopManager.instance.ActivatePanel(9);
		// Sets the placeholder text, which OnStartPublishing rejects.
		descriptionInput.value = "Description";
		currentMod = SteamWorkshopManager.instance.currentMod;
		publishButton.SetActive(false);
		previewIcon.mainTexture = null;
		// The mod's name is overwritten from the name input field and is then used as the file
		// name for the preview and the content.
		currentMod.name = SteamWorkshopManager.instance.modNameInput.value;
		modName.text = currentMod.name;

	}
	public void OnStartUploadingImage()
	{
		Texture2D texture = null;
		byte[] fileData;
		// The preview is read from persistentDataPath as <name>.jpg, and the publish button
		// appears only if that file exists.
		string path = Application.persistentDataPath + "/" + currentMod.name + ".jpg";
		if (File.Exists(path))
		{
		
			//start loading
			fileData = File.ReadAllBytes(path);
			// The 2x2 size is only a starting size; LoadImage resizes the texture to the image.
			texture = new Texture2D(2, 2, TextureFormat.BGRA32, false);
			texture.LoadImage(fileData);
			
			
			previewIcon.mainTexture = texture;
			publishButton.SetActive(true);
		
		}
	}
	public void OnStartPublishing()
	{
		// Rejects both the untouched placeholder and an empty description.
		if(descriptionInput.value == "Description" || descriptionInput.value == string.Empty)
		{
			ShowErrorMessage("Description required!");
			return;
		}
		SteamWorkshopManager.instance.SaveMod(SteamWorkshopManager.instance.currentMod);
		updateItemData = new WorkshopItemUpdate();
		
		updateItemData.Name = currentMod.name;
		updateItemData.Description = descriptionInput.value;
			
		// The icon is the same jpg as the preview, and the content is the folder with the mod's
		// name.
		updateItemData.IconPath = Application.persistentDataPath + "/" + currentMod.name + ".jpg";
		updateItemData.ContentPath = Application.persistentDataPath + "/" + currentMod.name;
		
		SteamWorkshopMain.Instance.Upload(updateItemData, null);
		isUploading = true;
		StartCoroutine(UploadProgress());
		SteamWorkshopManager.instance.ActivatePanel(10);
	}
	/// <summary>
	/// callback for upload completion
	/// </summary>	
	public void CompleteUpload(WorkshopItemUpdateEventArgs p_successArgs)
	{
		isUploading = false;
		// A failed upload goes back to the upload panel, so it can be published again.
		if (p_successArgs.IsError)
		{
			ShowErrorMessage(p_successArgs.ErrorMessage);
			SteamWorkshopManager.instance.ActivatePanel(9);
			return;
		}
		// On success the panels are hidden, the message shows for 3f, and Success then opens panel
		// 0 after 3 seconds.
		SteamWorkshopManager.instance.ActivatePanel(-1);
		previewIcon.mainTexture = null;
		errorMessage.Add("Success! You will need to wait a couple of minutes for item to appear in the workshop", Color.green, 3f);
		StartCoroutine(Success());
	}
	private IEnumerator Success()
	{
		yield return new WaitForSeconds(3f);
		SteamWorkshopManager.instance.ActivatePanel(0);
	}
	private IEnumerator UploadProgress()
	{
		while(isUploading)
		{
			// Waits before the first read; once isUploading is cleared, the loop ends at its next
			// check.
			yield return new WaitForSeconds(.5f);
			float progress = SteamWorkshopMain.Instance.GetUploadProgress(updateItemData);
			// The int cast truncates, so 57.9 is shown as 57%.
			uploadingProgressLabel.text = "Uploading progress: " + (int)progress + "%";
		}
	}
	public void ReturnToMod()
	{
		SteamWorkshopManager.instance.ActivatePanel(2);
	}
}

/*
 * Exercises the editor's workshop panels: publishing a mod, browsing published items, voting,
 * favouriting and subscribing. OpenUpload creates a named mod, writes a preview image for it,
 * opens it for editing and moves on to the upload panel; Publish does that for each name, adds a
 * description and waits long enough for each upload to finish. Rows reads the name labels of the
 * listed items, and Hud joins the texts the error HUD is showing. Panels are checked by index
 * under SteamWorkshopManager, with 9 as the upload panel that a refused or failed upload stays on
 * or returns to.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The workshop browser and publisher in the mod editor.</summary>
public class WorkshopTests : GameTest
{
    /// <summary>
    /// Path prefix for the integration manager's objects.
    /// </summary>
    const string W = "SteamWorkshopIntegrationManager/";
    /// <summary>
    /// Path prefix for the mod editor's objects.
    /// </summary>
    const string M = "SteamWorkshopManager/";

    /// <summary>Saves a new mod, opens it and the upload panel, and loads its preview image.</summary>
    void OpenUpload(string name)
    {
        Run("call SteamWorkshopManager CreateNewMod", "type " + M + "modNameInput " + name, "call SteamWorkshopManager ReturnToAllMods");
        // The mod's index in the manager's list picks its row under modsParent.
        int index = SteamWorkshopManager.instance.mods.FindIndex(m => m.name == name);
        // Preview image named after the mod in the persistent folder; deleting it before
        // publishing makes the upload fail.
        File.WriteAllBytes(Path.Combine(Persistent, name + ".jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
        Run("call SteamWorkshopManager EditMod " + M + "modsParent/" + index, "call SteamWorkshopIntegrationManager OnOpenUploadNewItem",
            "call SteamWorkshopIntegrationManager OnStartUploadingImage");
    }

    void Publish(params string[] names)
    {
        foreach (string name in names)
        {
            OpenUpload(name);
            // Waiting 5.5 seconds covers the 2.1 seconds until success and the 3 more until panel
            // 0 returns, as the first test times them.
            Run("type " + W + "descriptionInput About " + name, "call SteamWorkshopIntegrationManager OnStartPublishing", "wait 5.5");
        }
    }

    string[] Rows()
    {
        Transform rows = ListParent().transform;
        // Each row's text comes from its "name" child.
        return Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).Find("name").GetComponent<UILabel>().text).ToArray();
    }

    static GameObject ListParent() { return Example.Commands.Find(W + "listItemsParent"); }

    /// <summary>
    /// Shown HUD texts joined with "|"; an empty HUD gives an empty string.
    /// </summary>
    static string Hud() { return string.Join("|", Find<HUDText>(W + "errorMessage").Shown.Select(e => e.text)); }

    [Fact]
    public void PublishesTheModBeingEdited()
    {
        Start(1);
        OpenUpload("Alpha");
        Assert.True(Shown(M + "panels/9"));
        Assert.Equal("Alpha", Label(W + "modName"));
        Assert.NotNull(Find<UITexture>(W + "previewIcon").mainTexture);
        Assert.True(Shown(W + "publishButton"));
        Run("type " + W + "descriptionInput Better guns", "call SteamWorkshopIntegrationManager OnStartPublishing");
        // Panel 10 is shown while the upload runs.
        Assert.True(Shown(M + "panels/10"));
        Run("wait 2.1");
        Assert.StartsWith("Success!", Hud());
        Run("wait 3");
        Assert.True(Shown(M + "panels/0"));

        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow");
        Assert.Equal(new[] { "Alpha" }, Rows());
        // The description typed before publishing appears on the browsed item.
        Assert.Equal("Better guns", Label(W + "listItemsParent/0/description"));
    }

    [Fact]
    public void AFailedUploadGoesBackToTheUploadPanel()
    {
        Start(1);
        OpenUpload("Alpha");
        // With the preview file gone, publishing fails within 0.1 seconds, returns to panel 9 and
        // shows no success message.
        File.Delete(Path.Combine(Persistent, "Alpha.jpg"));
        Run("type " + W + "descriptionInput Better guns", "call SteamWorkshopIntegrationManager OnStartPublishing", "wait 0.1");
        Assert.True(Shown(M + "panels/9"));
        Assert.DoesNotContain("Success!", Hud());
    }

    [Fact]
    public void ShowsTheUploadProgress()
    {
        Start(1);
        OpenUpload("Alpha");
        Run("type " + W + "descriptionInput Better guns", "call SteamWorkshopIntegrationManager OnStartPublishing", "wait 1.05");
        // At 1.05 seconds, half of the 2.1 seconds after which success shows, the label reads 50%.
        Assert.Equal("Uploading progress: 50%", Label(W + "uploadingProgressLabel"));
    }

    [Fact]
    public void RefusesToPublishWithoutADescription()
    {
        Start(1);
        OpenUpload("Alpha");
        // Both the text "Description" and an empty text count as no description.
        foreach (string description in new[] { "Description", "" })
        {
            Run("type " + W + "descriptionInput " + description, "call SteamWorkshopIntegrationManager OnStartPublishing");
            Assert.Equal("Description required!", Hud());
            Assert.True(Shown(M + "panels/9"));
            // The wait lets the message leave the HUD before the next round, so Hud again holds
            // exactly one message.
            Run("wait 2.1");
        }
        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow");
        // Neither refused attempt published anything.
        Assert.Empty(Rows());
    }

    [Fact]
    public void BrowsesPublishedItemsPageByPageWithTheirPreviews()
    {
        Start(1);
        Publish("A1", "A2", "A3", "A4", "A5");
        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow");
        Assert.True(Shown(M + "panels/8"));
        // Five items over pages of four: the first page holds A1 to A4.
        Assert.Equal(new[] { "A1", "A2", "A3", "A4" }, Rows());
        Assert.Equal("1/2", Label(W + "pageLabel"));
        // Each listed icon is loaded from preview.jpg, not from the file named after the mod.
        Assert.Equal("preview.jpg", Find<UITexture>(W + "listItemsParent/3/icon").mainTexture.name);
        // Two NextPage calls stop at the last page, 2/2, rather than going past it.
        Run("call SteamWorkshopIntegrationManager NextPage", "call SteamWorkshopIntegrationManager NextPage");
        Assert.Equal(new[] { "A5" }, Rows());
        Assert.Equal("2/2", Label(W + "pageLabel"));
        Run("call SteamWorkshopIntegrationManager PreviousPage");
        Assert.Equal("1/2", Label(W + "pageLabel"));
        Assert.Equal(4, Rows().Length);
    }

    [Fact]
    public void VotesAndFavourites()
    {
        Start(1);
        Publish("A1", "A2");
        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow", "call SteamWorkshopIntegrationManager OnVoteUp " + W + "listItemsParent/0",
            "call SteamWorkshopIntegrationManager OnVoteDown " + W + "listItemsParent/1", "call SteamWorkshopIntegrationManager OnFavourite " + W + "listItemsParent/1");
        // Votes show as up/down counts and favourites as hearts; the chosen thumb turns green or
        // red and the used colliders are disabled, so the same item can't be voted or favourited
        // again.
        Assert.Equal(("1/0", "0/1", "1"), (Label(W + "listItemsParent/0/thumbs"), Label(W + "listItemsParent/1/thumbs"), Label(W + "listItemsParent/1/hearts")));
        Assert.False(Find<Collider>(W + "listItemsParent/0/tUp").enabled);
        Assert.False(Find<Collider>(W + "listItemsParent/0/tDown").enabled);
        Assert.Equal(Color.green, Find<UITexture>(W + "listItemsParent/0/tUp/image").color);
        Assert.Equal(Color.red, Find<UITexture>(W + "listItemsParent/1/tDown/image").color);
        Assert.False(Find<Collider>(W + "listItemsParent/1/Fav").enabled);

        // Reopening the browser keeps the counts.
        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow");
        Assert.Equal(("1/0", "1"), (Label(W + "listItemsParent/0/thumbs"), Label(W + "listItemsParent/1/hearts")));
    }

    [Fact]
    public void SubscribesWithProgressAndUnsubscribes()
    {
        Start(1);
        Publish("A1");
        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow", "call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/0");
        // While downloading, the button label reads "sub".
        Assert.Equal("sub", Label(W + "listItemsParent/0/Subscribe/label"));
        Run("wait 1.1");
        // At 1.1 seconds the download is partway, its slider between 0.2 and 0.8; 1.5 seconds
        // later it has finished, the slider is hidden and one folder holding the mod file exists
        // in data.
        float progress = Find<UISlider>(W + "listItemsParent/0/slider").value;
        Assert.True(Shown(W + "listItemsParent/0/slider"));
        Assert.InRange(progress, 0.2f, 0.8f);
        Run("wait 1.5");
        Assert.False(Shown(W + "listItemsParent/0/slider"));
        string installed = Directory.GetDirectories(Data).Single();
        Assert.True(File.Exists(Path.Combine(installed, "A1.xml")));

        // A second click on a subscribed item unsubscribes it, setting the label back to "+" and
        // deleting its folder.
        Run("call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/0");
        Assert.Equal("+", Label(W + "listItemsParent/0/Subscribe/label"));
        Assert.False(Directory.Exists(installed));
    }

    [Fact]
    public void IgnoresASecondSubscriptionWhileOneDownloadsUnlessItIsUnsubscribed()
    {
        Start(1);
        Publish("A1", "A2");
        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow", "call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/0",
            "call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/1");
        // While item 0 downloads, the click on item 1 is ignored and its label stays "+".
        Assert.Equal("+", Label(W + "listItemsParent/1/Subscribe/label"));
        // Clicking item 0 again unsubscribes it and stops its download, which frees item 1 to
        // subscribe next.
        Run("call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/0", "wait 1");
        Assert.False(Shown(W + "listItemsParent/0/slider"));
        Run("call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/1", "wait 2.5");
        Assert.True(File.Exists(Path.Combine(Directory.GetDirectories(Data).Single(), "A2.xml")));
        // Subscribing item 0 afresh downloads it as well, giving two folders.
        Run("call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/0", "wait 2.5");
        Assert.Equal(2, Directory.GetDirectories(Data).Length);
    }

    [Fact]
    public void AFailedSubscriptionEndsItsDownload()
    {
        Start(1);
        Publish("A1", "A2");
        Run("call SteamWorkshopIntegrationManager OpenBrowseWindow");
        // Deleting workshop/1 removes the first listed item, so subscribing to it fails with a HUD
        // message, ends its download and still lets item 1 download afterwards.
        Directory.Delete(Path.Combine(folder, "workshop", "1"), true);
        Run("call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/0", "wait 0.6");
        Assert.StartsWith("Unknown workshop item", Hud());
        Assert.False(Shown(W + "listItemsParent/0/slider"));
        Run("call SteamWorkshopIntegrationManager Subscribe " + W + "listItemsParent/1", "wait 2.5");
        Assert.True(File.Exists(Path.Combine(Directory.GetDirectories(Data).Single(), "A2.xml")));
    }
}

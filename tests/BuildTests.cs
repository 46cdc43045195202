/*
 * Drives the rifle's build mode through scripted taps, holds and waits, then checks the printed
 * lines that each Run returns (animator parameters, text changes, activations, ad and social
 * calls) and the flags of the BuildController singleton. Each test first opens the Rifle screen.
 * Commands run in order, and each tap acts on the UI state the earlier ones left. Kept parts and
 * unlocks are checked again after a reload or a Restart to show that they persist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 10 to 12: build mode, choosing parts and unlocking them.</summary>
public class BuildTests : GameTest
{
    /// <summary>
    /// The singleton whose isBuilding, isItemsShowing and isItemsExtraShowing flags the tests
    /// assert.
    /// </summary>
    static BuildController build { get { return BuildController.instance; } }

    /// <summary>Whether the tile shows its lock icon, its second child.</summary>
    static bool Locked(string tile) { return Host.Find(tile).transform.GetChild(1).gameObject.activeSelf; }

    [Fact]
    public void Build_mode_opens_a_part_list_goes_back_and_finishes_with_an_interstitial()
    {
        Open("Rifle");
        string building = Run("tap Build Button");
        Assert.Contains("[animator] Canvas new: CanvasInt = 3", building);
        Assert.Contains("[text] Build Button/Text: \"FINISH\"", building);
        // In build mode a held trigger prints no shot. The same hold at the end, after finishing,
        // must print one.
        Assert.DoesNotContain(Fired, Run("hold trigger 0.5"));

        string list = Run("tap Barrel Button");
        Assert.Contains("[animator] Canvas new: CanvasInt = 4", list);
        Assert.Contains("[text] Build Button/Text: \"BACK\"", list);
        Assert.Contains("[animator] Canvas new/Barrel Panel: ItemShow = 1", list);
        Assert.DoesNotContain(Fired, Run("hold Fire Button 0.5"));

        string back = Run("tap Build Button");
        Assert.Contains("[animator] Canvas new: CanvasInt = 3", back);
        // Build Button, now labelled BACK, closes the list. ItemShow goes from 1 to 2 and
        // CanvasInt from 4 back to 3.
        Assert.Contains("[animator] Canvas new/Barrel Panel: ItemShow = 2", back);

        string finish = Run("tap Finish Button");
        Assert.Contains("[animator] Canvas new: CanvasInt = 0", finish);
        Assert.Contains("[ad] interstitial", finish);
        // The first finish of a run shows an interstitial; the last test checks the pattern after
        // that.
        Assert.False(build.isBuilding);
        Assert.Contains(Fired, Run("hold trigger 0.5"));
    }

    [Fact]
    public void An_extra_list_goes_back_to_its_part_list_and_a_second_tap_on_a_part_button_closes_the_list()
    {
        Open("Rifle");
        Run("tap Build Button", "tap Stock Button", "tap Stock Tile(Clone)#2");
        Button rail = Get<Button>("Rail Button");
        // The first tap on a tile only previews the part. With stock 2 previewed, Rail Button
        // stays off, and the second tap keeps the part and turns it on.
        Assert.False(rail.interactable);
        Run("tap Stock Tile(Clone)#2");
        Assert.True(rail.interactable);

        string extra = Run("tap Rail Button");
        Assert.Contains("[animator] Canvas new/Rail Panel: ItemShow = 1", extra);
        Assert.Contains("[animator] Canvas new/Stock Panel: ItemShow = 2", extra);
        Assert.True(build.isItemsExtraShowing);

        string back = Run("tap Build Button");
        Assert.Contains("[animator] Canvas new/Stock Panel: ItemShow = 1", back);
        Assert.True(build.isItemsShowing);
        Assert.False(build.isItemsExtraShowing);

        Run("tap Stock Button");
        Assert.True(build.isBuilding);
        // A second tap on the open list's own part button closes that list, and build mode stays
        // on.
        Assert.False(build.isItemsShowing);

        Run("tap Extra Button");
        Assert.True(rail.gameObject.activeSelf);
        Run("tap Barrel Button", "tap Build Button");
        // Opening the Barrel list and going back hides Rail Button again.
        Assert.False(rail.gameObject.activeSelf);
    }

    [Fact]
    public void A_kept_part_stays_on_the_gun_across_loads_and_a_previewed_part_goes_back()
    {
        Open("Rifle");
        Run("tap Build Button", "tap Barrel Button");
        string preview = Run("tap Barrel Tile(Clone)#2");
        Assert.Contains("[active] pivot/barrel: hidden", preview);
        Assert.Contains("[active] pivot/silencer: shown", preview);
        // Previewing tile 2 of 3 scrolls the panel to its middle. Reopening the list later returns
        // to 0.5 because the kept part is still tile 2.
        Assert.Equal(0.5f, Get<ScrollRect>("Barrel Panel").horizontalNormalizedPosition);
        Run("tap Barrel Tile(Clone)#2", "tap Build Button", "tap Finish Button", "wait 0.5");

        string quiet = Run("hold Fire Button 0.3");
        Assert.Contains("[sound] sounds/fire silence: play one shot", quiet);
        // The kept silencer swaps the fire sound and drops the muzzle flash.
        Assert.DoesNotContain("flash: play", quiet);

        Run("tap Back Button", "wait 1");
        Open("Rifle");
        Assert.NotNull(GameObject.Find("silencer"));
        Assert.Null(GameObject.Find("barrel"));

        Run("tap Build Button", "tap Barrel Button", "tap Barrel Tile(Clone)#1");
        Assert.NotNull(GameObject.Find("barrel"));
        string closed = Run("tap Build Button");
        Assert.Contains("[active] pivot/barrel: hidden", closed);
        // Closing the list while barrel 1 is only previewed puts back the kept silencer.
        Assert.Contains("[active] pivot/silencer: shown", closed);
        Run("tap Barrel Button");
        Assert.Equal(0.5f, Get<ScrollRect>("Barrel Panel").horizontalNormalizedPosition);
    }

    [Fact]
    public void A_locked_part_unlocks_through_Yes_and_a_video_and_stays_unlocked_after_a_restart()
    {
        Open("Rifle");
        Run("tap Build Button", "tap Barrel Button", "tap Barrel Tile(Clone)#3");
        Assert.True(Locked("Barrel Tile(Clone)#3"));
        Assert.Contains("[text] Confirmation Pop Up/Message: \"Watch a video to unlock long barrel?\"", Run("tap Barrel Tile(Clone)#3"));
        Assert.DoesNotContain("[ad]", Run("tap No Button"));
        Assert.Null(GameObject.Find("Confirmation Pop Up"));
        // No closes the pop-up without an ad and leaves the lock.
        Assert.True(Locked("Barrel Tile(Clone)#3"));

        string unlock = Run("tap Barrel Tile(Clone)#3", "tap Yes Button");
        Assert.Contains("[ad] rewardedvideo rewarded-unlock shown", unlock);
        Assert.Contains("[social] toast \"Item Successfully Unlocked\"", unlock);
        Assert.Contains("[active] Barrel Tile(Clone)/Lock: hidden", unlock);
        bool watched = false;
        AdsManager.ShowVideoAdsMainActivity("menu", ok => watched = ok);
        Assert.True(watched);
        // A later rewarded video for another placement still reports success, but the toast text
        // stays at one, so nothing is unlocked twice.
        Assert.Equal(1, Count(output.ToString(), "Item Successfully Unlocked"));
        Run("tap Build Button", "tap Finish Button", "wait 1.5");
        // The camera size is checked to three decimals once the finish wait is over, and again
        // after the restart.
        Assert.Equal(6f, Camera.main.orthographicSize, 3);

        Restart();
        Open("Rifle");
        Assert.NotNull(GameObject.Find("long barrel"));
        Assert.False(Locked("Barrel Tile(Clone)#3"));
        Run("wait 1.5");
        Assert.Equal(6f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void Build_finish_interstitials_come_first_then_every_fourth_and_share_their_reset_with_returns()
    {
        Open("Rifle");
        List<int> finishes = new List<int>();
        for (int i = 0; i < 5; i++)
            finishes.Add(Count(Run("tap Build Button", "tap Finish Button"), "[ad] interstitial"));
        // Worked numbers: finish 1 shows an ad, finishes 2 to 4 show none, and finish 5 shows the
        // next one.
        Assert.Equal(new[] { 1, 0, 0, 0, 1 }, finishes);

        List<int> returns = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            returns.Add(Count(Run("tap Back Button", "wait 1"), "[ad] interstitial"));
            Open("Rifle");
        }
        // After the fifth finish's ad, two returns pass quietly and the third shows one. The
        // finish after that shows none, so returns and finishes reset one shared count.
        Assert.Equal(new[] { 0, 0, 1 }, returns);
        Assert.Equal(0, Count(Run("tap Build Button", "tap Finish Button"), "[ad] interstitial"));
    }
}

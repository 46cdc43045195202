/*
 * Checks the moves between the menu and the gun scenes: the loading overlay and progress text
 * around each load, how long the loading scene stays, how often interstitials show on returns, and
 * the menu's links, share buttons, info panel and quit prompt. Scene changes are read both from
 * SceneManager and from the printed scene, active and animator lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 13 to 17: the menu, opening a gun and the way back.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Prefix of the line printed when the overlay object changes state. Tests append shown or
    /// hidden to it.
    /// </summary>
    const string Overlay = "[active] Loading Screen/Loading Overlay: ";

    static string Scene() { return SceneManager.GetActiveScene().name; }

    [Fact]
    public void Back_returns_to_the_menu_behind_the_loading_overlay()
    {
        Open("Rifle");
        // The overlay is shown while the gun scene is still active. The menu loads only during the
        // following second, and the overlay is then hidden.
        Assert.Contains(Overlay + "shown", Run("tap Back Button"));
        Assert.Equal("rifle", Scene());
        string arrived = Run("wait 1");
        Assert.Contains("[scene] Menu loaded", arrived);
        Assert.Contains(Overlay + "hidden", arrived);
        Assert.False(Get<LoadingScreen>("Loading Screen").loadingScreenImage.activeSelf);
    }

    [Fact]
    public void Escape_shows_the_loading_progress_rising_until_the_menu_loads()
    {
        Open("Pistol");
        string loading = Run("key Escape", "wait 1");
        // The three progress labels must all appear in rising order and before the menu reports
        // loaded. A missing label gives -1, which fails the ordering check.
        int zero = loading.IndexOf("\"Loading 0%\""), thirty = loading.IndexOf("\"Loading 30%\""), sixty = loading.IndexOf("\"Loading 60%\"");
        Assert.True(zero >= 0 && zero < thirty && thirty < sixty, loading);
        Assert.True(sixty < loading.IndexOf("[scene] Menu loaded"));
    }

    [Fact]
    public void The_exit_message_goes_through_the_loading_scene_for_at_least_its_minimum_time_then_unloads_it()
    {
        Open("Rifle");
        Run("send Exit CallLoadingMenager 0");
        // Records the first time at which each scene is active, with -1 meaning not seen yet. The
        // 240 frames give the whole sequence room to finish.
        float loadingFrom = -1, menuAt = -1;
        for (int i = 0; i < 240; i++)
        {
            Engine.Frame();
            if (Scene() == "LoadingScreen" && loadingFrom < 0)
                loadingFrom = Time.time;
            if (Scene() == "Menu" && menuAt < 0)
                menuAt = Time.time;
        }
        Assert.True(loadingFrom > 0 && menuAt > 0);
        // The loading scene must stay active for at least 1.5 s before the menu appears, and its
        // manager object must be gone once the menu is up.
        Assert.True(menuAt - loadingFrom >= 1.5f, "menu after " + (menuAt - loadingFrom) + " s");
        Assert.Null(GameObject.Find("Loading Scene Manager"));
    }

    [Fact]
    public void Every_third_return_to_the_menu_shows_an_interstitial()
    {
        List<int> ads = new List<int>();
        // Six returns that alternate between rifle and shotgun show ads on the first and the
        // fourth, so the count runs across both guns.
        for (int i = 0; i < 6; i++)
        {
            Open(i % 2 == 0 ? "Rifle" : "Shotgun");
            ads.Add(Count(Run("tap Back Button", "wait 1"), "[ad] interstitial"));
        }
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0 }, ads);
    }

    [Fact]
    public void A_gun_opens_from_the_menu_under_the_overlay_which_hides_once_it_has_loaded()
    {
        string rifle = Run("tap Rifle Button");
        // The overlay is shown before the rifle scene reports loaded, and it is hidden within 0.1
        // s afterwards.
        Assert.True(rifle.IndexOf(Overlay + "shown") < rifle.IndexOf("[scene] rifle loaded"));
        Assert.Equal("rifle", Scene());
        Run("wait 0.1");
        Assert.False(Get<LoadingScreen>("Loading Screen").loadingScreenImage.activeSelf);

        Run("tap Back Button", "wait 1");
        Assert.Contains("[scene] pistol loaded", Run("tap Pistol Button"));
        // The pistol scene sits at build index 3.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Main_menu_rates_shares_lists_more_apps_keeps_its_scroll_and_asks_before_quitting()
    {
        // Rate and More Apps open market addresses, and Share prints the store address that
        // carries the package name.
        Assert.Contains("[url] market://details?id=" + Scenes.PackageName, Run("tap Rate Button"));
        Assert.Contains("http://play.google.com/store/apps/details?id=" + Scenes.PackageName, Run("tap Share Button"));
        Assert.Contains("[url] market://search?q=pub:Sample Dev Studio", Run("tap More Apps Button"));
        // The scroll value is set before Restart, which keeps the same data folder, so the 0.4
        // read back afterwards comes from saved data. At the menu, Escape asks for confirmation
        // instead of quitting.
        Run("set Scrollbar 0.4");

        Restart();
        Run("wait 0.1");
        Assert.Equal(0.4f, Get<Scrollbar>("Scrollbar").value, 3);
        Assert.Contains("[social] alert \"Are you sure you want to quit?\"", Run("key Escape"));
    }

    [Fact]
    public void Social_buttons_share_with_their_ids()
    {
        string shared = Run("tap Facebook Button", "tap Twitter Button", "tap Google Plus Button");
        Assert.Contains("[social] share on Facebook fb-gunsimulator", shared);
        Assert.Contains("[social] share on Twitter tw-gunsimulator", shared);
        Assert.Contains("[social] share on Google Plus gp-gunsimulator", shared);
    }

    [Fact]
    public void Info_panel_shows_hides_and_opens_the_privacy_address()
    {
        Assert.Contains("[animator] Info Panel: Show = true", Run("tap Info Button"));
        Assert.Contains("[animator] Info Panel: Show = false", Run("tap Info Close Button"));
        Assert.Contains("[url] https://sampledevstudio.example/", Run("tap Privacy Button"));
    }
}

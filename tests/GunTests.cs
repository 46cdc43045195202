/*
 * Drives the gun scenes through the command host and checks the printed sound, particle and
 * animator lines alongside the live state of the Shot instance and the Repertir travel limit. Each
 * test opens a gun from the menu, then mixes commands run through Run with frames stepped
 * directly. Touch presses or releases a part on screen, and Sample records a transform value frame
 * by frame. Ammunition, readiness and fire mode carry over between the steps of one test, so the
 * order of commands within a test is part of what it checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 9: handling a gun.</summary>
public class GunTests : GameTest
{
    /// <summary>
    /// Read from Shot.instance on each use instead of being stored, so every assertion sees
    /// whatever that field holds at that moment, including after a gun is opened again.
    /// </summary>
    static Shot shot { get { return Shot.instance; } }

    /// <summary>
    /// Presses at the screen point that the main camera maps the target's world position to, so the
    /// part is hit wherever the camera sits. Release takes no position, so the target is ignored
    /// when press is false.
    /// </summary>
    static void Touch(Transform target, bool press)
    {
        if (press)
            Engine.Press(Camera.main.WorldToScreenPoint(target.position));
        else
            Engine.Release();
    }

    /// <summary>Runs frames for the given time and gives the values read after each.</summary>
    static List<float> Sample(float seconds, Func<float> read)
    {
        // The loop runs while i is below seconds divided by the frame time, so a fractional
        // quotient rounds up: 0.5 s at a 0.2 s frame gives 2.5 and runs three frames. Each value
        // is read after its own frame, so the last entry is the latest state.
        List<float> values = new List<float>();
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            Engine.Frame();
            values.Add(read());
        }
        return values;
    }

    /// <summary>
    /// Holds fire for six seconds, long enough that the rifle runs dry in the tests that call it,
    /// as the zero count checked afterwards shows. It returns the printed lines so callers can
    /// count ads in them.
    /// </summary>
    string Empty()
    {
        return Run("hold Fire Button 6");
    }

    [Fact]
    public void Rifle_fires_while_held_turns_its_trigger_and_an_empty_gun_plays_no_ammo()
    {
        Open("Rifle");
        string shots = Run("hold Fire Button 1");
        // One second of automatic fire must give five to seven shots, and each shot must also play
        // the flash and the smoke, so all three counts match. The magazine loses one round per
        // shot, so six shots leave 24 of 30.
        int fired = Count(shots, Fired);
        Assert.InRange(fired, 5, 7);
        Assert.Equal(fired, Count(shots, "[particles] pivot/flash: play"));
        Assert.Equal(fired, Count(shots, "[particles] pivot/smoke: play"));
        Assert.Equal(30 - fired, shot.countt);

        // Unity reports localEulerAngles in the range 0 to 360, so a trigger turned back past zero
        // reads 346 instead of a negative angle. After release it must settle at 0, and 0.2 s of
        // frames gives it time to finish turning.
        Transform trigger = GameObject.Find("trigger").transform;
        Touch(trigger, true);
        Assert.Equal(346f, Sample(0.2f, () => trigger.localEulerAngles.z).Last(), 1);
        Touch(trigger, false);
        Assert.Equal(0f, Sample(0.2f, () => trigger.localEulerAngles.z).Last(), 1);

        // Once empty, the reload button is shown and the fire button stops taking input, so the
        // empty gun can only be tried through the trigger itself.
        string empty = Empty();
        Assert.Equal(0, shot.countt);
        Assert.Contains("[animator] Canvas new/Reload Button: ShowReloadButton = true", empty);
        Assert.False(Get<Button>("Fire Button").interactable);
        // Pulling the trigger of the empty gun plays the no ammo sound and fires nothing.
        string press = Run("hold trigger 0.5");
        Assert.Contains("[sound] sounds/no ammo: play", press);
        Assert.DoesNotContain(Fired, press);
    }

    [Fact]
    public void An_interstitial_shows_on_every_second_emptying()
    {
        Open("Rifle");
        List<int> ads = new List<int>();
        // Each round empties the rifle, then reloads and racks it so it can fire again. The ad
        // counts must alternate 0, 1, 0, 1, so the first emptying shows none and the second shows
        // one.
        for (int i = 0; i < 4; i++)
        {
            ads.Add(Count(Empty(), "[ad] interstitial"));
            Run("tap Reload Button", "wait 3", "drag slider -3 0", "wait 1");
        }
        Assert.Equal(new[] { 0, 1, 0, 1 }, ads);
    }

    [Fact]
    public void Reload_swaps_the_magazine_refills_it_and_an_empty_gun_needs_a_rack()
    {
        Open("Rifle");
        Empty();
        // After a reload from empty the magazine holds 30 again but nothing is chambered, so
        // holding fire gives no shot yet.
        string reload = Run("tap Reload Button", "wait 3");
        Assert.Contains("[sound] sounds/mag out: play", reload);
        Assert.Contains("[sound] sounds/mag in: play", reload);
        Assert.Contains("[animator] Canvas new/Reload Button: ShowReloadButton = false", reload);
        Assert.Equal(30, shot.countt);
        Assert.DoesNotContain(Fired, Run("hold Fire Button 0.5"));

        // Racking an empty chamber loads a round without ejecting one, so the count stays at 30.
        // Racking a loaded rifle, by contrast, drops it to 29.
        Run("drag slider -3 0", "wait 1");
        Assert.Equal(30, shot.countt);
        Assert.Contains(Fired, Run("hold Fire Button 0.5"));
    }

    [Fact]
    public void A_part_used_gun_reloaded_by_a_tap_on_the_magazine_stays_ready_with_a_full_magazine()
    {
        // Unlike the reload from empty, tapping the magazine of a part-used rifle keeps it ready.
        // After the refill to 30 it fires without a rack.
        Open("Rifle");
        Run("hold Fire Button 1");
        Assert.True(shot.countt < 30);
        Assert.Contains("[sound] sounds/mag out: play", Run("wait 0.5", "tap mag", "wait 3"));
        Assert.Equal(30, shot.countt);
        Assert.True(shot.readyToFire);
        Assert.Contains(Fired, Run("hold Fire Button 0.5"));
    }

    [Fact]
    public void Racking_the_slide_ejects_the_chambered_round_by_drag_or_by_the_tap_cycle()
    {
        Open("Rifle");
        // Dragging the slider three units back and releasing it pulls, ejects and releases. The
        // ejected chambered round costs one from the magazine, so 30 becomes 29, and the slider
        // returns to 0 with the gun still ready.
        string rack = Run("drag slider -3 0", "wait 1");
        Assert.Contains("[sound] sounds/rep pull: play", rack);
        Assert.Contains("[particles] pivot/eject bullet: play", rack);
        Assert.Contains("[sound] sounds/rep release: play", rack);
        Assert.Equal(29, shot.countt);
        Assert.Equal(0f, GameObject.Find("slider").transform.localPosition.x);
        Assert.True(shot.readyToFire);

        // Sending ClickDetectTarget to the rifle parts runs the same cycle without a drag and
        // costs another round: 29 becomes 28.
        string cycle = Run("send rifle parts ClickDetectTarget", "wait 1");
        Assert.Contains("[particles] pivot/eject bullet: play", cycle);
        Assert.Equal(28, shot.countt);
        Assert.Contains(Fired, Run("hold Fire Button 0.3"));
    }

    [Fact]
    public void Unlimited_ammo_counts_neither_shots_nor_ejected_rounds()
    {
        Open("Rifle");
        // The option is switched inside the options panel, which must be closed again before any
        // shot reaches the gun, since touches are blocked while it is open.
        Run("tap Options Button", "tap Unlimited Toggle", "tap Close Button");
        Assert.Contains(Fired, Run("hold Fire Button 1", "drag slider -3 0", "wait 1"));
        // Neither the second of firing nor the rack lowers the count from 30.
        Assert.Equal(30, shot.countt);
    }

    [Fact]
    public void Pistol_hammer_falls_and_cocks_again_and_an_empty_pistol_keeps_its_slide_back()
    {
        Open("Pistol");
        Transform hammer = GameObject.Find("hammer").transform;
        Transform trigger = GameObject.Find("trigger").transform;
        // The hammer starts cocked at 30 degrees. During the trigger press it falls below 1 degree
        // on some frame and is back at 30 by the last sampled frame, and the single shot leaves 11
        // rounds.
        Assert.Equal(30f, hammer.localEulerAngles.z, 1);
        Touch(trigger, true);
        List<float> angles = Sample(0.5f, () => hammer.localEulerAngles.z);
        Touch(trigger, false);
        Engine.Frame();
        Assert.Contains(angles, a => a < 1f);
        Assert.Equal(30f, angles.Last(), 1);
        Assert.Equal(11, shot.countt);

        // Short presses with a pause between them fire one round each until the count reaches 0.
        // After the last shot the slide stays at -1.6 and the hammer rests at 0 instead of cocking
        // again.
        while (shot.countt > 0)
            Run("hold Fire Button 0.05", "wait 0.3");
        Assert.Equal(-1.6f, GameObject.Find("movable part").transform.localPosition.x, 3);
        Assert.Equal(0f, hammer.localEulerAngles.z, 1);
    }

    [Fact]
    public void Shotgun_fires_once_and_a_pump_ejects_the_shell_and_makes_it_ready()
    {
        Open("Shotgun");
        // Two presses with no pump between them fire only once, leaving 6 rounds and the gun not
        // ready.
        Assert.Equal(1, Count(Run("hold Fire Button 0.05", "wait 0.3", "hold Fire Button 0.05"), Fired));
        Assert.Equal(6, shot.countt);
        Assert.False(shot.readyToFire);

        // Each tap on the slider is one half of the pump. The pair pulls, ejects the shell and
        // releases, taking the count from 6 to 5 and readying the gun.
        string pump = Run("tap slider", "wait 0.3", "tap slider", "wait 0.3");
        Assert.Contains("[sound] sounds/rep pull: play", pump);
        Assert.Contains("[particles] pivot/eject shell: play", pump);
        Assert.Contains("[sound] sounds/rep release: play", pump);
        Assert.Equal(5, shot.countt);
        Assert.True(shot.readyToFire);
    }

    [Fact]
    public void Shotgun_loads_one_shell_a_second_up_to_its_size()
    {
        Open("Shotgun");
        // Fires and pumps until the count reaches 0, so loading starts from empty.
        while (shot.countt > 0)
            Run("hold Fire Button 0.05", "wait 0.3", "tap slider", "wait 0.3", "tap slider", "wait 0.3");

        // The second tap comes at the same moment as the first and adds nothing, so the two taps
        // load a single shell.
        Assert.Contains("[sound] sounds/shell in: play", Run("tap Reload Button", "tap Reload Button"));
        Assert.Equal(1, shot.countt);
        string load = "";
        // Six more taps a second apart add only five shells, because loading stops at six. The
        // full gun hides the reload button.
        for (int i = 0; i < 6; i++)
            load += Run("wait 1", "tap Reload Button");
        Assert.Equal(6, shot.countt);
        Assert.Equal(5, Count(load, "shell in: play"));
        Assert.Contains("[animator] Canvas new/Reload Button: ShowReloadButton = false", load);

        // Pumping a gun filled from empty ejects nothing, so the count stays at 6 and the next
        // press fires.
        Run("tap slider", "wait 0.3", "tap slider", "wait 0.3");
        Assert.Equal(6, shot.countt);
        Assert.Contains(Fired, Run("hold Fire Button 0.05"));
    }

    [Fact]
    public void Rifle_selector_cycles_Semi_Locked_Auto_with_the_fire_mode_and_the_travel_limit()
    {
        Open("Rifle");
        // The first tap moves the rifle to Semi, printed as the button's quoted label. In Semi,
        // holding fire for a second gives a single shot.
        Assert.Contains("\"Semi\"", Run("tap Fire Mode Button", "wait 0.3"));
        Assert.Equal(1, Count(Run("hold Fire Button 1"), Fired));

        // In Locked the slider travel limit is 0.9 instead of 1.8, so a click cycle drives the
        // slider no further back than -0.9. Holding fire then plays no ammo without a shot.
        Assert.Contains("\"Locked\"", Run("tap Fire Mode Button", "wait 0.3"));
        Assert.Equal(0.9f, Repertir.horizontalLimit, 3);
        Transform slider = GameObject.Find("slider").transform;
        Run("send rifle parts ClickDetectTarget");
        Assert.Equal(-0.9f, Sample(0.5f, () => slider.localPosition.x).Min(), 3);
        string locked = Run("hold Fire Button 0.5");
        Assert.DoesNotContain(Fired, locked);
        Assert.Contains("[sound] sounds/no ammo: play", locked);

        // Auto is reached by tapping the rate_of_fire part rather than the button. It restores the
        // 1.8 limit, and holding fire gives more than three shots.
        Assert.Contains("\"Auto\"", Run("tap rate_of_fire", "wait 0.3"));
        Assert.Equal(1.8f, Repertir.horizontalLimit, 3);
        Assert.True(Count(Run("hold Fire Button 1"), Fired) > 3);
    }

    [Fact]
    public void Pistol_selector_toggles_Semi_and_Locked_and_ignores_a_tap_while_the_lever_turns()
    {
        Open("Pistol");
        Assert.Contains("\"Locked\"", Run("tap Fire Mode Button"));
        // A tap right after the first comes while the lever is still turning and is ignored, so
        // the label stays Locked and the pistol still will not fire.
        Assert.DoesNotContain("\"Semi\"", Run("tap Fire Mode Button"));
        Assert.DoesNotContain(Fired, Run("wait 0.3", "hold Fire Button 0.3"));
        // After the 0.3 s wait the lever has settled, and the next tap returns to Semi, with one
        // shot per hold.
        Assert.Contains("\"Semi\"", Run("tap Fire Mode Button", "wait 0.3"));
        Assert.Equal(1, Count(Run("hold Fire Button 1"), Fired));
    }

    [Fact]
    public void Options_block_touches_while_open_change_the_shots_and_are_restored_on_the_next_load()
    {
        Open("Rifle");
        Run("tap Options Button");
        // While the options panel is open, firing, the trigger, the magazine, reloading and the
        // slider all produce none of their sounds.
        string blocked = Run("hold Fire Button 0.5", "hold trigger 0.5", "tap mag", "tap Reload Button", "drag slider -3 0", "wait 1");
        Assert.DoesNotContain(Fired, blocked);
        Assert.DoesNotContain("mag out", blocked);
        Assert.DoesNotContain("rep pull", blocked);

        // Setting the slider to 2 shows in the output as pitch 0.5 on the fire sound and speed 0.5
        // on the ejected bullet. It also gives 2 to 4 shots in a second instead of 5 to 7.
        Run("tap Unlimited Toggle", "tap Smoke Toggle", "tap Vibration Toggle", "set Slider UI 2", "tap Close Button");
        string shots = Run("hold Fire Button 1");
        Assert.InRange(Count(shots, Fired + " at pitch 0.5"), 2, 4);
        Assert.DoesNotContain("smoke: play", shots);
        // Vibration goes through the Android activity call with 50 as its argument.
        Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.Vibrate(50)", shots);
        Assert.Contains("[particles] pivot/eject bullet: play at speed 0.5", Run("drag slider -3 0", "wait 1"));
        Assert.Equal(30, shot.countt);

        // Going back and opening the rifle again loads the scene anew, so the toggles, the slider
        // and the 0.3 shot delay must come from the saved options.
        Run("tap Back Button", "wait 1");
        Open("Rifle");
        Assert.True(Get<Toggle>("Unlimited Toggle").isOn);
        Assert.False(Get<Toggle>("Smoke Toggle").isOn);
        Assert.True(Get<Toggle>("Vibration Toggle").isOn);
        Assert.Equal(2f, Get<Slider>("Slider UI").value);
        Assert.Equal(0.3f, shot.delayedTime, 3);
    }

    [Fact]
    public void Zoom_narrows_the_camera_and_zooms_back_out()
    {
        Open("Rifle");
        // Zooming in sets the orthographic size from 5 to 3.5, moves the camera to x = 2 and
        // switches the label to ZOOM OUT. The second tap reverses all three.
        Assert.Contains("\"ZOOM OUT\"", Run("tap Zoom Button", "wait 0.5"));
        Assert.Equal(3.5f, Camera.main.orthographicSize, 3);
        Assert.Equal(2f, Camera.main.transform.position.x, 3);
        Assert.Contains("\"ZOOM\"", Run("tap Zoom Button", "wait 0.5"));
        Assert.Equal(5f, Camera.main.orthographicSize, 3);
        Assert.Equal(0f, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void Folding_the_stock_locks_firing_until_it_opens_and_the_light_switches_on_and_off()
    {
        Open("Rifle");
        // Folding the stock sets the kundak flag and cuts the slider limit to 0.45, and the
        // trigger fires nothing while it is folded. Unfolding restores 1.8 and firing.
        Assert.Contains("[animator] pivot/stock: kundak = true", Run("tap stock", "wait 0.7"));
        Assert.Equal(0.45f, Repertir.horizontalLimit, 3);
        Assert.DoesNotContain(Fired, Run("hold trigger 0.5"));
        Assert.Contains("[animator] pivot/stock: kundak = false", Run("tap stock", "wait 0.7"));
        Assert.Equal(1.8f, Repertir.horizontalLimit, 3);
        Assert.Contains(Fired, Run("hold trigger 0.5"));

        // One tap on the light switch shows the light and plays its sound, and the next tap hides
        // it.
        string on = Run("wait 0.5", "tap light switch", "wait 0.5");
        Assert.Contains("[active] light switch/light: shown", on);
        Assert.Contains("[sound] sounds/light sound: play", on);
        Assert.Contains("[active] light switch/light: hidden", Run("tap light switch"));
    }
}

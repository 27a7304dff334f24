/*
 * Loads the mod from the test output folder, adds the player controller and then drives frames by
 * hand. It checks three stages: pressing interact before initialization ends starts no video;
 * after initialization, one video with the mod folder's file plays while the player stays asleep
 * with eye mask and bloom off; and once the video ends, the player wakes, both effects return and
 * nothing is left paused.
 */
using System;
using System.IO;
using System.Linq;
using OWML.ModHelper;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class WakeTests
{
    [Fact]
    public void InteractPlaysTheVideoOnceThenWakesThePlayer()
    {
        var modFolder = AppDomain.CurrentDomain.BaseDirectory;
        ModBehaviour.Load(modFolder);
        var controller = new GameObject("Player").AddComponent<PlayerCameraEffectController>();
        var settings = controller._owCamera.postProcessingSettings;
        OWInput.pressed = InputLibrary.interact;

        GameObject.Frame();
        Assert.Empty(GameObject.Live.OfType<VideoPlayer>());

        LateInitializerManager.isDoneInitializing = true;
        GameObject.Frame();
        GameObject.Frame();
        var video = Assert.Single(GameObject.Live.OfType<VideoPlayer>());
        Assert.Equal(Path.Combine(modFolder, "YoureFinallyAwake.mp4"), video.url);
        Assert.False(controller.isAwake);
        Assert.False(settings.eyeMaskEnabled || settings.bloomEnabled);

        OWInput.pressed = null;
        // The 100-frame cap stops the loop if the player never wakes, and the assertion after the
        // loop then fails.
        for (var frame = 0; frame < 100 && !controller.isAwake; frame++)
        {
            GameObject.Frame();
        }
        Assert.True(controller.isAwake);
        Assert.True(settings.eyeMaskEnabled && settings.bloomEnabled);
        Assert.False(OWTime.isPaused || LateInitializerManager.pauseOnInitialization);
    }
}

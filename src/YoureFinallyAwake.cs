using HarmonyLib;
using OWML.Common;
using OWML.ModHelper;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Video;

namespace YoureFinallyAwake
{
    [HarmonyPatch]
    public class YoureFinallyAwake : ModBehaviour
    {
        /// <summary>
        /// Set in Awake so the static Harmony prefix can start coroutines on this behaviour.
        /// </summary>
        internal static YoureFinallyAwake Instance;
        private static bool isVideoPlaying;

        protected void Awake()
        {
            Instance = this;
        }

        protected void Start()
        {
            // The manifest's unique name serves as the Harmony id for this mod's patches.
            Harmony harmony = new Harmony(ModHelper.Manifest.UniqueName);
            harmony.PatchAll(System.Reflection.Assembly.GetExecutingAssembly());
        }

        private IEnumerator DoPlayVideo(PlayerCameraEffectController controller)
        {
            // Indicate that a video is about to play.
            isVideoPlaying = true;

            // Hide the wake prompt.
            Locator.GetPromptManager().RemoveScreenPrompt(controller._wakePrompt);

            // Prepare the video player.
            var videoPlayer = new GameObject("VideoPlayer").AddComponent<VideoPlayer>();
            videoPlayer.playOnAwake = false;
            videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
            videoPlayer.targetCamera = controller._owCamera._mainCamera;
            videoPlayer.aspectRatio = VideoAspectRatio.FitOutside;
            videoPlayer.source = VideoSource.Url;
            videoPlayer.url = Path.Combine(ModHelper.Manifest.ModFolderPath, "YoureFinallyAwake.mp4");
            ModHelper.Console.WriteLine($"Preparing video at URL: \"{videoPlayer.url}\"", MessageType.Info);
            var prepareFailed = false;
            videoPlayer.errorReceived += (source, message) => prepareFailed = true;
            videoPlayer.Prepare();
            // Play is only called once preparation ends; polling each frame keeps the game
            // loop running meanwhile.
            while (!videoPlayer.isPrepared && !prepareFailed)
            {
                yield return null;
            }

            // Play the video.
            ModHelper.Console.WriteLine("Playing video", MessageType.Info);
            videoPlayer.Play();
            // Unity's VideoPlayer resets the eye mask and bloom settings every frame while
            // playing, so they are cleared after each yield rather than once before playback.
            while (videoPlayer.isPlaying)
            {
                yield return null;

                // Disable the black bars caused by the videos aspect ratio.
                controller._owCamera.postProcessingSettings.eyeMaskEnabled = false;
                // Disable bloom so the text isn't as messed up.
                controller._owCamera.postProcessingSettings.bloomEnabled = false;
            }
            // Cleared before teardown so a later wake press can start a new video if this
            // controller waits again.
            isVideoPlaying = false;

            // Remove the video player.
            videoPlayer.Stop();
            UnityEngine.Object.Destroy(videoPlayer.gameObject);
            ModHelper.Console.WriteLine("Stopped playing video", MessageType.Info);

            // Re-enable the black bars.
            controller._owCamera.postProcessingSettings.eyeMaskEnabled = true;
            // Re-enable bloom.
            controller._owCamera.postProcessingSettings.bloomEnabled = true;


            // Wake up the player.
            controller._waitForWakeInput = false;
            // These steps stand in for the skipped wake path: the initialization pause and
            // pause-command lock are released before WakeUp.
            LateInitializerManager.pauseOnInitialization = false;
            Locator.GetPauseCommandListener().RemovePauseCommandLock();
            OWTime.Unpause(OWTime.PauseType.Initialization);
            controller.WakeUp();
        }

        /// <summary>
        /// Harmony prefix: returning false skips the original Update, so its own wake handling
        /// never sees this press.
        /// </summary>
        [HarmonyPatch(typeof(PlayerCameraEffectController), nameof(PlayerCameraEffectController.Update))]
        [HarmonyPrefix]
        internal static bool PlayerCameraEffectController_Update(PlayerCameraEffectController __instance)
        {
            // Interact presses are only intercepted once late initialization is done and the
            // controller is waiting for wake input; every other frame runs the original Update.
            if (__instance._waitForWakeInput && LateInitializerManager.isDoneInitializing && OWInput.IsNewlyPressed(InputLibrary.interact))
            {
                // Prevent multiple videos from playing at the same time.
                if (isVideoPlaying) return false;

                // Play the video and wait for completion in a coroutine.
                Instance.StartCoroutine(Instance.DoPlayVideo(__instance));

                // Prevent any triggering of the other wake up logic.
                return false;
            }

            // Let the original logic run.
            return true;
        }
    }
}

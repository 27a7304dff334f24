// Stand-in for OWML, the mod loader, and for the game; Main does the game's part.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using OWML.Common;
using OWML.ModHelper;
using UnityEngine;

namespace OWML.Common
{
    public enum MessageType { Info }

    public class ModManifest
    {
        public string Filename, UniqueName, ModFolderPath;
    }

    public class ModConsole
    {
        public void WriteLine(string line, MessageType type)
        {
            Console.WriteLine($"{type}: {line}");
        }
    }

    public class ModHelper
    {
        public ModManifest Manifest;
        public ModConsole Console;
    }
}

namespace OWML.ModHelper
{
    public class ModBehaviour : MonoBehaviour
    {
        public Common.ModHelper ModHelper;

        public static void Load(string modFolder)
        {
            var manifest = JsonConvert.DeserializeObject<ModManifest>(File.ReadAllText(Path.Combine(modFolder, "manifest.json")));
            manifest.ModFolderPath = modFolder;
            var type = Assembly.LoadFrom(Path.Combine(modFolder, manifest.Filename)).GetTypes().First(t => t.IsSubclassOf(typeof(ModBehaviour)));
            var mod = (ModBehaviour)new GameObject(manifest.UniqueName).AddComponent(type);
            mod.ModHelper = new Common.ModHelper { Manifest = manifest, Console = new ModConsole() };
        }
    }
}

public class PromptManager
{
    public void RemoveScreenPrompt(object prompt)
    {
    }
}

public class PauseCommandListener
{
    public void RemovePauseCommandLock()
    {
    }
}

public static class Locator
{
    public static PromptManager GetPromptManager()
    {
        return new PromptManager();
    }

    public static PauseCommandListener GetPauseCommandListener()
    {
        return new PauseCommandListener();
    }
}

public class PostProcessingSettings
{
    public bool eyeMaskEnabled = true, bloomEnabled = true;
}

public class OWCamera
{
    /// <summary>
    /// The camera is built with new, which Unity does not allow for components, since they must
    /// come from AddComponent; in this stub it is a plain object with no GameObject.
    /// </summary>
    public Camera _mainCamera = new Camera();
    public PostProcessingSettings postProcessingSettings = new PostProcessingSettings();
}

public static class LateInitializerManager
{
    public static bool pauseOnInitialization = true, isDoneInitializing;
}

public static class OWTime
{
    public enum PauseType { Initialization }

    public static bool isPaused = true;

    public static void Unpause(PauseType type)
    {
        isPaused = false;
    }
}

public static class InputLibrary
{
    public static string interact = "interact";
}

public static class OWInput
{
    public static string pressed;

    public static bool IsNewlyPressed(string command)
    {
        return command == pressed;
    }
}

public class PlayerCameraEffectController : MonoBehaviour
{
    public object _wakePrompt;
    public OWCamera _owCamera = new OWCamera();
    public bool _waitForWakeInput = true, isAwake;

    public void Update()
    {
        if (_waitForWakeInput && LateInitializerManager.isDoneInitializing && OWInput.IsNewlyPressed(InputLibrary.interact))
        {
            _waitForWakeInput = false;
            WakeUp();
        }
    }

    public void WakeUp()
    {
        isAwake = true;
        Console.WriteLine("The player wakes up.");
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        ModBehaviour.Load(args[0]);
        var controller = new GameObject("Player").AddComponent<PlayerCameraEffectController>();
        LateInitializerManager.isDoneInitializing = true;
        OWInput.pressed = InputLibrary.interact;
        GameObject.Frame();
        OWInput.pressed = null;
        while (!controller.isAwake)
        {
            GameObject.Frame();
        }
    }
}

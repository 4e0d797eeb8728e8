/*
 * Builds the objects, scripts and field values by hand and returns the root for Program and the
 * tests. Screens other than the main menu start inactive. The three prefabs are built without a
 * parent, so Find and Screen never reach them and scripts see them only through their fields. All
 * fields are filled by reflection before Player.Awake runs, so every script's Awake already sees
 * its references.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The scene that Unity's editor would hold, built in code: its objects, the prefabs and every script's fields
public static class Scene
{
    public static GameObject Load()
    {
        var top = new GameObject("Scene");
        // Managers carries the four manager scripts and later the AudioSource, which the timing
        // test finds here.
        var managers = Add("Managers", top);
        var uiManager = managers.AddComponent<UiManager>();
        var persistenceManager = managers.AddComponent<PersistenceManager>();
        var testManager = managers.AddComponent<TestManager>();
        var digitSpanAudioLibrary = managers.AddComponent<DigitSpanAudioLibrary>();

        var mainMenu = Add("MainMenu", top);
        // Passing false makes the screen start inactive, so Screen leaves it and everything under
        // it out until it is activated.
        var configurationSelection = Add("ConfigurationSelection", top, false);
        var configurationListManager = Add("ConfigurationList", configurationSelection).AddComponent<ConfigurationListManager>();
        var configuration = Add("Configuration", top, false);
        var nameInputField = Add("Name", configuration).AddComponent<TMP_InputField>();
        var taskCounter = Add("TaskCounter", configuration).AddComponent<TMP_Text>();
        var taskListManager = Add("TaskList", configuration).AddComponent<TaskListManager>();
        var testSelection = Add("TestSelection", top, false);
        var testSelectionManager = Add("TestList", testSelection).AddComponent<TestSelectionManager>();
        var test = Add("Test", top, false);

        // Set takes name/value pairs. A name that matches no field makes GetField return null, and
        // the call throws.
        Set(uiManager, "mainMenuCanvas", mainMenu, "configurationSelectionCanvas", configurationSelection,
            "configurationCanvas", configuration, "testCanvas", test, "testSelectionCanvas", testSelection,
            "testPrompt", Add("Prompt", test).AddComponent<TMP_Text>(), "nameInputField", nameInputField,
            "whiteCross", Add("WhiteCross", test, false).AddComponent<Image>(),
            "redCross", Add("RedCross", test, false).AddComponent<Image>(),
            "greenCross", Add("GreenCross", test, false).AddComponent<Image>(),
            "taskListManager", taskListManager, "testManager", testManager, "persistenceManager", persistenceManager,
            "configurationListManager", configurationListManager, "testSelectionManager", testSelectionManager);
        Set(testManager, "digitSpanAudioLibrary", digitSpanAudioLibrary, "audioSource", managers.AddComponent<AudioSource>(),
            "uiManager", uiManager, "persistenceManager", persistenceManager);
        // Fills the fields digitSpan_2 through digitSpan_7, each with a list of three clips. For 3
        // digits, the list holds digitSpan_3_0, digitSpan_3_1 and digitSpan_3_2, each lasting 3
        // seconds on the engine's clock.
        for (var digits = 2; digits <= 7; digits++)
        {
            // Blank placeholder clips, one second a digit long
            Set(digitSpanAudioLibrary, "digitSpan_" + digits,
                Enumerable.Range(0, 3).Select(clip => new AudioClip("digitSpan_" + digits + "_" + clip, digits)).ToList());
        }

        Set(configurationListManager, "configurationSelectorPrefab", Prefab<ConfigurationSelectorManager>("ConfigurationSelector", "configurationNameText"),
            "persistenceManager", persistenceManager, "uiManager", uiManager);
        Set(testSelectionManager, "confButtonPrefab", Prefab<BeginTest>("ConfigurationButton", "configurationName"), "testManager", testManager);

        // The task selector prefab stays outside the tree, like the prefabs built by Prefab. Its
        // Reset and Digitos groups start inactive.
        var taskSelector = new GameObject("TaskSelector");
        var taskSelectorManager = taskSelector.AddComponent<TaskSelectorManager>();
        // The dropdown's listener is bound to this prefab's TaskSelectorManager. Instantiate
        // rebinds it to the clone's manager, because that manager's original is in the map of
        // copies.
        Add("Dropdown", taskSelector).AddComponent<TMP_Dropdown>().onValueChanged = taskSelectorManager.ChangeTask;
        var reset = Add("Reset", taskSelector, false);
        var digitos = Add("Digitos", taskSelector, false);
        Set(taskSelectorManager, "ResetUiElements", reset, "DigitosUiElements", digitos,
            "duracaoReset", Add("DuracaoReset", reset).AddComponent<TMP_InputField>(),
            "numDigitos", Add("NumDigitos", digitos).AddComponent<TMP_InputField>(),
            "duracaoRepeticaoDigitos", Add("DuracaoRepeticaoDigitos", digitos).AddComponent<TMP_InputField>());
        Set(taskListManager, "taskSelectorPrefab", taskSelector, "taskCounter", taskCounter);

        // Player.Awake walks only the tree under top, so the unparented prefabs are not awakened
        // here. Their clones are awakened by Instantiate instead.
        Player.Awake(top);
        return top;
    }

    private static GameObject Add(string name, GameObject parent, bool active = true)
    {
        var gameObject = new GameObject(name);
        // The flag is set before parenting and defaults to true. Only the screens and the groups
        // passed false start hidden.
        gameObject.SetActive(active);
        gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    // A prefab of a script whose text field shows its child Name
    private static GameObject Prefab<T>(string name, string textField) where T : Component, new()
    {
        var prefab = new GameObject(name);
        // The field named by textField on the new T gets the TMP_Text of a child called Name. This
        // text is what Names in the tests reads back.
        Set(prefab.AddComponent<T>(), textField, Add("Name", prefab).AddComponent<TMP_Text>());
        return prefab;
    }

    private static void Set(Component component, params object[] fieldsAndValues)
    {
        for (var i = 0; i < fieldsAndValues.Length; i += 2)
        {
            // Fields are looked up on the component's own type. A private field declared only on a
            // base class is not returned this way.
            component.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fieldsAndValues[i + 1]);
        }
    }
}

/*
 * Drives the scene with xUnit through Program.Do, using the lines a user would type, then checks
 * the screen text and the files saved under the data folder. The constructor points
 * Application.persistentDataPath at a new random temporary folder before building the scene, so no
 * test sees another test's configurations. Dispose deletes that folder. The timing test advances
 * the engine's clock by hand, half a second per frame.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test acts as a user's lines do, on a fresh scene with its own empty data folder
public class JobTests : IDisposable
{
    private const string List = "ConfigurationSelection/ConfigurationList";

    private readonly GameObject top;

    public JobTests()
    {
        // Set before Scene.Load, so the scene's scripts are built while the folder is already this
        // test's own.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        top = Scene.Load();
    }

    public void Dispose()
    {
        Directory.Delete(Application.persistentDataPath, true);
    }

    [Fact]
    public void CreatingAConfigurationSavesItsTasksAndListsIt()
    {
        // Adds three task selectors and removes one, leaving two. The second selector's dropdown
        // is switched to 1, which shows its Digitos group, and that group's fields are then
        // filled.
        Do("Managers LoadConfigurationList", List + " CreateNewConfiguration", "Configuration/Name text teste1",
            "Configuration/TaskList AddTaskSelector", "Configuration/TaskList AddTaskSelector", "Configuration/TaskList AddTaskSelector",
            "Configuration/TaskList RemoveTaskSelector", "Configuration/TaskList/0/Reset/DuracaoReset text 10",
            "Configuration/TaskList/1/Dropdown value 1", "Configuration/TaskList/1/Digitos/NumDigitos text 3",
            "Configuration/TaskList/1/Digitos/DuracaoRepeticaoDigitos text 4");
        Assert.Equal("2", Find("Configuration/TaskCounter").GetComponent<TMP_Text>().text);

        Do("Managers FinishTestConfiguration");

        // Each task is saved as one line of four fields. Selector 0, with a reset duration of 10,
        // gives "0:10:0:0". Selector 1, of kind 1 with 3 digits and a repeat duration of 4, gives
        // "1:0:3:4".
        Assert.Equal(new[] { "0:10:0:0", "1:0:3:4" }, File.ReadAllLines(Saved("teste1")));
        Assert.Equal(new[] { "teste1" }, Names(List));
    }

    [Fact]
    public void EditingShowsTheSavedTasksAndSavesChangesAndCancellingClearsThem()
    {
        Save("teste2", "0:7:0:0", "1:0:5:6");
        Do("Managers LoadConfigurationList", List + "/0 EditConfiguration");

        // Loading "1:0:5:6" selects dropdown index 1 and shows the Digitos group filled with 5 and
        // 6. The Reset group stays hidden, so its field does not appear.
        Assert.Equal("Name: teste2 TaskCounter: 2 TaskList TaskSelector(Clone) Dropdown: 0 Reset DuracaoReset: 7 " +
            "TaskSelector(Clone) Dropdown: 1 Digitos NumDigitos: 5 DuracaoRepeticaoDigitos: 6", Shown("Configuration"));

        Do("Configuration/TaskList/1/Digitos/NumDigitos text 4", "Managers FinishTestConfiguration");
        Assert.Equal(new[] { "0:7:0:0", "1:0:4:6" }, File.ReadAllLines(Saved("teste2")));

        Do(List + "/0 EditConfiguration", "Managers CancelTestConfiguration");
        // Cancelling leaves the task list with no children, so the next edit does not add to the
        // tasks of an earlier one.
        Assert.Empty(Find("Configuration/TaskList").transform);
        Assert.Equal("Managers ConfigurationSelection ConfigurationList ConfigurationSelector(Clone) Name: teste2", Shown(""));
    }

    [Fact]
    public void DeletingRemovesTheFileAndTheEntry()
    {
        Save("teste3", "0:1:0:0");
        Do("Managers LoadConfigurationList", List + "/0 DeleteConfiguration");

        Assert.False(File.Exists(Saved("teste3")));
        Assert.Empty(Names(List));
    }

    [Fact]
    public void RunningATestShowsEachTaskAtItsTimeWithTheNextClipOfItsLength()
    {
        // Three tasks: a 2-second reset, then two digit tasks with 3 digits and a repeat duration
        // of 1.
        Save("teste4", "0:2:0:0", "1:0:3:1", "1:0:3:1");
        Do("Managers StartTest");
        Assert.Equal(new[] { "teste4" }, Names("TestSelection/TestList"));

        Do("TestSelection/TestList/0 StartTest");

        var audioSource = Find("Managers").GetComponent<AudioSource>();
        var seconds = 0f;
        var prompt = "Prompt: Teste finalizado Finja que estamos salvando os dados do experimento";
        // Each row gives a time, the expected screen below Managers and the clip on the
        // AudioSource. The crosses take turns: white from 5 s, red with digitSpan_3_0 from 7 s (a
        // 3-second clip), green from 10 s, red again with the next clip from 11 s. The final
        // prompt appears at 15 s, and the main menu returns at 17 s.
        foreach (var (at, shown, clip) in new[]
        {
            (4.5f, "Test Prompt", null), (5f, "Test Prompt WhiteCross", null), (6.5f, "Test Prompt WhiteCross", null),
            (7f, "Test Prompt RedCross", "digitSpan_3_0"), (9.5f, "Test Prompt RedCross", "digitSpan_3_0"),
            (10f, "Test Prompt GreenCross", "digitSpan_3_0"), (10.5f, "Test Prompt GreenCross", "digitSpan_3_0"),
            (11f, "Test Prompt RedCross", "digitSpan_3_1"), (13.5f, "Test Prompt RedCross", "digitSpan_3_1"),
            (14f, "Test Prompt GreenCross", "digitSpan_3_1"), (14.5f, "Test Prompt GreenCross", "digitSpan_3_1"),
            (15f, "Test " + prompt + " GreenCross", "digitSpan_3_1"), (16.5f, "Test " + prompt + " GreenCross", "digitSpan_3_1"),
            (17f, "MainMenu", "digitSpan_3_1")
        })
        {
            // The seconds counter carries over from row to row, so frames are stepped in
            // half-second increments until each row's time is reached.
            for (; seconds < at; seconds += 0.5f)
            {
                Player.Frame(0.5f);
            }

            // The time is included in both tuples, so a failing assertion shows which row failed.
            Assert.Equal((at, "Managers " + shown, clip), (at, Shown(""), audioSource.clip?.name));
        }
    }

    [Fact]
    public void AConfigurationWhoseFileIsGoneLoadsNoTaskAndIsDeletedAlone()
    {
        Save("gone", "0:1:0:0");
        Save("kept", "0:1:0:0");
        Do("Managers LoadConfigurationList");
        File.Delete(Saved("gone"));
        // The entry's index is looked up by name rather than assumed, because the order of the
        // listed files is not fixed by the test.
        var gone = List + "/" + Array.IndexOf(Names(List), "gone");

        Do(gone + " EditConfiguration");
        // A missing file still shows the configuration's name, but no task selectors. TaskCounter
        // shows no text.
        Assert.Equal("Name: gone TaskCounter TaskList", Shown("Configuration"));

        Do("Managers CancelTestConfiguration", gone + " DeleteConfiguration");
        Assert.Equal(new[] { "kept" }, Names(List));
        Assert.True(File.Exists(Saved("kept")));
    }

    private void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Do(top, line);
        }
    }

    private GameObject Find(string path)
    {
        // An empty path means the root itself. Program.Find would otherwise look for a child named
        // "".
        return path == "" ? top : Program.Find(top, path);
    }

    // What the user sees under the object, on one line
    private string Shown(string path)
    {
        // Splitting on spaces and line breaks drops the indentation and joins the tree into one
        // line. This also splits any text that contains spaces.
        return string.Join(" ", Program.Screen(Find(path)).Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
    }

    private string[] Names(string path)
    {
        // Each entry's first TMP_Text is the Name child that Scene.Prefab gave the entry's prefab.
        return Find(path).transform.Cast<Transform>().Select(entry => entry.GetComponentInChildren<TMP_Text>().text).ToArray();
    }

    private static string Saved(string name)
    {
        // Mirrors the folder and the .txt file name the tests expect the scripts to use for a
        // configuration's saved tasks.
        return Path.Combine(Application.persistentDataPath, "TestConfigurations", name + ".txt");
    }

    private static void Save(string name, params string[] lines)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Saved(name)));
        File.WriteAllLines(Saved(name), lines);
    }
}

/*
 * Switches between the main menu, configuration list, configuration editor, test selection and
 * test canvases by toggling their GameObjects, and links them to the list managers,
 * TaskListManager and PersistenceManager. Editing runs from LoadConfigurationList to
 * LoadConfiguration and ends in FinishTestConfiguration or CancelTestConfiguration. Testing runs
 * from StartTest to TestManager, which calls OpenTestCanvas, ChangeCross, ChangeTestPrompt and
 * EndTest during a run.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{
    [SerializeField]
    private GameObject mainMenuCanvas;

    [SerializeField]
    private GameObject configurationSelectionCanvas;
    [SerializeField]
    private GameObject configurationCanvas;
    [SerializeField]
    private GameObject testCanvas;

    [SerializeField]
    private GameObject testSelectionCanvas;

    // Texto no canvas de teste
    [SerializeField]
    private TMP_Text testPrompt;

    // Configuration canvas input
    [SerializeField]
    private TMP_InputField nameInputField;

    [SerializeField]
    public Image greenCross;
    [SerializeField]
    public Image whiteCross;
    [SerializeField]
    public Image redCross;

    [SerializeField]
    private TaskListManager taskListManager;
    [SerializeField]
    private TestManager testManager;
    [SerializeField]
    private PersistenceManager persistenceManager;
    [SerializeField]
    private ConfigurationListManager configurationListManager;
    [SerializeField]
    private TestSelectionManager testSelectionManager;

    /// <summary>
    /// Holds the last configuration loaded for editing; FinishTestConfiguration reads the task rows
    /// directly instead.
    /// </summary>
    List<Dictionary<string, int>> testVariables;
    
    public void LoadConfigurationList()
    {
        Debug.Log("Loading test list");

        mainMenuCanvas.SetActive(false);
        configurationCanvas.SetActive(false);
        configurationSelectionCanvas.SetActive(true);

        configurationListManager.ClearConfigurationList();

        var confNames = persistenceManager.GetConfigurationNames();
        foreach (var confName in confNames)
        {
            // File paths are reduced to bare names, so a path ending in abc.txt gives abc, which
            // the rows later turn back into paths.
            configurationListManager.LoadConfiguration(System.IO.Path.GetFileNameWithoutExtension(confName));
        }
    }

    public void LoadConfiguration(bool isNewConfiguration, string filename = "")
    {
        Debug.Log("Loading test configuration");

        mainMenuCanvas.SetActive(false);
        configurationSelectionCanvas.SetActive(false);
        configurationCanvas.SetActive(true);

        if (isNewConfiguration)
        {
            // Apenas carrega a tela de configuração de teste novo
            return;
        }

        // Se o nome da configuração for inválido então não carrega nenhuma configuração
        if ((testVariables = persistenceManager.LoadTestConfigurationFile(filename)) != null)
        {
            taskListManager.LoadTest(testVariables);
        }

        // The name field is set even when no file was found, and a later save uses that name.
        nameInputField.text = filename;
    }

    public void CancelTestConfiguration()
    {
        // Clearing the rows here stops a later new configuration from starting with the cancelled
        // rows, because the new-configuration path returns before touching the task list.
        taskListManager.RemoveAllTaskSelectors();

        configurationCanvas.SetActive(false);
        mainMenuCanvas.SetActive(false);
        configurationSelectionCanvas.SetActive(true);
    }

    public void FinishTestConfiguration()
    {
        List<Dictionary<string, int>> testVariables = taskListManager.ReturnTestVariables();

        // An empty name field saves to the temporary file rather than to a named one.
        persistenceManager.SaveTestConfiguration(testVariables, nameInputField.text);
        
        // LoadConfigurationList already hides the editor and rebuilds the list from disk, so the
        // saved configuration appears in it.
        LoadConfigurationList();

        configurationSelectionCanvas.SetActive(true);
    }

    public void CloseConfigurationList()
    {
        configurationSelectionCanvas.SetActive(false);
        mainMenuCanvas.SetActive(true);
    }

    public void StartTest()
    {
        mainMenuCanvas.SetActive(false);
        testSelectionCanvas.SetActive(true);

        testSelectionManager.ClearConfigurationList();

        var confNames = persistenceManager.GetConfigurationNames();
        foreach (var confName in confNames)
        {
            testSelectionManager.CreateConfigurationButton(System.IO.Path.GetFileNameWithoutExtension(confName));
        }
    }

    /// <summary>
    /// TestManager calls this at the start of a run; the test selection canvas is hidden because
    /// the run is launched from it.
    /// </summary>
    public void OpenTestCanvas()
    {
        testSelectionCanvas.SetActive(false);
        testCanvas.SetActive(true);
    }

    public void EndTest()
    {
        testCanvas.SetActive(false);
        mainMenuCanvas.SetActive(true);
    }

    public void ChangeTestPrompt(string newText)
    {
        testPrompt.text = newText;
    }

    public void ChangeCross(string crossColor)
    {
        // After a known color only that color's cross stays active; an unknown string only logs
        // and leaves the crosses as they were.
        switch (crossColor) {
            case "green":
                greenCross.gameObject.SetActive(true);
                redCross.gameObject.SetActive(false);
                whiteCross.gameObject.SetActive(false);
                break;
            case "white":
                greenCross.gameObject.SetActive(false);
                redCross.gameObject.SetActive(false);
                whiteCross.gameObject.SetActive(true);
                break;
            case "red":
                greenCross.gameObject.SetActive(false);
                redCross.gameObject.SetActive(true);
                whiteCross.gameObject.SetActive(false);
                break;
            default:
                Debug.Log("Wrong cross color selection");
                break;
        }
    }
}

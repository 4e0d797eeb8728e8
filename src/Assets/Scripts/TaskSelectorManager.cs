/*
 * One editable task row: a dropdown picks the task type, where option 0 shows the reset-duration
 * input and option 1 shows the digit-count and repetition-time inputs. The row reads its inputs
 * into a four-key dictionary for saving and writes such a dictionary back when a configuration is
 * loaded. currentSelection remembers which panel is visible, so ChangeTask can hide it before
 * showing the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TaskSelectorManager : MonoBehaviour
{
    private TMP_Dropdown dropdown;

    [SerializeField]
    private int currentSelection;

    [SerializeField]
    private GameObject ResetUiElements;
    [SerializeField]
    private GameObject DigitosUiElements;

    // Reset Variables
    [SerializeField]
    private TMP_InputField duracaoReset;

    // Digitos Variables
    [SerializeField]
    private TMP_InputField numDigitos;
    [SerializeField]
    private TMP_InputField duracaoRepeticaoDigitos;

    private void Awake()
    {
        dropdown = GetComponentInChildren<TMP_Dropdown>();
        
        // Shows the panel for the dropdown's initial option; the inputs start at 0 so
        // ReturnTaskVariables can parse them before the user types anything.
        ChangeTask(dropdown.value);

        duracaoReset.text = "0";

        numDigitos.text = "0";
        duracaoRepeticaoDigitos.text = "0";
}

    public void ChangeTask(int newTask)
    {
        HideElements(currentSelection);

        // -1 means the dropdown's own value is used instead of the argument.
        if (newTask == -1)
        {
            ShowElements(dropdown.value);
        } else
        {
            ShowElements(newTask);
        }

        currentSelection = dropdown.value;
    }

    void HideElements(int previousSelection)
    {
        switch (previousSelection)
        {
            case 0:
                ResetUiElements.SetActive(false);
                break;
            case 1:
                DigitosUiElements.SetActive(false);
                break;
            default:
                break;
        }
    }

    void ShowElements(int nextSelection)
    {
        switch (nextSelection)
        {
            case 0:
                ResetUiElements.SetActive(true);
                break;
            case 1:
                DigitosUiElements.SetActive(true);
                break;
            default:
                break;
        }
    }

    public Dictionary<string, int> ReturnTaskVariables()
    {
        // All three inputs are parsed even when their panel is hidden; int.Parse throws if any
        // text is empty or not a whole number.
        Dictionary<string, int> taskVariables = new Dictionary<string, int>()
            {
                { "Task", dropdown.value },
                { "DuracaoReset", int.Parse(duracaoReset.text) },
                { "NumDigitos", int.Parse(numDigitos.text) },
                { "DuracaoRepeticaoDigitos", int.Parse(duracaoRepeticaoDigitos.text) }
            };

        return taskVariables;
    }

    internal void LoadTaskVariables(Dictionary<string, int> task)
    {
        Debug.Log(
            "task: " + task["Task"].ToString() + "\n" +
            "duracao reset: " + task["DuracaoReset"].ToString() + "\n" +
            "num_digitos: " + task["NumDigitos"].ToString() + "\n" +
            "duracao repeticao:" + task["DuracaoRepeticaoDigitos"].ToString()
        );

        // Switches the visible panel before setting the dropdown value, then fills every input,
        // including those on the hidden panel.
        ChangeTask(task["Task"]);
        dropdown.value = task["Task"];
        duracaoReset.text = task["DuracaoReset"].ToString();
        numDigitos.text = task["NumDigitos"].ToString();
        duracaoRepeticaoDigitos.text = task["DuracaoRepeticaoDigitos"].ToString();
    }
}

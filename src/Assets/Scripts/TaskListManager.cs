/*
 * Keeps an ordered list of task selector rows under its transform, shows the row count in a text
 * label, and converts between the rows and the list-of-dictionaries form used for saving and
 * loading. Rows are always added at the end of the list and removed from the end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class TaskListManager : MonoBehaviour
{

    [SerializeField]
    private GameObject taskSelectorPrefab;

    [SerializeField]
    private TMP_Text taskCounter;

    private List<GameObject> instantiatedSelectors;

    public void Awake()
    {
        instantiatedSelectors = new List<GameObject>();
    }

    public void AddTaskSelector()
    {
        Debug.Log("Adding task");
        GameObject taskSelector = Instantiate(taskSelectorPrefab, transform);
        instantiatedSelectors.Add(taskSelector);

        taskCounter.text = instantiatedSelectors.Count.ToString();
    }

    public void RemoveTaskSelector()
    {
        Debug.Log("Removing task");
        // Last() throws when no row exists, so callers must check the count first.
        var lastSelector = instantiatedSelectors.Last();
        instantiatedSelectors.Remove(lastSelector);
        Destroy(lastSelector.gameObject);

        taskCounter.text = instantiatedSelectors.Count.ToString();
    }

    public void RemoveAllTaskSelectors()
    {
        Debug.Log(instantiatedSelectors == null);
        while (instantiatedSelectors.Count > 0)
        {
            RemoveTaskSelector();
        }
    }

    public List<Dictionary<string, int>> ReturnTestVariables()
    {
        List<Dictionary<string, int>> taskVariables = new List<Dictionary<string, int>>();

        foreach (var taskSelector in instantiatedSelectors)
        {
            // The result follows the order in which rows were added, and that order becomes the
            // task order saved to file.
            taskVariables.Add(taskSelector.GetComponent<TaskSelectorManager>().ReturnTaskVariables());
        }

        return taskVariables;
    }

    internal void LoadTest(List<Dictionary<string, int>> testVariables)
    {
        // Existing rows are removed first, so loading replaces the list instead of adding to it;
        // each new row is then filled from its dictionary.
        RemoveAllTaskSelectors();

        foreach (var task in testVariables)
        {
            AddTaskSelector();

            instantiatedSelectors.Last().GetComponent<TaskSelectorManager>().LoadTaskVariables(task);
        }
    }
}

/*
 * Fills its own transform with one selector row per configuration name, wires each row to the
 * shared PersistenceManager and UiManager, and clears all rows before a reload.
 */
using UnityEngine;

public class ConfigurationListManager : MonoBehaviour
{

    [SerializeField]
    private GameObject configurationSelectorPrefab;

    [SerializeField]
    private PersistenceManager persistenceManager;
    [SerializeField]
    private UiManager uiManager;
   
    public void LoadConfiguration(string confName)
    {
        var instance = Instantiate(configurationSelectorPrefab, transform);
        instance.GetComponent<ConfigurationSelectorManager>().SetConfigurationName(confName, persistenceManager, uiManager);
    }

    public void ClearConfigurationList()
    {
        // Destroy is deferred to the end of the frame, so destroying children while iterating the
        // transform is allowed.
        foreach (Transform child in transform)
            Destroy(child.gameObject);
    }

    public void CreateNewConfiguration()
    {
        uiManager.LoadConfiguration(true);
    }
}

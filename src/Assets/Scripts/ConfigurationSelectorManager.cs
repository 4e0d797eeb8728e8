/*
 * One row of the configuration list: it shows a configuration name and uses that label text to
 * delete the saved file or to reopen it for editing through UiManager.
 */
using UnityEngine;
using TMPro;

public class ConfigurationSelectorManager : MonoBehaviour
{
    [SerializeField]
    private TMP_Text configurationNameText;

    private PersistenceManager persistenceManager;
    private UiManager uiManager;

    public void SetConfigurationName(string confName, PersistenceManager persistenceManager, UiManager uiManager)
    {
        configurationNameText.text = confName;

        this.persistenceManager = persistenceManager;

        this.uiManager = uiManager;
    }

    public void DeleteConfiguration()
    {
        // The label holds the file name without .txt, so PersistenceManager rebuilds the same path
        // before this row destroys itself.
        persistenceManager.DeleteTestConfiguration(configurationNameText.text);

        Destroy(gameObject);
    }

    public void EditConfiguration()
    {
        uiManager.LoadConfiguration(false, configurationNameText.text);
    }
}

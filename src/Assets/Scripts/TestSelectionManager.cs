/*
 * Creates one start button per configuration name under its transform, each bound to TestManager,
 * and destroys all buttons before a reload.
 */
using TMPro;
using UnityEngine;

public class TestSelectionManager : MonoBehaviour
{

    [SerializeField]
    private GameObject confButtonPrefab;

    [SerializeField]
    private TestManager testManager;

   
    public void CreateConfigurationButton(string name)
    {
        Instantiate(confButtonPrefab, transform).GetComponent<BeginTest>().SetConfigurationName(name, testManager);
    }

    public void ClearConfigurationList()
    {
        foreach (Transform child in transform)
            Destroy(child.gameObject);
    }
}

/*
 * A button that stores a configuration name and a TestManager, then passes the displayed name to
 * PerformTest; SetConfigurationName must run first.
 */
using UnityEngine;
using TMPro;

public class BeginTest : MonoBehaviour
{
    [SerializeField]
    private TMP_Text configurationName;

    private TestManager testManager;

    public void SetConfigurationName(string confName, TestManager testManager)
    {
        configurationName.text = confName;

        this.testManager = testManager;
    }

    public void StartTest()
    {
        testManager.PerformTest(configurationName.text);
    }
}

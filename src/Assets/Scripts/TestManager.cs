/*
 * Runs a saved test configuration: PerformTest loads the task list from PersistenceManager and
 * starts a coroutine that steps through the tasks in order. Task 0 shows a white cross for a set
 * time. Task 1 shows a red cross while a digit-span clip plays, then a green cross for the
 * repetition time. After the last task, a closing prompt shows for two seconds before UiManager
 * returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestManager : MonoBehaviour
{
    [SerializeField]
    private DigitSpanAudioLibrary digitSpanAudioLibrary;
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private UiManager uiManager;

    [SerializeField]
    private PersistenceManager persistenceManager;

    private List<Dictionary<string, int>> testVariables;

    public void Awake()
    {
        testVariables = new List<Dictionary<string, int>>();
    }

    public void SetTest(List<Dictionary<string, int>> testVariables)
    {
        // Empties the list held so far, then keeps a reference to the caller's list rather than a
        // copy of it.
        this.testVariables.Clear();
        this.testVariables = testVariables;
    }

    public void PerformTest(string testName)
    {
        SetTest(persistenceManager.LoadTestConfigurationFile(testName));
        StartCoroutine(testCoroutine());
    }

    IEnumerator testCoroutine()
    {
        // Counters are rewound so each run starts with the first clip of every digit length; the
        // test canvas then shows for five seconds before the first task.
        digitSpanAudioLibrary.ResetAudioCounters();
        uiManager.OpenTestCanvas();
        yield return new WaitForSeconds(5);

        foreach (var task in testVariables)
        {
            switch (task["Task"])
            {
                case 0:
                    int duracaoReset = task["DuracaoReset"];
                    Debug.Log("Reset por " + duracaoReset.ToString() + " segundos");
                    uiManager.ChangeCross("white");
                    yield return new WaitForSeconds(duracaoReset);
                    break;
                case 1:
                    int numDigitos = task["NumDigitos"];
                    int tempoRepeticaoDigitos = task["DuracaoRepeticaoDigitos"];
                    Debug.Log("Tocando audio com " + numDigitos.ToString() + " digitos");
                    uiManager.ChangeCross("red");

                    // Get the correct clip
                    var clip = digitSpanAudioLibrary.GetAudioClip(numDigitos);

                    // Set clip to audio source and play
                    audioSource.clip = clip;
                    audioSource.Play();
                    // Polls once per frame until the clip ends, so the repetition timer starts
                    // only after playback.
                    while (audioSource.isPlaying)
                    {
                        yield return null;
                    }

                    Debug.Log("Audio clip terminou de tocar");

                    Debug.Log("Gravando repetição dos digitos...");
                    uiManager.ChangeCross("green");
                    yield return new WaitForSeconds(tempoRepeticaoDigitos);
                    break;
                // Unknown task codes are skipped without any wait.
                default:
                    break;
            }
        }

        uiManager.ChangeTestPrompt("Teste finalizado\nFinja que estamos salvando os dados do experimento");

        yield return new WaitForSeconds(2);

        uiManager.EndTest();
        yield return null;
    }
}

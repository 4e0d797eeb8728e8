/*
 * Stores test configurations as text files in a TestConfigurations folder under the application's
 * persistent data path. Each file holds one task per line as four colon-separated integers,
 * written by SaveTestConfiguration and parsed back into dictionaries with the same keys by
 * LoadTestConfigurationFile. The paths are built in Awake, so the other methods depend on Awake
 * having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PersistenceManager : MonoBehaviour
{
    private string saveConfigurationPath;
    private string configurationFilePath;

    private void Awake()
    {
        // The temporary file sits inside the same folder as the named configurations.
        saveConfigurationPath = System.IO.Path.Combine(Application.persistentDataPath, "TestConfigurations");
        configurationFilePath = System.IO.Path.Combine(saveConfigurationPath, "tempConfiguration.txt");
    }

    public List<string> GetConfigurationNames()
    {
        if (!System.IO.Directory.Exists(saveConfigurationPath))
        {
            System.IO.Directory.CreateDirectory(saveConfigurationPath);
        }

        // Returns full file paths, not names; callers strip the folder and the .txt themselves.
        // The temporary file lives in this folder too, so it is listed like any other file.
        return System.IO.Directory.EnumerateFiles(saveConfigurationPath).ToList();
    }

    public void DeleteTestConfiguration(string confName)
    {
        var filePath = System.IO.Path.Combine(saveConfigurationPath, confName + ".txt");

        // A missing file is only logged, so a second delete of the same name just logs.
        if (System.IO.File.Exists(filePath))
        {
            System.IO.File.Delete(filePath);
            Debug.Log("Deleting configuration file: " + filePath);
        }
        else
        {
            Debug.Log("Trying to delete a file that does not exist: " + filePath);
        }
    }

    public void SaveTestConfiguration(List<Dictionary<string, int>> testVariables, string filename = "")
    {
        // If the filename saved is "" then it is saving a temporary file for tests
        var path = filename.Equals("") ? configurationFilePath : System.IO.Path.Combine(saveConfigurationPath, filename + ".txt");

        if (!System.IO.Directory.Exists(saveConfigurationPath))
        {
            System.IO.Directory.CreateDirectory(saveConfigurationPath);
        }

        // The false argument overwrites any existing file. Each task becomes one line, so Task 1,
        // DuracaoReset 0, NumDigitos 4 and DuracaoRepeticaoDigitos 10 give 1:0:4:10. Every
        // dictionary must hold all four keys.
        using (System.IO.StreamWriter file = new System.IO.StreamWriter(path, false))
        {
            foreach (var task in testVariables)
            {
                file.Write(task["Task"].ToString() + ":");
                file.Write(task["DuracaoReset"].ToString() + ":");
                file.Write(task["NumDigitos"].ToString() + ":");
                file.Write(task["DuracaoRepeticaoDigitos"]);
                file.WriteLine();
            }
        }
    }

    // Carrega o arquivo .txt que está em formato "Task:duracaoReset:numDigitos:tempoRepetição"
    public List<Dictionary<string, int>> LoadTestConfigurationFile(string filename)
    {
        var path = System.IO.Path.Combine(saveConfigurationPath, filename + ".txt");

        List<Dictionary<string, int>> testVariables = new List<Dictionary<string, int>>();

        // A missing file yields null rather than an empty list, and UiManager checks for that.
        if (!System.IO.File.Exists(path)) {
            return null;
        }
        
        using (System.IO.StreamReader file = new System.IO.StreamReader(path))
        {
            string line;
            while ((line = file.ReadLine()) != null) { 
                // Fields are read by position, in the order SaveTestConfiguration writes them;
                // int.Parse throws on a non-numeric field, and a line with fewer than four fields
                // throws when indexed.
                string[] confs = line.Split(':');
                Dictionary<string, int> task = new Dictionary<string, int>()
                    {
                        { "Task", int.Parse(confs[0]) },
                        { "DuracaoReset", int.Parse(confs[1])},
                        { "NumDigitos", int.Parse(confs[2]) },
                        { "DuracaoRepeticaoDigitos", int.Parse(confs[3]) }
                    };

                testVariables.Add(task);
            }
        }

        return testVariables;
    }
}

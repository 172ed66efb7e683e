/*
 * At startup, appends ";0" to each trimmed line of the assigned text asset and overwrites the file
 * at outputFilePath with the result.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System;

public class Add : MonoBehaviour
{
    public TextAsset textAsset;
    public string outputFilePath = "C:/Papaw Party/Rhythm/Score/score.papaw";

    void Start()
    {
        if (textAsset != null)
        {
            string[] lines = textAsset.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                // Trim also removes a trailing '\r' from Windows line endings; an empty last line
                // after a final newline still becomes ";0".
                lines[i] = lines[i].Trim() + ";0";
            }
            string outputText = string.Join("\n", lines);

            File.WriteAllText(outputFilePath, outputText);
            Debug.Log("Modified text saved to file: " + outputFilePath);
        }
        else
        {
            Debug.LogError("TextAsset is not assigned!");
        }
    }
}

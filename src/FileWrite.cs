using UnityEngine;
using System.IO;
using System.Globalization;

/// <summary>
/// Records Space presses as scaled elapsed times, one per line, appended to the score file so
/// earlier runs stay in it.
/// </summary>
public class FileWrite : MonoBehaviour
{
    private string path = "C:/Papaw Party/Rhythm/Score/score.papaw"; // 文件路径
    double startTime;
    public double LS=0.5;
    void Update()
    {
        // The first press only sets the clock, so the first line written is always 0.00.
        if (startTime == 0 && Input.GetKeyDown(KeyCode.Space))
        {
            startTime = Time.time; // 更新按键按下的时间

            // 在指定文件中写入按键按下的时间
            double keyPressTime = (Time.time - startTime) * LS;
            string content = keyPressTime.ToString("F2", CultureInfo.InvariantCulture);

            // 将按键按下的时间追加到文件中
            AppendToFile(path, content);
        }
        // After the first press startTime is above zero, so every later press lands here; the
        // else keeps both blocks from running in the same frame.
        else if (startTime > 0 && Input.GetKeyDown(KeyCode.Space))
        {
            // 在指定文件中写入按键按下的时间
            double keyPressTime = (Time.time - startTime) * LS;
            string content = keyPressTime.ToString("F2", CultureInfo.InvariantCulture);

            // 将按键按下的时间追加到文件中
            AppendToFile(path, content);
        }
    }

    // 将指定内容追加到文件中
    private void AppendToFile(string filePath, string data)
    {
        // FileMode.Append creates the file if absent, but the directory must already exist.
        using (FileStream fileStream = new FileStream(filePath, FileMode.Append))
        using (StreamWriter writer = new StreamWriter(fileStream))
        {
            writer.WriteLine(data);
        }
    }
}

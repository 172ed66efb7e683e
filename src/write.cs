/*
 * Plays a chart from the score text asset, one "time;type" line per note: each frame, every line
 * whose time has passed spawns its note by cloning a named scene object at (100, 100), and the
 * music starts once currentTime reaches 1.0 + Offset.offs + Oft. Each spawn raises the static
 * noteCount and spawnRail that ABCD rails read, and sets lastNote, which steers random notes.
 * Start seeds nextTime from the first line before Update's loop walks the rest through
 * ReadNextTime.
 */
using UnityEngine;
using System.Globalization;

public class write : MonoBehaviour
{
    public AudioSource audioSource; // 音频源组件
    public AudioClip audioClip; // 检查器中用于分配的音频剪辑
    /// <summary>
    /// With offs 0.2 and the default Oft of -1, the music starts 0.2 s after this component begins
    /// counting.
    /// </summary>
    public float Oft = -1;
    bool Sound = true;
    private bool soundPlayed = false; // 标记音频是否已经播放过
    public static int noteCount = 0;
    public static int spawnRail = 0;
    float noteY;
    float noteX;
    double start;
    public TextAsset scoreTextAsset; // 检查器中用于分配的score.papaw文件

    private string[] lines;
    private int currentIndex = 0;
    /// <summary>
    /// Static, so it survives scene reloads; its start value 0 matches no lane, so the first random
    /// note always keeps its pick.
    /// </summary>
    public static int lastNote = 0;
    public double currentTime = 0;
    bool isRandom = false;
    /// <summary>
    /// Seconds at which the line at currentIndex is due; -1 once no lines remain.
    /// </summary>
    private double nextTime = 0;

    void Start()
    {

        // 初始化音频源组件
        audioSource.clip = audioClip;
        audioSource.playOnAwake = false;
        audioSource.volume = 1f; // 根据需要调整音量
        audioSource.clip = audioClip;

        // 加载音频数据
        audioClip.LoadAudioData();
        // 读取文本资产的文本内容
        lines = scoreTextAsset.text.Split('\n');

        // 读取第一个时间间隔和音符类型
        string[] parts = lines[currentIndex].Split(';');
        // Only this first line is read here; if it fails to parse, nextTime stays 0 and the first
        // Update's ReadNextTime skips it. int.TryParse's default style allows trailing white
        // space, so a '\r' from Windows line endings still parses.
        if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double interval) && int.TryParse(parts[1], out int noteType))
        {
            nextTime = interval;
            currentTime = 0;
        }
    }

    void Update()
    {
        // 计算当前时刻
        currentTime += Time.deltaTime;

        // 检查是否到达下一个时间点
        // Every line whose time has come spawns in this frame; nextTime is -1 past the last line.
        while (currentTime >= nextTime && currentIndex < lines.Length)
        {
            // This cannot spin: ReadNextTime either spawns a due line and advances, skips a bad
            // line, or sets nextTime to a later time that ends the loop.
            ReadNextTime();
        }

        // 检查时间是否达到音频播放的时间点
        if (!soundPlayed && currentTime >= 1.0 + Offset.offs + Oft)
        {
            audioSource.Play();
            soundPlayed = true;
        }
    }

    void ReadNextTime()
    {
        if (currentIndex < lines.Length)
        {
            // 读取下一个时间间隔和音符类型
            string[] parts = lines[currentIndex].Split(';');
            // A bad line is not consumed here; the else branch below skips it instead. A line
            // reached by that skip waits until its time has come.
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double interval) && int.TryParse(parts[1], out int noteType) && interval <= currentTime)
            {
                // 根据音符类型调用相应的设置函数
                SetNoteType(noteType);
                // 移动到下一行
                currentIndex++;
            }

            // 读取下一个时间点
            if (currentIndex >= lines.Length)
            {
                nextTime = -1;
                return;
            }
            // Peeks at the new current line only to set nextTime; that line is parsed again, and
            // checked against currentTime, before it spawns.
            string[] nextParts = lines[currentIndex].Split(';');
            if (nextParts.Length == 2 && double.TryParse(nextParts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double nextInterval) && int.TryParse(nextParts[1], out int nextNoteType))
            {
                nextTime = nextInterval;
            }
            else
            {
                // Recursion depth equals the run of consecutive unparsable lines, such as the
                // empty string left after a final newline, which ends the chart with nextTime -1.
                currentIndex++;
                ReadNextTime(); // 递归调用以处理下一行时间间隔转换
            }
        }
        else
        {
            // 如果读取完所有时间间隔和音符类型，将下一个时间点设置为-1
            nextTime = -1;
        }
    }

    /// <summary>
    /// Types outside 0 to 10 fall through both branches: the line is consumed but spawns nothing
    /// and leaves noteCount unchanged.
    /// </summary>
    void SetNoteType(int noteType)
    {
        // 根据音符类型设置相应对象
        if (noteType == 0)
        {
            // The int overload excludes the maximum, so t is a lane from 1 to 10.
            double t = Random.Range(1, 11);
            isRandom = true;
            SetNoteObject(t);
        }
        else if (noteType >= 1 && noteType <= 10)
        {
            isRandom = false;

            SetNoteObject(noteType);
        }
    }

    void SetNoteObject(double num)
    {
        // Counts spawned notes and flags spawnRail so rail objects clone themselves once.
        noteCount++;
        noteY = 100f;
        noteX = 100f;
        spawnRail = 1;
        // Non-random notes always spawn their lane; a random pick spawns only if it differs from
        // lastNote, e.g. pick 3 after lastNote 3 falls through every branch to the reroll below.
        if ((num == 1 && lastNote!= 1) || (num == 1 &&!isRandom))
        {
            noteD.CID++;
            Instantiate(GameObject.Find("noteD"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 1;
            return;
        }


        if ((num == 2 && lastNote!= 2) || (num == 2 &&!isRandom))
        {
            noteF.CID++;
            Instantiate(GameObject.Find("noteF"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 2;
            return;
        }


        if ((num == 3 && lastNote!= 3) || (num == 3 &&!isRandom))
        {
            noteJ.CID++;
            Instantiate(GameObject.Find("noteJ"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 3;
            return;
        }


        if ((num == 4 && lastNote!= 4) || (num == 4 &&!isRandom))
        {
            noteK.CID++;
            Instantiate(GameObject.Find("noteK"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 4;
            return;
        }

        if ((num == 5 && lastNote!= 5) || (num == 5 &&!isRandom))
        {
            noteL.CID++;
            Instantiate(GameObject.Find("noteL"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 5;
            return;
        }

        // Lanes 6 to 10 clone note1 to note5 while raising the CID of noteF, noteJ, noteK, noteL
        // and noteL in that order.
        if ((num == 6 && lastNote!= 6) || (num == 6 &&!isRandom))
        {
            noteF.CID++;
            Instantiate(GameObject.Find("note1"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 6;
            return;
        }

        if ((num == 7 && lastNote!= 7) || (num == 7 &&!isRandom))
        {
            noteJ.CID++;
            Instantiate(GameObject.Find("note2"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 7;
            return;
        }

        if ((num == 8 && lastNote!= 8) || (num == 8 &&!isRandom))
        {
            noteK.CID++;
            Instantiate(GameObject.Find("note3"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 8;
            return;
        }

        if ((num == 9 && lastNote!= 9) || (num == 9 &&!isRandom))
        {
            noteL.CID++;
            Instantiate(GameObject.Find("note4"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 9;
            return;
        }


        if ((num == 10 && lastNote!= 10) || (num == 10 &&!isRandom))
        {
            noteL.CID++;
            Instantiate(GameObject.Find("note5"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 10;
            return;
        }


        // 生成一个不等于lastNote的随机数
        int t;
        // Random.Range(1, 5) on ints yields 1 to 4, so a reroll lands in lanes 1 to 4 and differs
        // from lastNote: after 3 it gives 1, 2 or 4; after a lane above 4 the first roll always
        // passes.
        do
        {
            t = Random.Range(1, 5);
        } while (t == lastNote);

        // Every branch records its lane in lastNote so the next random note avoids it.
        if (t == 1)
        {
            noteD.CID++;
            Instantiate(GameObject.Find("noteD"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 1;
            return;
        }


        if (t == 2)
        {
            noteF.CID++;
            Instantiate(GameObject.Find("noteF"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 2;
            return;
        }


        if (t == 3)
        {
            noteJ.CID++;
            Instantiate(GameObject.Find("noteJ"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 3;
            return;
        }


        if (t == 4)
        {
            noteK.CID++;
            Instantiate(GameObject.Find("noteK"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 4;
            return;
        }

        if (t == 5)
        {
            noteL.CID++;
            Instantiate(GameObject.Find("noteL"), new Vector3(noteX, noteY, 0), Quaternion.identity);
            lastNote = 5;
            return;
        }


    }
}

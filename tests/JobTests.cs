/*
 * Builds each run's input from frame numbers, runs the built Example.dll with dotnet in a
 * temporary folder under a chosen LC_ALL, and cuts up the text it prints. At and Press turn frame
 * numbers into the seconds of input lines. Run returns standard output and the text of the score
 * file, and Shows, Of, NoteClones and After split that output into shows, lines and numbers. The
 * expected values follow the host's 60 frames a second and note's timing: a press counts from a
 * note's 90th to its 110th frame, is perfect from its 95th to its 105th, and the note is missed
 * after its 110th.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test runs the example program as a player does, in a fresh working folder, and reads what
/// it prints or the score file that it writes.
/// </summary>
public class JobTests
{
    // Clicks the start button in frame 1: a chart line of T seconds then spawns in frame 60 T + 1
    // and its note reaches the judgement line in frame 60 T + 101.
    const string Click = "0 mouse 400 360\n0 down Mouse0\n0 up Mouse0\n";

    /// <summary>
    /// Four decimals survive the host's rounding back to frames: 161 gives 2.6833, and 2.6833 × 60
    /// = 160.998 rounds to 161.
    /// </summary>
    static string At(int frame)
    {
        return (frame / 60.0).ToString("F4", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Down and up fall in the same frame, so GetKeyDown is true in that frame only and the key is
    /// not held afterwards.
    /// </summary>
    static string Press(string key, int frame)
    {
        return At(frame) + " down " + key + "\n" + At(frame) + " up " + key + "\n";
    }

    // locale: the player's, as LC_ALL gives it.
    static (string output, string score) Run(string chart, string input, string times = null, string locale = "C.UTF-8")
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "chart"), chart);
        File.WriteAllText(Path.Combine(dir, "input"), input);
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardOutput = true };
        start.Environment["LC_ALL"] = locale;
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.ArgumentList.Add("chart");
        start.ArgumentList.Add("input");
        if (times != null)
        {
            File.WriteAllText(Path.Combine(dir, "times"), times);
            start.ArgumentList.Add("times");
        }
        using Process run = Process.Start(start);
        // Standard output is read to its end before waiting, so a full pipe cannot stall the child
        // process.
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        // The score file is the one file that the run writes below the working folder.
        string score = Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
            .Where(f => Path.GetDirectoryName(f) != dir).Select(File.ReadAllText).SingleOrDefault();
        Directory.Delete(dir, true);
        return (output, score);
    }

    // The shows' lines, each show's apart; show[0] is what came before the first.
    static string[][] Shows(string output)
    {
        // Each piece after the first begins with the rest of its header line, the frame number;
        // trimming drops the two-space indent of object lines.
        return output.Split("show at frame").Select(s => s.Split('\n').Select(l => l.Trim()).ToArray()).ToArray();
    }

    // The lines of one show whose object's name starts with start.
    static string[] Of(string[] show, string start)
    {
        return show.Where(l => l.StartsWith(start)).ToArray();
    }

    static string[] NoteClones(string[] show)
    {
        return Of(show, "note").Where(l => l.Contains("(Clone)")).ToArray();
    }

    // A show line's y (after = 1) or rotation (after = 2): the numbers after its x.
    static float After(string line, int after)
    {
        string[] words = line.Split(' ');
        // The first word with a period is x, printed with two decimals: in "Player -7.00 5.00
        // 0.0", after = 1 gives 5.00.
        return float.Parse(words[Array.FindIndex(words, w => w.Contains('.')) + after], CultureInfo.InvariantCulture);
    }

    [Theory]
    [InlineData("C.UTF-8")]
    [InlineData("de_DE.UTF-8")]
    public void PlayChart_SpawnsEachLinesNoteAndRailAtItsTime(string locale)
    {
        // Chart lines at 1.0 and 1.5 s spawn in frames 61 and 91, and the shows fall in frames 60,
        // 92 and 171. At 92 the first clone is 31 steps of 0.4 below 37, at 24.60, and the second
        // is one step down, at 36.60. At 171 only the later rail is left, 80 steps down at 5.00.
        string[][] shows = Shows(Run("1.0;1\n1.5;7\n", Click + "1 show\n1.5333 show\n2.85 show\n", null, locale).output);
        Assert.Equal("Game 0.00 0.00 0.0 playing", Of(shows[1], "Game ").Single());
        Assert.Empty(NoteClones(shows[1]));
        Assert.Equal(new[] { "noteD(Clone) -4.00 24.60 0.0", "note2(Clone) 0.00 36.60 0.0" }, NoteClones(shows[2]));
        Assert.Equal(new[] { "Rail(Clone) 0.00 24.60 0.0", "Rail(Clone) 0.00 36.60 0.0" }, Of(shows[2], "Rail("));
        // The first rail clone goes in its 110th frame.
        Assert.Equal(new[] { "Rail(Clone) 0.00 5.00 0.0" }, Of(shows[3], "Rail("));
    }

    [Fact]
    public void HitNotes_APressOnTimeJudgesTheNoteAndSwingsAHammer()
    {
        // The note spawns in frame 61 and updates from 62, so a press in frame 161 comes in its
        // 100th frame, inside the perfect window.
        string[][] shows = Shows(Run("1.0;1\n", Click + Press("D", 161) + At(170) + " show\n" + At(190) + " show\n").output);
        Assert.Empty(Of(shows[1], "noteD("));
        Assert.Equal("PF(Clone) 0.00 3.00 0.0 colour 1.00 1.00 1.00 1.00", Of(shows[1], "PF(").Single());
        Assert.Equal("TempAudio 0.00 0.00 0.0 playing", Of(shows[1], "TempAudio").Single());
        Assert.InRange(After(Of(shows[1], "hammer(").Single(), 2), 1f, 44f);
        Assert.Empty(Of(shows[2], "hammer("));
        Assert.Empty(Of(shows[2], "TempAudio"));
    }

    [Fact]
    public void Accuracy_CountsGoodHalfAndStaysBeforeTheFirstJudgement()
    {
        // Notes arrive in frames 161, 221 and 281. D at 161 is perfect and F at 229, 8 frames
        // after its note's arrival, is good: (1 + 0.5) / 2 = 75%. The third note goes unpressed
        // and is missed in frame 292, leaving (1 + 0.5 + 0) / 3 = 50%.
        string input = Click + At(160) + " show\n" + Press("D", 161) + Press("F", 229) + At(230) + " show\n" + At(300) + " show\n";
        string[][] shows = Shows(Run("1.0;1\n2.0;2\n3.0;3\n", input).output);
        Assert.Equal("Score 0.00 4.00 0.0 text \"\"", Of(shows[1], "Score").Single());
        Assert.Equal("Score 0.00 4.00 0.0 text \"75.00%\"", Of(shows[2], "Score").Single());
        Assert.Equal("Score 0.00 4.00 0.0 text \"50.00%\"", Of(shows[3], "Score").Single());
    }

    [Theory]
    [InlineData("100.00%", 166)]
    [InlineData("50.00%", 167)]
    [InlineData("50.00%", 171)]
    [InlineData("0.00%", 172)]
    [InlineData("100.00%", 150, 161)]
    public void HitNotes_JudgementWindowsAroundArrival(string accuracy, params int[] presses)
    {
        // The note's 100th frame is 161. Presses up to 5 frames off are perfect and 6 to 10 off
        // are good. By frame 172 the note has passed its 110th frame and is missed before the key
        // is checked. A press at 150, its 89th frame, is ignored and leaves the note for 161.
        string input = Click + string.Concat(presses.Select(f => Press("D", f))) + At(200) + " show\n";
        string[][] shows = Shows(Run("1.0;1\n", input).output);
        Assert.Equal("Score 0.00 4.00 0.0 text \"" + accuracy + "\"", Of(shows[1], "Score").Single());
    }

    [Fact]
    public void PlayChart_RandomNoteIsNeverOnTheLastNotesLane()
    {
        string chart = string.Concat(Enumerable.Range(1, 50).Select(i => (i / 30.0).ToString("F4", CultureInfo.InvariantCulture) + ";0\n"));
        // The first line spawns in frame 3 and is missed only in frame 114, so at frame 105 all
        // fifty clones are in the scene, in spawn order.
        string[] notes = NoteClones(Shows(Run(chart, Click + "1.75 show\n").output)[1]).Select(l => l.Split(' ')[0]).ToArray();
        Assert.Equal(50, notes.Length);
        Assert.All(notes.Skip(1).Zip(notes), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void PlayChart_UnparseableLinesAreSkippedAndTheNextNoteWaitsForItsTime()
    {
        // "bad" and the empty line give no note. Shows fall in frames 30, 62 and 122: the first
        // clone is one step below 37, and the second was spawned in frame 121.
        string[][] shows = Shows(Run("bad\n1.0;1\n\n2.0;2\n", Click + "0.5 show\n1.0333 show\n2.0333 show\n").output);
        Assert.Empty(NoteClones(shows[1]));
        Assert.Equal(new[] { "noteD(Clone) -4.00 36.60 0.0" }, NoteClones(shows[2]));
        Assert.Equal("noteF(Clone) -2.00 36.60 0.0", NoteClones(shows[3]).Last());
    }

    [Fact]
    public void Offset_SliderSetsTheTextAndDelaysTheMusic()
    {
        // The click lands in frame 12. Music is expected silent in frame 41 and playing in 42, 30
        // frames (0.5 s) later.
        string input = "0.1 slider 0.5\n0.1 show\n0.2 mouse 400 360\n0.2 down Mouse0\n0.2 up Mouse0\n" + At(41) + " show\n" + At(42) + " show\n";
        string[][] shows = Shows(Run("", input).output);
        Assert.Equal("Offset 3.00 20.00 0.0 text \"0.50\"", Of(shows[1], "Offset").Single());
        Assert.EndsWith("silent", Of(shows[2], "Game ").Single());
        Assert.EndsWith("playing", Of(shows[3], "Game ").Single());
    }

    [Fact]
    public void Start_ClickGlidesTheCameraHidesTheMenuAndStartsTheGame()
    {
        // The pointer at (400, 360) maps to y 21, on the start button, and the click comes in
        // frame 30.
        string[][] shows = Shows(Run("", "0 mouse 400 360\n0 show\n0.5 down Mouse0\n0.5 up Mouse0\n0.6 show\n1.6 show\n").output);
        Assert.Equal("MenuCanvas 0.00 20.00 0.0 canvas on", Of(shows[1], "MenuCanvas").Single());
        Assert.Equal("Game 0.00 0.00 0.0 disabled write silent", Of(shows[1], "Game ").Single());
        Assert.InRange(After(Of(shows[2], "Main Camera").Single(), 1), 0.5f, 19.5f);
        Assert.Equal("MenuCanvas 0.00 20.00 0.0 canvas off", Of(shows[2], "MenuCanvas").Single());
        Assert.Equal("MenuMusic 0.00 20.00 0.0 silent", Of(shows[2], "MenuMusic").Single());
        Assert.Equal("Game 0.00 0.00 0.0 playing", Of(shows[2], "Game ").Single());
        Assert.Equal("Main Camera 0.00 0.00 0.0", Of(shows[3], "Main Camera").Single());
    }

    /// <summary>
    /// Q or Escape held from before frame 1 for the 2 s holdDuration, or a press at 2 s with (400,
    /// 240) mapped to y 19 on the quit button; each run must print the frame-117 show and end in
    /// "quit" before 2.5 s.
    /// </summary>
    [Theory]
    [InlineData("0 down Q\n")]
    [InlineData("0 down Escape\n")]
    [InlineData("0 mouse 400 240\n2 down Mouse0\n")]
    public void Quit_AHoldOfHoldDurationOrAClickQuits(string input)
    {
        string output = Run("", input + "1.95 show\n2.5 show\n").output;
        Assert.Contains("show at frame 117", output);
        Assert.EndsWith("quit\n", output);
    }

    [Fact]
    public void Quit_ABrokenHoldDoesNotQuit()
    {
        // Q is held for 1.5 s, released for 0.1 s, then held for 1.4 s, so neither hold reaches 2
        // s.
        string output = Run("", "0 down Q\n1.5 up Q\n1.6 down Q\n3 up Q\n3 show\n").output;
        Assert.Contains("show at frame 180", output);
        Assert.DoesNotContain("quit", output);
    }

    [Fact]
    public void Light_ButtonIsWhileUnderThePointerAndGreyAfter()
    {
        // (400, 500) maps to y 20 + 200 / 60, about 23.3, which is above both buttons.
        string[][] shows = Shows(Run("", "0 mouse 400 360\n0 show\n0.5 mouse 400 500\n0.5 show\n").output);
        Assert.EndsWith("colour 1.00 1.00 1.00 1.00", Of(shows[1], "StartButton").Single());
        Assert.EndsWith("colour 0.78 0.78 0.78 1.00", Of(shows[2], "StartButton").Single());
    }

    [Theory]
    [InlineData("C.UTF-8")]
    [InlineData("de_DE.UTF-8")]
    public void FileWrite_EachSpacePressAppendsOneScaledTime(string locale)
    {
        // Space presses at 1, 1.5 and 2 s are expected as 0.00, 0.25 and 0.50, with periods in
        // both locales.
        string input = "1 down Space\n1.1 up Space\n1.5 down Space\n1.6 up Space\n2 down Space\n";
        Assert.Equal("0.00\n0.25\n0.50\n", Run("", input, null, locale).score);
    }

    [Fact]
    public void Add_WritesTheListAsRandomLaneLinesOrLogsWithoutOne()
    {
        // Each listed time is trimmed and followed by ";0", and the trailing empty line still
        // gives ";0".
        Assert.Equal("1.0;0\n2.5;0\n;0", Run("", "", "1.0\n 2.5 \n").score);
        (string output, string score) none = Run("", "");
        Assert.Contains("Error: TextAsset is not assigned!", none.output);
        Assert.Null(none.score);
    }

    [Fact]
    public void Player_FollowsThePointerWithinItsBounds()
    {
        // In frame 1 the camera is at y 20, so the pointer maps to y 21 and the player is held at
        // 5; once the camera has reached 0, the same pointer maps to y 1.
        string[][] shows = Shows(Run("", Click + "0 show\n1.5 show\n").output);
        Assert.Equal("Player -7.00 5.00 0.0", Of(shows[1], "Player").Single());
        Assert.Equal("Player -7.00 1.00 0.0", Of(shows[2], "Player").Single());
    }

    [Fact]
    public void Rain_DropsFallFromMinus90AndGoAfterASecond()
    {
        // With a 0.1 s interval and drops gone after a second, about ten are expected at 2 s, all
        // within 20 units below -90.
        string[] drops = Of(Shows(Run("", "2 show\n").output)[1], "Rain(");
        Assert.InRange(drops.Length, 8, 12);
        Assert.All(drops, d => Assert.InRange(After(d, 1), -110f, -90f));
        Assert.InRange(drops.Min(d => After(d, 1)), -110f, -104f);
    }

    [Fact]
    public void Alpha_FadesEveryDescendantButNotTheObjectItself()
    {
        // Decor keeps full alpha, while Cloud, Tree and Leaf (two levels down) take the 0.5
        // targetAlpha set by the host.
        string[] show = Shows(Run("", "0 show\n").output)[1];
        Assert.EndsWith("colour 1.00 1.00 1.00 1.00", Of(show, "Decor").Single());
        Assert.All(new[] { "Cloud", "Tree", "Leaf" }, name => Assert.EndsWith("colour 1.00 1.00 1.00 0.50", Of(show, name).Single()));
    }
}

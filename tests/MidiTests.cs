/*
 * Tests the MIDI player on text-form song files it reads from disk. Each file is a header line, an
 * instrument, an event count and one "delta|status|note|velocity" line per event. Played notes are
 * checked through the lit keys and through the messages recorded on AndroidJavaObject.sent.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MidiTests : AppTest
{
    /// <summary>
    /// Overwrites the same song.txt in the test data folder and returns its path.
    /// </summary>
    string Write(string text)
    {
        string path = Path.Combine(Data, "song.txt");
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void PlaysTheNotesInTimeAndStopsAtTheEnd()
    {
        Commands.Find("Canvas/Panel_Teacher").SetActive(true);
        // 144 and 128 are MIDI note-on and note-off. The deltas 240+240+0+240+0+240 add up to the
        // 960 pulses checked below.
        string song = Write("480|500000|1\r\nPiano\r\n6\r\n240|144|60|100\r\n240|128|60|0\r\n0|144|64|100\r\n240|128|64|0\r\n0|144|67|90\r\n240|128|67|0\r\n");
        Player._instance.Play02(song);
        Until(() => GameData.MIDIplayState == GameData.MIDIPlayState.PLAYING);
        Until(() => GameData.MIDIplayState == GameData.MIDIPlayState.STOP);
        Assert.Equal(new[] { 60, 64, 67 }, LitKeys());
        // The last note is counted from key 21, the lowest piano key: 67 - 21 = 46.
        Assert.Equal(67 - 21, Player._instance.shouldClickNum);
        Assert.Equal(960, MidiFile.totalpulses);
        Frames(0.6f);
        // The list is filled from another thread, so it is read under its lock after 0.6 s more.
        lock (AndroidJavaObject.sent)
            Assert.Equal(3, AndroidJavaObject.sent.Count(b => b.Length == 12 && b[6] == 69 && b[9] == 0));
    }

    [Fact]
    public void MalformedFilePlaysNothing()
    {
        Commands.Find("Canvas/Panel_Teacher").SetActive(true);
        // "fast" is not a number, so the header fails to parse and no note plays.
        Player._instance.Play02(Write("480|fast|1\r\nPiano\r\n1\r\n240|144|60|100\r\n"));
        Frames(1f);
        Assert.Empty(LitKeys());
        Assert.Equal(GameData.MIDIPlayState.STOP, GameData.MIDIplayState);
    }
}

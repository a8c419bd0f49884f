/*
 * Parses a score's MIDI text into one event list per track. A header sets the time signature and
 * the track count. Each track then gives a name, an event count and that many events. An event's
 * start time is the running sum of the deltas within its track. The greatest final start across
 * all tracks goes into the shared static totalpulses, which each new parse overwrites.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 乐谱的 MIDI 文本（Player.dataItem），由 TxtFileReader 按换行和 '|' 分段读取。
/// 格式（每行以 CR LF 结尾，名称独占一行，ReadString 去掉行尾的 CR）：
///   第 1 行：  每四分音符脉冲数|每拍微秒数|音轨数        例：480|500000|1
///   每个音轨：
///     音轨名                                              例：Piano
///     事件数
///     每个事件一行：距上一事件的脉冲数|事件标志|音符号|力度  例：480|144|60|100
/// 事件标志 144 为按下（力度 0 也算抬起），128 为抬起；音符号 21 是钢琴最低的键。
/// </summary>
public class MidiFile
{
    /// <summary>
    /// 最近读入的乐谱的结束位置（最后一个事件的开始脉冲）
    /// </summary>
    public static int totalpulses;

    public TimeSignature Time;
    public List<MidiEvent>[] events;

    public MidiFile(string filename)
    {
        TxtFileReader file = new TxtFileReader(filename);
        Time = new TimeSignature();
        Time.Quarter = file.ReadSkipInt();
        Time.Tempo = file.ReadSkipInt();
        int tracks = file.ReadSkipInt();
        events = new List<MidiEvent>[tracks];
        int end = 0;
        for (int i = 0; i < tracks; i++)
        {
            // 音轨名
            file.ReadString();
            int count = file.ReadSkipInt();
            events[i] = new List<MidiEvent>();
            int startTime = 0;
            for (int j = 0; j < count; j++)
            {
                MidiEvent e = new MidiEvent();
                e.DeltaTime = file.ReadSkipInt();
                int[] values = file.ReadInts(3);
                // Start times restart at zero for each track; deltas of 480 then 240 give starts
                // of 480 and 720.
                startTime += e.DeltaTime;
                e.StartTime = startTime;
                e.EventFlag = values[0];
                e.Notenumber = values[1];
                e.Velocity = values[2];
                events[i].Add(e);
            }
            // A track with no events leaves startTime at zero, so it cannot raise end.
            end = Math.Max(end, startTime);
        }
        totalpulses = end;
    }
}

public class TimeSignature
{
    public int Quarter;
    public int Tempo;
}

public class MidiEvent
{
    public int DeltaTime;
    public int StartTime;
    public int EventFlag;
    public int Notenumber;
    public int Velocity;
}

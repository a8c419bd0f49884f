/*
 * Collects the distinct pulses at which any track presses a note, in ascending order. On each call
 * it passes every such pulse inside the given window to Player._instance.PlaySoundByStartTime. A 1
 * or a 0 is passed depending on withSound.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按脉冲位置找出该播放的音符：每次计时回调把上次与本次位置之间开始的按下事件交给 Player
/// </summary>
public class SheetMusic
{
    private List<int> startTimes = new List<int>();

    public SheetMusic(MidiFile file, MidiOptions options)
    {
        for (int i = 0; i < file.events.Length; i++)
        {
            foreach (MidiEvent e in file.events[i])
            {
                // A press with velocity 0 counts as a release, so it adds no start; a start shared
                // by several tracks is kept once.
                if (e.EventFlag == 144 && e.Velocity != 0 && !startTimes.Contains(e.StartTime))
                {
                    startTimes.Add(e.StartTime);
                }
            }
        }
        startTimes.Sort();
    }

    /// <summary>
    /// 播放 (prevPulseTime, currentPulseTime] 之间开始的音符：亮灯、画线，withSound 时发声
    /// </summary>
    public void PlayNotes(Vector2 xytop, int currentPulseTime, int prevPulseTime, bool withSound)
    {
        foreach (int startTime in startTimes)
        {
            // The window excludes prev and includes current: prev 480 and current 960 play 720 and
            // 960 but not 480, so back-to-back windows play each pulse once.
            if (startTime > prevPulseTime && startTime <= currentPulseTime)
            {
                Player._instance.PlaySoundByStartTime(startTime, withSound ? 1 : 0, 1, 1);
            }
        }
    }
}

/*
 * Shared enums for download progress, note lengths, stem direction, accidentals, clefs and pointer
 * position, plus callback delegates that take zero to three arguments.
 */
using System;
using DG.Tweening;


public enum  DownloadState 
{
    PREPARE,
    ING,
    FINISH,
}

public enum NoteDuration
{
    ThirtySecond,
    Sixteenth,
    Triplet,
    Eighth,
    DottedEighth,
    Quarter,
    DottedQuarter,
    Half,
    DottedHalf,
    Whole
}

public enum StemDir
{
    Up,
    Down
}

public enum Accid
{
    None,
    Sharp,
    Flat,
    Natural
}

public enum Clef
{
    Treble,
    Bass
}
namespace UnityEngine.UI
{
    /// <summary>
    /// Declared inside UnityEngine.UI, so any file already using that namespace sees this enum
    /// without another using.
    /// </summary>
    public enum PointerState
    {
        Inside,
        Outside
    }
}

public delegate void CallBack();
public delegate void CallBack<T>(T t);
public delegate void CallBack<T, V>(T t, V v);
public delegate void CallBack<T, V, U>(T t, V v, U u);

/*
 * One recorded note: its key number, the delay before the press and the hold time, both in
 * milliseconds.
 */
using UnityEngine;

public class MIDI {

    public int gamut;
    public float wait_time;
    public float press_time;
}

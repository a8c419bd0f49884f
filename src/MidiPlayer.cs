using System;
using UnityEngine;

/// <summary>
/// Maps wall-clock time to song position in pulses. SetMidiFile and then CreateMidiFile must run
/// before the timer ticks, because the callback reads sheet, options and pulsesPerMsec.
/// </summary>
public class MidiPlayer  
{
    public MidiFile midifile;        /** The midi file to play */
    public MidiOptions options;      /** The sound options for playing the midi file */
    public double pulsesPerMsec;     /** The number of pulses per millisec */
    public SheetMusic sheet;         /** The sheet music to highlight */

    public Timer timer;               /** Timer used to schedule next notes */
    public TimeSpan startTime;       /** Time of day when music started playing */
    public double startPulseTime;    /** Time (in pulses) when music started playing */
    public double currentPulseTime;  /** Time (in pulses) music is currently at */
    public double prevPulseTime;     /** Time (in pulses) music was last at */

    int playstate;
    int num_star;
    #region [Declaration of variables]
    float speed = 100f;
    float Score;
    float Score_01;
    float Score_02;
    #endregion

    public  MidiPlayer()
    {
        midifile = null;
        options = null;
        sheet = null;
        startTime = DateTime.Now.TimeOfDay;
        startPulseTime = 0;
        currentPulseTime = 0;
        prevPulseTime = -10;

        float t = 100f;
        float interval = t / 1000.0f;

        timer = new Timer(interval);
        timer.tick += new Timer.EventHandler(TimerCallback);
    }

    public void SetMidiFile(MidiFile file, MidiOptions opt, SheetMusic s) 
    {
        midifile = file;
        options = opt;
        sheet = s;
    
    
    }


    public void CreateMidiFile()
    {

        /* Pulses per quarter note */
        double ppq = midifile.Time.Quarter;

        /* Get the tempo (microseconds per beat) from the MidiFile,
         * and adjust it according to the speed percentage.
         * Pulses per millisec = (pulses/quarter) * (1000 / tempo)
         */
        double tempoval = 1.0 / midifile.Time.Tempo;
        // Scales the tempo by speed percent, so options.tempo = tempo * 100 / speed. Speed 100
        // keeps it unchanged; 50 doubles it. Tempo must be nonzero.
        double percent = tempoval * speed / 100.0;
        options.tempo = (int)(1.0 / percent);
        // For example, 480 pulses per quarter at 500000 microseconds per beat gives 480 * 1000 /
        // 500000 = 0.96 pulses per ms.
        pulsesPerMsec = ppq * (1000.0 / options.tempo);
    }

    /** The Timer callback function. At each timer interval:
     *
     *  - Set prevPulseTime to currentPulseTime.
     *  - Calculate currentPulseTime from the elapsed time and the pause time.
     *  - Call sheet.PlayNotes() for the notes between prevPulseTime and currentPulseTime.
     *  - Stop the timer once the end of the song is reached.
     */
    void TimerCallback() {

        /* Determine the current pulse time */
        TimeSpan ts = DateTime.Now.TimeOfDay.Subtract(startTime);
        // For example, 1 min 2.5 s elapsed gives 62500.
        long millisec = ts.Minutes * 60 * 1000 + ts.Seconds * 1000 + ts.Milliseconds;

        // Saved before recomputing, so each tick plays only the notes between the previous and the
        // current position.
        prevPulseTime = currentPulseTime;
        // pauseTime is added as a pulse offset.
        currentPulseTime =  startPulseTime + millisec * pulsesPerMsec + options.pauseTime;

        sheet.PlayNotes(Vector2.zero, (int)currentPulseTime , (int)prevPulseTime , true); // xytop 정보는 안쓴다


        // Notes up to the final position are played before the song is stopped.
        if (currentPulseTime > MidiFile.totalpulses)
        {
            timer.Stop();
            if (GameData.playType == GameData.PlayType.FINISHPLAY2 || GameData.playType == GameData.PlayType.RHYTHMPLAY1)
            {

                Player._instance.Ending();
            }
            GameData.MIDIplayState = GameData.MIDIPlayState.STOP;
            return;
        }
    }

}

/// <summary>
/// 播放参数：起始偏移、移调、调号、拍子、速度（每拍微秒）和暂停时的脉冲位置
/// </summary>
public class MidiOptions
{
    public int shifttime;
    public int transpose;
    public int key;
    public TimeSignature time;
    public int tempo;
    public int pauseTime;

    public MidiOptions(MidiFile midifile)
    {
        // Playback starts with no offset and no transposition.
        shifttime = 0;
        transpose = 0;
        key = -1;
        // time shares the file's TimeSignature object, while tempo copies its value and can change
        // on its own.
        time = midifile.Time;
        tempo = midifile.Time.Tempo;
        pauseTime = 0;
    }
}

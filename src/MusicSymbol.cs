using UnityEngine.UI;
using UnityEngine;

/** @class MusicSymbol
 *
 * The MusicSymbol class is an abstract class for a single symbol
 * of sheet music, like a treble clef, a half-note, etc.  
 * The distance between notes in a piece of sheet music depends 
 * on the relative durations of each note.  To help position
 * the notes on the staff, the MusicSymbol class encapsulates
 * the minimum width and start time of a single staff symbol.
 * When sheet music is laid out for a single track, each note 
 * is then proportionally spaced, according to their start times.
 *
 * The derived MusicSymbol classes are:
 *
 * - BarSymbol
 * - ChordSymbol
 * - ClefSymbol
 * - RestSymbol
 * - TimeSigSymbol
 */
public abstract class MusicSymbol {
    /// <summary>
    /// Layout spaces symbols in proportion to this value.
    /// </summary>
    public abstract int StartTime { get; }           /** The time position when this symbol occurs */
    public abstract int MinWidth { get; }            /** The minimum width (in pixels) needed for this symbol */
    /// <summary>
    /// The only settable member, so layout can give a symbol more room than MinWidth when spacing
    /// notes by start time.
    /// </summary>
    public abstract int Width { set; get; }          /** Get/Set the width (in pixels) of this symbol. */
    /// <summary>
    /// AboveStaff and BelowStaff give the extra vertical room needed beyond the staff.
    /// </summary>
    public abstract int AboveStaff { get; }          /** The max pixels this symbol takes above the staff */
    public abstract int BelowStaff { get; }          /** The max pixels this symbol takes below the staff */

    /** Draw the symbol.
     * @param pos The pixel location to draw the symbol at.
     * @param parent The image the symbol is drawn under.
     * @param ytop The top y pixel, used for shading the symbol.
     * @param name The name of the symbol.
     */

    public abstract void Draw(UnityEngine.Vector2 pos , UnityEngine.UI.Image parent ,  int ytop, string name);
}

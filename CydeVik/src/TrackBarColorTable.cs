/*
 * The colour table a VistaTrackBar hands out through its ColorTable property. The track bar paints
 * with its own colours, so the table holds none yet.
 */
namespace CydeVik
{
    public class TrackBarColorTable
    {
    }
}

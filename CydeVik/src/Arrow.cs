/*
 * Draws a connector in the client area: a line with an arrowhead from the chosen output x up to
 * the top edge, and at each chosen input x a line from mid-height down to the bottom edge, joined
 * at mid-height to the output x. OutIndex and InIndex are checked against the current lengths of
 * OutX and InX, so the position lists must be set first. Only setting InIndex repaints.
 */
using System.Collections.Generic;

namespace CydeVik;

public partial class Arrow : System.Windows.Forms.UserControl
{
    private static System.Drawing.Pen pen = new(System.Drawing.Color.FromArgb(0, 102, 255), 2);
    private static System.Drawing.Pen penArrow = new(System.Drawing.Color.FromArgb(0, 102, 255), 2);
    private int _outIndex;
    private List<int> _outX = [];
    private List<int> _inX = [];
    private List<int> _inIndex = [];

    public Arrow() => InitializeComponent();

    public List<int> OutX
    {
        get => _outX;
        set
        {
            // A list with more than 20 entries is ignored as a whole and the old values stay.
            // Items are copied, so later changes to the caller's list have no effect here.
            if (value.Count > 20)
                return;

            _outX.Clear();
            for (var i = 0; i < value.Count; i++)
                _outX.Add(value[i]);
        }
    }

    public List<int> InX
    {
        get => _inX;
        set
        {
            if (value.Count > 20)
                return;

            _inX.Clear();
            for (var i = 0; i < value.Count; i++)
                _inX.Add(value[i]);

            // Indexes past the new list's end are dropped, as InIndex drops them.
            _inIndex.RemoveAll(index => index >= _inX.Count);
        }
    }

    public int OutIndex
    {
        get => _outIndex;
        set
        {
            // Checked against the current OutX length, so an index set before OutX is filled is
            // refused and the old value stays.
            if (value >= _outX.Count)
                return;

            _outIndex = value;
        }
    }

    public List<int> InIndex
    {
        get => _inIndex;
        set
        {
            if (value.Count > 20)
                return;

            _inIndex.Clear();

            // Out-of-range indexes are dropped silently, so InIndex can end up shorter than the
            // list that was given.
            for (var i = 0; i < value.Count; i++)
                if (value[i] < _inX.Count)
                    _inIndex.Add(value[i]);

            Invalidate();
        }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);

        var _gp = e.Graphics;
        if (DesignMode)
        {
            _gp.FillRectangle(System.Drawing.Brushes.LightBlue, ClientRectangle);
            return;
        }

        penArrow.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        penArrow.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

        // OutIndex may lie past an OutX that was shortened or never filled; nothing is drawn then.
        if (_inIndex.Count > 0 && _outIndex < _outX.Count)
        {
            // Example with Height 51, output x 90 and inputs 10 and 120: the stem runs from
            // (90,25) to (90,0), the head lines start at (84,20) and (95,20), and the joins run
            // from (10,25) and (120,25) to (90,25).
            _gp.DrawLine(pen, _outX[_outIndex], Height / 2, _outX[_outIndex], 0);
            _gp.DrawLine(pen, _outX[_outIndex] - 6, Height / 2 - 5, _outX[_outIndex], 0);
            _gp.DrawLine(pen, _outX[_outIndex] + 5, Height / 2 - 5, _outX[_outIndex], 1);

            for (var i = 0; i < _inIndex.Count; i++)
            {
                _gp.DrawLine(pen, _inX[_inIndex[i]], Height / 2, _inX[_inIndex[i]], Height);
                _gp.DrawLine(pen, _inX[_inIndex[i]], Height / 2, _outX[_outIndex], Height / 2);
            }
        }
    }
}

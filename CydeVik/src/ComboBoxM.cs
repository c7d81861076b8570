/*
 * Paints its own drop-down list. Once the base window procedure has processed message 0x000F, the
 * selected text and a downward triangle are drawn into an off-screen bitmap, which is then copied
 * onto the window's device context. OnSizeChanged recreates that bitmap and derives the text
 * rectangle, button rectangle and triangle from the button settings, so changes to those settings
 * appear only after the next resize. SetHighLightArray creates one brush per item present at the
 * time of the call, so the items must be added first.
 */
namespace CydeVik;

public partial class ComboBoxM : System.Windows.Forms.ComboBox
{
    private static System.Drawing.StringFormat sf =
        new()
        {
            LineAlignment = System.Drawing.StringAlignment.Center,
            Alignment = System.Drawing.StringAlignment.Near,
            Trimming = System.Drawing.StringTrimming.Character
        };

    private string _strToShow = "";

    private int _buttonLeftShift = 1;
    private bool _bNotShowSelectIndex;

    private bool _bHighLight;

    private System.Collections.ArrayList _highLightArray = [];
    private System.Collections.ArrayList _highLightColorArray = [];
    private System.Drawing.Color _hightLightColor = System.Drawing.Color.Black;

    [System.Runtime.InteropServices.DllImport("user32.dll ")]
    private static extern nint GetWindowDC(nint hWnd);

    [System.Runtime.InteropServices.DllImport("user32.dll ")]
    private static extern int ReleaseDC(nint hWnd, nint hDC);

    private System.Drawing.Bitmap bm = new(10, 10);
    private System.Drawing.Graphics g1;
    private System.Drawing.SolidBrush penNormal = new(System.Drawing.Color.White);
    private System.Drawing.SolidBrush penDisable = new(System.Drawing.Color.Gray);

    private System.Drawing.Rectangle rc = new(0, 0, 10, 10);
    /// <summary>
    /// Button geometry in pixels: the width of the button area, and the horizontal and vertical
    /// offsets of the triangle corners from its centre.
    /// </summary>
    private int AreaWidth = 10, xShift = 10, yShift = 10;
    private System.Drawing.Rectangle buttonRect = new(0, 0, 10, 10);
    private System.Drawing.Point[] pointsButton = new System.Drawing.Point[3];
    private System.Drawing.SolidBrush brBackColor = new(System.Drawing.Color.Black);

    private static System.Drawing.Point pointDraw = new(0, 0);

    public ComboBoxM()
    {
        InitializeComponent();

        penNormal.Color = ForeColor;
        brBackColor.Color = BackColor;

        DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

        SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
        SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
    }

    protected override void OnSizeChanged(System.EventArgs e)
    {
        base.OnSizeChanged(e);

        // The old bitmap and Graphics are disposed and rebuilt as a pair, so g1 always targets a
        // bitmap of the current size.
        bm.Dispose();
        bm = new System.Drawing.Bitmap(Width, Height);

        g1?.Dispose();

        g1 = System.Drawing.Graphics.FromImage(bm);
        g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        g1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

        // The text rectangle is made twice the control width so long text is not trimmed at the
        // edge. Whatever lies under the button is painted over by RenderComboBox.
        rc.Size = new System.Drawing.Size(2 * Width, Height);

        // down side button
        buttonRect.Location = new System.Drawing.Point(Width - AreaWidth - _buttonLeftShift, 0);
        buttonRect.Size = new System.Drawing.Size(AreaWidth + _buttonLeftShift, Height);

        // triangle
        var pt = pointsButton[0];
        // Example with Width 200, Height 40, AreaWidth 30, left shift 1, xShift 8 and yShift 6:
        // the button begins at x 169 and measures 31 by 40, the centre is (184,20), and the
        // corners are (176,14), (192,14) and (184,26).
        pt.X = buttonRect.Left + AreaWidth / 2;
        pt.Y = buttonRect.Top + Height / 2;
        // pt holds a copy of the struct, so writing pointsButton[0] does not disturb the centre
        // used for the remaining points.
        pointsButton[0].X = pt.X - xShift;
        pointsButton[0].Y = pt.Y - yShift;
        pointsButton[1].X = pt.X + xShift;
        pointsButton[1].Y = pt.Y - yShift;
        pointsButton[2].X = pt.X;
        pointsButton[2].Y = pt.Y + yShift;
    }

    protected override void OnForeColorChanged(System.EventArgs e)
    {
        base.OnForeColorChanged(e);

        // Keeps the text and triangle brush matching ForeColor.
        penNormal.Color = ForeColor;
    }

    protected override void OnBackColorChanged(System.EventArgs e)
    {
        base.OnBackColorChanged(e);

        brBackColor.Color = BackColor;
    }

    /// <summary>
    /// With showOrNot true, the given string is drawn in place of the selected item's text while
    /// enabled. A disabled control still draws the item text.
    /// </summary>
    public void BNotShowSelectedIndex(bool showOrNot, string strToShow)
    {
        _bNotShowSelectIndex = showOrNot;
        _strToShow = strToShow;
    }

    public void SetButtonLeftShift(int leftShift)
    {
        _buttonLeftShift = leftShift;
    }

    public void SetButtonAreaWidthScale(int value)
    {
        AreaWidth = value;
    }

    public void SetButtonScale(int widthScale, int heightScale)
    {
        xShift = widthScale;
        yShift = heightScale;
    }

    // 参数 bHighlight 表示是否需要高亮显示
    // indexArray[] = new int[n] { 1, 5, 6, 8 ...} 哪些选项需要高亮显示
    // hightLightColor  需要高亮显示的颜色，其他项原颜色显示
    public void SetHighLightArray(bool bHighLight, int[] indexArray, System.Drawing.Color hightLightColor)
    {
        // The brushes freeze ForeColor and Items.Count as they are now. For 4 items and indexArray
        // {1, 3}, the list is ForeColor, highlight, ForeColor, highlight. Indexes beyond the items
        // are stored but play no part.
        _bHighLight = bHighLight;
        _highLightArray.Clear();
        foreach (System.Drawing.SolidBrush brush in _highLightColorArray)
            brush.Dispose();
        _highLightColorArray.Clear();

        for (var i = 0; i < indexArray.Length; i++)
            _highLightArray.Add(indexArray[i]);

        for (var i = 0; i < Items.Count; i++)
        {
            if (_highLightArray.Contains(i))
                _highLightColorArray.Add(new System.Drawing.SolidBrush(hightLightColor));
            else
                _highLightColorArray.Add(new System.Drawing.SolidBrush(ForeColor));
        }
    }

    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        // user paint
        base.WndProc(ref m);

        // The base handles the message first, so its painting is done before the bitmap is copied
        // over it.
        try
        {
            if (m.Msg == 0x000F)
            {
                var hwd = GetWindowDC(m.HWnd);
                if (hwd == 0)
                    return;

                try
                {
                g1.Clear(BackColor);

                // If nothing is selected, only the background and the button appear.
                if (SelectedIndex != -1)
                {
                    if (Enabled)
                    {
                        // The brush is indexed by SelectedIndex, so the list from
                        // SetHighLightArray must include every item.
                        if (_bHighLight)
                        {
                            if (_bNotShowSelectIndex)
                                g1.DrawString(_strToShow, Font, (System.Drawing.SolidBrush)_highLightColorArray[SelectedIndex],
                                    rc, sf);
                            else
                                g1.DrawString(GetItemText(SelectedItem), Font, (System.Drawing.SolidBrush)_highLightColorArray[SelectedIndex], rc,
                                    sf);
                        }
                        else
                        {
                            if (_bNotShowSelectIndex)
                                g1.DrawString(_strToShow, Font, penNormal, rc, sf);
                            else
                                g1.DrawString(GetItemText(SelectedItem), Font, penNormal, rc, sf);
                        }
                    }
                    else
                        g1.DrawString(GetItemText(SelectedItem), Font, penDisable, rc, sf);
                }

                // Drawn after the text so the button area hides any text running beneath it.
                RenderComboBox(g1);

                // The window DC spans the whole window, and the bitmap is drawn unscaled from its
                // top-left corner.
                using var fromG = System.Drawing.Graphics.FromHdc(hwd);
                fromG.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                fromG.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                fromG.DrawImageUnscaled(bm, pointDraw);
                }
                finally
                {
                    ReleaseDC(m.HWnd, hwd);
                }
            }
        }
        catch
        {
        }
    }

    private void RenderComboBox(System.Drawing.Graphics g)
    {
        g.FillRectangle(brBackColor, buttonRect);

        //  down size triangle
        if (Enabled)
            g.FillPolygon(penNormal, pointsButton);
        else
            g.FillPolygon(penDisable, pointsButton);
    }
}

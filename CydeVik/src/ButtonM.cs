/*
 * Paints a button from one image per state, with text centred over it in a colour chosen by state.
 * OnPaint picks the image from the pressed, hover, selected and enabled flags, which the mouse
 * handlers and property setters keep up to date and invalidate. With EnableLongKey on, a left
 * press starts a 500 ms one-shot timer. If the button is still held when that timer fires, a 40 ms
 * timer raises ButtonLongPressEvent with false on every tick until release. Releasing, or losing
 * focus while held, raises the event once with true to mark the end.
 */
namespace CydeVik;

public partial class ButtonM : System.Windows.Forms.UserControl
{
    // Event method  响应方法
    public delegate void ButtonLongPress(object sender, bool EndMouse);

    private static System.Drawing.SolidBrush brushDisignModeStr = new(System.Drawing.Color.Black);

    /// <summary>
    /// Set once ClickedDownTextColor is assigned and never cleared. Until then, pressed text uses
    /// the selected or unselected brush.
    /// </summary>
    private bool bHasClickedDownColor;
    /// <summary>
    /// Set by assigning ImageHover, even to null. While it is false, entering and leaving do not
    /// repaint and the hover image is never chosen.
    /// </summary>
    private bool bAllowHover;
    private bool bMouseIn;

    private System.Drawing.Color _selectTextColor = System.Drawing.Color.White;
    private System.Drawing.Color _unselectTextColor = System.Drawing.Color.FromArgb(204, 204, 204);
    private System.Drawing.Color _clickedDownTextColor = System.Drawing.Color.FromArgb(204, 204, 204);

    private string _text = "";

    /// <summary>
    /// Text brushes read by OnPaint. The colour properties write into them, so a new colour shows
    /// at the next repaint, because the setters do not invalidate.
    /// </summary>
    private System.Drawing.SolidBrush brushSelectedStr = new(System.Drawing.Color.Black);
    private System.Drawing.SolidBrush brushUnSelectedStr = new(System.Drawing.Color.Black);
    private System.Drawing.SolidBrush brushDisableStr = new(System.Drawing.Color.Gray);
    private System.Drawing.SolidBrush brushClickedDownStr = new(System.Drawing.Color.Gray);
    private System.Drawing.StringFormat sf = new()
    {
        LineAlignment = System.Drawing.StringAlignment.Center,
        Alignment = System.Drawing.StringAlignment.Center
    };

    private System.Drawing.Image _imageHover;
    private System.Drawing.Image _imageClickDown;
    private System.Drawing.Image _imageNotSelected;
    private System.Drawing.Image _imageSelected;
    private System.Drawing.Image _imageDisable;
    private bool _selected;
    private bool _selected_2;
    private System.Drawing.Image _imageSelected_2;
    private bool _enableLongKey;
    private bool _bMouseDown;

    public event ButtonLongPress ButtonLongPressEvent;

    public ButtonM()
    {
        InitializeComponent();

        SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
        SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
        SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
    }

    public System.Drawing.Color SelectTextColor
    {
        get => _selectTextColor;
        set => brushSelectedStr.Color = _selectTextColor = value;
    }

    public System.Drawing.Color DisabledTextColor
    {
        get => brushDisableStr.Color;
        set => brushDisableStr.Color = value;
    }

    public System.Drawing.Color UnselectTextColor
    {
        get => _unselectTextColor;
        set => brushUnSelectedStr.Color = _unselectTextColor = value;
    }

    public System.Drawing.Color ClickedDownTextColor
    {
        get => _clickedDownTextColor;
        set
        {
            _clickedDownTextColor = value;
            brushClickedDownStr.Color = value;

            bHasClickedDownColor = true;
        }
    }

    public string TextButton
    {
        get => _text;
        set
        {
            if (_text == value)
                return;

            _text = value;
            Invalidate();
        }
    }

    #region Image

    public System.Drawing.Image ImageHover
    {
        get => _imageHover;
        set
        {
            _imageHover = value;
            bAllowHover = true;
        }
    }

    public System.Drawing.Image ImageClickDown
    {
        get => _imageClickDown;
        set => _imageClickDown = value;
    }

    public System.Drawing.Image ImageNotSelected
    {
        get => _imageNotSelected;
        set => _imageNotSelected = value;
    }

    public System.Drawing.Image ImageSelected
    {
        get => _imageSelected;
        set => _imageSelected = value;
    }

    public System.Drawing.Image ImageDisabled
    {
        get => _imageDisable;
        set => _imageDisable = value;
    }

    /// <summary>
    /// selected takes precedence over selected_2 when the image is chosen, and only selected
    /// switches the text to the selected colour.
    /// </summary>
    public bool selected
    {
        get => _selected;
        set
        {
            if (_selected == value)
                return;

            _selected = value;
            Invalidate();
        }
    }

    public bool selected_2
    {
        get => _selected_2;
        set
        {
            if (_selected_2 == value)
                return;

            _selected_2 = value;
            Invalidate();
        }
    }

    public System.Drawing.Image ImageSelected_2
    {
        get => _imageSelected_2;
        set => _imageSelected_2 = value;
    }

    #endregion

    /// <summary>
    /// Returns early when the state already matches, so a call that changes nothing requests no
    /// repaint.
    /// </summary>
    public void setEnable(bool bEn)
    {
        if (Enabled == bEn)
            return;

        Enabled = bEn;
        Invalidate();
    }

    protected override System.Windows.Forms.CreateParams CreateParams
    {
        get
        {
            var baseParams = base.CreateParams;
            // clear WS_CLIPCHILDREN
            baseParams.Style &= ~0x02000000;

            return baseParams;
        }
    }

    protected override void OnMouseEnter(System.EventArgs e)
    {
        base.OnMouseEnter(e);

        bMouseIn = true;

        if (bAllowHover)
            Invalidate();
    }

    protected override void OnMouseLeave(System.EventArgs e)
    {
        base.OnMouseLeave(e);

        bMouseIn = false;

        if (bAllowHover)
            Invalidate();
    }

    /// <summary>
    /// Timers are created on the first enable and reused afterwards. Setting false leaves them in
    /// place, but OnMouseDown no longer starts them.
    /// </summary>
    public bool EnableLongKey
    {
        get => _enableLongKey;
        set
        {
            _enableLongKey = value;
            if (value)
            {
                if (myTimerBegin == null)
                    myTimerBegin = new System.Windows.Forms.Timer();

                if (myTimerRepeat == null)
                    myTimerRepeat = new System.Windows.Forms.Timer();

                myTimerBegin.Tick -= TimerBeginCallback;
                myTimerBegin.Tick += TimerBeginCallback;
                // 500 ms passes before repeating starts, then one event fires every 40 ms. Holding
                // for one second gives about 12 repeat events, at 540, 580 and so on through 980
                // ms.
                myTimerBegin.Interval = 500;
                myTimerBegin.Stop();

                myTimerRepeat.Tick -= TimerRepeatCallback;
                myTimerRepeat.Tick += TimerRepeatCallback;
                myTimerRepeat.Interval = 40;
                myTimerRepeat.Stop();
            }
        }
    }

    private System.Windows.Forms.Timer myTimerBegin;
    private System.Windows.Forms.Timer myTimerRepeat;

    /// <summary>
    /// Works as a one-shot: it stops itself and starts the repeat timer only if the button is still
    /// held. A release within 500 ms therefore yields no repeat events.
    /// </summary>
    private void TimerBeginCallback(object sender, System.EventArgs e)
    {
        myTimerBegin.Stop();

        if (_bMouseDown)
            myTimerRepeat.Start();
    }

    /// <summary>
    /// Stops itself once the press has ended, which covers any tick that arrives after the flag was
    /// cleared.
    /// </summary>
    private void TimerRepeatCallback(object sender, System.EventArgs e)
    {
        if (_bMouseDown)
        {
            if (ButtonLongPressEvent != null)
                ButtonLongPressEvent(this, false);
        }
        else
            myTimerRepeat.Stop();
    }

    /// <summary>
    /// Only the left button counts. The flag is set in the same handler that starts the timer, so
    /// it is already true before the first tick can run.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            if (_enableLongKey)
                myTimerBegin.Start();

            _bMouseDown = true;
            Invalidate();
        }
    }

    /// <summary>
    /// With long press enabled, every left release raises the end event with true. This includes a
    /// short press that produced no repeat events.
    /// </summary>
    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            _bMouseDown = false;
            Invalidate();

            if (_enableLongKey)
            {
                myTimerRepeat.Stop();
                myTimerBegin.Stop();

                if (ButtonLongPressEvent != null)
                    ButtonLongPressEvent(this, true);
            }
        }
    }

    /// <summary>
    /// Stops both timers before the base raises Click, so no repeat tick follows a click.
    /// </summary>
    protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
    {
        if (_enableLongKey)
        {
            myTimerRepeat.Stop();
            myTimerBegin.Stop();
        }

        base.OnMouseClick(e);
    }

    /// <summary>
    /// Ends a press that focus loss interrupted, so repeat events do not continue. The end event is
    /// raised here whether or not long press is enabled.
    /// </summary>
    protected override void OnLostFocus(System.EventArgs e)
    {
        base.OnLostFocus(e);

        if (_bMouseDown)
        {
            _bMouseDown = false;

            if (ButtonLongPressEvent != null)
                ButtonLongPressEvent(this, true);
        }

        if (_enableLongKey)
        {
            myTimerRepeat.Stop();
            myTimerBegin.Stop();
        }
    }

    /// <summary>
    /// Scratch field recomputed on every paint. It carries no meaning between paints.
    /// </summary>
    private System.Drawing.Image tempImage;

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
    {
        base.OnPaint(pevent);

        var graphics = pevent.Graphics;

        // Image priority: pressed (only if a pressed image is set), then hover, then selected,
        // selected_2 and not selected. A disabled image, when set, overrides all of them.
        if (_bMouseDown && _imageClickDown != null)
            tempImage = _imageClickDown;
        else
        {
            if (bAllowHover && bMouseIn)
                tempImage = _imageHover;
            else
            {
                if (_selected)
                    tempImage = _imageSelected;
                else if (_selected_2)
                    tempImage = _imageSelected_2;
                else
                    tempImage = _imageNotSelected;
            }
        }

        if (!Enabled && _imageDisable != null)
            tempImage = _imageDisable;

        // With no image for the current state, the client area is filled with a plain colour so
        // the control stays visible.
        if (tempImage != null)
            graphics.DrawImage(tempImage, ClientRectangle);
        else
            graphics.FillRectangle(System.Drawing.Brushes.LightSkyBlue, ClientRectangle);

        // In the designer the text is always black and the state colours are skipped.
        if (DesignMode)
        {
            graphics.DrawString(_text, Font, brushDisignModeStr, ClientRectangle, sf);
            return;
        }

        if (Enabled)
        {
            // Text colour priority while enabled: the pressed colour only if one was assigned,
            // then selected, otherwise unselected. selected_2 has no text colour of its own.
            if (_bMouseDown && bHasClickedDownColor)
                graphics.DrawString(_text, Font, brushClickedDownStr, ClientRectangle, sf);
            else if (_selected)
                graphics.DrawString(_text, Font, brushSelectedStr, ClientRectangle, sf);
            else
                graphics.DrawString(_text, Font, brushUnSelectedStr, ClientRectangle, sf);
        }
        else
            graphics.DrawString(_text, Font, brushDisableStr, ClientRectangle, sf);
    }
}

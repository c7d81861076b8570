/*
 * Edits a delay that is always stored in milliseconds but can be shown and typed in milliseconds,
 * centimetres or inches, converting units only where text is read or written. Typed text is parsed
 * in the current unit, converted to milliseconds, clamped to MinDelay..MaxDelay and redrawn
 * through SetTextShow, then ValueEditedEndEvent reports the millisecond value. Pressing Enter or
 * leaving the box commits with sendToDsp true. Arrow keys only raise KeyUpDownEvent, with false on
 * key down and true on key up; the value is stepped when DelayValueAddOrSub is called.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace CydeVik
{
	/// <summary>
	/// TextBoxMp6xDelay 的摘要说明。
	/// </summary>
	public class TextBoxMp6xDelay : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Display units; their numeric order 0, 1, 2 matches the index taken by
		/// DelayTypeChange(int).
		/// </summary>
		public enum DelayType
		{
			DelayType_ms = 0,
			DelayType_cm,
			DelayType_in,
		};

		private Color _disableColor = Color.FromArgb(102, 102, 102);
		private bool _enable = true;
		private Color _setBackColor = Color.Black;
		private Color _textColor = Color.White;
		/// <summary>
		/// Selects only the shown unit; _delayValue stays in milliseconds whatever this holds.
		/// </summary>
		private DelayType _delayTypeMp6x = DelayType.DelayType_ms;
		private double _delayValue = 0;
		/// <summary>
		/// The limits are in milliseconds. They are applied when a value is committed or stepped,
		/// not when the limits or DelayValue are set.
		/// </summary>
		private double _maxDelay = 8500;
		private double _minDelay = 0;
		/// <summary>
		/// Set when the text box gains focus and cleared on the next mouse-up, so only the click
		/// that gave focus re-selects the text.
		/// </summary>
		private bool _justFocused = false;

		public delegate void ValueEditedEnd(Object sender, double value, bool sendToDsp);
		/// <summary>
		/// AddOrSub is true for the up arrow. Raising this event does not change the control's
		/// value.
		/// </summary>
		public delegate void KeyUpDownValueEditedEnd(Object sender, bool AddOrSub, bool sendToDsp);
		public event ValueEditedEnd ValueEditedEndEvent;
		public event KeyUpDownValueEditedEnd KeyUpDownEvent;

		/// <summary>
		/// Disabling also greys the unit label, and re-enabling restores it to the current
		/// TextColor. While disabled, committing and key handling return early.
		/// </summary>
		public bool SetEnable
		{
			get
			{
				return _enable;
			}
			set
			{
				_enable = value;
				if (_enable == true)
				{
					textBox1.Enabled = true;
					label1.ForeColor = _textColor;
				}
				else
				{
					textBox1.Enabled = false;
					label1.ForeColor = _disableColor;
				}
			}
		}

		public bool FocusedStatus
		{
			get
			{
				return textBox1.Focused;
			}
		}

		public Color SetBackColor
		{
			get
			{
				return _setBackColor;
			}
			set
			{
				_setBackColor = value;
				textBox1.BackColor = _setBackColor;
				label1.BackColor = _setBackColor;
				this.BackColor = _setBackColor;
			}
		}

		/// <summary>
		/// Cycles ms to cm to in and back to ms. Going through the property refreshes the label and
		/// the shown number.
		/// </summary>
		public void DelayTypeChange()
		{
			DelayType nowType;
			switch (_delayTypeMp6x)
			{
				case DelayType.DelayType_ms:
					nowType = DelayType.DelayType_cm;
					break;
				case DelayType.DelayType_cm:
					nowType = DelayType.DelayType_in;
					break;
				case DelayType.DelayType_in:
					nowType = DelayType.DelayType_ms;
					break;
				default:
					nowType = DelayType.DelayType_ms;
					break;
			}
			this.DelayTypeMp6X = nowType;
		}

		/// <summary>
		/// Indexes other than 0, 1 and 2 leave the unit unchanged.
		/// </summary>
		public void DelayTypeChange(int index)
		{
			if (index == 0)
			{
				this.DelayTypeMp6X = DelayType.DelayType_ms;
			}
			else if (1 == index)
			{
				this.DelayTypeMp6X = DelayType.DelayType_cm;
			}
			else if (2 == index)
			{
				this.DelayTypeMp6X = DelayType.DelayType_in;
			}
		}

		public DelayType DelayTypeMp6X
		{
			get
			{
				return _delayTypeMp6x;
			}
			// Switching units never changes the stored delay; the label and text are redrawn from
			// the same millisecond value.
			set
			{
				_delayTypeMp6x = value;
				switch (_delayTypeMp6x)
				{
					case DelayType.DelayType_ms:
						label1.Text = "ms";
						break;
					case DelayType.DelayType_cm:
						label1.Text = "cm";
						break;
					case DelayType.DelayType_in:
						label1.Text = "in";
						break;
				}
				SetTextShow();
			}
		}

		public System.Drawing.Color TextColor
		{
			get
			{
				return _textColor;
			}
			set
			{
				_textColor = value;
				textBox1.ForeColor = _textColor;
				label1.ForeColor = _textColor;
			}
		}

		public double DelayValue
		{
			get
			{
				return _delayValue;
			}
			// Not clamped here; the text just shows the new value in the current unit.
			set
			{
				_delayValue = value;
				SetTextShow();
			}
		}


		/// <summary>
		/// Milliseconds show one decimal, while cm and in are truncated to whole numbers. For
		/// example, 1 ms appears as 34 cm (1 / 1000 * 340 * 100) or as 13 in.
		/// </summary>
		private void SetTextShow()
		{
			switch (_delayTypeMp6x)
			{
				case DelayType.DelayType_ms:
					textBox1.Text = _delayValue.ToString("F1", CultureInfo.InvariantCulture);
					break;
				case DelayType.DelayType_cm:
					{
						int showValue = Func_MStoCM(_delayValue);
						textBox1.Text = showValue.ToString();
					}
					break;
				case DelayType.DelayType_in:
					{
						int showValue = Func_MStoIN(_delayValue);
						textBox1.Text = showValue.ToString();
					}
					break;
			}
		}

		public double MaxDelay
		{
			get
			{
				return _maxDelay;
			}
			set
			{
				_maxDelay = value;
			}
		}

		public double MinDelay
		{
			get
			{
				return _minDelay;
			}
			set
			{
				_minDelay = value;
			}
		}

		/// <summary>
		/// Steps by one shown unit (0.1 ms, 1 cm or 1 in) starting from the current text rather
		/// than _delayValue (text that is not a number is first redrawn from _delayValue), then
		/// clamps and redraws. No event is raised.
		/// </summary>
		public void DelayValueAddOrSub(bool bAdd)
		{
			double parsedText;
			if (!double.TryParse(textBox1.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedText))
			{
				SetTextShow();
			}
			switch (_delayTypeMp6x)
			{
				case DelayType.DelayType_cm:
					{
						// In cm and in modes the text holds a whole number, so it is parsed as an
						// integer.
						int showValue = Convert.ToInt32(textBox1.Text);
						if (bAdd)
						{
							showValue++;
						}
						else
						{
							showValue--;
						}
						_delayValue = Func_CMtoMS(showValue);
					}
					break;
				case DelayType.DelayType_in:
					{
						int showValue = Convert.ToInt32(textBox1.Text);
						if (bAdd)
						{
							showValue++;
						}
						else
						{
							showValue--;
						}
						_delayValue = Func_INtoMS(showValue);
					}
					break;
				default:
					{
						_delayValue = Convert.ToDouble(textBox1.Text, CultureInfo.InvariantCulture);
						if (bAdd)
						{
							_delayValue += 0.1;
						}
						else
						{
							_delayValue -= 0.1;
						}
					}
					break;
			}
			// Clamping happens in milliseconds after conversion, so an 8500 ms limit shows as
			// 289000 cm.
			if (_delayValue > _maxDelay)
			{
				_delayValue = _maxDelay;
			}
			else if (_delayValue < _minDelay)
			{
				_delayValue = _minDelay;
			}
			SetTextShow();

		}

		/// <summary>
		/// The borderless, right-aligned text box sits at the left, with the unit label beside it.
		/// </summary>
		public TextBoxMp6xDelay()
		{
			InitializeComponent();
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Left = 0;
			this.textBox1.Top = 3;
			this.textBox1.TextAlign = HorizontalAlignment.Right;
			this.textBox1.GotFocus +=new EventHandler(TextBox1_GotFocus);
			this.textBox1.MouseUp +=new MouseEventHandler(TextBox1_MouseUp);
			// Clicks on the control, the label or the text box all end up raising this control's
			// Click.
			this.Click += new System.EventHandler(this.TextBoxMp6xDelay_Click1);
			this.label1.Click += new System.EventHandler(this.Label1_Click);
			this.textBox1.Click += new System.EventHandler(this.TextBox1_Click);
		}

		private void TextBox1_Click(object sender, EventArgs e)
		{
			this.OnClick(e);
		}

		/// <summary>
		/// Clicking the unit label moves focus into the box with all text selected, as if the box
		/// itself had been clicked.
		/// </summary>
		private void Label1_Click(object sender, EventArgs e)
		{
			if (!textBox1.Focused)
			{
				textBox1.Focus();
				textBox1.SelectAll();
				this.OnClick(e);
			}
		}

		private void TextBoxMp6xDelay_Click1(object sender, System.EventArgs e)
		{
			if (_enable)
			{
				if (!textBox1.Focused)
				{

					textBox1.Focus();
					textBox1.SelectAll();
				}
			}
		}

		private void TextBox1_MouseUp(object sender, MouseEventArgs e)
		{
			// Focusing by mouse runs GotFocus before the button is released, and the release would
			// otherwise place the caret and drop the selection. The first left mouse-up after
			// focus therefore re-selects everything.
			if (e.Button == MouseButtons.Left && _justFocused == true)
			{
				textBox1.SelectAll();
			}
			_justFocused = false;
		}

		private void TextBox1_GotFocus(object sender, EventArgs e)
		{
			_justFocused = true;
			textBox1.SelectAll();
		}

		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			this.textBox1.Font = this.Font;
			this.label1.Font = this.Font;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style = cp.Style & ~0x02000000;  // Turn off WS_CLIPCHILDREN
				return cp;
			}
		}

		/// <summary>
		/// Allows digits, backspace (8) and a single '.', but the '.' only in ms mode because cm
		/// and in take whole numbers.
		/// </summary>
		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar < '0' || e.KeyChar > '9')
			{
				if (e.KeyChar != 8 && e.KeyChar != '.')
				{
					e.Handled = true;
					return;
				}
			}
			if (e.KeyChar == '.')
			{
				if (_delayTypeMp6x == DelayType.DelayType_ms)
				{
					if (textBox1.Text.Contains("."))
					{
						e.Handled = true;
						return;
					}
				}
				else
				{
					e.Handled = true;
					return;
				}
			}
		}

		/// <summary>
		/// Parses the text in the current unit, converts it to milliseconds and clamps it. For
		/// example, 300000 cm becomes about 8823.5 ms and is cut to 8500 ms. Empty or unparsable
		/// text sets the value to 0, or to MinDelay if that is higher, after which the text is
		/// redrawn and the event raised. Returns
		/// without raising anything while disabled.
		/// </summary>
		private void getRightValueAndSendEvent(bool sendToDsp)
		{
			if (false == _enable)
			{
				return;
			}
			try
			{
				if (_delayTypeMp6x == DelayType.DelayType_cm)
				{
					int showValue = Convert.ToInt32(textBox1.Text);
					_delayValue = Func_CMtoMS(showValue);
				}
				else if (_delayTypeMp6x == DelayType.DelayType_in)
				{
					int showValue = Convert.ToInt32(textBox1.Text);
					_delayValue = Func_INtoMS(showValue);
				}
				else
				{
					_delayValue = Convert.ToDouble(textBox1.Text, CultureInfo.InvariantCulture);
				}
				if (_delayValue > _maxDelay)
				{
					_delayValue = _maxDelay;
				}
				else if (_delayValue < _minDelay)
				{
					_delayValue = _minDelay;
				}
			}
			catch
			{
				_delayValue = Math.Max(0, _minDelay);
			}
			SetTextShow();
			if (ValueEditedEndEvent != null)
			{
				ValueEditedEndEvent(this, _delayValue, sendToDsp);
			}
		}

		private void textBox1_Leave(object sender, System.EventArgs e)
		{
			getRightValueAndSendEvent(true);
		}

		/// <summary>
		/// Enter commits, then keeps focus with the text selected so the next value can be typed
		/// over it.
		/// </summary>
		private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (false == _enable)
			{
				return;
			}
			if (e.KeyCode == Keys.Return)
			{
				getRightValueAndSendEvent(true);
				textBox1.Focus();
				textBox1.SelectAll();
			}
			else if (e.KeyCode == Keys.Up)
			{
				if (KeyUpDownEvent != null)
				{
					// Key down, which repeats while the key is held, reports with sendToDsp false;
					// the matching key up in textBoxInt1_KeyUp reports with true.
					KeyUpDownEvent(this, true, false);
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				if (KeyUpDownEvent != null)
				{
					KeyUpDownEvent(this, false, false);
				}
			}
		}

		private void textBoxInt1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (false == _enable)
			{
				return;
			}
			if (e.KeyCode == Keys.Up)
			{
				if (KeyUpDownEvent != null)
				{
					KeyUpDownEvent(this, true, true);
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				if (KeyUpDownEvent != null)
				{
					KeyUpDownEvent(this, false, true);
				}
			}
		}

		/// <summary>
		/// Truncates toward zero, so 10 ms gives 340 cm and 1.5 ms gives 51 cm.
		/// </summary>
		public static int Func_MStoCM(double inMs)
		{
			double speed = 340;
			double tmp = inMs / 1000;
			double temp2 = tmp * speed * 100;
			return (int)temp2;
		}

		/// <summary>
		/// 1 ms gives 13.38..., which is truncated to 13.
		/// </summary>
		public static int Func_MStoIN(double inMs)
		{
			double speed = 13385.8267717;
			double tmp = inMs / 1000;
			double temp2 = tmp * speed;
			return (int)temp2;
		}
		/// <summary>
		/// Inverse of Func_MStoCM without truncation: 34 cm gives 0.34 * 1000 / 340, about 1 ms.
		/// </summary>
		public static double Func_CMtoMS(int inCm)
		{
			double speed = 339.9999999999999;
			return inCm / 100.0 * 1000 / speed;
		}
		/// <summary>
		/// 13 in gives 13000 / 13385.8..., about 0.97 ms, so 1 ms shown as 13 in reads back as
		/// about 0.97 ms when committed.
		/// </summary>
		public static double Func_INtoMS(int inIN)
		{
			double speed = 13385.8267716;
			return inIN * 1000.0 / speed;
		}


		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label label1;
		private TextBox textBox1;

		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(32, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(28, 18);
			this.label1.TabIndex = 1;
			this.label1.Text = "ms";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(0, 1);
			this.textBox1.Margin = new System.Windows.Forms.Padding(0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(34, 25);
			this.textBox1.TabIndex = 2;
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxInt1_KeyUp);
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			// 
			// TextBoxMp6xDelay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ButtonShadow;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Name = "TextBoxMp6xDelay";
			this.Size = new System.Drawing.Size(81, 28);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}

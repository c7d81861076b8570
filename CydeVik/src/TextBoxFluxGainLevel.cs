/*
 * Edits a gain level shown with one decimal in a text box placed over a picture box. GainValue
 * clamps anything assigned to it. The commit path parses the typed text, clamps it to
 * MinValue..MaxValue, rewrites it and raises ValueEditedEndEvent. Pressing Enter, leaving the box
 * or releasing an arrow commits with sendToDsp true, while arrow key-down steps by 0.1 and reports
 * with sendToDsp false. Typed characters are filtered so only a signed decimal number can be
 * entered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace CydeVik
{
	/// <summary>
	/// TextBoxFluxGainLevel 的摘要说明。
	/// </summary>
	public class TextBoxFluxGainLevel : System.Windows.Forms.UserControl
	{
		private Color _disableColor = Color.FromArgb(102, 102, 102);
		private bool _enable = true;
		private double _gainValue = 0;
		/// <summary>
		/// The defaults give a range of -20 to 10. Changing either limit does not re-clamp the
		/// current value.
		/// </summary>
		private double _maxValue = 10;
		private double _minValue = -20;
		private Color _setBackColor = Color.Black;
		private Color _textColor = Color.White;
		/// <summary>
		/// Set when the text box gains focus and cleared on the next mouse-up, so only the click
		/// that gave focus re-selects the text.
		/// </summary>
		private bool _justFocused = false;

		public delegate void ValueEditedEnd(Object sender, double value, bool sendToDsp);
		public event ValueEditedEnd ValueEditedEndEvent;

		public bool SetEnable
		{
			get
			{
				return _enable;
			}
			set
			{
				// Only the text box is enabled or disabled; no colours change.
				_enable = value;
				if (_enable == true)
				{
					textBox1.Enabled = true;
				}
				else
				{
					textBox1.Enabled = false;
				}
			}
		}

		public double GainValue
		{
			get
			{
				return _gainValue;
			}
			// Clamps on assignment: with the default range, 12 becomes 10 and shows as "10.0".
			set
			{
				if (value > _maxValue)
				{
					_gainValue = _maxValue;
				}
				else if (value < _minValue)
				{
					_gainValue = _minValue;
				}
				else
				{
					_gainValue = value;
				}
				textBox1.Text = _gainValue.ToString("F1", CultureInfo.InvariantCulture);
			}
		}

		public double MaxValue
		{
			get
			{
				return _maxValue;
			}
			set
			{
				_maxValue = value;
			}
		}

		public double MinValue
		{
			get
			{
				return _minValue;
			}
			set
			{
				_minValue = value;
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
				this.BackColor = _setBackColor;
			}
		}

		public Color TextColor
		{
			get
			{
				return _textColor;
			}
			set
			{
				_textColor = value;
				textBox1.ForeColor = _textColor;
			}
		}

		public bool FocusedStatus
		{
			get
			{
				return textBox1.Focused;
			}
		}

		public TextBoxFluxGainLevel()
		{
			InitializeComponent();
			// Making the picture box the parent draws the text box on top of it, so the locations
			// set below are relative to the picture box.
			textBox1.Parent = this.pictureBox1;
			this.pictureBox1.Location = new Point(0, 0);
			textBox1.BackColor = Color.FromArgb(38, 38, 38);
			textBox1.Location = new Point(0, 2);
			textBox1.Width = 24;
			textBox1.GotFocus += new EventHandler(TextBox1_GotFocus);
			textBox1.MouseUp += new MouseEventHandler(TextBox1_MouseUp);
			this.pictureBox1.Click += new EventHandler(PictureBox1_Click);
			// A click lands on the inner box or the picture, never on this control itself, so
			// both hand it on as this control's Click for the host's handler.
			textBox1.Click += (s, e) => OnClick(e);
		}

		private void PictureBox1_Click(object sender, EventArgs e)
		{
			textBox1.Focus();
			textBox1.SelectAll();
			OnClick(e);
		}

		private void Label1_Click(object sender, EventArgs e)
		{
			textBox1.Focus();
			textBox1.SelectAll();
		}

		private void TextBox1_MouseUp(object sender, MouseEventArgs e)
		{
			// The mouse-up that ends a focusing click would otherwise drop the selection made in
			// GotFocus, so it is re-selected once.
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
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			pictureBox1.Size = new System.Drawing.Size(this.Width, this.Height);
			// The text box fills the control less a small margin, so it grows and shrinks with the
			// control.
			textBox1.Width = this.Width - 2;
			textBox1.Height = this.Height - 2;
			textBox1.Location = new Point(1, 2);
		}

		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			this.textBox1.Font = this.Font;
		}

		protected override void OnForeColorChanged(System.EventArgs e)
		{
			base.OnForeColorChanged(e);
			textBox1.ForeColor = this.ForeColor;
			// Keeps TextColor reporting the colour actually in use.
			_textColor = this.ForeColor;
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
		/// Allows digits, backspace (8), '.' and '-', and refuses a second '.'.
		/// </summary>
		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar < '0' || e.KeyChar > '9')
			{
				if (e.KeyChar != 8 && e.KeyChar != '-' && e.KeyChar != '.')
				{
					e.Handled = true;
					return;
				}
			}
			if (e.KeyChar == '.')
			{
				if (textBox1.Text.Contains("."))
				{
					e.Handled = true;
					return;
				}
			}
			if (e.KeyChar == '-')
			{
				bool flag = false;
				// A '-' is accepted only with the caret at the start and either no '-' yet or the
				// whole text selected, so typing replaces it. For "-3" with the caret at 0 and
				// nothing selected, it is refused.
				if (textBox1.Text.Contains("-") && textBox1.SelectedText.Length != textBox1.Text.Length)
				{
					flag = true;
				}
				else if (textBox1.SelectionStart != 0)
				{
					flag = true;
				}
				if (flag)
				{
					e.Handled = true;
					return;
				}
			}
		}

		private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			double shown;
			if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				&& double.TryParse(textBox1.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out shown))
			{
				_gainValue = shown;
			}
			if (e.KeyCode == Keys.Return)
			{
				getRightValueAndSendEvent(true);
				// Keeps focus with the text selected so the next value replaces it.
				textBox1.Focus();
				textBox1.SelectAll();
			}
			else if (e.KeyCode == Keys.Up)
			{
				// At the default maximum, 10 + 0.1 is clamped back to 10 by GainValue before the
				// commit re-reads "10.0".
				_gainValue += 0.1;
				GainValue = _gainValue;
				getRightValueAndSendEvent(false);
			}
			else if (e.KeyCode == Keys.Down)
			{
				_gainValue -= 0.1;
				GainValue = _gainValue;
				getRightValueAndSendEvent(false);
			}
		}

		/// <summary>
		/// If the text does not parse, for example when it is empty or a lone "-", the value
		/// becomes 0 and the text is left as typed. The event is still raised.
		/// </summary>
		private void getRightValueAndSendEvent(bool sendToDsp)
		{
			try
			{
				_gainValue = Convert.ToDouble(textBox1.Text, CultureInfo.InvariantCulture);
				if (_gainValue > _maxValue)
				{
					_gainValue = _maxValue;
				}
				else if (_gainValue < _minValue)
				{
					_gainValue = _minValue;
				}
				textBox1.Text = _gainValue.ToString("F1", CultureInfo.InvariantCulture);
			}
			catch
			{
				_gainValue = 0;
			}
			if (ValueEditedEndEvent != null)
			{
				ValueEditedEndEvent(this, _gainValue, sendToDsp);
			}
		}

		private void textBox1_Leave(object sender, System.EventArgs e)
		{
			getRightValueAndSendEvent(true);
		}

		private void textBox1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Releasing an arrow commits the stepped value with sendToDsp true after the key-down
			// previews.
			if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
			{
				getRightValueAndSendEvent(true);
			}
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
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TextBox textBox1;

		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(87, 63);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// textBox1
			// 
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(-2, 26);
			this.textBox1.MaxLength = 5;
			this.textBox1.Name = "textBox1";
			this.textBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.textBox1.Size = new System.Drawing.Size(42, 18);
			this.textBox1.TabIndex = 2;
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			// 
			// TextBoxFluxGainLevel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.pictureBox1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "TextBoxFluxGainLevel";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}

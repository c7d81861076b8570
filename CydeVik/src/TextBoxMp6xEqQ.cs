/*
 * Edits the Q of an EQ band or a Flux pass-band filter, shown with three decimals in a text box
 * placed over a picture box. QValue clamps anything assigned to it to QMinValue..QMaxValue and
 * raises nothing. A commit parses the typed text, clamps it, rewrites it and raises
 * ValueEditedEndEvent. Pressing Enter, leaving the box or releasing an arrow commits with sendToDsp
 * true, while arrow key-down steps by 0.001 and reports with sendToDsp false. Typed characters are
 * filtered so only an unsigned decimal number can be entered.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CydeVik
{
	public class TextBoxMp6xEqQ : System.Windows.Forms.UserControl
	{
		private double _qValue = 4.3;
		/// <summary>
		/// The defaults are the EQ Q limits the DP12 accepts (0.1 to 20); the Flux filter rows set
		/// their own range per filter type. Changing either limit does not re-clamp the current
		/// value.
		/// </summary>
		private double _qMinValue = 0.1;
		private double _qMaxValue = 20;
		private Color _setBackColor = Color.Black;
		/// <summary>
		/// Set when the text box gains focus and cleared on the next mouse-up, so only the click
		/// that gave focus re-selects the text.
		/// </summary>
		private bool _justFocused = false;

		public delegate void ValueEditedEnd(Object sender, double value, bool sendToDsp);
		public event ValueEditedEnd ValueEditedEndEvent;

		public double QValue
		{
			get
			{
				return _qValue;
			}
			// Clamps on assignment: with the default range, 25 becomes 20 and shows as "20.000".
			set
			{
				if (value > _qMaxValue)
				{
					_qValue = _qMaxValue;
				}
				else if (value < _qMinValue)
				{
					_qValue = _qMinValue;
				}
				else
				{
					_qValue = value;
				}
				textBox1.Text = _qValue.ToString("F3", CultureInfo.InvariantCulture);
			}
		}

		public double QMinValue
		{
			get
			{
				return _qMinValue;
			}
			set
			{
				_qMinValue = value;
			}
		}

		public double QMaxValue
		{
			get
			{
				return _qMaxValue;
			}
			set
			{
				_qMaxValue = value;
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

		public TextBoxMp6xEqQ()
		{
			InitializeComponent();
			// Making the picture box the parent draws the text box on top of it.
			textBox1.Parent = this.pictureBox1;
			this.pictureBox1.Location = new Point(0, 0);
			textBox1.BackColor = Color.FromArgb(38, 38, 38);
			textBox1.Text = _qValue.ToString("F3", CultureInfo.InvariantCulture);
			textBox1.GotFocus += new EventHandler(TextBox1_GotFocus);
			textBox1.MouseUp += new MouseEventHandler(TextBox1_MouseUp);
			this.pictureBox1.Click += new EventHandler(PictureBox1_Click);
		}

		private void PictureBox1_Click(object sender, EventArgs e)
		{
			textBox1.Focus();
			textBox1.SelectAll();
		}

		private void TextBox1_MouseUp(object sender, MouseEventArgs e)
		{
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
		/// Allows digits, backspace (8) and one '.'.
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
			if (e.KeyChar == '.' && textBox1.Text.Contains(".") && !textBox1.SelectedText.Contains("."))
			{
				e.Handled = true;
			}
		}

		private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			double shown;
			if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				&& double.TryParse(textBox1.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out shown))
			{
				_qValue = shown;
			}
			if (e.KeyCode == Keys.Return)
			{
				getRightValueAndSendEvent(true);
				textBox1.Focus();
				textBox1.SelectAll();
			}
			else if (e.KeyCode == Keys.Up)
			{
				QValue = _qValue + 0.001;
				getRightValueAndSendEvent(false);
			}
			else if (e.KeyCode == Keys.Down)
			{
				QValue = _qValue - 0.001;
				getRightValueAndSendEvent(false);
			}
		}

		/// <summary>
		/// Text that does not parse, such as empty text or a lone ".", keeps the last value and
		/// shows it again. The event is raised either way.
		/// </summary>
		private void getRightValueAndSendEvent(bool sendToDsp)
		{
			double value;
			if (double.TryParse(textBox1.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				QValue = value;
			}
			else
			{
				QValue = _qValue;
			}
			if (ValueEditedEndEvent != null)
			{
				ValueEditedEndEvent(this, _qValue, sendToDsp);
			}
		}

		private void textBox1_Leave(object sender, System.EventArgs e)
		{
			getRightValueAndSendEvent(true);
		}

		private void textBox1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
			{
				getRightValueAndSendEvent(true);
			}
		}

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

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TextBox textBox1;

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
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// textBox1
			// 
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.MaxLength = 7;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(42, 18);
			this.textBox1.TabIndex = 1;
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			// 
			// TextBoxMp6xEqQ
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.pictureBox1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "TextBoxMp6xEqQ";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}

/*
 * Shows the phase of a Flux output as "0°" or "180°" in a text box placed over a picture box.
 * Revert180 is true for 180° and only rewrites the text when set. A commit reads the typed degrees,
 * takes the nearer of 0 and 180 (text that does not parse keeps the current phase), rewrites the
 * text and raises ValueEditedEndEvent with the phase. Pressing Enter, leaving the box or releasing
 * an arrow commits with sendToDsp true, while arrow key-down flips the phase and reports it with
 * sendToDsp false. Only digits and backspace can be typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CydeVik
{
	public class TextBoxFluxRevert180 : System.Windows.Forms.UserControl
	{
		private bool _revert180 = false;
		private Color _setBackColor = Color.Black;
		/// <summary>
		/// Set when the text box gains focus and cleared on the next mouse-up, so only the click
		/// that gave focus re-selects the text.
		/// </summary>
		private bool _justFocused = false;

		public delegate void ValueEditedEnd(Object sender, bool revert180, bool sendToDsp);
		public event ValueEditedEnd ValueEditedEndEvent;

		public bool Revert180
		{
			get
			{
				return _revert180;
			}
			set
			{
				_revert180 = value;
				textBox1.Text = _revert180 ? "180\u00B0" : "0\u00B0";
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

		public TextBoxFluxRevert180()
		{
			InitializeComponent();
			// Making the picture box the parent draws the text box on top of it.
			textBox1.Parent = this.pictureBox1;
			this.pictureBox1.Location = new Point(0, 0);
			textBox1.BackColor = Color.FromArgb(38, 38, 38);
			Revert180 = false;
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
		/// Allows digits and backspace (8) only.
		/// </summary>
		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8)
			{
				e.Handled = true;
			}
		}

		private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				getRightValueAndSendEvent(true);
				textBox1.Focus();
				textBox1.SelectAll();
			}
			else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				Revert180 = !_revert180;
				getRightValueAndSendEvent(false);
			}
		}

		/// <summary>
		/// The typed degrees are read without the degree sign; 90 and above count as 180. Text
		/// that does not parse, such as empty text, keeps the current phase. The event is raised
		/// either way.
		/// </summary>
		private void getRightValueAndSendEvent(bool sendToDsp)
		{
			int degree;
			if (int.TryParse(textBox1.Text.TrimEnd('\u00B0'), out degree))
			{
				Revert180 = degree >= 90;
			}
			else
			{
				Revert180 = _revert180;
			}
			if (ValueEditedEndEvent != null)
			{
				ValueEditedEndEvent(this, _revert180, sendToDsp);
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
			this.textBox1.MaxLength = 4;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(42, 18);
			this.textBox1.TabIndex = 1;
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			// 
			// TextBoxFluxRevert180
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.pictureBox1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "TextBoxFluxRevert180";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}

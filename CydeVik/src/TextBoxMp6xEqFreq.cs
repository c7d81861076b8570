/*
 * Edits an integer frequency in hertz, drawn over a picture box that fills the control. Pressing
 * Enter, leaving the box or releasing an arrow key commits with sendToDsp true, while each arrow
 * key-down steps the value by 1 and reports it with sendToDsp false. Every commit parses the text,
 * clamps it to MinValue..MaxValue, writes it back and raises ValueEditedEndEvent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CydeVik
{
	/// <summary>
	/// TextBoxMp6xEqFreq 的摘要说明。
	/// </summary>
	public class TextBoxMp6xEqFreq : System.Windows.Forms.UserControl
	{
		private Color _disableColor = Color.FromArgb(102, 102, 102);
		private bool _enable = true;
		private int _freqValue = 100;
		private int _minValue = 20;
		/// <summary>
		/// The default range matches the limits the designer gives textBoxInt1. Changing these
		/// properties does not change that control's own MinValue and MaxValue.
		/// </summary>
		private int _maxValue = 20000;
		private Color _setBackColor = Color.Black;
		private Color _textColor;

		public delegate void ValueEditedEnd(Object sender, int value, bool sendToDsp);
		public event ValueEditedEnd ValueEditedEndEvent;

		public bool SetEnable
		{
			get
			{
				return _enable;
			}
			set
			{
				// Re-enabling restores the label to this control's ForeColor.
				_enable = value;
				if (_enable == true)
				{
					textBoxInt1.Enabled = true;
					label1.ForeColor = _textColor;
				}
				else
				{
					textBoxInt1.Enabled = false;
					label1.ForeColor = _disableColor;
				}
			}
		}

		public int FreqValue
		{
			get
			{
				return _freqValue;
			}
			// Not clamped here; the next commit clamps it.
			set
			{
				_freqValue = value;
				textBoxInt1.Text = _freqValue.ToString();
			}
		}

		public int MinValue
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

		public int MaxValue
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

		public Color SetBackColor
		{
			get
			{
				return _setBackColor;
			}
			set
			{
				_setBackColor = value;
				textBoxInt1.BackColor = _setBackColor;
				this.label1.BackColor = _setBackColor;
				this.BackColor = _setBackColor;
			}
		}

		/// <summary>
		/// Colours the number and the Hz label. While the control is disabled the label keeps the
		/// disabled colour and takes this one when it is enabled again.
		/// </summary>
		public Color TextColor
		{
			get
			{
				return _textColor;
			}
			set
			{
				_textColor = value;
				textBoxInt1.ForeColor = _textColor;
				if (_enable)
				{
					this.label1.ForeColor = _textColor;
				}
			}
		}

		public bool FocusedStatus
		{
			get
			{
				return textBoxInt1.Focused;
			}
		}

		public TextBoxMp6xEqFreq()
		{
			InitializeComponent();
			_textColor = this.ForeColor;
			textBoxInt1.BackColor = Color.FromArgb(38, 38, 38);
			textBoxInt1.Location = new Point(2, 2);
			textBoxInt1.Width = 30;
			this.label1.BackColor = Color.FromArgb(38, 38, 38);
			this.label1.Location = new Point(32, 2);
			// Clicks on the control, the label or the background picture all move focus into the
			// box with its text selected. A click lands on the label, the picture or the box, never
			// on this control itself, so each hands it on as this control's Click for the host.
			this.Click += new EventHandler(TextBoxMp6xEqFreq_Click);
			this.label1.Click +=new EventHandler(Label1_Click);
			this.pictureBox1.Click +=new EventHandler(PictureBox1_Click);
			this.textBoxInt1.Click += (s, e) => OnClick(e);
		}

		private void PictureBox1_Click(object sender, EventArgs e)
		{
			textBoxInt1.Focus();
			textBoxInt1.SelectAll();
			OnClick(e);
		}

		private void Label1_Click(object sender, EventArgs e)
		{
			textBoxInt1.Focus();
			textBoxInt1.SelectAll();
			OnClick(e);
		}

		/// <summary>
		/// A click inside the box that already has focus keeps the caret where it was put.
		/// </summary>
		private void TextBoxMp6xEqFreq_Click(object sender, System.EventArgs e)
		{
			if (textBoxInt1.Focused) return;
			textBoxInt1.Focus();
			textBoxInt1.SelectAll();
		}
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			// Keeps the background picture covering the whole control.
			pictureBox1.Size = new System.Drawing.Size(this.Width, this.Height);
		}

		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			textBoxInt1.Font = this.Font;
			this.label1.Font = this.Font;
		}

		/// <summary>
		/// Keeps the text and, while enabled, the Hz label in the control's ForeColor.
		/// </summary>
		protected override void OnForeColorChanged(System.EventArgs e)
		{
			base.OnForeColorChanged(e);
			textBoxInt1.ForeColor = this.ForeColor;
			this.label1.ForeColor = _enable ? this.ForeColor : _disableColor;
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
		/// Text that does not parse as an integer, such as empty text, falls back to
		/// textBoxInt1.MinValue (20 as designed) and is left as typed. The event is raised either
		/// way.
		/// </summary>
		private void getRightValueAndSendEvent(bool sendToDsp)
		{
			try
			{
				_freqValue = Convert.ToInt32(textBoxInt1.Text);
				if (_freqValue > _maxValue)
				{
					_freqValue = _maxValue;
				}
				else if (_freqValue < _minValue)
				{
					_freqValue = _minValue;
				}
				textBoxInt1.Text = _freqValue.ToString();
			}
			catch
			{
				_freqValue = textBoxInt1.MinValue;
			}
			if (ValueEditedEndEvent != null)
			{
				ValueEditedEndEvent(this, _freqValue, sendToDsp);
			}
		}

		/// <summary>
		/// Arrow steps start from the shown text when it is a number, else from _freqValue. At
		/// 20000 the up arrow writes 20001, which the commit clamps back to 20000.
		/// </summary>
		private void textBoxInt1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			int shown;
			if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && int.TryParse(textBoxInt1.Text, out shown))
			{
				_freqValue = shown;
			}
			if (e.KeyCode == Keys.Return)
			{
				getRightValueAndSendEvent(true);
			}
			else if (e.KeyCode == Keys.Up)
			{
				_freqValue += 1;
				textBoxInt1.Text = _freqValue.ToString();
				getRightValueAndSendEvent(false);
			}
			else if (e.KeyCode == Keys.Down)
			{
				_freqValue -= 1;
				textBoxInt1.Text = _freqValue.ToString();
				getRightValueAndSendEvent(false);
			}
		}

		private void textBoxInt1_Leave(object sender, System.EventArgs e)
		{
			getRightValueAndSendEvent(true);
		}

		/// <summary>
		/// Releasing an arrow sends the stepped value with sendToDsp true after the key-down
		/// previews.
		/// </summary>
		private void textBoxInt1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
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
		private TextBoxInt textBoxInt1;
		private System.Windows.Forms.Label label1;

		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextBoxMp6xEqFreq));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxInt1 = new CydeVik.TextBoxInt();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(105, 63);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(52, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(23, 15);
			this.label1.TabIndex = 2;
			this.label1.Text = "Hz";
			// 
			// textBoxInt1
			// 
			this.textBoxInt1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxInt1.CanBeNegtive = true;
			this.textBoxInt1.Location = new System.Drawing.Point(3, 16);
			this.textBoxInt1.MaxLength = 5;
			this.textBoxInt1.MaxValue = 20000;
			this.textBoxInt1.MinValue = 20;
			this.textBoxInt1.Name = "textBoxInt1";
			this.textBoxInt1.Size = new System.Drawing.Size(42, 18);
			this.textBoxInt1.TabIndex = 1;
			this.textBoxInt1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxInt1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInt1_KeyDown);
			this.textBoxInt1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxInt1_KeyUp);
			this.textBoxInt1.Leave += new System.EventHandler(this.textBoxInt1_Leave);
			// 
			// TextBoxMp6xEqFreq
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxInt1);
			this.Controls.Add(this.pictureBox1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "TextBoxMp6xEqFreq";
			this.Size = new System.Drawing.Size(129, 75);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}

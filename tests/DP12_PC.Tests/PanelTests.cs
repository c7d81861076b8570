using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CydeVik;
using LibUsbDotNet.Simulated;
using Xunit;

namespace DP12_PC.Tests
{
    /// <summary>
    /// The MP6X main panel (jobs J16-J29): each control driven as a user drives it, checked in the
    /// panel's settings, then as the device gives it back to a new start of the program, then after
    /// a save and open of a config file.
    /// </summary>
    public partial class PanelTests
    {
        // ---- running the program ----

        static Form1 open;
        static readonly List<string> files = new List<string>();

        /// <summary>Starts Form1 on a factory device, waits for its read and runs body on it.</summary>
        static void Panel(Action<Form1> body) => Ui.Run(() =>
        {
            try
            {
                open = Read(Ui.Start());
                body(open);
            }
            finally
            {
                if (open != null && !open.IsDisposed) Ui.Close(open);
                open = null;
                foreach (var file in files) File.Delete(file);
                files.Clear();
            }
        });

        static Form1 Read(Form1 form)
        {
            var status = (UsbStatus)Ui.Get(form, "usbShow");
            Ui.Until(() => status.UsbStatusValue == UsbStatus.Enum_UsbStatus.USB_ReadSuccecss);
            Ui.Pump(100);
            return form;
        }

        /// <summary>
        /// The value as the panel holds it now, as a new start of the program reads it from the
        /// device, and as a config file saved now and opened in a new start gives it (the file
        /// keeps no EQ bypass and no main mute: <paramref name="notInFile"/> is checked on the device only).
        /// </summary>
        static void Survives(Func<Form1, object> value, Func<Form1, object> notInFile = null)
        {
            object shown = value(open);
            DeviceGives(g => (value(g), notInFile?.Invoke(g)));

            string path = Path.Combine(Path.GetTempPath(), "panel-" + Guid.NewGuid().ToString("N") + ".idsp");
            files.Add(path);
            Ui.Call(open, "FuncCopyCurrentCfgToSaveParam");
            Ui.Call(open, "ChangeParamSaveFileName", path);
            Ui.Close(open);
            open = Read(Ui.Start());
            Ui.Call(open, "ChangeReadConfigFileNameAndPath", path);
            Ui.Call(open, "ChangeCurrentUiStatus");
            Assert.Equal(shown, value(open));
        }

        /// <summary>The value as the panel holds it now and as a new start of the program reads it from the device.</summary>
        static void DeviceGives(Func<Form1, object> value)
        {
            object shown = value(open);
            Ui.Close(open);
            open = new Form1();
            open.Show();
            Ui.Until(() => (bool)Ui.Get(open, "bWindowOpen"));
            Assert.Equal(shown, value(Read(open)));
        }

        // ---- the panel's settings ----

        static DP12_SetData Dp(Form1 f) => (DP12_SetData)Ui.Get(f, "mDP12SetData");
        static MP6X_SetData Mp(Form1 f) => (MP6X_SetData)Ui.Get(f, "mMP6XSetData");
        static DP12_OutputSet Out(Form1 f, int path, int mem = -1) => Dp(f).mDp12OutputSet[mem < 0 ? Dp(f).mMemory : mem, path];
        static T C<T>(Form1 f, string field) => (T)Ui.Get(f, field);
        static Control Main(Form1 f) => C<Control>(f, "picMP6X_MainPannel");
        static string F1(double v) => v.ToString("F1");

        // ---- driving the controls as a user does ----

        /// <summary>A left click on the control the mouse is over: down, click, mouse click, up, as
        /// the window system raises them (a long-press button acts on the release).</summary>
        static void Click(Control c, int x = 2, int y = 2)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Ui.Call(c, "OnMouseDown", e);
            Ui.Call(c, "OnClick", e);
            Ui.Call(c, "OnMouseClick", e);
            Ui.Call(c, "OnMouseUp", e);
        }

        /// <summary>A click at a point of a container reaches the topmost visible control there; a
        /// disabled control leaves it to its parent.</summary>
        static void ClickAt(Control parent, Point p)
        {
            Control target = parent;
            for (Control hit; (hit = target.Controls.Cast<Control>().FirstOrDefault(c => c.Visible && c.Bounds.Contains(p))) != null && hit.Enabled; target = hit)
                p.Offset(-hit.Left, -hit.Top);
            Click(target, p.X, p.Y);
        }

        /// <summary>Clicks the middle of a control through its container, as the mouse does.</summary>
        static void ClickOn(Control c) =>
            ClickAt(c.Parent, new Point(c.Left + c.Width / 2, c.Top + c.Height / 2));

        static TextBox Box(Control c) => c as TextBox ?? c.Controls.Cast<Control>().Select(Box).FirstOrDefault(b => b != null);

        /// <summary>Types text into the control's text box and presses Enter.</summary>
        static void Type(Control c, string text)
        {
            var box = Box(c);
            box.Text = text;
            Ui.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        /// <summary>Presses and releases a key in the control's text box.</summary>
        static void Key(Control c, Keys key)
        {
            var box = Box(c);
            Ui.Call(box, "OnKeyDown", new KeyEventArgs(key));
            Ui.Call(box, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>Holds an arrow key on a slider for some steps, then releases it.</summary>
        static void Slide(TrackBarMp6xVolume bar, Keys key, int steps)
        {
            for (int i = 0; i < steps; i++)
                Ui.Call(bar, "ProcessCmdKey", new Message(), key);
            Ui.Call(bar, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>Opens a drop-down picker of the panel (it shows its menu) and clicks an entry.</summary>
        static ToolStripItem Pick(Form1 f, ComboBoxNew combo, string menu, int index, bool click = true)
        {
            ClickOn(combo);
            var strip = C<ContextMenuStrip>(f, menu);
            var item = strip.Items[index];
            if (click) item.PerformClick();
            strip.Close();
            return item;
        }

        static void Tab(Form1 f, int index) => ClickOn(C<ButtonM[]>(f, "button_mp6x_main_switch")[index]);
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LibUsbDotNet.Simulated;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DP12_PC.Tests
{
    /// <summary>
    /// Runs the tests' Windows Forms work on one STA thread, reaches Form1's private members, and
    /// answers the modal dialogs and message boxes that a job opens.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static Control marshal;
        static Exception startError;

        static Ui()
        {
            // Mono's file dialog opens in the folder it last showed (~/.mono/mwf_config); one since deleted stops it
            // on a "does not exist" message box that no test answers. The tests' file dialogs open in the temp folder.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue", All)
                .Invoke(null, new object[] { "FileDialog", "LastFolder", System.IO.Path.GetTempPath() });
            var t = new Thread(() =>
            {
                // The test host lets an exception end a thread silently: one here is kept for the report.
                try { marshal = new Control(); marshal.CreateControl(); }
                catch (Exception e) { startError = e; }
                foreach (var a in work.GetConsumingEnumerable()) a();
            }) { IsBackground = true };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        // A body that has not ended by then (a dialog nobody answers, a wait that never returns) fails its test,
        // naming the open forms and where the Ui thread stands, instead of holding the whole run.
        static readonly TimeSpan Limit = TimeSpan.FromMinutes(2);
        static string held;

        public static void Run(Action body)
        {
            if (held != null) throw new TimeoutException("the Ui thread is still held: " + held);
            Exception error = null;
            var done = new ManualResetEventSlim();   // not disposed: a body past the limit still sets it
            work.Add(() => { try { body(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            if (done.Wait(Limit)) { if (error != null) throw new Exception(error.Message, error); return; }
            string report = marshal == null ? "the Ui thread could not make a control: " + startError : null;
            for (int i = 0; i < 30 && !done.IsSet && marshal != null; i++)
            {
                // Runs in whatever message loop the Ui thread is in, a dialog's too; each pass closes the top dialog.
                marshal.BeginInvoke((Action)(() =>
                {
                    if (report == null) report = string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name
                        + (f.Modal ? " (modal) " : " ") + (Modal.IsBox(f) ? Modal.Text(f) : f.Text))) + " at " + Environment.StackTrace;
                    var modal = TopModal();
                    if (modal != null) modal.DialogResult = DialogResult.Cancel;
                }));
                done.Wait(1000);
            }
            report = report ?? "not pumping (blocked outside a message loop)";
            if (!done.IsSet) held = report;
            throw new TimeoutException("no end after " + Limit + ": " + report, error);
        }

        /// <summary>Makes and shows Form1 as Program does, with the simulated DSP reset, and waits for its start read.</summary>
        public static Form1 Start()
        {
            answers.Clear();
            SimulatedDsp.Reset();
            var form = new Form1();
            form.Show();
            Until(() => (bool)Get(form, "bWindowOpen"));
            Pump(300);
            return form;
        }

        /// <summary>As Start, but runs <paramref name="beforeShow"/> once the old answers are cleared (to queue answers
        /// for dialogs the start read opens), and resets the simulated DSP only when <paramref name="resetDsp"/>
        /// (false: the device keeps what an earlier session wrote, as when the program is started again).</summary>
        public static Form1 StartWith(Action beforeShow, bool resetDsp = true)
        {
            answers.Clear();
            if (resetDsp) SimulatedDsp.Reset();
            beforeShow?.Invoke();
            watcher.Enabled = true;
            var form = new Form1();
            form.Show();
            Until(() => (bool)Get(form, "bWindowOpen"));
            Pump(300);
            return form;
        }

        /// <summary>Closes Form1, answering a save prompt with No.</summary>
        public static void Close(Form1 form)
        {
            Answer(f => f.DialogResult = DialogResult.No);
            form.Close();
            Pump(200);
            answers.Clear();
            // The program subscribes a new UsbInterface to the static notifier at each start and
            // never unsubscribes; the closed form's handler must not hear the next test's device.
            var notifier = UsbInterface.UsbDeviceNotifier;
            notifier.GetType().GetField("OnDeviceNotify", All).SetValue(notifier, null);
        }

        /// <summary>The next modal form opened gets this handler; it must close the form.</summary>
        public static void Answer(Action<Form> handler) => answers.Enqueue(handler);

        static Form TopModal() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);

        static readonly System.Windows.Forms.Timer watcher = MakeWatcher();
        static System.Windows.Forms.Timer MakeWatcher()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var modal = TopModal();
                if (modal != null && answers.Count > 0)
                    answers.Dequeue()(modal);
            };
            return timer;
        }

        public static void Pump(int ms)
        {
            watcher.Enabled = true;
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(5); }
        }

        public static void Until(Func<bool> condition, int ms = 15000)
        {
            watcher.Enabled = true;
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static object Get(object o, string name)
        {
            var t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All);
                if (f != null) return f.GetValue(o is Type ? null : o);
                var p = t.GetProperty(name, All);
                if (p != null) return p.GetValue(o is Type ? null : o);
            }
            throw new MissingMemberException(name);
        }

        public static void Set(object o, string name, object value)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All);
                if (f != null) { f.SetValue(o, value); return; }
                var p = t.GetProperty(name, All);
                if (p != null) { p.SetValue(o, value); return; }
            }
            throw new MissingMemberException(name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            var t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(o is Type ? null : o, args);
            }
            throw new MissingMethodException(name);
        }

        /// <summary>Types a key chord (xdotool syntax, e.g. "ctrl+alt+y") into the active form through the X server,
        /// so the program sees real key events and modifier state.</summary>
        public static void Keys(Form form, string chord)
        {
            form.Activate();
            Pump(200);
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "key " + chord) { UseShellExecute = false });
            while (!p.HasExited) Pump(20);
            Pump(200);
        }

        /// <summary>Answers an Open/Save file dialog (Mono runs it as a modal form) as the user does:
        /// types <paramref name="path"/> into its file name box and presses its Open/Save button.</summary>
        public static void FileDialog(Form modal, string path)
        {
            var dialog = Get(modal, "owner");
            ((ComboBox)Get(dialog, "fileNameComboBox")).Text = path;
            ((Button)Get(dialog, "openSaveButton")).PerformClick();
        }

        /// <summary>Clicks a menu item of the File menu, found by its field name.</summary>
        public static void Menu(Form1 form, string item) => ((ToolStripMenuItem)Get(form, item)).PerformClick();
    }
}

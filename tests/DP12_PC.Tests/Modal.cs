using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DP12_PC.Tests
{
    /// <summary>
    /// Ordered answers for the modal forms a job opens, each waiting for the form it is meant for:
    /// a modal form that does not match the next answer (say a progress dialog) is left alone.
    /// Built on Ui.Answer; call Reset after Ui.Start.
    /// </summary>
    static class Modal
    {
        static readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> pending = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        static bool armed;

        public static void Reset() { pending.Clear(); armed = false; }

        /// <summary>Answers still waiting for their form.</summary>
        public static int Pending => pending.Count;

        public static void When(Func<Form, bool> match, Action<Form> handler)
        {
            pending.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(match, handler));
            if (!armed) Arm();
        }

        static void Arm()
        {
            armed = true;
            Ui.Answer(f =>
            {
                armed = false;
                if (pending.Count > 0 && pending.Peek().Key(f)) pending.Dequeue().Value(f);
                if (pending.Count > 0 && !armed) Arm();
            });
        }

        public static bool IsBox(Form f) => f.GetType().Name == "MessageBoxForm";
        public static string Text(Form box) => (string)Ui.Get(box, "msgbox_text");

        /// <summary>Answers the next message box with <paramref name="result"/>, noting its text in <paramref name="seen"/>.</summary>
        public static void Box(DialogResult result, List<string> seen = null) =>
            When(IsBox, f => { seen?.Add(Text(f)); f.DialogResult = result; });

        /// <summary>Answers the next form of type T.</summary>
        public static void Form<T>(Action<T> handler) where T : Form => When(f => f is T, f => handler((T)f));

        /// <summary>File menu "Read config from DSP", first shown by Ctrl+Alt+Y.</summary>
        public static void ReadConfigFromDsp(Form1 form)
        {
            if (!((ToolStripMenuItem)Ui.Get(form, "readConfigFromDSPToolStripMenuItem")).Available) Ui.Keys(form, "ctrl+alt+y");
            Ui.Menu(form, "readConfigFromDSPToolStripMenuItem");
        }

        /// <summary>"Read config from DSP" finds the device equal to the panel: it opens no message box (one is answered No).</summary>
        public static void ReadAsksNothing(Form1 form)
        {
            var prompts = new List<string>();
            Reset();
            Box(DialogResult.No, prompts);
            Box(DialogResult.No, prompts);
            ReadConfigFromDsp(form);
            Reset();
            Xunit.Assert.Empty(prompts);
        }

        /// <summary>Clicks a control (a ButtonM too, which is no Button) as the mouse would.</summary>
        public static void Click(Control c) => Ui.Call(c, "OnClick", EventArgs.Empty);
    }
}

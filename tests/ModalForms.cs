using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the modal forms that a user's action opens, for the add-in tests: a WinForms timer
    /// started here ticks inside their modal loops, on the UI thread, and hands the newest open
    /// modal form to the next step once it is another form than the last step was given. The text
    /// of each message box (a managed form under Mono) is kept in Messages. A form no step is left
    /// for is closed, so that a test fails instead of hanging.
    /// </summary>
    internal sealed class ModalForms : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };

        private readonly Queue<Action<Form>> steps;

        private Form lastForm;

        public ModalForms(params Action<Form>[] steps)
        {
            this.steps = new Queue<Action<Form>>(steps);
            this.timer.Tick += this.Tick;
            this.timer.Start();
        }

        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// A step that presses the button of this text, such as a message box's OK, Yes or No.
        /// </summary>
        public static Action<Form> Press(string buttonText)
        {
            return form => form.Controls.OfType<Button>().Single(button => button.Text == buttonText).PerformClick();
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }

        private void Tick(object sender, EventArgs e)
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(open => open.Modal && open.Visible);
            if (form == null || form == this.lastForm)
            {
                return;
            }

            this.lastForm = form;
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (text != null)
            {
                this.Messages.Add((string)text.GetValue(form));
            }

            // Posted, so that the step runs in the form's own modal loop and this tick returns.
            form.BeginInvoke(this.steps.Count > 0 ? this.steps.Dequeue() : unanswered => unanswered.Close(), form);
        }
    }
}

/*
 * Shows a fixed dialog with two labels, a progress bar and two buttons while a caller-supplied
 * work runs on a background thread. The work gets this form and its data, and reports through
 * Label1Text, Label3Text and Progress, which pass their updates to the UI thread. The result the
 * work returns closes the dialog. Cancelling sets a flag that the work sees in Progress's return
 * value; if the work has not started yet, the dialog closes at once.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Dalderio.Libraries.IOControls
{
    /// <summary>
    /// Runs a work on a worker thread and shows its progress; the dialog closes with the work's
    /// result. With WaitStart the work begins when the user presses "Inizia".
    /// </summary>
    public class FormProgressShow : Form
    {
        Func<FormProgressShow, Object, DialogResult> _Work;
        Object _Data;
        /// <summary>
        /// Written on the UI thread by the cancel button and read on the worker thread in Progress,
        /// hence volatile.
        /// </summary>
        volatile bool _Cancelled;
        volatile bool _Running;

        Label _Label1 = new Label();
        Label _Label3 = new Label();
        ProgressBar _Progress = new ProgressBar();
        Button _Start = new Button();
        Button _Cancel = new Button();

        public FormProgressShow(Func<FormProgressShow, Object, DialogResult> Work, Object Data, bool WaitStart)
        {
            _Work = Work;
            _Data = Data;

            ClientSize = new Size(400, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            _Label1.SetBounds(10, 10, 380, 20);
            _Label1.Font = new Font(Font, FontStyle.Bold);
            _Label3.SetBounds(10, 35, 380, 20);
            _Progress.SetBounds(10, 60, 380, 20);
            _Start.SetBounds(230, 95, 75, 25);
            _Start.Text = "Inizia";
            _Start.Click += delegate { Start(); };
            _Cancel.SetBounds(315, 95, 75, 25);
            _Cancel.Text = "Annulla";
            _Cancel.Click += _Cancel_Click;
            Controls.AddRange(new Control[] { _Label1, _Label3, _Progress, _Start, _Cancel });

            // Without WaitStart the start button stays disabled and the work begins once the form
            // is first shown, when its window handle already exists for BeginInvoke.
            if (!WaitStart)
            {
                _Start.Enabled = false;
                Shown += delegate { Start(); };
            }
        }

        void Start()
        {
            _Start.Enabled = false;
            _Running = true;
            Thread Worker = new Thread(delegate()
            {
                DialogResult Result = _Work(this, _Data);
                // BeginInvoke posts the result to the UI thread without making the worker wait;
                // setting DialogResult there closes a modal dialog.
                BeginInvoke(new Action(delegate { DialogResult = Result; }));
            });
            Worker.IsBackground = true;
            Worker.Start();
        }

        void _Cancel_Click(object sender, EventArgs e)
        {
            // A running work sees it at its next Progress call and ends the dialog itself.
            _Cancelled = true;
            if (!_Running)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        void OnUiThread(Action Action)
        {
            if (InvokeRequired)
            {
                // Invoke makes the worker wait until the UI update has run.
                Invoke(Action);
            }
            else
            {
                Action();
            }
        }

        public void Label1Text(string Text)
        {
            OnUiThread(delegate { _Label1.Text = Text; });
        }

        public void Label3Text(string Text)
        {
            OnUiThread(delegate { _Label3.Text = Text; });
        }

        /// <summary>
        /// Shows the percentage done; returns Cancel once "Annulla" was pressed, else OK.
        /// </summary>
        public DialogResult Progress(int Percent)
        {
            // ProgressBar.Value throws outside Minimum to Maximum, by default 0 to 100.
            OnUiThread(delegate { _Progress.Value = Percent; });
            return _Cancelled ? DialogResult.Cancel : DialogResult.OK;
        }
    }
}

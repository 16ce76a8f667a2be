/*
 * Main window of the tool. Its menus load and save the calibration data, read it from the device
 * or send it there through a progress dialog, edit the port settings, open the trace and show
 * graphs, and a status bar shows the port and the serial numbers in hand. Every menu reaches the
 * data through the Data property, which reads FactoryProcedure.ApplicationData on each use, so it
 * follows whatever that holds at the moment. The constructor starts the application before
 * building anything, and closing the form ends it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Dalderio.Common;
using Dalderio.Libraries.IOControls;

namespace Dalderio.Tools.FactoryManager
{
    /// <summary>
    /// Main window: works on FactoryProcedure.ApplicationData, that is the data in hand and the
    /// serial channel opened by Execute_ApplicationInit.
    /// </summary>
    public class FormFactoryMain : Form
    {
        MenuStrip _Menu = new MenuStrip();
        StatusStrip _Status = new StatusStrip();
        ToolStripStatusLabel _StatusText = new ToolStripStatusLabel();

        public FormFactoryMain(string ComToUse)
        {
            // Runs before anything reads Data: ShowStatus at the end of the constructor already
            // asks the channel whether it is open.
            FactoryProcedure.Execute_ApplicationInit(ComToUse);

            ToolStripMenuItem File = new ToolStripMenuItem("&File");
            File.DropDownItems.Add("&Apri...", null, delegate { OpenFile(); });
            File.DropDownItems.Add("&Salva...", null, delegate { SaveFile(); });
            File.DropDownItems.Add(new ToolStripSeparator());
            File.DropDownItems.Add("&Esci", null, delegate { Close(); });

            ToolStripMenuItem Target = new ToolStripMenuItem("&Periferica");
            Target.DropDownItems.Add("&Leggi Dati di Taratura", null, delegate { ReadTarget(); });
            Target.DropDownItems.Add("&Invia Dati di Taratura", null, delegate { SendTarget(); });
            Target.DropDownItems.Add(new ToolStripSeparator());
            Target.DropDownItems.Add("Impostazioni &Porta...", null, delegate { SetupPort(); });
            Target.DropDownItems.Add("&Traccia", null, delegate { ShowTrace(); });

            // Each click opens a new graph window on the DB_Factory that Data holds at that
            // moment.
            ToolStripMenuItem Graphs = new ToolStripMenuItem("&Grafici", null, delegate { new FormGraphicData(Data.DB_Factory).Show(this); });

            _Menu.Items.AddRange(new ToolStripItem[] { File, Target, Graphs });
            _Status.Items.Add(_StatusText);
            Controls.Add(_Menu);
            Controls.Add(_Status);
            MainMenuStrip = _Menu;
            Text = "Dalderio Factory Manager";
            ClientSize = new Size(640, 400);
            // Ends the application when the window closes, pairing the init call at the start of
            // the constructor.
            FormClosed += delegate { FactoryProcedure.Execute_ApplicationClose(); };
            ShowStatus();
        }

        DataUsed Data
        {
            get { return FactoryProcedure.ApplicationData; }
        }

        void ShowStatus()
        {
            _StatusText.Text = String.Format("Porta: {0} ({1})    N. Seriale: {2}    Scheda: {3}",
                Data.ChannelIO.PortName, Data.ChannelIO.IsActive() ? "aperta" : "chiusa",
                Data.DB_Factory.Target.SerialNumber, Data.DB_Factory.Target.BoardSerialNumber);
        }

        #region File
        void OpenFile()
        {
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FactoryProcedure.File_ReadFactoryData(Data, Dialog.FileName);
                    // Refreshes the status bar, because the loaded file may carry other serial
                    // numbers.
                    ShowStatus();
                }
            }
        }

        void SaveFile()
        {
            using (SaveFileDialog Dialog = new SaveFileDialog())
            {
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Writes the data file and the .html report beside it.
                    FactoryProcedure.File_SaveFactoryData(Data, Dialog.FileName);
                }
            }
        }
        #endregion

        #region Periferica
        /// <summary>
        /// Runs Action in a modal progress dialog and returns how that dialog closed; the wrapper
        /// adapts Action to the dialog's callback, which passes Data back as a plain object.
        /// </summary>
        DialogResult RunOnTarget(Func<DataUsed, FormProgressShow, DialogResult> Action, string Title)
        {
            using (FormProgressShow Fwork = new FormProgressShow(delegate(FormProgressShow form, Object data) { return Action((DataUsed)data, form); }, Data, true))
            {
                Fwork.Text = "Configuratore DALDERIO";
                Fwork.Label1Text(Title);
                Fwork.Label3Text("Collegare il cavo e premere inizia !");
                Fwork.StartPosition = FormStartPosition.CenterParent;
                return Fwork.ShowDialog(this);
            }
        }

        void ReadTarget()
        {
            // The dialog result is not needed here; the status bar is refreshed in any case to
            // show what was read.
            RunOnTarget(FactoryProcedure.Target_ReadFactoryData, "Lettura Dati di Taratura dalla Periferica");
            ShowStatus();
        }

        void SendTarget()
        {
            // As on the command line, the flash is written only after a complete send.
            if (RunOnTarget(FactoryProcedure.Target_SendFactoryData, "Trasferimento Dati di Taratura sulla Periferica") == DialogResult.OK)
            {
                FactoryProcedure.Execute_TargetFlashFactoryData();
            }
        }

        void SetupPort()
        {
            using (Form Dialog = new Form())
            {
                FlowLayoutPanel Setup = new FlowLayoutPanel();
                Setup.Dock = DockStyle.Fill;
                foreach (IApplyCancel Item in Data.DeviceIO.SetupControls)
                {
                    // Shows the values stored now, which the command line may have changed.
                    Item.Cancel();
                    Setup.Controls.Add((Control)Item);
                }
                FlowLayoutPanel Buttons = new FlowLayoutPanel();
                Buttons.Dock = DockStyle.Bottom;
                Buttons.FlowDirection = FlowDirection.RightToLeft;
                Buttons.Height = 35;
                // With the right-to-left flow, the first button added, Annulla, lands rightmost
                // and OK lands to its left.
                Button Cancel = new Button();
                Cancel.Text = "Annulla";
                Cancel.DialogResult = DialogResult.Cancel;
                Button Ok = new Button();
                Ok.Text = "OK";
                Ok.DialogResult = DialogResult.OK;
                Buttons.Controls.Add(Cancel);
                Buttons.Controls.Add(Ok);
                Dialog.Controls.Add(Setup);
                Dialog.Controls.Add(Buttons);
                Dialog.AcceptButton = Ok;
                Dialog.CancelButton = Cancel;
                Dialog.Text = "Impostazioni Porta";
                Dialog.ClientSize = new Size(340, 250);
                Dialog.StartPosition = FormStartPosition.CenterParent;

                bool Confirmed = (Dialog.ShowDialog(this) == DialogResult.OK);
                // The controls belong to the driver: they must outlive this dialog.
                Setup.Controls.Clear();
                // Runs only after the dialog has closed: OK stores every control's edits, while
                // any other close puts the stored values back into the controls for the next
                // opening.
                foreach (IApplyCancel Item in Data.DeviceIO.SetupControls)
                {
                    if (Confirmed)
                        Item.Apply();
                    else
                        Item.Cancel();
                }
                if (Confirmed)
                {
                    // Reopens the channel so that the new settings take effect; the channel is
                    // left untouched when the dialog is cancelled.
                    Data.DeviceIO.Deactivate();
                    Data.DeviceIO.Activate();
                }
            }
            ShowStatus();
        }

        void ShowTrace()
        {
            // The window is modeless and owned by this form; a control can have only one parent,
            // so adding the trace controls here moves them out of any trace window opened before.
            Form Window = new Form();
            Window.Text = "Traccia";
            Window.ClientSize = new Size(640, 360);
            foreach (IApplyCancel Item in Data.DeviceIO.TraceControls)
            {
                ((Control)Item).Dock = DockStyle.Fill;
                Window.Controls.Add((Control)Item);
            }
            Window.Show(this);
        }
        #endregion
    }
}

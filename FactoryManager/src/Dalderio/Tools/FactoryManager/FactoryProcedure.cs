/*
 * Moves factory calibration data between a device on a serial link, files on disk and DBFactory
 * objects, with Windows Forms dialogs for progress and errors. Execute_ApplicationInit builds the
 * shared ApplicationData with a serial driver, and the other Execute_ methods and the doTargetRead
 * and doTargetSend workers read that state, so init must run first. A target read or write goes
 * through db.ListTargetData one section at a time, with one get or set command per section passed
 * to MsgSendReceive with 1000 and 3. Progress is shown through FormProgressShow, which the workers
 * poll until it returns something other than None. The File_ and Target_ methods do the same work
 * on a DataUsed passed in by the caller and keep their results in its DB_Factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using Dalderio.Drivers.Common;
using Dalderio.Drivers.Serial;

using Dalderio.Libraries.DBFactory;
using Dalderio.Libraries.IOCommands;
using Dalderio.Libraries.IOControls;
using Dalderio.Libraries.Report;
using Dalderio.Libraries.Common;

namespace Dalderio.Tools.FactoryManager
{
    public class FactoryProcedure
    {
        /// <summary>
        /// Set only by Execute_ApplicationInit. Every Execute_ method and both worker callbacks
        /// dereference it, so calling them before init throws a NullReferenceException.
        /// </summary>
        public static DataUsed ApplicationData = null;

        static public DialogResult Execute_ApplicationInit(String ComToUse)
        {
            ApplicationData = new DataUsed();
            ApplicationData.DeviceIO = new CDeviceDriver(0,"Seriale");
            // Channel 0 of the driver carries all traffic for the Execute_ methods and the
            // workers.
            ApplicationData.ChannelIO = ApplicationData.DeviceIO.Channel[0];
            // When ComToUse is null the channel gets no settings and is never activated, so the
            // target read and send workers later return Cancel at their IsActive check.
            if (ComToUse != null)
            {
                // The port name is followed by 115200 baud, no parity, 8 data bits and 1 stop bit,
                // so "COM3" becomes "COM3:115200,n,8,1".
                ApplicationData.ChannelIO.Settings = ComToUse + ":115200,n,8,1";
                // Activation errors are swallowed and init still returns OK. A failed activation
                // only shows up later as an inactive channel.
                try
                {
                    ApplicationData.DeviceIO.Activate();
                }
                catch 
                {
                }

            }
            return DialogResult.OK;
        }

        static public DialogResult Execute_ApplicationClose()
        {
            // Deactivation errors are ignored, so close always reports OK.
            try
            {
                ApplicationData.DeviceIO.Deactivate();
            }
            catch 
            {
            }
            return DialogResult.OK;
        }

        static public DialogResult Execute_TargetReadFactoryData(out DBFactory NewDatabase)
        {
            DialogResult RetVal = DialogResult.OK;

            // doTargetRead fills localDB while the dialog runs. It is handed back only when the
            // dialog returns OK, otherwise NewDatabase stays null.
            DBFactory localDB = new DBFactory();
            FormProgressShow Fwork = new FormProgressShow(doTargetRead,localDB,true);
            Fwork.Text = "Configuratore DALDERIO";
            Fwork.Label1Text("Lettura Configurazione Periferica");
            Fwork.Label3Text("Collegare il cavo e premere inizia !");
            Fwork.StartPosition = FormStartPosition.CenterScreen;
            NewDatabase = null;
            RetVal = Fwork.ShowDialog();
            if (RetVal == DialogResult.OK)
            {
                NewDatabase = localDB;
            }
            return RetVal;
        }

        /// <summary>
        /// Worker run by the progress form. It returns Cancel when the channel is missing or
        /// inactive, an exchange fails, RspDataSet throws, or the form reports Cancel.
        /// </summary>
        static DialogResult doTargetRead(FormProgressShow form, Object data)
        {
            DialogResult RetVal = DialogResult.OK;

            if ((ApplicationData.DeviceIO == null) || (ApplicationData.ChannelIO == null) || (!ApplicationData.ChannelIO.IsActive()))
            {
                return DialogResult.Cancel;
            }

            if (form!= null) form.Label3Text("");
            // data must be a DBFactory, or the cast throws InvalidCastException.
            DBFactory db = (DBFactory)data;

            List<IDataSection> list = db.ListTargetData;
            int ProgrPercentage = 0;
            // Sections are filled in place, so an abort partway through leaves the earlier
            // sections already filled.
            foreach(IDataSection item in list)
            {
                XCmd_DbaParamsGetSection cmd = new XCmd_DbaParamsGetSection();
                // The section's MsgDataGet payload goes out as TxData, and the reply is read back
                // from RxData.
                cmd.TxData = item.MsgDataGet();
                if (!ApplicationData.ChannelIO.MsgSendReceive(cmd, 1000, 3))
                {
                    // TIMEOUT --> abort
                    return DialogResult.Cancel;
                }
                try
                {
                    // A reply the section cannot parse turns into Cancel instead of an exception.
                    item.RspDataSet(cmd.RxData);
                }
                catch (Exception)
                {
                    return DialogResult.Cancel;
                }
                if (form != null)
                {
                    // The counter counts finished sections. With 3 sections, integer division
                    // gives 33, 66 and 100.
                    ProgrPercentage++;
                    // Progress is polled every 500 ms while it returns None. The first other value
                    // is kept in RetVal. If the list is empty the loop never runs and OK comes
                    // back with no division.
                    while ((RetVal = form.Progress((ProgrPercentage * 100) / list.Count)) == DialogResult.None)
                    {
                        Thread.Sleep(500);
                    }
                }
                // With no form, RetVal stays OK, so only a failed exchange can stop the loop.
                if (RetVal== DialogResult.Cancel)
                {
                    return DialogResult.Cancel;
                }
            }
            return DialogResult.OK;
        }

        static public DialogResult Execute_TargetSendFactoryData(DBFactory NewDatabase)
        {
            DialogResult RetVal = DialogResult.OK;

            FormProgressShow Fwork = new FormProgressShow(doTargetSend, NewDatabase, true);
            Fwork.Text = "Configuratore DALDERIO";
            Fwork.Label1Text("Trasferimento Dati di Taratura sulla Periferica");
            Fwork.Label3Text("Collegare il cavo e premere inizia !");
            Fwork.StartPosition = FormStartPosition.CenterScreen;
            RetVal = Fwork.ShowDialog();
            
            return RetVal;
        }

        /// <summary>
        /// Mirrors doTargetRead but sends each section's MsgDataSet payload in a set command. Only
        /// whether the exchange succeeds is checked; the reply content is not read.
        /// </summary>
        static DialogResult doTargetSend(FormProgressShow form, Object data)
        {
            DialogResult RetVal = DialogResult.OK;

            if ((ApplicationData.DeviceIO == null) || (ApplicationData.ChannelIO == null) || (!ApplicationData.ChannelIO.IsActive()))
            {
                return DialogResult.Cancel;
            }

            if (form != null) form.Label3Text("");
            DBFactory db = (DBFactory)data;

            List<IDataSection> list = db.ListTargetData;
            int ProgrPercentage = 0;
            foreach (IDataSection item in list)
            {
                XCmd_DbaParamsSetSection cmd = new XCmd_DbaParamsSetSection(item.MsgDataSet());
                if (!ApplicationData.ChannelIO.MsgSendReceive(cmd, 1000, 3))
                {
                    // TIMEOUT --> abort
                    return DialogResult.Cancel;
                }
                if (form != null)
                {
                    ProgrPercentage++;
                    while ((RetVal = form.Progress((ProgrPercentage * 100) / list.Count)) == DialogResult.None)
                    {
                        Thread.Sleep(500);
                    }
                }
                if (RetVal == DialogResult.Cancel)
                {
                    return DialogResult.Cancel;
                }
            }
            return DialogResult.OK;
        }

        static public DialogResult Execute_FileReadFactoryData(String Filename, out DBFactory NewDatabase)
        {
            NewDatabase = null;
            try
            {
                // LoadData is called on the existing ApplicationData.DB_Factory instance, so that
                // instance must be set.
                NewDatabase = ApplicationData.DB_Factory.LoadData(Filename);
                if (NewDatabase == null)
                {
                    // A null result is thrown so it goes through the same message box path as a
                    // load exception.
                    throw new Exception("IMPOSSIBILE leggere file di configurazione!!!");
                }
                return DialogResult.OK;
            }
            catch (Exception error)
            {
                MessageBox.Show("ERRORE:" + error.Message, "ERRORE", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return DialogResult.Cancel;
        }

        static public DialogResult Execute_FileSaveFactoryData(String Filename, DBFactory NewDatabase)
        {
            DialogResult RetVal = DialogResult.OK;
            
            // The database saves itself, passing itself as the argument. A false result becomes
            // Cancel.
            if (!NewDatabase.SaveData(NewDatabase, Filename)) RetVal = DialogResult.Cancel;
            return RetVal;
        }

        static public DialogResult Execute_TargetFlashFactoryData()
        {
            DialogResult RetVal = DialogResult.OK;

            // Sends one flash-save command, with no section data, and returns Cancel only if the
            // exchange fails.
            XCmd_DbaFlashSaveFactory cmd = new XCmd_DbaFlashSaveFactory();
            if (!ApplicationData.ChannelIO.MsgSendReceive(cmd, 1000, 3))
            {
                // TIMEOUT --> abort
                return DialogResult.Cancel;
            }
            return RetVal;
        }

        //-------------------------------------------
        // Azioni procedurali
        //
        static public DialogResult File_ReadFactoryData(DataUsed Data, String Filename)
        {
            try
            {
                // Data.DB_Factory is replaced only after a successful load, so a failed load keeps
                // the previous data.
                DBFactory db = Data.DB_Factory.LoadData(Filename);
                if (db == null)
                {
                    throw new Exception("IMPOSSIBILE leggere file di configurazione!!!");
                }
                Data.DB_Factory = db;
                return DialogResult.OK;
            }
            catch (Exception error)
            {
                MessageBox.Show("ERRORE:" + error.Message, "ERRORE", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return DialogResult.Cancel;
        }

        static public DialogResult File_SaveFactoryData(DataUsed Data, String Filename)
        {
            Data.DB_Factory.SaveData(Data.DB_Factory, Filename);
            if (Data.DB_Factory.SaveData(Data.DB_Factory, Filename))
            {
                string strFileName = Path.GetFileNameWithoutExtension(Filename) + ".html";
                string strDirectory = Path.GetDirectoryName(Filename);
                string strPath = Path.Combine(strDirectory, strFileName);
                Factory Report = new Factory(strPath);
                Report.MakeReport(Data.DB_Factory);
                return DialogResult.OK;
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Reads into a new DBFactory and assigns it to Data.DB_Factory only after every section
        /// succeeds, so any abort leaves the old data in place. A failed exchange shows a message
        /// box, while a parse failure or user cancel returns Cancel silently.
        /// </summary>
        static public DialogResult Target_ReadFactoryData(DataUsed Data, FormProgressShow ProgressForm)
        {
            DialogResult RetVal = DialogResult.OK;

            if ((Data.DeviceIO == null) || (Data.ChannelIO == null) || (!Data.ChannelIO.IsActive()))
            {
                return DialogResult.Cancel;
            }

            if (ProgressForm!= null) ProgressForm.Label3Text("");
            DBFactory db = new DBFactory();

            // The sections come from the fresh database, so the layout of what is requested is set
            // by DBFactory, not by the data already held.
            List<IDataSection> list = db.ListTargetData;
            int ProgrPercentage = 0;
            foreach(IDataSection item in list)
            {
                XCmd_DbaParamsGetSection cmd = new XCmd_DbaParamsGetSection();
                cmd.TxData = item.MsgDataGet();
                if (!Data.ChannelIO.MsgSendReceive(cmd, 1000, 3))
                {
                    // TIMEOUT --> abort
                    MessageBox.Show("Errore di Comunicazione o risposta inadeguata!", "ERRORE2", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return DialogResult.Cancel;
                }
                try
                {
                    item.RspDataSet(cmd.RxData);
                }
                catch (Exception )
                {
                    return DialogResult.Cancel;
                }
                if (ProgressForm != null)
                {
                    ProgrPercentage++;
                    // The same polling as in doTargetRead: percentages 25, 50, 75 and 100 for 4
                    // sections, with a 500 ms wait while the form answers None.
                    while ((RetVal = ProgressForm.Progress((ProgrPercentage * 100) / list.Count)) == DialogResult.None)
                    {
                        Thread.Sleep(500);
                    }
                }
                if (RetVal== DialogResult.Cancel)
                {
                    return DialogResult.Cancel;
                }
            }
            Data.DB_Factory = db;
            return DialogResult.OK;
        }

        /// <summary>
        /// Sends the sections of the current Data.DB_Factory, which must not be null. Sections
        /// already sent before an abort stay on the device.
        /// </summary>
        static public DialogResult Target_SendFactoryData(DataUsed Data, FormProgressShow ProgressForm)
        {
            DialogResult RetVal = DialogResult.OK;

            if ((Data.DeviceIO == null) || (Data.ChannelIO == null) || (!Data.ChannelIO.IsActive()))
            {
                return DialogResult.Cancel;
            }

            if (ProgressForm != null) ProgressForm.Label3Text("");
            List<IDataSection> list = Data.DB_Factory.ListTargetData;
            int ProgrPercentage = 0;
            foreach (IDataSection item in list)
            {
                XCmd_DbaParamsSetSection cmd = new XCmd_DbaParamsSetSection(item.MsgDataSet());
                // A failed exchange shows a message box before returning Cancel, unlike
                // doTargetSend, which returns silently.
                if (!Data.ChannelIO.MsgSendReceive(cmd, 1000, 3))
                {
                    // TIMEOUT --> abort
                    MessageBox.Show("Errore di Comunicazione o risposta inadeguata!", "ERRORE2", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return DialogResult.Cancel;
                }
                if (ProgressForm != null)
                {
                    ProgrPercentage++;
                    while ((RetVal = ProgressForm.Progress((ProgrPercentage * 100) / list.Count)) == DialogResult.None)
                    {
                        Thread.Sleep(500);
                    }
                }
                if (RetVal == DialogResult.Cancel)
                {
                    return DialogResult.Cancel;
                }
            }
            return DialogResult.OK;
        }

        //-------------------------------------------------------------
        public bool ShowData()
        {
            // Returns true with no other work, and SaveTarget below does the same.
            return true;
        }

        public bool SaveTarget()
        {
            return true;
        }
    }
}

/*
 * Checks Arguments parsing, the FactoryProcedure steps that read, send, flash and save factory
 * data, and the FormProgressShow dialog. The procedure tests build a DataUsed with a serial driver
 * and a Board as ChannelIO. Sections loaded into Board.Hold come back out of
 * Target_ReadFactoryData, and what Target_SendFactoryData sends shows up in Board.Received.
 * Execute_TargetFlashFactoryData takes no arguments, so its test sets the static ApplicationData
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dalderio.Drivers.Serial;
using Dalderio.Libraries.DBFactory;
using Dalderio.Libraries.IOCommands;
using Dalderio.Libraries.IOControls;
using Dalderio.Tools.FactoryManager;
using Xunit;

namespace FactoryManager.Tests
{
    public class ArgumentsTests
    {
        [Fact]
        public void EveryListedFormGivesItsValue()
        {
            // Covers every form: a separate value after "-com", "--dir=", "/set:" with the quotes
            // removed and "-:-" kept inside the value, a flag with no value that reads "true", and
            // a repeated "-get" where the first value wins. Keys match whatever their case, and an
            // unknown key gives null.
            Arguments arg = new Arguments(new[] { "-com", "COM4", "--dir=dati", "/set:\"Test-:-work\"", "-log", "C:\\dati\\log.txt", "-verbose", "-get", "a.dat", "-get", "b.dat" });

            Assert.Equal("COM4", arg["com"]);
            Assert.Equal("COM4", arg["COM"]);
            Assert.Equal("dati", arg["dir"]);
            Assert.Equal("Test-:-work", arg["set"]);
            Assert.Equal("C:\\dati\\log.txt", arg["log"]);
            Assert.Equal("true", arg["verbose"]);
            Assert.Equal("a.dat", arg["get"]);
            Assert.Null(arg["port"]);
        }
    }

    public class ProcedureTests
    {
        static DataUsed Connected(Board board)
        {
            DataUsed data = new DataUsed();
            data.DeviceIO = new CDeviceDriver(0, "Seriale");
            // The procedures talk through ChannelIO, so the board answers them instead of a serial
            // port.
            data.ChannelIO = board;
            return data;
        }

        [Fact]
        public void ReadFillsTheDataWithTheBoardValues()
        {
            Board board = new Board();
            board.Hold(Samples.Factory().MsgDataSet());
            DataUsed data = Connected(board);

            // No progress form is passed, so the procedure runs with no window.
            Assert.Equal(DialogResult.OK, FactoryProcedure.Target_ReadFactoryData(data, null));

            Assert.Equal("SN-0042", data.DB_Factory.Target.SerialNumber);
            // These are the sample values: level 7, point 4 gives 7 × 10 + 4 = 74; level 10 gives
            // 300 + 10 × 10 = 400; point 17 gives 10 + 17 = 27.
            Assert.Equal(74, data.DB_Factory.PowE.PowE[7].Value[4]);
            Assert.Equal(400, data.DB_Factory.Temp.Temp[10].TarF0);
            Assert.Equal(27, data.DB_Factory.TxParams.TxParams[17].DevN);
        }

        [Fact]
        public void SendDeliversEverySectionInOrder()
        {
            Board board = new Board();
            DataUsed data = Connected(board);
            data.DB_Factory = Samples.Factory();

            Assert.Equal(DialogResult.OK, FactoryProcedure.Target_SendFactoryData(data, null));

            List<byte[]> expected = data.DB_Factory.ListTargetData.Select(s => s.MsgDataSet()).ToList();
            // The first two bytes of each message are combined into a 16-bit key and compared in
            // order, so every section must arrive, and in the order of ListTargetData.
            Assert.Equal(expected.Select(m => m[0] << 8 | m[1]), board.Received.Select(m => m[0] << 8 | m[1]));
            // The target section, first, carries the time of sending.
            Assert.Equal(expected.Skip(1), board.Received.Skip(1));
        }

        [Fact]
        public void AShortReplyCancelsAndKeepsTheDataInHand()
        {
            Board board = new Board();
            board.Hold(Samples.Factory().MsgDataSet());
            // The board gives a short reply for the PowE section; the read then ends with Cancel,
            // and the DB_Factory already in hand is kept as the same object.
            board.ShortSection = (int)DBFactory.FactoryDatabaseSectionId.TabPowE;
            DataUsed data = Connected(board);
            DBFactory inHand = data.DB_Factory;

            Assert.Equal(DialogResult.Cancel, FactoryProcedure.Target_ReadFactoryData(data, null));
            Assert.Same(inHand, data.DB_Factory);
        }

        [Fact]
        public void FlashSendsTheSaveFactoryCommand()
        {
            Board board = new Board();
            FactoryProcedure.ApplicationData = Connected(board);

            Assert.Equal(DialogResult.OK, FactoryProcedure.Execute_TargetFlashFactoryData());
            // Exactly one command reaches the board, and it is the save factory command.
            Assert.Equal(DalderioMessageId.CMD_FLASH_SAVE_FACTORY, Assert.Single(board.Commands));
        }

        [Fact]
        public void ASavedFileHasItsReportAndLoadsBack()
        {
            string file = Path.Combine(Samples.Folder(), "board.dat");
            DataUsed data = new DataUsed();
            data.DB_Factory = Samples.Factory();

            // Saving also writes an HTML report next to the data file, with the same name and a
            // .html extension.
            Assert.Equal(DialogResult.OK, FactoryProcedure.File_SaveFactoryData(data, file));

            Assert.Contains("SN-0042", File.ReadAllText(Path.ChangeExtension(file, ".html")));
            DataUsed other = new DataUsed();
            Assert.Equal(DialogResult.OK, FactoryProcedure.File_ReadFactoryData(other, file));
            Assert.Equal("BRD-7", other.DB_Factory.Target.BoardSerialNumber);
            Assert.Equal(data.DB_Factory.PowE.PowE[3].Value, other.DB_Factory.PowE.PowE[3].Value);
        }

        [Fact]
        public void AFileThatCannotBeWrittenIsNotReportedAsSaved()
        {
            // The device accepts the open and refuses every write (no space left).
            Assert.Equal(DialogResult.Cancel, FactoryProcedure.Execute_FileSaveFactoryData("/dev/full", Samples.Factory()));
        }
    }

    public class ProgressTests
    {
        static void Click(Form form, string text)
        {
            // Looks only at the form's direct controls, and Single throws unless exactly one
            // button has that text.
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        [Fact]
        public void TheDialogEndsWithTheResultOfTheWork()
        {
            // The work delegate gets the form and the object passed as the second argument, and
            // what it returns becomes the dialog result; with false the work starts without a
            // click on Inizia.
            FormProgressShow form = new FormProgressShow(delegate(FormProgressShow f, object d)
            {
                f.Label3Text("in corso");
                // Progress gives OK while the dialog has not been cancelled.
                return f.Progress(100) == DialogResult.OK ? (DialogResult)d : DialogResult.None;
            }, DialogResult.Yes, false);

            Assert.Equal(DialogResult.Yes, form.ShowDialog());
        }

        [Fact]
        public void AnnullaEndsTheDialogWithCancel()
        {
            bool ran = false;
            // With true the work waits for Inizia, so clicking Annulla first ends with Cancel and
            // the delegate never runs.
            FormProgressShow idle = new FormProgressShow(delegate { ran = true; return DialogResult.OK; }, null, true);
            idle.Shown += delegate { Click(idle, "Annulla"); };
            Assert.Equal(DialogResult.Cancel, idle.ShowDialog());
            Assert.False(ran);

            FormProgressShow running = new FormProgressShow(delegate(FormProgressShow f, object d)
            {
                // After Annulla, Progress stops giving OK, which is the only way this loop ends.
                while (f.Progress(50) == DialogResult.OK)
                    Thread.Sleep(10);
                return DialogResult.Cancel;
            }, null, true);
            running.Shown += delegate { Click(running, "Inizia"); Click(running, "Annulla"); };
            Assert.Equal(DialogResult.Cancel, running.ShowDialog());
        }
    }
}

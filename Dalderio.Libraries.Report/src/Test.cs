/*
 * Builds an HTML installation report from values the caller fills in: device and site details in
 * ReportData, two radio channel settings, and a list of executed test steps. The caller adds steps
 * with AddTest and can append detail lines with AddRowToTest. It can also set each step's Result
 * and colours before calling MakeReport. MakeReport opens the file and writes the head, title,
 * general data, radio configuration and test execution tables in that order, and a finally block
 * closes the writer. Every cell goes through one of two cell overloads; these put text in
 * unescaped and derive colspan from width / 5.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;

using System.Collections.Generic;

namespace Dalderio.Libraries.Report
{

    /// <summary>
    /// Holds every value the report prints apart from the test steps; each field is printed
    /// verbatim, and null or empty fields show as "-".
    /// </summary>
    public class TestReportData
    {
        public String TargetName = "Dalderio";
        public String SerialNumber = "-";
        public String FirmwareVersion = "-";
        public String Worker = "Paolo Neri";
        public String Client = "Giulia Conti";
        public String Address = "Via dei Tigli,12 - Esempiopoli";
        public String Notes = "Nessuna nota da segnalare";
        /// <summary>
        /// Exactly two entries, created by the constructor, because TABLE_RadioConfigData reads
        /// Radio[0] and Radio[1] for its two channel columns; a shorter array would make MakeReport
        /// throw.
        /// </summary>
        public TestReportRadioCh[] Radio = new TestReportRadioCh[2];

        public TestReportData()
        {
            Radio[0] = new TestReportRadioCh();
            Radio[1] = new TestReportRadioCh();
        }
    }

    /// <summary>
    /// Settings for one channel, all as preformatted strings; the report puts the unit in its own
    /// column, so values are meant to be given without one.
    /// </summary>
    public class TestReportRadioCh
    {
        public String Band = "OFF";
        public String FreqTx = "-";
        public String FreqRx = "-";
        public String WattTx = "-";
        public String DevTx = "-";
        public String SubAudio = "-";
        public String RepDelay = "-";
    }

    /// <summary>
    /// One test step. Text is its title, and each entry in Rows becomes an indented line below it.
    /// When Result is null, no result cell is written and the text cell is widened instead. Each
    /// colour pair applies to its own cell.
    /// </summary>
    public class TestExecution
    {
        public String Text;
        public Color BackColor = SystemColors.Control;
        public Color ForeColor = SystemColors.ControlText;
        public List<String> Rows = new List<String>();
        public String Result;
        public Color ResultBackColor = SystemColors.Control;
        public Color ResultForeColor = SystemColors.ControlText;
    }

    public class Test
    {
        private StreamWriter sw;
        private String _Filename = "";
        public TestReportData ReportData = new TestReportData();

        public List<String> Execution = new List<String>();

        /// <summary>
        /// The order of addition is the order in which the report numbers the steps, starting from
        /// 1.
        /// </summary>
        private List<TestExecution> ListTestExecuted=new List<TestExecution>();

        public Test(string filename)
        {
            this._Filename = filename;
        }

        /// <summary>
        /// Returns the added object so the caller can set Result, colours and rows afterwards. The
        /// list keeps the reference, so any change made before MakeReport appears in the report.
        /// </summary>
        public TestExecution AddTest(String Text)
        {
            TestExecution te = new TestExecution();
            te.Text = Text;
            ListTestExecuted.Add(te);
            return te;
        }

        /// <summary>
        /// Appends to the step's own Rows list; a step reaches the report only if it was also added
        /// through AddTest.
        /// </summary>
        public void AddRowToTest(TestExecution test, String text)
        {
            test.Rows.Add(text);
        }

        /// <summary>
        /// A null filename keeps the current name. A non-null one replaces _Filename for good, so
        /// later calls that pass null reuse it. An empty string is not null and reaches the
        /// StreamWriter constructor, which throws.
        /// </summary>
        public bool MakeReport(String filename)
        {
            if (filename != null)
            {
                _Filename = filename;
            }
            // Overwrites any existing file rather than appending to it.
            sw = new StreamWriter(this._Filename, false, Encoding.GetEncoding("ISO-8859-1"));
            try
            {
                HTML_Head();
                TABLE_Title();
                TABLE_GeneralData();
                TABLE_RadioConfigData();
                TABLE_ExecutionTest();
                HTML_Tail();
            }
            finally
            {
                sw.Close();
            }
            return true;
        }

        private void HTML_Head()
        {
            sw.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">");
            sw.WriteLine("<html>");
            sw.WriteLine("<head>");
            sw.WriteLine("<meta content=\"text/html; charset=ISO-8859-1\"");
            sw.WriteLine("http-equiv=\"content-type\">");
            sw.WriteLine("<title>");
            sw.WriteLine(this._Filename);
            sw.WriteLine("</title>");
            sw.WriteLine("<style type=\"text/css\">");
            sw.WriteLine(".col_60 { width:60%; text-align: center; color: #ff0500;}");
            sw.WriteLine(".col_50 { width:50%; text-align: center; color: #808000;}");
            sw.WriteLine(".col_50 { width:40%; text-align: center; color: #808000;}");
            sw.WriteLine(".whith200 { width: 400px; }");
            sw.WriteLine(".whith400 { width: 400px; }");
            sw.WriteLine("</style>");
            sw.WriteLine("</head>");
            sw.WriteLine("<body>");
        }
        private void HTML_Tail()
        {
            sw.WriteLine("</body>");
            sw.WriteLine("</html>");
        }

        enum TextAlign
        {
            left = 0,
            center,
            right
        }

        /// <summary>
        /// Works like the Factory version, except that colspan is width / 5 with integer division:
        /// 100 gives 20, 55 gives 11, 12 gives 2 and 5 gives 1.
        /// </summary>
        private void cell(int width, TextAlign align, bool bold,  string text)
        {
            StringBuilder buf = new StringBuilder("<td style=\"",200);
            string h_bg, h_fg;
            h_bg = (SystemColors.Control.ToArgb() & 0xFFFFFF).ToString("X6");
            h_fg = (SystemColors.ControlText.ToArgb() & 0xFFFFFF).ToString("X6");

            //width
            buf.AppendFormat("width:{0}%;",width);
            buf.AppendFormat("text-align:{0}; vertical-align: middle;", align.ToString());
            //Color
            buf.AppendFormat("color: #{0}; background-color: #{1};", h_fg, h_bg);

            //Text
            if(bold==true)
                buf.Append("font-weight:bold;");
            buf.AppendFormat("\" colspan=\"{0}\";>",(width/5));
            
            if(String.IsNullOrEmpty(text))
            {
                text="-";
            }
            else
            {
                text = text.Replace("\n", "<br>");
            }
            buf.Append(text);
            buf.Append("</td>");
            sw.WriteLine(buf.ToString());
        }

        /// <summary>
        /// Same as the overload above, but with caller-chosen text and background colours;
        /// TABLE_ExecutionTest passes each step's colours here.
        /// </summary>
        private void cell(int width, TextAlign align, bool bold, Color fg, Color bg, string text)
        {
            StringBuilder buf = new StringBuilder("<td style=\"", 200);
            string h_bg, h_fg;
            h_bg = (bg.ToArgb() & 0xFFFFFF).ToString("X6");
            h_fg = (fg.ToArgb() & 0xFFFFFF).ToString("X6");

            //width
            buf.AppendFormat("width:{0}%;", width);
            buf.AppendFormat("text-align:{0}; vertical-align: middle;", align.ToString());
            //Color
            buf.AppendFormat("color: #{0}; background-color: #{1};", h_fg, h_bg);

            //Text
            if (bold == true)
                buf.Append("font-weight:bold;");
            buf.AppendFormat("\" colspan=\"{0}\";>", (width / 5));

            if (String.IsNullOrEmpty(text))
            {
                text = "-";
            }
            else
            {
                text = text.Replace("\n", "<br>");
            }
            buf.Append(text);
            buf.Append("</td>");
            sw.WriteLine(buf.ToString());
        }

        private void TABLE_Title()
        {
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");

            sw.WriteLine("<tr>");
            cell(100, TextAlign.center, true, SystemColors.ControlText, SystemColors.Control,
                "<big>REPORT di INSTALLAZIONE</big>");
            sw.WriteLine("</tr>");

            sw.WriteLine("</table>");
        }

        /// <summary>
        /// The date and time in the header row are taken when the report is written, not when the
        /// data was collected.
        /// </summary>
        private void TABLE_GeneralData()
        {
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            //Testata
            sw.WriteLine("<tr>");
            cell(55, TextAlign.left, true, "Dati Generali");
            cell(30, TextAlign.center, false, DateTime.Now.ToLongDateString());
            cell(15, TextAlign.center, false, DateTime.Now.ToLongTimeString());
            sw.WriteLine("</tr>");
            //Periferica
            sw.WriteLine("<tr>");
            cell(15, TextAlign.left, false, "Periferica");
            cell(85, TextAlign.left, true, ReportData.TargetName);
            sw.WriteLine("</tr>");
            //Numero Seriale
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Numero Seriale");
            cell(75, TextAlign.left, true, ReportData.SerialNumber);
            sw.WriteLine("</tr>");
            //Versione Firmware
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Versione Firmware");
            cell(75, TextAlign.left, true, ReportData.FirmwareVersion);
            sw.WriteLine("</tr>");
            //Installatore
            sw.WriteLine("<tr>");
            cell(15, TextAlign.left, false, "Installatore");
            cell(85, TextAlign.left, false, ReportData.Worker);
            sw.WriteLine("</tr>");
            //Cliente
            sw.WriteLine("<tr>");
            cell(15, TextAlign.left, false, "Cliente");
            cell(85, TextAlign.left, false, ReportData.Client);
            sw.WriteLine("</tr>");
            //Località
            sw.WriteLine("<tr>");
            cell(15, TextAlign.left, false, "Località");
            cell(85, TextAlign.left, false, ReportData.Address);
            sw.WriteLine("</tr>");
            //Note di Installazione
            sw.WriteLine("<tr>");
            cell(15, TextAlign.left, false, "Note di Installazione");
            cell(85, TextAlign.left, false, ReportData.Notes);
            sw.WriteLine("</tr>");


            sw.WriteLine("</table>");
        }
        /// <summary>
        /// Prints a label column and one column each for the main and secondary channels. Rows with
        /// a unit split the label into 45 + 5, which gives colspan 9 + 1 = 10 and matches the
        /// single 50-wide label (colspan 10) on the other rows, so the channel columns stay
        /// aligned.
        /// </summary>
        private void TABLE_RadioConfigData()
        {
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            
            sw.WriteLine("<tr>");
            cell(50, TextAlign.left, true, "Configurazione Radio");
            cell(25, TextAlign.center, true, "Canale Principale");
            cell(25, TextAlign.center, true, "Canale Secondario");
            sw.WriteLine("</tr>");
            
            sw.WriteLine("<tr>");
            cell(50, TextAlign.left, false, "Banda");
            cell(25, TextAlign.center, false, ReportData.Radio[0].Band);
            cell(25, TextAlign.center, false, ReportData.Radio[1].Band);
            sw.WriteLine("</tr>");

            sw.WriteLine("<tr>");
            cell(45, TextAlign.left, false, "Frequenza Rx");
            cell(5, TextAlign.center, false, "MHz");
            cell(25, TextAlign.center, false, ReportData.Radio[0].FreqRx);
            cell(25, TextAlign.center, false, ReportData.Radio[1].FreqRx);
            sw.WriteLine("</tr>");

            sw.WriteLine("<tr>");
            cell(45, TextAlign.left, false, "Frequenza Tx");
            cell(5, TextAlign.center, false, "MHz");
            cell(25, TextAlign.center, false, ReportData.Radio[0].FreqTx);
            cell(25, TextAlign.center, false, ReportData.Radio[1].FreqTx);
            sw.WriteLine("</tr>");

            sw.WriteLine("<tr>");
            cell(50, TextAlign.left, false, "Livello Potenza Tx");
            cell(25, TextAlign.center, false, ReportData.Radio[0].WattTx);
            cell(25, TextAlign.center, false, ReportData.Radio[1].WattTx);
            sw.WriteLine("</tr>");

            sw.WriteLine("<tr>");
            cell(45, TextAlign.left, false, "Canalizzazione");
            cell(5, TextAlign.center, false, "KHz");
            cell(25, TextAlign.center, false, ReportData.Radio[0].DevTx);
            cell(25, TextAlign.center, false, ReportData.Radio[1].DevTx);
            sw.WriteLine("</tr>");
            
            sw.WriteLine("<tr>");
            cell(45, TextAlign.left, false, "Tono Subaudio");
            cell(5, TextAlign.center, false, "Hz");
            cell(25, TextAlign.center, false, ReportData.Radio[0].SubAudio);
            cell(25, TextAlign.center, false, ReportData.Radio[1].SubAudio);
            sw.WriteLine("</tr>");

            sw.WriteLine("<tr>");
            cell(45, TextAlign.left, false, "Ritardo Aggancio Ripetitore Analogico");
            cell(5, TextAlign.center, false, "sec");
            cell(25, TextAlign.center, false, ReportData.Radio[0].RepDelay);
            cell(25, TextAlign.center, false, ReportData.Radio[1].RepDelay);
            sw.WriteLine("</tr>");

            sw.WriteLine("</table>");
        }
        /// <summary>
        /// Numbers the steps from 1 in the order they were added. Each row has a 10-wide number
        /// cell and a 90-wide text cell, or an 80-wide text cell plus a 10-wide result cell; either
        /// way the widths add up to 100, with colspans 2 + 18 or 2 + 16 + 2.
        /// </summary>
        private void TABLE_ExecutionTest()
        {
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");

            sw.WriteLine("<tr>");
            cell(100, TextAlign.left, true, "Esecuzione Test");
            sw.WriteLine("</tr>");
            int n = 1;
            foreach (TestExecution te in ListTestExecuted)
            {
                sw.WriteLine("<tr>");
                cell(10, TextAlign.center, false, n.ToString());
                // A null Text becomes "" so the row concatenation below works; with no text and no
                // rows the cell gets "" and prints "-".
                string t =te.Text ?? "";
                foreach (string row in te.Rows)
                {
                    // Each detail line starts on a new line with a "  - " prefix, so rows A and B
                    // under title T give "T<br />  - A<br />  - B".
                    t += "<br />";
                    t += "  - " + row;
                }
                // Only null skips the result cell; an empty Result still gets its own cell, which
                // shows "-".
                if (te.Result == null)
                {
                    cell(90, TextAlign.left, false, te.ForeColor, te.BackColor, t);
                }
                else
                {
                    cell(80, TextAlign.left, false, te.ForeColor, te.BackColor, t);
                    cell(10, TextAlign.center, false, te.ResultForeColor, te.ResultBackColor, te.Result);
                }
                sw.WriteLine("</tr>");
                n++;
            }

            sw.WriteLine("</table>");
            // Adds a trailing line break after the last table, just before HTML_Tail closes the
            // body.
            sw.WriteLine("<br>");
        }
    }
}

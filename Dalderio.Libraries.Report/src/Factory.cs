/*
 * Writes a device's stored factory data to a file as an HTML report made of fixed-layout tables.
 * The report draws on a DBFactory object and on the two strings in ReportData. MakeReport opens
 * the writer held in sw and then calls the head, the title table, eight data tables and the tail
 * in a fixed order. Each of these appends directly to sw, and a finally block closes the writer
 * even if a table throws. Every table cell goes through one of two cell overloads, which build a
 * <td> with inline width, alignment, colours and optional bold. They print empty text as "-" and
 * turn newlines into <br>.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;

namespace Dalderio.Libraries.Report
{
    using DBFactory = Dalderio.Libraries.DBFactory.DBFactory;

    /// <summary>
    /// Holds the two printed values that do not come from DBFactory; their defaults appear in the
    /// report when the caller leaves them unset.
    /// </summary>
    public class FactoryReportData
    {
        public string TargetName = "Dalderio-Bidi-Bibanda";
        public string FirmwareVersion = "-";
    }

    public class Factory
    {
        /// <summary>
        /// Null until the first MakeReport call, and closed again when each call ends, so the table
        /// methods only work while MakeReport is running.
        /// </summary>
        private StreamWriter sw;
        private string _Filename = "";

        /// <summary>
        /// Public so the caller can set the target name and firmware version before calling
        /// MakeReport; only TABLE_GeneralData reads it.
        /// </summary>
        public FactoryReportData ReportData = new FactoryReportData();

        public Factory(string filename)
        {
            this._Filename = filename;
        }

        /// <summary>
        /// Overwrites the file (append is false) rather than adding to it, and returns true once
        /// all sections are written; any failure comes out as an exception, never as false. data
        /// must be non-null, and its per-frequency and per-level arrays must hold at least
        /// DBFactory.FREQUENCY_POINTS and DBFactory.POWER_LEVELS entries, because the tables index
        /// them up to those bounds.
        /// </summary>
        public bool MakeReport(DBFactory data)
        {
            // The page declares ISO-8859-1, so non-ASCII characters such as "°" are written in it.
            sw = new StreamWriter(this._Filename, false, Encoding.GetEncoding("ISO-8859-1"));
            // The try starts only after the writer exists, so if opening the file fails there is
            // nothing to close.
            try
            {
                HTML_Head();
                TABLE_Title();
                TABLE_GeneralData(data);
                TABLE_TxRx(data);
                TABLE_Watt(data);
                TABLE_PowE(data);
                TABLE_PowD(data);
                TABLE_PowR(data);
                TABLE_Temp(data);
                TABLE_FreqF0(data);
                HTML_Tail();
            }
            finally
            {
                // Closing flushes the buffered text to disk and releases the file handle.
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes everything up to and including the opening &lt;body&gt;, which HTML_Tail later
        /// closes. The meta tag is split over two WriteLine calls but forms a single tag in the
        /// output.
        /// </summary>
        private void HTML_Head()
        {
            sw.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">");
            sw.WriteLine("<html>");
            sw.WriteLine("<head>");
            sw.WriteLine("<meta content=\"text/html; charset=ISO-8859-1\"");
            sw.WriteLine("http-equiv=\"content-type\">");
            sw.WriteLine("<title>");
            // The file name goes into the title exactly as passed, path included, with no HTML
            // escaping.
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
        /// <summary>
        /// Must be the last write before the writer is closed, or the body and html elements stay
        /// open.
        /// </summary>
        private void HTML_Tail()
        {
            sw.WriteLine("</body>");
            sw.WriteLine("</html>");
        }

        /// <summary>
        /// The member names are lowercase because align.ToString() is written verbatim as the CSS
        /// text-align value; renaming them would change the generated HTML.
        /// </summary>
        enum TextAlign
        {
            left = 0,
            center,
            right
        }

        /// <summary>
        /// Writes one cell in the system control colours. The width is written both as a percentage
        /// and as the colspan. The text is inserted without escaping, so markup in it is rendered
        /// as HTML.
        /// </summary>
        private void cell(int width, TextAlign align, bool bold, string text)
        {
            StringBuilder buf = new StringBuilder("<td style=\"", 200);
            string h_bg, h_fg;
            // ToArgb packs alpha into the top byte; masking with 0xFFFFFF drops it, and "X6" pads
            // to six hex digits, so ARGB 0xFFF0F0F0 becomes "F0F0F0" for the "#" colour below.
            h_bg = (SystemColors.Control.ToArgb() & 0xFFFFFF).ToString("X6");
            h_fg = (SystemColors.ControlText.ToArgb() & 0xFFFFFF).ToString("X6");

            //width
            buf.AppendFormat("width:{0}%;", width);
            buf.AppendFormat("text-align:{0}; vertical-align: middle;", align.ToString());
            //Color
            buf.AppendFormat("color: #{0}; background-color: #{1};", h_fg, h_bg);

            //Text
            if (bold == true)
                buf.Append("font-weight:bold;");
            // The same number used for the width is written as colspan, so width 19 produces
            // colspan="19".
            buf.AppendFormat("\" colspan=\"{0}\";>", width);

            // Null and empty both print as "-", so an unset value still gives a visible,
            // non-collapsed cell.
            if (String.IsNullOrEmpty(text))
            {
                text = "-";
            }
            else
            {
                // Only newlines are converted; characters such as < and & pass through and are
                // interpreted by the browser.
                text = text.Replace("\n", "<br>");
            }
            buf.Append(text);
            buf.Append("</td>");
            sw.WriteLine(buf.ToString());
        }

        /// <summary>
        /// Same output as the other overload, except that the text and background colours come from
        /// the caller; the data tables use it for their shaded cells.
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
            buf.AppendFormat("\" colspan=\"{0}\";>", width);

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

        /// <summary>
        /// A single full-width cell; it passes the system colours explicitly, so it looks the same
        /// as the default overload would. The &lt;big&gt; markup works because cell does not escape
        /// its text.
        /// </summary>
        private void TABLE_Title()
        {
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");

            sw.WriteLine("<tr>");
            cell(100, TextAlign.center, true, SystemColors.ControlText, SystemColors.Control,
                "<big>CONFIGURAZIONE di FABBRICA</big>");
            sw.WriteLine("</tr>");

            sw.WriteLine("</table>");
        }

        /// <summary>
        /// The header row shows the local date and time at the moment the report is written, in the
        /// current culture's long formats. Later rows show the identity fields from ReportData and
        /// data.Target.
        /// </summary>
        private void TABLE_GeneralData(DBFactory data)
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
            cell(25, TextAlign.left, false, "Numero Seriale Interno");
            cell(75, TextAlign.left, true, data.Target.SerialNumber);
            sw.WriteLine("</tr>");
            //Numero Seriale
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Numero Seriale Scheda");
            cell(75, TextAlign.left, true, data.Target.BoardSerialNumber);
            sw.WriteLine("</tr>");
            //Versione Firmware
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Versione Firmware");
            cell(75, TextAlign.left, true, ReportData.FirmwareVersion);
            sw.WriteLine("</tr>");
            //Hardware Id Interna
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Hardware ID");
            cell(75, TextAlign.left, true, data.Target.HwId.ToString());
            sw.WriteLine("</tr>");
            //Configurazione
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Configurazione");
            cell(75, TextAlign.left, true, data.Target.HwConfiguration.ToString());
            sw.WriteLine("</tr>");
            //Variante Hardware
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Variante Hw");
            cell(75, TextAlign.left, true, data.Target.HwVariant.ToString());
            sw.WriteLine("</tr>");
            //Data Taratura
            sw.WriteLine("<tr>");
            cell(25, TextAlign.left, false, "Data Taratura");
            // The calibration time is built from separate fields in day/month/year order with no
            // zero padding; for example, Day 5, Month 3, Year 2021, Hour 9, Minute 7 and Second 0
            // give "5/3/2021 9:7:0".
            String data_taratura = String.Format("{0}/{1}/{2} {3}:{4}:{5}", data.Target.Day, data.Target.Month, data.Target.Year,
                                                          data.Target.Hour, data.Target.Minute, data.Target.Second);
            cell(75, TextAlign.left, true, data_taratura);
            sw.WriteLine("</tr>");
            
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Two header rows are followed by one row per frequency point. TX columns are shaded
        /// Gainsboro and RX columns LightYellow. The index r selects the same point in Frequency,
        /// TxParams and RxParams, so each array needs FREQUENCY_POINTS entries; each RxParams entry
        /// also needs at least three VarcFE and four Rssi values.
        /// </summary>
        private void TABLE_TxRx(DBFactory data)
        {
            //Intestazione Tabella
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            sw.WriteLine("<tr>");
            cell(19,TextAlign.center,true,"Frequenze");
            cell(18,TextAlign.center,true,"Parametri TX");
            // The group headers line up with the sub-columns below them: 19 for the frequency
            // column, 18 for the two 9-wide TX columns, and 63 for the seven 9-wide RX columns,
            // for a total of 100.
            cell(63,TextAlign.center,true,"Parametri RX");
            sw.WriteLine("</tr>");
            //Sottotitoli
            sw.WriteLine("<tr>");
            cell(19,TextAlign.center,true,"MHz");
            cell(9, TextAlign.center, true, "Dev N.");
            cell(9, TextAlign.center, true, "Dev T.");
            cell(9, TextAlign.center, true, "VarC 0");
            cell(9, TextAlign.center, true, "VarC 1");
            cell(9, TextAlign.center, true, "VarC 2");
            cell(9, TextAlign.center, true, "Rssi 0");
            cell(9, TextAlign.center, true, "Rssi 1");
            cell(9, TextAlign.center, true, "Rssi 2");
            cell(9, TextAlign.center, true, "Rssi 3");
            sw.WriteLine("</tr>");

            Color color_bg_tx = Color.Gainsboro;
            Color color_bg_rx = Color.LightYellow;
            Color color_fg = Color.Black;
            for (int r = 0; r < DBFactory.FREQUENCY_POINTS; r++)
            {
                sw.WriteLine("<tr>");
                // "0.0000" always gives four decimals, so 433.92 prints as "433.9200"; the decimal
                // separator follows the current culture.
                cell(19,TextAlign.center,true,data.Frequency[r].ToString("0.0000"));
                cell(9, TextAlign.center, false, color_fg, color_bg_tx, data.TxParams.TxParams[r].DevN.ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_tx, data.TxParams.TxParams[r].DevT.ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_rx, data.RxParams.RxParams[r].VarcFE[0].ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_rx, data.RxParams.RxParams[r].VarcFE[1].ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_rx, data.RxParams.RxParams[r].VarcFE[2].ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_rx, data.RxParams.RxParams[r].Rssi[0].ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_rx, data.RxParams.RxParams[r].Rssi[1].ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_rx, data.RxParams.RxParams[r].Rssi[2].ToString());
                cell(9, TextAlign.center, false, color_fg, color_bg_rx, data.RxParams.RxParams[r].Rssi[3].ToString());
                sw.WriteLine("</tr>");
            }

            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Prints a grid with one row per frequency point and one column per power level. The
        /// 88-wide header sits above the level columns.
        /// </summary>
        private void TABLE_Watt(DBFactory data)
        {
            //Intestazione Tabella
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "Frequenze");
            cell(88, TextAlign.center, true, "Tabella di Configurazione delle Potenze");
            sw.WriteLine("</tr>");
            //Sottotitoli
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "MHz");
            for(int i=0;i<DBFactory.POWER_LEVELS;i++)        
            {
                cell(8,TextAlign.center,true,i.ToString());
            }
            sw.WriteLine("</tr>");

            for (int r = 0; r < DBFactory.FREQUENCY_POINTS; r++)
            {
                sw.WriteLine("<tr>");
                cell(12, TextAlign.center, true, data.Frequency[r].ToString("0.0000"));
                for(int p=0;p<DBFactory.POWER_LEVELS;p++)
                {
                    // Storage is per power level first and then per frequency, so Watt[p].Value[r]
                    // puts level p in the column and frequency r in the row, the reverse of the
                    // array order.
                    cell(8, TextAlign.center, false, data.Watt.Watt[p].Value[r].ToString());
                }
                sw.WriteLine("</tr>");
            }            
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Same grid layout as TABLE_Watt, but each stored value is divided by 10 and shown with
        /// one decimal.
        /// </summary>
        private void TABLE_PowE(DBFactory data)
        {
            //Intestazione Tabella
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "Frequenze");
            cell(88, TextAlign.center, true, "Tabella delle Potenze Effettive Misurate in Antenna");
            sw.WriteLine("</tr>");
            //Sottotitoli
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "MHz");
            for (int i = 0; i < DBFactory.POWER_LEVELS; i++)
            {
                cell(8, TextAlign.center, true, i.ToString());
            }
            sw.WriteLine("</tr>");

            for (int r = 0; r < DBFactory.FREQUENCY_POINTS; r++)
            {
                sw.WriteLine("<tr>");
                cell(12, TextAlign.center, true, data.Frequency[r].ToString("0.0000"));
                for (int p = 0; p < DBFactory.POWER_LEVELS; p++)
                {
                    // The cast to double makes the division floating-point, so a raw 257 prints as
                    // "25.7".
                    double valore=(double) data.PowE.PowE[p].Value[r] / 10;
                    cell(8, TextAlign.center, false, valore.ToString("0.0"));
                }
                sw.WriteLine("</tr>");
            }
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Same layout as TABLE_Watt, printing the stored values with their default ToString
        /// format.
        /// </summary>
        private void TABLE_PowD(DBFactory data)
        {
            //Intestazione Tabella
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "Frequenze");
            cell(88, TextAlign.center, true, "Tabella delle Potenze Dirette Misurate");
            sw.WriteLine("</tr>");
            //Sottotitoli
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "MHz");
            for (int i = 0; i < DBFactory.POWER_LEVELS; i++)
            {
                cell(8, TextAlign.center, true, i.ToString());
            }
            sw.WriteLine("</tr>");

            for (int r = 0; r < DBFactory.FREQUENCY_POINTS; r++)
            {
                sw.WriteLine("<tr>");
                cell(12, TextAlign.center, true, data.Frequency[r].ToString("0.0000"));
                for (int p = 0; p < DBFactory.POWER_LEVELS; p++)
                {
                    cell(8, TextAlign.center, false, data.PowD.PowD[p].Value[r].ToString());
                }
                sw.WriteLine("</tr>");
            }
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Same layout as TABLE_PowD, reading the PowR arrays instead.
        /// </summary>
        private void TABLE_PowR(DBFactory data)
        {
            //Intestazione Tabella
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "Frequenze");
            cell(88, TextAlign.center, true, "Tabella delle Potenze Riflesse Misurate");
            sw.WriteLine("</tr>");
            //Sottotitoli
            sw.WriteLine("<tr>");
            cell(12, TextAlign.center, true, "MHz");
            for (int i = 0; i < DBFactory.POWER_LEVELS; i++)
            {
                cell(8, TextAlign.center, true, i.ToString());
            }
            sw.WriteLine("</tr>");

            for (int r = 0; r < DBFactory.FREQUENCY_POINTS; r++)
            {
                sw.WriteLine("<tr>");
                cell(12, TextAlign.center, true, data.Frequency[r].ToString("0.0000"));
                for (int p = 0; p < DBFactory.POWER_LEVELS; p++)
                {
                    cell(8, TextAlign.center, false, data.PowR.PowR[p].Value[r].ToString());
                }
                sw.WriteLine("</tr>");
            }
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Prints two rows, temperature and TarF0, with one column per entry. The loop bound is
        /// POWER_LEVELS, so data.Temp.Temp must hold at least that many entries even though they
        /// are not per-level values.
        /// </summary>
        private void TABLE_Temp(DBFactory data)
        {
            //Intestazione Tabella
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            sw.WriteLine("<tr>");
            cell(100, TextAlign.center, true, "Tabella delle Temperature / Taratura F0");
            sw.WriteLine("</tr>");
            sw.WriteLine("<tr>");
            cell(5, TextAlign.center, true, "°C");
            for (int p = 0; p < DBFactory.POWER_LEVELS; p++)
            {
                // One decimal, so 23.46 prints as "23.5" using the current culture's rounding and
                // decimal separator.
                cell(8, TextAlign.center, false, data.Temp.Temp[p].Temperature.ToString("0.0"));
            }
            sw.WriteLine("</tr>");
            sw.WriteLine("<tr>");
            cell(5, TextAlign.center, true, "TarF0");
            for (int p = 0; p < DBFactory.POWER_LEVELS; p++)
            {
                cell(8, TextAlign.center, false, data.Temp.Temp[p].TarF0.ToString());
            }
            sw.WriteLine("</tr>");

            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Unlike the other tables, this one loops over the whole AdjFreq.Freq array rather than a
        /// fixed count. Slots whose Frequency is 0 or UInt32.MaxValue produce no row, so the number
        /// of rows depends on the data.
        /// </summary>
        private void TABLE_FreqF0(DBFactory data)
        {
            //Intestazione Tabella
            sw.WriteLine("<br>");
            sw.WriteLine("<table border=\"1\"; style=\"width:100%;font-family: Arial, Helvetica, sans-serif;\">");
            sw.WriteLine("<tr>");
            cell(100, TextAlign.center, true, "Tabella delle Frequenze Silenziate Aggiustate");
            sw.WriteLine("</tr>");
            sw.WriteLine("<tr>");
            cell(25, TextAlign.center, true, "Frequenze");
            cell(25, TextAlign.center, true, "Tx / Rx");
            cell(25, TextAlign.center, true, "Frequenza Sinth");
            cell(25, TextAlign.center, true, "Aggiustamento TarF0");
            sw.WriteLine("</tr>");

            for (int i = 0; i < data.AdjFreq.Freq.Length; i++)
            {
                // Both the zero value and the all-ones value are skipped; every other value,
                // however large, gets a row.
                if ((data.AdjFreq.Freq[i].Frequency!=0) && (data.AdjFreq.Freq[i].Frequency!=UInt32.MaxValue))
                {
                    sw.WriteLine("<tr>");
                    // Dividing by 10000.0 makes the division floating-point: a stored 4339200
                    // gives 433.92, which prints as "433.9200".
                    double f = data.AdjFreq.Freq[i].Frequency / 10000.0;
                    cell(25, TextAlign.center, true, f.ToString("0.0000"));
                    // Only the value 1 prints "RX"; 0 and any other value print "TX".
                    if (data.AdjFreq.Freq[i].TxOrRx == 1)
                    {
                        cell(25, TextAlign.center, false, "RX");
                    }
                    else
                    {
                        cell(25, TextAlign.center, false, "TX");
                    }                    
                    cell(25, TextAlign.center, false, data.AdjFreq.Freq[i].FSynth_Hz.ToString());
                    cell(25, TextAlign.center, false, data.AdjFreq.Freq[i].Offset_F0.ToString());
                    sw.WriteLine("</tr>");
                }
            }
            sw.WriteLine("</table>");
        }
    }
}

/*
 * Covers the data libraries without a device: binary save and load of factory and configuration
 * files, HTML reports, range correction by AdjustData, the byte sections exchanged with the board,
 * and command frames with their CRC and reply parsing. Files go to a new temp folder per test
 * through Samples.Folder. Expected values such as SN-0042, BRD-7 and -17 are those set in
 * Samples.Factory. Sections are checked by round trip: MsgDataSet encodes them, RspDataSet on a
 * fresh object reads the bytes back, and the re-encoded bytes must match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Dalderio.Common;
using Dalderio.Libraries.Common;
using Dalderio.Libraries.DBConfiguration;
using Dalderio.Libraries.DBFactory;
using Dalderio.Libraries.IOCommands;
using Dalderio.Libraries.Report;
using Xunit;

namespace FactoryManager.Tests
{
    public class FactoryFileTests
    {
        [Fact]
        public void SaveThenLoadGivesBackTheData()
        {
            string file = Path.Combine(Samples.Folder(), "board.dat");
            DBFactory saved = Samples.Factory();
            // SaveData takes the object to write as an argument; here the object passes itself.
            Assert.True(saved.SaveData(saved, file));

            // The loaded data comes back as the return value of LoadData.
            DBFactory loaded = new DBFactory().LoadData(file);

            Assert.Equal("SN-0042", loaded.Target.SerialNumber);
            Assert.Equal(saved.Frequency, loaded.Frequency);
            Assert.Equal(saved.PowE.PowE[4].Value, loaded.PowE.PowE[4].Value);
            Assert.Equal(saved.TxParams.TxParams[17].DevT, loaded.TxParams.TxParams[17].DevT);
            Assert.Equal(-17, loaded.AdjFreq.Freq[5].Offset_F0);
        }

        [Fact]
        public void AFileOfAnotherTypeIsRefused()
        {
            string file = Path.Combine(Samples.Folder(), "config.dat");
            DBConfiguration config = new DBConfiguration();
            Assert.True(config.SaveData(config, file));

            // A configuration file read as factory data gives null rather than an exception.
            Assert.Null(new DBFactory().LoadData(file));
        }
    }

    public class ReportTests
    {
        [Fact]
        public void FactoryReportHoldsTheValues()
        {
            string file = Path.Combine(Samples.Folder(), "board.html");
            Assert.True(new Factory(file).MakeReport(Samples.Factory()));

            string html = File.ReadAllText(file);
            Assert.Contains("<html>", html);
            Assert.Contains("SN-0042", html);
            Assert.Contains("BRD-7", html);
            Assert.Contains("470.0000", html);
            // The cell value matches 700 + 17, the Rssi[2] value that the sample data gives
            // frequency point 17.
            Assert.Contains(">717</td>", html);
        }

        [Fact]
        public void TestReportHoldsTestsAndRows()
        {
            string file = Path.Combine(Samples.Folder(), "test.html");
            Test report = new Test(file);
            // AddTest returns the handle that rows are added through; the result can be set after
            // the rows.
            TestExecution ptt = report.AddTest("Prova PTT");
            report.AddRowToTest(ptt, "Potenza 5 W");
            ptt.Result = "OK";

            // The test report gets its content from AddTest and AddRowToTest, so no data object is
            // passed.
            Assert.True(report.MakeReport(null));

            string html = File.ReadAllText(file);
            Assert.Contains("Prova PTT", html);
            Assert.Contains("Potenza 5 W", html);
        }
    }

    public class ConfigurationTests
    {
        [Fact]
        public void SaveThenLoadKeepsTheRadioSections()
        {
            string file = Path.Combine(Samples.Folder(), "config.dat");
            DBConfiguration config = new DBConfiguration();
            config.Radio.Chan[1].FreqTx = 433500000;
            config.Radio.Options.MaxTx = 7;
            config.General.Options.Type = DalderioType.DalderioRipetuto;
            Assert.True(config.SaveData(config, file));

            DBConfiguration loaded = new DBConfiguration().LoadData(file);

            Assert.Equal(433500000u, loaded.Radio.Chan[1].FreqTx);
            // Id is never set here, yet it reads back as 1, so a channel's Id matches its
            // position.
            Assert.Equal(1, loaded.Radio.Chan[1].Id);
            Assert.Equal(7, loaded.Radio.Options.MaxTx);
            Assert.Equal(DalderioType.DalderioRipetuto, loaded.General.Options.Type);
        }

        [Fact]
        public void NetworksAreStoredEncryptedAndReadBack()
        {
            string file = Path.Combine(Samples.Folder(), "networks.dat");
            DBConfiguration config = new DBConfiguration();
            DBC_Net net = config.Network.Add("Rete Nord", 5, "Parola segreta", true);
            net.AddSubNet("Zona Alta", 2);
            Assert.True(config.SaveNetworksData(config.Network, file));

            // Reading the raw file as UTF-8 and finding none of the plain strings shows that names
            // and password are not stored as readable text.
            string raw = Encoding.UTF8.GetString(File.ReadAllBytes(file));
            Assert.DoesNotContain("Rete Nord", raw);
            Assert.DoesNotContain("Parola segreta", raw);
            Assert.DoesNotContain("Zona Alta", raw);

            // The networks come back as a new object; the network list of config itself is not
            // what gets checked.
            DBC_Networks loaded = config.LoadNetworkData(file);
            Assert.Equal("Rete Nord", loaded.Net[0].NameCode.Name);
            Assert.Equal("Parola segreta", loaded.Net[0].Password);
            Assert.Equal("Zona Alta", loaded.Net[0].SubNet[0].NameCode.Name);
        }

        [Fact]
        public void AdjustDataResetsValuesOutOfRange()
        {
            DBConfiguration config = new DBConfiguration();
            // 9, 9, 20 and 5 are cast to enum values outside the defined members, and AdjustData
            // must bring each one back to its default.
            config.General.Options.Type = (DalderioType)9;
            config.General.Options.Equip = (DalderioEquipment)9;
            config.General.Protocol.Protocol = (DalderioProtocol)20;
            config.General.Protocol.FinalEcho = (CassiopeFinalEcho)5;

            Assert.True(config.AdjustData());

            Assert.Equal(DalderioType.DalderioStandard, config.General.Options.Type);
            Assert.Equal(DalderioEquipment.EquipNone, config.General.Options.Equip);
            Assert.Equal(DalderioProtocol.ProtocolProteus, config.General.Protocol.Protocol);
            Assert.Equal(CassiopeFinalEcho.EchoOff, config.General.Protocol.FinalEcho);
        }

        [Theory]
        [InlineData(DalderioType.DalderioRipetuto, DalderioViaTx.ViaTxRipetuta)]
        [InlineData(DalderioType.DalderioRep, DalderioViaTx.ViaTxDiretta)]
        public void AdjustDataLetsTheTypeChooseViaTx(DalderioType type, DalderioViaTx expected)
        {
            DBConfiguration config = new DBConfiguration();
            config.General.Options.Type = type;
            // ViaTx starts at the opposite of the expected value, so the test passes only if
            // AdjustData changes it to match the type.
            config.General.Protocol.ViaTx = expected == DalderioViaTx.ViaTxDiretta ? DalderioViaTx.ViaTxRipetuta : DalderioViaTx.ViaTxDiretta;

            Assert.True(config.AdjustData());
            Assert.Equal(expected, config.General.Protocol.ViaTx);
        }

        /// <summary>
        /// Line counts follow from protocol, equipment and PerCode2 alone: Upr52 with 8 in and 8
        /// out gives 12 or 16 and keeps PerCode2, while Proteus with no equipment gives 8 and
        /// resets PerCode2 to 0.
        /// </summary>
        [Theory]
        [InlineData(DalderioProtocol.ProtocolUpr52, DalderioEquipment.Equip8In_8Out, 0, 12, 0)]
        [InlineData(DalderioProtocol.ProtocolUpr52, DalderioEquipment.Equip8In_8Out, 3, 16, 3)]
        [InlineData(DalderioProtocol.ProtocolUpr51, DalderioEquipment.Equip8In_8Out, 0, 8, 0)]
        [InlineData(DalderioProtocol.ProtocolProteus, DalderioEquipment.EquipNone, 3, 8, 0)]
        public void AdjustDataCountsLinesByProtocolAndEquipment(DalderioProtocol protocol, DalderioEquipment equip, int perCode2, int lines, int perCode2After)
        {
            DBConfiguration config = new DBConfiguration();
            config.General.Protocol.Protocol = protocol;
            config.General.Options.Equip = equip;
            config.General.Protocol.PerCode2 = perCode2;

            // The return value is not checked here; only the counts it sets matter.
            config.AdjustData();

            Assert.Equal(lines, config.General.Options.InputsCount);
            Assert.Equal(lines, config.General.Options.OutputsCount);
            Assert.Equal(perCode2After, config.General.Protocol.PerCode2);
        }
    }

    public class SectionTests
    {
        /// <summary>
        /// Pairs the sections by index. The first byte of each message identifies the section, so a
        /// section must refuse a message whose first byte belongs to a different section. The list
        /// needs at least one section whose first byte differs from the others, or First throws.
        /// </summary>
        static void RoundTrip(List<IDataSection> from, List<IDataSection> into)
        {
            Assert.Equal(from.Count, into.Count);
            for (int i = 0; i < from.Count; i++)
            {
                byte[] sent = from[i].MsgDataSet();
                Assert.True(into[i].RspDataSet(sent), from[i].GetType().Name);
                // The target section stamps the time of sending in its last six bytes.
                int compared = from[i] is DBF_Target ? sent.Length - 6 : sent.Length;
                Assert.Equal(sent.Take(compared), into[i].MsgDataSet().Take(compared));

                // Takes the first section in the list whose leading byte differs from the current
                // one.
                byte[] other = from.First(s => s.MsgDataSet()[0] != sent[0]).MsgDataSet();
                Assert.False(into[i].RspDataSet(other), from[i].GetType().Name);
            }
        }

        [Fact]
        public void FactorySectionsReadBackWhatTheyWrite()
        {
            // Sample factory sections are read into an empty DBFactory, section by section.
            RoundTrip(Samples.Factory().ListTargetData, new DBFactory().ListTargetData);
        }

        [Fact]
        public void ConfigurationSectionsReadBackWhatTheyWrite()
        {
            DBConfiguration config = new DBConfiguration();
            config.General.Options.Type = DalderioType.DalderioRipetuto;
            config.General.Protocol.ViaTx = DalderioViaTx.ViaTxRipetuta;
            config.Radio.Chan[0].FreqRx = 169400000;
            config.Radio.Chan[1].Mode = RadioChanMode.UHF;
            config.Radio.Chan[1].DelayRep = 1200;
            config.Radio.Options.TxDelay = 4;
            config.Outputs.Line[3].Type = OutputType.EnableRep;
            // Set is given a strip code, 0x12345 here, that is read back below as StripCode.
            config.Rep.Strip[2].Set(true, 0x12345, 3);
            config.General.AecNet[1].NetName = "Rete Sud";
            config.General.SpareData.DelayRip[1] = 700;

            DBConfiguration copy = new DBConfiguration();
            RoundTrip(config.ListTargetData, copy.ListTargetData);

            Assert.Equal(169400000u, copy.Radio.Chan[0].FreqRx);
            Assert.Equal(1200, copy.Radio.Chan[1].DelayRep);
            Assert.Equal(4, copy.Radio.Options.TxDelay);
            Assert.Equal(0x12345, copy.Rep.Strip[2].StripCode);
            // A disabled password slot stays disabled on the board.
            Assert.False(copy.Protections.Password[0].Enabled);

            // The lists are read back by position, and a wrong reply in any group fails the read.
            DBConfiguration other = new DBConfiguration();
            // A single General section is encoded and decoded on its own, so the network name and
            // repeat delay must survive that round trip.
            Assert.True(other.General.RspDataSet(config.General.MsgDataSet()));
            Assert.Equal("Rete Sud", other.General.AecNet[1].NetName);
            Assert.Equal(700, other.General.SpareData.DelayRip[1]);
            List<byte[]> replies = config.Rep.MsgDataSet();
            // Group 4 is replaced with group 0's message, so one position carries a message meant
            // for another.
            replies[4] = replies[0];
            Assert.False(other.Rep.RspDataSet(replies));
        }
    }

    public class FrameTests
    {
        [Fact]
        public void CrcIsTheOneWireCrc8()
        {
            // calc_crc takes the buffer and the number of leading bytes to cover, here all nine
            // characters.
            Assert.Equal(0xA1, crc8.calc_crc(Encoding.ASCII.GetBytes("123456789"), 9));
        }

        [Fact]
        public void FrameHoldsIdLengthPayloadAndCrc()
        {
            byte[] section = new byte[] { 0x04, 0x02, 0xFE };
            XCmd_DbaParamsSetSection cmd = new XCmd_DbaParamsSetSection(section);

            byte[] frame = cmd.TxDataBuffer;
            // The frame is id 0x44, the payload length 3, the payload, then the CRC over those
            // first 5 bytes at index 5.
            Assert.Equal(new byte[] { 0x44, 3, 0x04, 0x02, 0xFE }, frame.Take(5));
            Assert.Equal(crc8.calc_crc(frame, 5), frame[5]);
            Assert.Equal(section, cmd.TxData);
            Assert.Equal(section, cmd.DataBuffer);
            Assert.Equal(section, new XCmd_DbaGlobalSetSection(section).DataBuffer);
            Assert.Equal(section, new XCmd_DbaParamsChkSection(section).DataBuffer);
        }

        [Fact]
        public void ALongRemoteNameIsCutToItsEightBytes()
        {
            xCmd_DeviceRecv433RemoteSet cmd = new xCmd_DeviceRecv433RemoteSet();
            cmd.Name = "Telecomando";

            byte[] frame = cmd.TxDataBuffer;
            // 21 bytes: the name takes bytes 12 to 19, so "Telecomando" is cut to "Telecoma", and
            // the CRC over the first 20 bytes sits at index 20.
            Assert.Equal(21, frame.Length);
            Assert.Equal("Telecoma", Encoding.ASCII.GetString(frame, 12, 8));
            Assert.Equal(crc8.calc_crc(frame, 20), frame[20]);
        }

        /// <summary>
        /// Builds a reply as the body followed by its CRC, the same layout as sent frames.
        /// </summary>
        static byte[] Reply(params byte[] body)
        {
            return body.Concat(new byte[] { crc8.calc_crc(body, body.Length) }).ToArray();
        }

        [Fact]
        public void ParseChecksIdAndLength()
        {
            XCmd_DbaFlashSaveFactory cmd = new XCmd_DbaFlashSaveFactory();

            // A reply with the command's own id and length 0 is accepted.
            cmd.RxDataBuffer = Reply(0x37, 0);
            Assert.True(cmd.Parse());
            // A reply with id 0xAA and one payload byte equal to the command id 0x37 is also
            // accepted.
            cmd.RxDataBuffer = Reply(0xAA, 1, 0x37);
            Assert.True(cmd.Parse());
            // A different id, a length larger than the payload, or no buffer at all each give
            // false rather than an exception.
            cmd.RxDataBuffer = Reply(0x36, 0);
            Assert.False(cmd.Parse());
            cmd.RxDataBuffer = Reply(0x37, 2, 0);
            Assert.False(cmd.Parse());
            cmd.RxDataBuffer = null;
            Assert.False(cmd.Parse());
        }

        [Fact]
        public void ClockReplyIsDecoded()
        {
            XCmd_GetRtc rtc = new XCmd_GetRtc();
            // Hour is the first payload byte, second the third and month the fifth; the year is
            // little-endian, so 0xEA, 0x07 gives 0x07EA = 2026, and the last byte is the day of
            // the week.
            rtc.RxDataBuffer = Reply(0x0F, 8, 13, 45, 30, 14, 12, 0xEA, 0x07, 1);

            Assert.True(rtc.Parse());
            Assert.Equal(13, rtc.Hour);
            Assert.Equal(30, rtc.Second);
            Assert.Equal(12, rtc.Month);
            Assert.Equal(2026, rtc.Year);
            Assert.Equal(1, rtc.DayOfWeek);
        }

        [Fact]
        public void TemperatureReplyIsDecoded()
        {
            XCmd_TestReadTemp temp = new XCmd_TestReadTemp();
            // The two payload bytes form a little-endian value: 0x2C, 0x01 gives 0x012C = 300.
            temp.RxDataBuffer = Reply(0x0E, 2, 0x2C, 0x01);

            Assert.True(temp.Parse());
            Assert.Equal(300, temp.Temperature);
        }

        [Fact]
        public void ModeReplyIsDecoded()
        {
            XCmd_GetMode mode = new XCmd_GetMode();
            // The payload holds four little-endian bytes of log flags (0x00000201), four of debug
            // flags (0x10, 0, 0, 0x80 gives 0x80000010), then the mode byte and the radio byte.
            mode.RxDataBuffer = Reply(0x33, 10, 0x01, 0x02, 0, 0, 0x10, 0, 0, 0x80, 1, 0);

            Assert.True(mode.Parse());
            Assert.Equal(0x0201u, mode.SysLogFlags);
            Assert.Equal(0x80000010u, mode.SysDebugFlags);
            Assert.Equal((WORK_MODE)1, mode.Mode);
            Assert.Equal((WORK_RADIO_MODE)0, mode.Radio);
        }
    }

    public class HexTests
    {
        [Fact]
        public void HexStringsBecomeBytes()
        {
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x10 }, Utilities.StringHexToByteArray("0aFF10"));
            Assert.Equal(new byte[] { 0xAB }, Utilities.StringHexToByteArray("ABC"));
            // Here an invalid pair becomes 0x00 and decoding goes on, whereas CUtilities returns
            // null for a bad digit.
            Assert.Equal(new byte[] { 0x0A, 0x00 }, Utilities.StringHexToByteArray("0AZZ"));
        }

        [Fact]
        public void HexTextInABufferBecomesBytes()
        {
            byte[] text = Encoding.ASCII.GetBytes("<1f2e3d>");

            Assert.Equal(new byte[] { 0x1F, 0x2E, 0x3D }, Utilities.StringHexToByteArray(text, 1, 6));
            // Encodes 2 bytes starting at index 1 as uppercase digits.
            Assert.Equal("1F2E", Utilities.ByteArrayToStringHex(new byte[] { 0, 0x1F, 0x2E }, 1, 2));
        }
    }
}

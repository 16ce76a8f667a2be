/*
 * Exercises the serial driver built by CDeviceDriver(0, "Seriale") through its first channel: the
 * port's CRC check on hex reply frames, hex text decoding, what a port that cannot open does to
 * the channel, and the setup and trace controls the driver exposes. Each test builds its own
 * driver, so no state passes between tests. The Channel helper gives the tests the Port, Data and
 * send calls of that channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalderio.Drivers.Common;
using Dalderio.Drivers.Serial;
using Dalderio.Libraries.IOCommands;
using Xunit;

namespace FactoryManager.Tests
{
    public class DriverTests
    {
        /// <summary>
        /// Casts the first entry of the driver's channel list, so it throws if that entry is not a
        /// CDeviceChannel.
        /// </summary>
        static CDeviceChannel Channel(CDeviceDriver driver)
        {
            return (CDeviceChannel)driver.Channel[0];
        }

        [Fact]
        public void ReplyFramesPassTheCrcCheckOnlyWhenIntact()
        {
            CDeviceChannelPort port = Channel(new CDeviceDriver(0, "Seriale")).Port;
            string hex = "37000a";
            // The CRC covers the ASCII hex text, not the decoded bytes, and is written as two
            // lowercase hex digits, so the frame reads "<37000a", then two CRC digits, then ">".
            string crc = port.Crc8(Encoding.ASCII.GetBytes(hex), 0, hex.Length).ToString("x2");
            byte[] frame = Encoding.ASCII.GetBytes("<" + hex + crc + ">");

            // Offset 1 skips '<' and length frame.Length - 4 covers the six data characters, which
            // leaves the two CRC digits and '>' after the span (10 - 4 = 6 characters from index
            // 1).
            Assert.True(port.TestCrc8(frame, 1, frame.Length - 4));
            // Turns the second CRC digit into '1' if it was '0' and into '0' otherwise, so the
            // digit always changes and the check must now fail.
            frame[frame.Length - 2] = (byte)(frame[frame.Length - 2] == '0' ? '1' : '0');
            Assert.False(port.TestCrc8(frame, 1, frame.Length - 4));
        }

        [Fact]
        public void HexTextIsDecodedAndABadDigitGivesNull()
        {
            Assert.Equal(new byte[] { 0x37, 0x00, 0x0A }, CUtilities.StringHexToByteArray(Encoding.ASCII.GetBytes("<37000a>"), 1, 6));
            // A single character that is not a hex digit makes the whole result null rather than a
            // partial array.
            Assert.Null(CUtilities.StringHexToByteArray(Encoding.ASCII.GetBytes("<37g0>"), 1, 4));
            Assert.Null(CUtilities.StringHexToByteArray("3x"));
            // An odd trailing digit is dropped, so "ABC" gives only 0xAB.
            Assert.Equal(new byte[] { 0xAB }, CUtilities.StringHexToByteArray("ABC"));
            // Reads four characters from index 2, so "0102" gives 0x0102; a bad digit gives 0
            // instead of null.
            Assert.Equal(0x0102u, CUtilities.StringHexToUint("xx0102", 2, 4));
            Assert.Equal(0u, CUtilities.StringHexToUint("3x", 0, 2));
        }

        [Fact]
        public void APortThatCannotOpenLeavesTheChannelInactive()
        {
            CDeviceDriver driver = new CDeviceDriver(0, "Seriale");
            CDeviceChannel channel = Channel(driver);
            channel.Data.PortName = "COM99";
            List<DeviceStatusId> events = new List<DeviceStatusId>();
            // The handler is attached before Activate so that the first status event, Error, is
            // caught.
            driver.OnDeviceStatusChanged += (sender, e) => events.Add(((DeviceStatusEvents)e).Event);

            Assert.False(driver.Activate());

            Assert.False(channel.IsActive());
            Assert.Equal(DeviceStatusId.Error, events.First());
            Assert.Equal(DeviceStatusId.Error, channel.DeviceStatus);
            // Once the channel is inactive, a command gives false and a raw send gives null, with
            // no exception.
            Assert.False(channel.MsgSendReceive(new XCmd_GetRtc(), 100, 1));
            Assert.Null(channel.SendReceive(new byte[] { 0x0F, 0, 0 }, 3));
        }

        [Fact]
        public void SetupAppliesTheEditedValuesAndCancelShowsTheStoredOnes()
        {
            CDeviceDriver driver = new CDeviceDriver(0, "Seriale");
            CDeviceChannelData data = Channel(driver).Data;
            UDeviceSetup setup = (UDeviceSetup)driver.SetupControls.Single();
            ComboBox port = Samples.All(setup).OfType<ComboBox>().Single();
            // The indexes follow the order in which Samples.All walks the controls: [0] is the
            // baud rate, [1] the transmit retries and [4] the wait time checked below.
            NumericUpDown[] numbers = Samples.All(setup).OfType<NumericUpDown>().ToArray();

            port.Text = "/dev/ttyUSB0";
            numbers[0].Value = 9600;
            numbers[4].Value = 250;
            setup.Apply();

            Assert.Equal("/dev/ttyUSB0", data.PortName);
            Assert.Equal(9600, data.Baudrate);
            Assert.Equal(250, data.WaitResource);

            port.Text = "COM7";
            numbers[1].Value = 9;
            // Cancel shows the stored values again: the port keeps the last applied name, and
            // retries go back to 2 because the 9 was never applied.
            setup.Cancel();

            Assert.Equal("/dev/ttyUSB0", port.Text);
            Assert.Equal(2, numbers[1].Value);
            Assert.Equal(2, data.TxRetries);
        }

        [Fact]
        public void TraceShowsEachBufferAsALineInTheChosenMode()
        {
            CDeviceDriver driver = new CDeviceDriver(0, "Seriale");
            CDeviceChannel channel = Channel(driver);
            UDeviceTrace trace = (UDeviceTrace)driver.TraceControls.Single();
            ComboBox mode = Samples.All(trace).OfType<ComboBox>().Single();
            ListBox lines = Samples.All(trace).OfType<ListBox>().Single();

            channel.Trace(ViewWhat.TxMsg, "<0f00a1>", false);
            channel.Trace(ViewWhat.RxMsg, "<AB>", true);

            // In the default mode each line is the ViewWhat name, ": ", and the text exactly as it
            // was passed.
            Assert.Equal(new[] { "TxMsg: <0f00a1>", "RxMsg: <AB>" }, lines.Items.Cast<object>().Select(o => o.ToString()));
            // Changing the mode redraws the existing lines; in Hex every character becomes its
            // ASCII code, so "<AB>" becomes 3C 41 42 3E.
            mode.SelectedItem = ViewMode.Hex;
            Assert.Equal("RxMsg: 3C 41 42 3E", lines.Items[1].ToString());
            // In Msg mode the hex digits between the brackets are decoded, so "<0f00a1>" becomes
            // 0F 00 A1.
            mode.SelectedItem = ViewMode.Msg;
            Assert.Equal("TxMsg: 0F 00 A1", lines.Items[0].ToString());

            trace.Cancel();
            Assert.Empty(lines.Items);
        }
    }
}

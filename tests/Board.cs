/*
 * Stands in for a device channel in tests. MsgSendReceive reads the command of each message,
 * stores or looks up a section keyed by its first two bytes, and writes back a reply frame that
 * the message then parses as if it came from the board. Hold preloads sections, Received and
 * Commands record what was sent, and ShortSection truncates the replies for one section. Most
 * other members throw NotImplementedException, so a test that reaches them fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalderio.Common;
using Dalderio.Drivers.Common;
using Dalderio.Libraries.IOCommands;

namespace FactoryManager.Tests
{
    /// <summary>
    /// Test double of the channel that answers as the board does: it keeps the sections sent to
    /// it (CMD_SAVE_RADIO_PARAMS) and returns them when asked (CMD_READ_RADIO_PARAMS).
    /// </summary>
    class Board : IDeviceChannel
    {
        public Dictionary<int, byte[]> Sections = new Dictionary<int, byte[]>();
        public List<byte[]> Received = new List<byte[]>();
        public List<DalderioMessageId> Commands = new List<DalderioMessageId>();
        /// <summary>Section id whose replies are cut short.</summary>
        public int ShortSection = -1;

        /// <summary>
        /// Reads the first two bytes as a big-endian id, so { 0x01, 0x02, ... } gives 258; a
        /// section shorter than two bytes throws.
        /// </summary>
        static int Key(byte[] section)
        {
            return section[0] << 8 | section[1];
        }

        public void Hold(IEnumerable<byte[]> sections)
        {
            foreach (byte[] section in sections)
                Sections[Key(section)] = section;
        }

        public bool MsgSendReceive(CBaseMessage IOMsg, int TimeOut, int Retries)
        {
            DalderioMessageId id = (DalderioMessageId)IOMsg.TxDataBuffer[0];
            byte[] payload = IOMsg.TxData;
            byte[] answer = new byte[0];
            Commands.Add(id);
            if (id == DalderioMessageId.CMD_SAVE_RADIO_PARAMS)
            {
                Received.Add(payload);
                Sections[Key(payload)] = payload;
            }
            else if (id == DalderioMessageId.CMD_READ_RADIO_PARAMS)
            {
                // A read for a section that was never held or saved throws KeyNotFoundException.
                answer = Sections[Key(payload)];
                // Only the high byte of the id is compared with ShortSection, and the answer keeps
                // at most its first 4 bytes.
                if (payload[0] == ShortSection)
                    answer = answer.Take(4).ToArray();
            }
            // The frame is id, length and answer, then crc8 over those bytes, so a 4-byte answer
            // gives 7 bytes in all.
            byte[] reply = new byte[] { (byte)id, (byte)answer.Length }.Concat(answer).ToArray();
            IOMsg.RxDataBuffer = reply.Concat(new byte[] { crc8.calc_crc(reply, reply.Length) }).ToArray();
            return IOMsg.Parse();
        }

        public bool IsActive() { return true; }

        public IDeviceDriver DeviceDriver { get { throw new NotImplementedException(); } }
        public List<IApplyCancel> SetupControls { get { throw new NotImplementedException(); } }
        public List<IApplyCancel> TraceControls { get { throw new NotImplementedException(); } }
        public bool Activate() { throw new NotImplementedException(); }
        public bool Deactivate() { throw new NotImplementedException(); }
        public bool SetDTR(bool active) { throw new NotImplementedException(); }
        public bool SetRTS(bool active) { throw new NotImplementedException(); }
        public DeviceStatusId DeviceStatus { get; set; }
        public int Send(byte[] Buffer, int Count) { throw new NotImplementedException(); }
        public byte[] SendReceive(byte[] TxBuffer, int TxCount) { throw new NotImplementedException(); }
        public byte[] SendReceive(byte[] TxBuffer, int Retries, int TimeOut) { throw new NotImplementedException(); }
        public string FullPathName { get { return "Seriale:0/Board:0"; } }
        public string FullName { get { return "Board:0"; } }
        public string Name { get { return "Board"; } }
        public int Id { get { return 0; } }
        public string Settings { get; set; }
        public string PortName { get; set; }
    }
}

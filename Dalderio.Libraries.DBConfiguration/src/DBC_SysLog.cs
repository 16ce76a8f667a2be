/*
 * Turns a raw event-log record into display fields. The constructor formats the date and time
 * header, reads the event id, then offers the record to four decoders in turn (system, L3, L2 and
 * L1); the first that claims the id fills the shared text, list, colour and error fields, and an
 * unclaimed id gets a generic fallback. The decoders share small helpers that name protocols,
 * spell out supply flags, draw input and output bitmaps, and read little-endian integers from the
 * payload. All state is set during construction and then exposed through read-only properties.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Dalderio.Libraries.DBConfiguration
{
    /// <summary>
    /// Decodes one event-log record into Italian display texts and colours. Bytes 0-2 are day,
    /// month and year from 2000. Bytes 3-5 are hour, minute and second. Byte 6 is the event id.
    /// Bytes 8 and up are the payload.
    /// </summary>
    public class DBC_SysLog
    {
        /// <summary>
        /// No check compares the record's length to this constant; its only use is as the number of
        /// bits IoToString draws.
        /// </summary>
        private const int REC_LEN = 16;

        /// <summary>
        /// Cast straight from byte 6 with no check that the value is a named SYSLOG_ID, so an
        /// unknown byte misses every decoder's cases and reaches the fallback.
        /// </summary>
        private SYSLOG_ID _id;
        /// <summary>
        /// Holds the caller's array itself, not a copy, so Record returns that same array.
        /// </summary>
        private byte[] _record;
        /// <summary>
        /// Every string starts empty, so a field no decoder writes, such as the info text on a path
        /// that sets only type and data, reads as "" and never as null.
        /// </summary>
        private string _hex = "";
        private string _date = "";
        private string _time = "";
        private string _eventType = "";
        private string _eventInfo = "";
        private string _eventData = "";
        /// <summary>
        /// These starting colours are never seen once the constructor returns, because every path
        /// through it, whether a decoder claim or the fallback, assigns both colours.
        /// </summary>
        private Color _backColor = Color.Gray;
        private Color _foreColor = Color.Black;
        /// <summary>
        /// Filled only by some L2 cases and by the L1 power case. Every other event, including the
        /// fallback, leaves it empty.
        /// </summary>
        private List<string> _eventDataList = new List<string>();
        /// <summary>
        /// Stays false unless an L2 case sets it while decoding.
        /// </summary>
        private bool _err = false;

        /// <summary>
        /// Decoders are tried in order, and the first that returns true wins. Each decoder returns
        /// true only after setting texts and colours. A record none of them claims is shown as not
        /// encoded, with its payload in hex. The entry must hold at least 16 bytes, since payload
        /// offsets up to 15 are read.
        /// </summary>
        public DBC_SysLog(byte[] entry)
        {
            // Header fields are read straight from the first bytes; nothing checks that day, month
            // or time values are in range.
            _record = entry;
            // Hex covers only the payload from byte 8, not the timestamp. For a 16-byte record
            // that is 8 dash-separated pairs.
            _hex = System.BitConverter.ToString(entry, 8, entry.Length - 8);
            // Example: bytes 5, 3, 24 give "05/03/2024".
            _date = string.Format("{0:00}/{1:00}/{2:0000}", _record[0], _record[1], 2000 + _record[2]);
            // Example: bytes 9, 5, 7 give "09:05:07".
            _time = string.Format("{0:00}:{1:00}:{2:00}", _record[3], _record[4], _record[5]);
            // The id is read before any decoder runs, because each decoder switches on it.
            _id = (SYSLOG_ID)entry[6];

            // As shown, a decoder that returns false has written no shared field, so the next
            // decoder starts from the untouched defaults.
            if (SYSLOG_DecodeSystems(_id, entry) == true)
                return;
            if (SYSLOG_DecodeL3Event(_id, entry) == true)
                return;
            if (SYSLOG_DecodeL2Event(_id, entry) == true)
                return;
            if (SYSLOG_DecodeL1Event(_id, entry) == true)
                return;

            // Fallback when no decoder claims the id, for example "Evento 3F", with the raw
            // payload hex as data.
            _backColor = Color.DarkGray;
            _foreColor = Color.Black;
            // Uses the raw byte in two uppercase hex digits, not the enum name, since an unclaimed
            // id may have no name.
            _eventType = "Evento " + entry[6].ToString("X2");
            _eventInfo = "NON CODIFICATO";
            _eventData = _hex;
        }


        /// <summary>
        /// The properties only return fields, so reading them repeatedly does no decoding and gives
        /// the same values.
        /// </summary>
        public SYSLOG_ID Id { get { return _id; } }
        public byte[] Record { get { return _record; } }
        public string Date { get { return _date; } }
        public string Time { get { return _time; } }
        public string DecodedEventType { get { return _eventType; } }
        public string DecodedEventInfo { get { return _eventInfo; } }
        public string DecodedEventData { get { return _eventData; } }
        /// <summary>
        /// Returns the list instance held by this object, so items a caller adds show up in later
        /// reads.
        /// </summary>
        public List<string> DecodedEventList { get { return _eventDataList; } }
        public Color BackColor { get { return _backColor; } }
        public Color ForeColor { get { return _foreColor; } }
        /// <summary>
        /// Same string as the fallback's event data, because the fallback copies it.
        /// </summary>
        public string Hex { get { return _hex; } }
        /// <summary>
        /// True only for a spontaneous message with no reply or a rejected output command.
        /// </summary>
        public bool Err { get { return _err; } }


        /// <summary>
        /// Claims system ids: task faults, boots, and log erase, suspend and resume. All of them
        /// use light grey. Only the fault and boot cases read the payload.
        /// </summary>
        private bool SYSLOG_DecodeSystems(SYSLOG_ID Id, byte[] entry)
        {
            Color fore = Color.Black;
            Color back = Color.LightGray;
            // Starts true so every listed case counts as claimed; only the default case clears it.
            bool ret = true;

            switch (Id)
            {
                case SYSLOG_ID.MSG_LOG_SYSTEM_TASKFAULTS:
                    {
                        // Payload: a 32-bit value at 8, then 16-bit values at 12 and 14, all
                        // little-endian.
                        uint PC = get32(entry, 8);
                        uint SRR0 = get16(entry, 12);
                        uint SRR1 = get16(entry, 14);

                        _eventType = "SISTEMA";
                        _eventInfo = "WATCHDOG";
                        // Example: payload 78 56 34 12 CD AB 01 00 gives "*** 12345678  ABCD 0001
                        // ***". X4 pads each 16-bit value to four digits.
                        _eventData = string.Format("*** {0:X8}  {1:X4} {2:X4} ***", PC, SRR0, SRR1);
                    }
                    break;
                case SYSLOG_ID.MSG_LOG_SYSTEM_BOOT:
                    {
                        // Only bits 0 to 2 of the 32-bit flag steer the text. Higher bits show up
                        // only in the hex prefix or in the unknown-restart text.
                        uint flag = get32(entry, 8);

                        _eventType = "SISTEMA";
                        _eventInfo = "RESTART";
                        // The hex of the flag is followed directly by the text with no separator,
                        // for example "3*** ACCENSIONE ***".
                        _eventData = flag.ToString("X");

                        // Bit 1 takes priority over bit 2. With bit 1 set, bit 0 selects power-on
                        // or hardware reset.
                        if ((flag & 0x02) == 0x02)
                        {
                            // Example: flag 0x06 has bit 1 set and bit 0 clear, so it reads "6***
                            // RESET HARDWARE ***" even though bit 2 is also set. Flag 0x08 reads
                            // "8*** RESTART SCONOSCIUTO : 00000008 ***".
                            if ((flag & 0x01) == 0x01)
                                _eventData += "*** ACCENSIONE ***";
                            else
                                _eventData += "*** RESET HARDWARE ***";
                        }
                        else if ((flag & 0x04) == 0x04)
                            _eventData += "*** RESET da WATCHDOG ***";
                        else
                            _eventData += string.Format("*** RESTART SCONOSCIUTO : {0:X8} ***", flag);
                    }
                    break;
                // The erase, suspend and resume cases read no payload; each one sets only fixed
                // texts.
                case SYSLOG_ID.MSG_LOG_SYSLOG_ERASED_BY_USER:
                    _eventType = "SISTEMA";
                    _eventInfo = "REGISTRO EVENTI";
                    _eventData = "*** EVENTI CANCELLATI DALL'UTENTE ***";
                    break;
                case SYSLOG_ID.MSG_LOG_SYSLOG_ERASED_WHY_FULL:
                    _eventType = "SISTEMA";
                    _eventInfo = "REGISTRO EVENTI";
                    _eventData = "*** EVENTI CANCELLATI PER REGISTRO PIENO ***";
                    break;
                case SYSLOG_ID.MSG_LOG_SYSLOG_SUSPEND:
                    _eventType = "SISTEMA";
                    _eventInfo = "REGISTRO EVENTI";
                    _eventData = "*** SERVIZIO SOSPESO ***";
                    break;
                case SYSLOG_ID.MSG_LOG_SYSLOG_RESUME:
                    _eventType = "SISTEMA";
                    _eventInfo = "REGISTRO EVENTI";
                    _eventData = "*** SERVIZIO ATTIVATO ***";
                    break;

                default:
                    // Returning false leaves texts and colours untouched, so the next decoder can
                    // try the id.
                    ret = false;
                    break;
            }

            // Colours are written only on a claim, so a refused id keeps whatever colours the
            // constructor or a later decoder sets.
            if (ret == true)
            {
                _backColor = back;
                _foreColor = fore;
            }
            return ret;
        }

        /// <summary>
        /// Claims L3 ids: unit state changes, input and output changes, and remote-control clicks
        /// and panic. All claimed cases use light sky blue, and none of them adds list entries.
        /// </summary>
        private bool SYSLOG_DecodeL3Event(SYSLOG_ID Id, byte[] entry)
        {
            Color fore = Color.Black;
            Color back = Color.LightSkyBlue;
            bool ret = true;

            // Bits 4-5 of byte 9 give 0 for deactivation, 1 for area A, 2 for area B, 3 for both.
            // Only the state-change cases read it.
            int area = (entry[9] >> 4) & 0x03;

            // The area is computed before the switch and read only by the state cases. Reading
            // byte 9 for every id means the entry needs at least 10 bytes even for ids this
            // decoder refuses.
            switch (Id)
            {
                // The area is masked to 0..3, so one of the four branches always sets the data
                // text.
                case SYSLOG_ID.MSG_LOG_STATUS_CHANGED_AT_RESET:
                    _eventType = "CENTRALINA";
                    _eventInfo = "STATO";
                    if (area == 0)
                        _eventData = "Disattivazione al Reset";
                    else if (area == 1)
                        _eventData = "Riattivazione dopo il Reset - AREA A";
                    else if (area == 2)
                        _eventData = "Riattivazione dopo il Reset - AREA B";
                    else if (area == 3)
                        _eventData = "Riattivazione dopo il Reset - AREE A e B";

                    break;
                case SYSLOG_ID.MSG_LOG_STATUS_CHANGED_BY_ENABLE:
                    _eventType = "CENTRALINA";
                    _eventInfo = "STATO";
                    if (area == 0)
                        _eventData = "Disattivazione da Inseritore";
                    else if (area == 1)
                        _eventData = "Attivazione da Inseritore - AREA A";
                    else if (area == 2)
                        _eventData = "Attivazione da Inseritore - AREA B";
                    else if (area == 3)
                        _eventData = "Attivazione da Inseritore - AREE A e B";
                    break;

                case SYSLOG_ID.MSG_LOG_STATUS_CHANGED_BY_REMOTE:
                    _eventType = "CENTRALINA";
                    _eventInfo = "STATO";
                    if (area == 0)
                        _eventData = "Disattivazione da Telecomando";
                    else if (area == 1)
                        _eventData = "Attivazione da Telecomando - AREA A";
                    else if (area == 2)
                        _eventData = "Attivazione da Telecomando - AREA B";
                    else if (area == 3)
                        _eventData = "Attivazione da Telecomando - AREE A e B";
                    break;

                // Ids that return false here fall through to the later decoders and, if unclaimed
                // there, to the not-encoded fallback.
                case SYSLOG_ID.MSG_LOG_STATUS_CHANGED_BY_INPUTS:
                    ret = false;
                    break;
                case SYSLOG_ID.MSG_LOG_STATUS_CHANGED_BY_RADIO:
                    _eventType = "CENTRALINA";
                    _eventInfo = "STATO";
                    if (area == 0)
                        _eventData = "Disattivazione da Centrale";
                    else if (area == 1)
                        _eventData = "Attivazione da Centrale - AREA A";
                    else if (area == 2)
                        _eventData = "Attivazione da Centrale - AREA B";
                    else if (area == 3)
                        _eventData = "Attivazione da Centrale - AREE A e B";
                    break;
                case SYSLOG_ID.MSG_LOG_STATUS_ACTIVATED:
                    _eventType = "CENTRALINA";
                    _eventInfo = "STATO";
                    if (area == 0)
                        _eventData = "Centralina Disattiva";
                    else if (area == 1)
                        _eventData = "Centralina Attiva - AREA A";
                    else if (area == 2)
                        _eventData = "Centralina Attiva - AREA B";
                    else if (area == 3)
                        _eventData = "Centralina Attiva - AREE A e B";
                    break;

                // Example: payload 0x00000005 shows "A-A-------------". The trailing false turns
                // off the numbered prefixes.
                case SYSLOG_ID.MSG_LOG_INPUTS_CHANGED:
                    _eventType = "VARIAZIONE";
                    _eventInfo = "INGRESSI";
                    // Shows 16 characters for the low 16 bits of the payload, bit 0 first. The
                    // upper 16 bits are not shown.
                    _eventData = IoToString(get32(entry, 8), false, "A", "-");
                    break;
                case SYSLOG_ID.MSG_LOG_FLAGS_CHANGED:
                    ret = false;
                    break;
                case SYSLOG_ID.MSG_LOG_OUTPUTS_CHANGED:
                    _eventType = "VARIAZIONE";
                    _eventInfo = "USCITE";
                    _eventData = IoToString(get32(entry, 8), false, "A", "-");
                    break;

                // Example: byte 12 = 0x45 gives button 4 and "TASTO 2". The low nibble is ignored.
                // A code such as 0x80 falls to "TASTO ?".
                case SYSLOG_ID.MSG_LOG_REMOTE_SHORT_CLICK_DETECTED:
                    _eventType = "TELECOMANDO";
                    // The button code is the high nibble of byte 12. Only 2, 4 and 6 are named.
                    int button = entry[12] >> 4;
                    if (button == 0x02)
                        _eventInfo = "TASTO 1";
                    else if (button == 0x04)
                        _eventInfo = "TASTO 2";
                    else if (button == 0x06)
                        _eventInfo = "TASTI 1,2";
                    else
                        _eventInfo = "TASTO ?";
                    // The same bytes 8-11 are shown here as an eight-digit hex code, not as an
                    // input bitmap.
                    _eventData = string.Format("Codice Telecomando {0:X8}", get32(entry, 8));
                    break;
                case SYSLOG_ID.MSG_LOG_REMOTE_LONG_CLICK_DETECTED:
                    _eventType = "TELECOMANDO";
                    // For a long press the code goes in the info text and the fixed phrase in the
                    // data text, the reverse of a short click.
                    _eventInfo = string.Format("{0:X8}", get32(entry, 8));
                    _eventData = "Pressione Prolungata";
                    break;
                // Panic reads no payload; the text is fixed.
                case SYSLOG_ID.MSG_LOG_PANIC_ALARM_FROM_REMOTE:
                    _eventType = "CENTRALINA";
                    _eventInfo = "PANICO";
                    _eventData = "Allarme Panico attivo";
                    break;
                case SYSLOG_ID.MSG_LOG_ACUSTIC_ALARM_FROM_REMOTE:
                    ret = false;
                    break;

                default:
                    ret = false;
                    break;
            }

            if (ret == true)
            {
                _backColor = back;
                _foreColor = fore;
            }

            return ret;
        }

        /// <summary>
        /// Claims L2 ids: spontaneous transmissions, input and output tests and replies, output
        /// commands, repeated messages and the radio TX enable state. The background colour depends
        /// on the case. Several cases also add labelled lines to the event list.
        /// </summary>
        private bool SYSLOG_DecodeL2Event(SYSLOG_ID Id, byte[] entry)
        {
            Color fore = Color.Black;
            Color back = Color.DarkGray;
            bool ret = true;

            // These payload fields are read for every id. Each case uses only some of them. pollN
            // is 24-bit little-endian from bytes 8-10.
            int pollN = ((int)entry[8] | ((int)entry[9] << 8) | ((int)entry[10] << 16));
            int proto = (int)entry[11];
            int attCount = (int)entry[12];
            int flags = (int)entry[13];
            // Bytes 14-15 mean different things by case: an input bitmap, an output bitmap, an
            // output index, or the value graded as field level.
            int inputs = (int)entry[14] | ((int)entry[15] << 8);
            // The field level is graded from the same 16-bit value as inputs: under 5 is poor, 5-9
            // is sufficient, 10 or more is good.
            string fieldLevel = "Scarso";
            // Example: 7 grades as "Sufficiente". 0x0100 grades as "Buono", because the whole
            // 16-bit value is compared.
            if (inputs >= 0x0005 && inputs < 0x000A)
                fieldLevel = "Sufficiente";
            else if (inputs >= 0x000A)
                fieldLevel = "Buono";

            switch (Id)
            {
                case SYSLOG_ID.MSG_LOG_L2_SPONT:
                    _eventType = "SPONTANEA";
                    _eventInfo = "TRASMISSIONE";
                    // Example: poll 12345 with flags 2, Proteus protocol and inputs 0x05 give
                    // "PER. 12345 - BATT. OK , RETE NO , IN:A-A-----".
                    _eventData = "PER. " + pollN + " - ";
                    _eventData += flgToString(flags);
                    _eventData += " , IN:";
                    _eventData += inpToString(inputs, proto);
                    // back is set per case. It is applied only when the case returns true.
                    back = Color.Orange;
                    // Each label is padded to 14 characters, so every line's colon falls in the
                    // same column.
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Alimentazioni ", (string)flgToString(flags)));
                    _eventDataList.Add(string.Format("{0} : {1}", "Ingressi      ", (string)inpToString(inputs, proto)));
                    break;
                case SYSLOG_ID.MSG_LOG_L2_SPONT_POSTED:
                    _eventType = "SPONTANEA";
                    _eventInfo = "TACITATA";
                    // The attempt count is the raw byte 12, so it ranges from 0 to 255.
                    _eventData = "Tentativo n." + attCount;
                    back = Color.Orange;
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Tentativi     ", attCount.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Livello Campo ", fieldLevel));
                    break;
                case SYSLOG_ID.MSG_LOG_L2_SPONT_NOREPLY:
                    _eventType = "SPONTANEA";
                    _eventInfo = "MANCATA RISPOSTA";
                    _eventData = "Tentativo n." + attCount;
                    back = Color.Orange;
                    // Marks the record as an error for Err. The flag is set only here and on a
                    // rejected output.
                    _err = true;
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Tentativi     ", attCount.ToString()));
                    break;

                case SYSLOG_ID.MSG_LOG_L2_REQ_INPUTS:
                    _eventType = "TEST";
                    _eventInfo = "INGRESSI";
                    _eventData = "PER. " + pollN;
                    back = Color.LightGreen;
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Livello Campo ", fieldLevel));
                    break;
                case SYSLOG_ID.MSG_LOG_L2_REQ_INPUTS_RSP:
                    _eventType = "STATO";
                    _eventInfo = "INGRESSI";
                    _eventData = "PER. " + pollN + " - ";
                    _eventData += flgToString(flags);
                    _eventData += " , IN:";
                    _eventData += inpToString(inputs, proto);
                    back = Color.LightGreen;
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Alimentazioni ", (string)flgToString(flags)));
                    _eventDataList.Add(string.Format("{0} : {1}", "Ingressi      ", (string)inpToString(inputs, proto)));
                    break;
                case SYSLOG_ID.MSG_LOG_L2_REQ_OUTPUTS:
                    _eventType = "TEST";
                    _eventInfo = "USCITE";
                    _eventData = "PER. " + pollN;
                    back = Color.Yellow;
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Livello Campo ", fieldLevel));
                    break;
                case SYSLOG_ID.MSG_LOG_L2_REQ_OUTPUTS_RSP:
                    _eventType = "STATO";
                    _eventInfo = "USCITE";
                    _eventData = "PER. " + pollN + " - ";
                    // Unlike the input reply, this text has no supply flags and no list entries.
                    // outToString supplies its own "USCITE " prefix.
                    _eventData += outToString(inputs, proto);
                    back = Color.Yellow;
                    break;

                case SYSLOG_ID.MSG_LOG_L2_SET_OUTPUTS:
                    _eventType = "ATTIVA";
                    _eventInfo = "USCITA";
                    _eventData = "PER. " + pollN;
                    back = Color.Yellow;
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    _eventDataList.Add(string.Format("{0} : {1}", "Livello Campo ", fieldLevel));
                    break;
                case SYSLOG_ID.MSG_LOG_L2_SET_OUTPUTS_RSP:
                    _eventType = "ATTIVA";
                    _eventInfo = "USCITA";
                    // Here the 16-bit field holds an output index shown 1-based: 0 is shown as
                    // "USCITA 1".
                    _eventData = "PER. " + pollN + " - USCITA " + (inputs + 1) + " Accettata";
                    back = Color.Yellow;
                    break;
                case SYSLOG_ID.MSG_LOG_L2_SET_OUTPUTS_REJ:
                    _eventType = "ATTIVA";
                    _eventInfo = "USCITA";
                    _eventData = "PER. " + pollN + " - USCITA " + (inputs + 1) + " Rifiutata";
                    back = Color.Yellow;
                    _err = true;
                    break;

                case SYSLOG_ID.MSG_LOG_L2_REP_MESSAGE:
                    _eventType = "RIPETUTA";
                    _eventInfo = "PERIFERICA";
                    _eventData = "PER. " + pollN;
                    back = Color.LightPink;
                    _eventDataList.Add(string.Format("{0} : {1}", "Periferica    ", pollN.ToString()));
                    // The protocol byte is narrowed back to byte. Any value not named in
                    // ProtocolToString is shown as "PROTOCOLLO SCONOSCIUTO".
                    _eventDataList.Add(string.Format("{0} : {1}", "Protocollo    ", ProtocolToString((byte)proto)));
                    _eventDataList.Add(string.Format("{0} : {1}", "Livello Campo ", fieldLevel));
                    break;

                // Unknown and rejected requests are refused here. With no later decoder claiming
                // them, they end in the fallback.
                case SYSLOG_ID.MSG_LOG_L2_REQUEST_UNKNOWN:
                case SYSLOG_ID.MSG_LOG_L2_REQUEST_REJECTED:
                    ret = false;
                    break;

                // The enable and disable cases read no payload. They differ only in text and
                // colour, red for disabled and salmon for enabled.
                case SYSLOG_ID.MSG_LOG_L2_TX_DISABLED:
                    _eventType = "RADIO";
                    _eventInfo = "STATO";
                    _eventData = "Disabilitata";
                    back = Color.Red;
                    break;
                case SYSLOG_ID.MSG_LOG_L2_TX_ENABLED:
                    _eventType = "RADIO";
                    _eventInfo = "STATO";
                    _eventData = "Abilitata";
                    back = Color.LightSalmon;
                    break;

                // Raw TX/RX data ids are not decoded. They fall into default and end at the
                // not-encoded fallback.
                case SYSLOG_ID.MSG_LOG_L2_TXDATA_PROTEUS:
                case SYSLOG_ID.MSG_LOG_L2_TXDATA_UPR51:
                case SYSLOG_ID.MSG_LOG_L2_TXDATA_UPR52:
                case SYSLOG_ID.MSG_LOG_L2_TXDATA_UPR53:
                case SYSLOG_ID.MSG_LOG_L2_TXDATA_UPR54:
                case SYSLOG_ID.MSG_LOG_L2_TXDATA_SINDATA1:
                case SYSLOG_ID.MSG_LOG_L2_TXDATA_SINDATA2:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_PROTEUS:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_PROTEUS_X:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_UPR51:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_UPR52:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_UPR53:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_UPR54:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_SINDATA1:
                case SYSLOG_ID.MSG_LOG_L2_RXDATA_SINDATA2:

                default:
                    ret = false;
                    break;
            }

            if (ret == true)
            {
                _backColor = back;
                _foreColor = fore;
            }

            return ret;
        }

        /// <summary>
        /// Claims only the TX power id, on light grey; the restored-power id and every other id are
        /// refused.
        /// </summary>
        private bool SYSLOG_DecodeL1Event(SYSLOG_ID Id, byte[] entry)
        {
            Color fore = Color.Black;
            Color back = Color.LightGray;
            bool ret = true;

            int IRgood;
            int IRperc;

            switch (Id)
            {
                case SYSLOG_ID.MSG_LOG_L1_TXPOWER:
                    _eventType = "RADIO";
                    _eventInfo = "POTENZA";
                    // Shows bytes 11 and 14 of the payload as level and percentage.
                    IRgood = entry[11];
                    IRperc = entry[14];
                    _eventData = string.Format("Livello {0} ({1}%)", IRgood, IRperc);
                    // This adds a single list line with the same level and percentage as the data
                    // text.
                    _eventDataList.Add(string.Format("{0} : {1} ({2}%)", "Diretta  ", IRgood, IRperc));
                    break;

                case SYSLOG_ID.MSG_LOG_L1_RESTORED_POWER:

                    ret = false;
                    break;


                default:
                    ret = false;
                    break;
            }

            if (ret == true)
            {
                _foreColor = fore;
                _backColor = back;
            }

            return ret;
        }

        /// <summary>
        /// The starting value and the default case hold the same text, so any byte outside the
        /// named cases gives it.
        /// </summary>
        private string ProtocolToString(byte protocol)
        {
            string str = "PROTOCOLLO SCONOSCIUTO";

            switch ((DalderioProtocol)protocol)
            {
                case DalderioProtocol.ProtocolProteus: str = "PROTEUS"; break;
                case DalderioProtocol.ProtocolProteusX: str = "PROTEUS-X"; break;
                case DalderioProtocol.ProtocolUpr51: str = "UPR-51"; break;
                case DalderioProtocol.ProtocolUpr52: str = "UPR-52"; break;
                case DalderioProtocol.ProtocolUpr53: str = "UPR-53"; break;
                case DalderioProtocol.ProtocolSinData1: str = "SINDATA1"; break;
                case DalderioProtocol.ProtocolSinData2: str = "SINDATA2"; break;
                default: str = "PROTOCOLLO SCONOSCIUTO"; break;
            }

            return str;
        }

        /// <summary>
        /// Bit 0 set means battery fault and bit 1 set means mains fault. The clear state reads as
        /// OK.
        /// </summary>
        private string flgToString(int flags)
        {
            // Only bits 0 and 1 are read. Example: flags 2 gives "BATT. OK , RETE NO", and 3 gives
            // "BATT. NO , RETE NO".
            string str = "";

            if ((flags & 0x0001) == 0x0001)
                str += "BATT. NO";
            else
                str += "BATT. OK";

            if ((flags & 0x0002) == 0x0002)
                str += " , RETE NO";
            else
                str += " , RETE OK";

            return str;
        }

        /// <summary>
        /// Draws one character per input, bit 0 first, "A" when the bit is set. The count depends
        /// on the protocol: 12 for UPR-52, otherwise 8, including unknown protocols.
        /// </summary>
        private string inpToString(int inputs, int protocol)
        {
            string inp = "";
            // This default covers any protocol value outside the switch, since no default case
            // resets it.
            int maxInput = 8;

            switch ((DalderioProtocol)protocol)
            {
                case DalderioProtocol.ProtocolProteus: maxInput = 8; break;
                case DalderioProtocol.ProtocolProteusX: maxInput = 8; break;
                case DalderioProtocol.ProtocolUpr51: maxInput = 8; break;
                case DalderioProtocol.ProtocolUpr52: maxInput = 12; break;
                case DalderioProtocol.ProtocolUpr53: maxInput = 8; break;
                case DalderioProtocol.ProtocolSinData1: maxInput = 8; break;
                case DalderioProtocol.ProtocolSinData2: maxInput = 8; break;
            }

            // Example: 0x0801 with UPR-52 draws 12 characters, "A----------A". With Proteus it
            // draws "A-------", because bit 11 lies beyond the eighth character.
            for (int i = 0; i < maxInput; ++i)
            {
                if ((inputs & (1 << i)) == (1 << i))
                    inp += "A";
                else
                    inp += "-";
            }

            return inp;
        }

        /// <summary>
        /// Same as inpToString but with its own counts: 6 for UPR-51 and UPR-53, 12 for UPR-52,
        /// otherwise 8.
        /// </summary>
        private string outToString(int outputs, int protocol)
        {
            // Example: 0x21 with UPR-51 gives "USCITE A----A". Bits past the protocol's count are
            // not shown.
            string outp = "USCITE ";
            int maxOutput = 8;

            switch ((DalderioProtocol)protocol)
            {
                case DalderioProtocol.ProtocolProteus: maxOutput = 8; break;
                case DalderioProtocol.ProtocolProteusX: maxOutput = 8; break;
                case DalderioProtocol.ProtocolUpr51: maxOutput = 6; break;
                case DalderioProtocol.ProtocolUpr52: maxOutput = 12; break;
                case DalderioProtocol.ProtocolUpr53: maxOutput = 6; break;
                case DalderioProtocol.ProtocolSinData1: maxOutput = 8; break;
                case DalderioProtocol.ProtocolSinData2: maxOutput = 8; break;
            }

            for (int i = 0; i < maxOutput; ++i)
            {
                if ((outputs & (1 << i)) == (1 << i))
                    outp += "A";
                else
                    outp += "-";
            }

            return outp;
        }

        /// <summary>
        /// The bit count reuses REC_LEN, so exactly 16 bits are drawn. With num set, each is
        /// prefixed by its 1-based index, for example " 1:A".
        /// </summary>
        private string IoToString(uint v, bool num, string on, string off)
        {
            string str = "";

            // Example: v = 3 with num false gives "AA" plus 14 dashes. With num true it begins "
            // 1:A 2:A 3:-".
            for (int i = 0; i < REC_LEN; ++i)
            {
                if (num)
                    str += " " + (i + 1) + ":";
                if ((v & (1 << i)) == (1 << i))
                    str += on;
                else
                    str += off;
            }
            return str;
        }

        /// <summary>
        /// Little-endian read. The caller must have offs+3 within the buffer.
        /// </summary>
        private uint get32(byte[] buff, int offs)
        {
            // Example: bytes 78 56 34 12 give 0x12345678.
            uint val;

            val = (uint)buff[offs++];
            val |= (uint)buff[offs++] << 8;
            val |= (uint)buff[offs++] << 16;
            val |= (uint)buff[offs++] << 24;
            return val;
        }

        /// <summary>
        /// The caller must have offs+2 within the buffer. The result is at most 0xFFFFFF.
        /// </summary>
        private uint get24(byte[] buff, int offs)
        {
            uint val;

            val = (uint)buff[offs++];
            val |= (uint)buff[offs++] << 8;
            val |= (uint)buff[offs++] << 16;
            return val;
        }

        /// <summary>
        /// The caller must have offs+1 within the buffer. The result is at most 0xFFFF, so the X4
        /// format in the fault text always fits it.
        /// </summary>
        private uint get16(byte[] buff, int offs)
        {
            uint val;

            val = (uint)buff[offs++];
            val |= (uint)buff[offs++] << 8;
            return val;
        }

    }
}

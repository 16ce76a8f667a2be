/*
 * Builds and checks framed byte messages for one command each: a frame is the message id byte, a
 * payload length byte, the payload, and a trailing CRC-8 byte, so it is always the payload length
 * plus 3 bytes long. Subclasses pick the id and payload size in the base constructor. They then
 * fill the payload through the Set helpers, which take payload-relative offsets and re-run Create
 * after each write so the length and CRC stay current. A reply is placed in RxDataBuffer by the
 * caller, and Parse then checks its id and length before subclasses decode RxData.
 */
using System;
using System.Text;

namespace Dalderio.Libraries.IOCommands
{
  public abstract class CBaseMessage
  {

    /// <summary>
    /// The whole outgoing frame. The constructors size it to the payload length plus 3, and every
    /// offset helper adds 2 to skip the id and length bytes.
    /// </summary>
    byte[] _TxDataBuffer;
    public byte[] TxData
    {
      get
      {
        // Returns a fresh copy of the payload only. For a 6-byte payload the 9-byte frame is
        // copied from index 2 through 7, leaving out the header and the CRC.
        _TxData = new byte[_TxDataBuffer.Length - 3];
        Array.Copy(_TxDataBuffer, 2, _TxData, 0, _TxData.Length);
        return _TxData;
      }
      set
      {
        // A null value leaves the frame untouched. A value longer than the payload makes
        // Array.Copy throw, and a shorter one overwrites only its own bytes before the CRC is
        // recomputed.
        _TxData = value;
        if (_TxData != null)
        {
          Array.Copy(_TxData, 0, _TxDataBuffer, 2, _TxData.Length);
          Create();
        }
      }
    }

    byte[] _RxDataBuffer;
    public byte[] RxData
    {
      get
      {
        // Null when no reply has been set. A reply shorter than 3 bytes gives a negative array
        // size and throws, so callers reach this through Parse's try block.
        _RxData = null;
        if (_RxDataBuffer != null)
        {
          _RxData = new byte[_RxDataBuffer.Length - 3];
          Array.Copy(_RxDataBuffer, 2, _RxData, 0, _RxData.Length);
        }
        return _RxData;
      }
    }
    byte[] _TxData;
    byte[] _RxData;

    public byte[] TxDataBuffer
    {
      get { return _TxDataBuffer; }
      set { _TxDataBuffer = value; }
    }

    public byte[] RxDataBuffer
    {
      get { return _RxDataBuffer; }
      set { _RxDataBuffer = value; }
    }


     DalderioMessageId _msgID;
     protected DalderioMessageId MsgID
    {
      get { return _msgID; }
      set { _msgID = value; }
    }
    public CBaseMessage(int TxDataLength, DalderioMessageId MsgID)
    {
      _TxDataBuffer = new byte[TxDataLength + 3];
      _RxDataBuffer = null;
      _msgID = MsgID;
      // Create fills in the id, the length and the CRC of the zeroed buffer and returns that same
      // array, so a fresh message is already a valid frame with an all-zero payload.
      _TxDataBuffer = Create();
    }

    public CBaseMessage(int TxDataLength, DalderioMessageId MsgID, byte[] buffer)
    {
      _TxDataBuffer = new byte[TxDataLength + 3];
      _RxDataBuffer = null;
      _msgID = MsgID;
      // The bytes given here become the initial payload. They must fit within TxDataLength, or the
      // copy throws.
      _TxDataBuffer = Create(buffer);
    }

    public virtual  bool Parse()
    {
      if (_RxDataBuffer == null)  return false;
      try
      {
        // The reply is accepted if byte 0 is the message id, or if byte 0 is 0xAA and byte 2 is
        // the message id. A reply shorter than 3 bytes throws here and is reported as false.
        if ((_RxDataBuffer[0] != (byte)_msgID) && (_RxDataBuffer[0] != (byte)0xAA || _RxDataBuffer[2] != (byte)_msgID))  return false;  // wrong MSG
        // The length byte must equal the reply size minus the id, length and CRC bytes. The CRC
        // itself is not checked.
        if (_RxDataBuffer[1] != _RxDataBuffer.Length - 3) return false; // wrong length
      }
      catch
      {
        return false;
      }
      return true;
    }

    internal virtual byte[] Create()
    {
      _TxDataBuffer[0] = (byte)_msgID;
      _TxDataBuffer[1] = (byte)(_TxDataBuffer.Length - 3);
      // The CRC covers every byte before the last, so the id and length must be written first, as
      // they are above.
      _TxDataBuffer[_TxDataBuffer.Length - 1] = crc8.calc_crc(_TxDataBuffer, _TxDataBuffer.Length - 1);
      return _TxDataBuffer;
    }

    internal virtual byte[] Create(byte[] buffer)
    {
      _TxDataBuffer[0] = (byte)_msgID;
      // The length byte is taken from the buffer given, not from the frame size. The CRC still
      // covers the whole frame.
      _TxDataBuffer[1] = (byte)buffer.Length;
      Array.Copy(buffer, 0, _TxDataBuffer, 2, buffer.Length);
      _TxDataBuffer[_TxDataBuffer.Length - 1] = crc8.calc_crc(_TxDataBuffer, _TxDataBuffer.Length - 1);
      return _TxDataBuffer;
    }

    internal virtual byte GetU8(int Offset)
    {
      return _TxDataBuffer[Offset + 2];
    }

    internal virtual UInt16 GetU16(int Offset)
    {
      UInt16 _RetVal = 0;
      // The two payload bytes are read little-endian. For example, 0x34 then 0x12 gives 0x1234.
      _RetVal |= (UInt16)(_TxDataBuffer[Offset + 2 + 0]);
      _RetVal |= (UInt16)(_TxDataBuffer[Offset + 2 + 1] << 8);
      return _RetVal;
    }

    internal virtual UInt32 GetU24(int Offset)
    {
      UInt32 _RetVal = 0;
      _RetVal |= (UInt32)(_TxDataBuffer[Offset + 2 + 0]);
      _RetVal |= (UInt32)(_TxDataBuffer[Offset + 2 + 1] << 8);
      _RetVal |= (UInt32)(_TxDataBuffer[Offset + 2 + 2] << 16);
      return _RetVal;
    }

    internal virtual UInt32 GetU32(int Offset)
    {
      UInt32 _RetVal = 0;
      _RetVal |= (UInt32)(_TxDataBuffer[Offset + 2 + 0]);
      _RetVal |= (UInt32)(_TxDataBuffer[Offset + 2 + 1] << 8);
      _RetVal |= (UInt32)(_TxDataBuffer[Offset + 2 + 2] << 16);
      _RetVal |= (UInt32)(_TxDataBuffer[Offset + 2 + 3] << 24);
      return _RetVal;
    }

    internal virtual bool GetBOOL(int Offset)
    {
      // Only the value 1 counts as true. Any other byte, including 2 or 0xFF, reads as false.
      if (_TxDataBuffer[Offset + 2] == 1) return true;
      return false;
    }

    internal virtual string GetSTR(int Offset, int Length)
    {
      ASCIIEncoding enc = new ASCIIEncoding();
      return enc.GetString(_TxDataBuffer, Offset + 2, Length);
    }

    internal virtual void SetU8(int Offset, byte Value)
    {
      _TxDataBuffer[Offset + 2] = Value;
      // Each setter ends by calling Create, so the CRC always matches the payload after any single
      // field write.
      Create();
    }

    internal virtual void SetU16(int Offset, UInt16 Value)
    {
      _TxDataBuffer[Offset + 2] = (byte)(Value >> 0);
      _TxDataBuffer[Offset + 2 + 1] = (byte)(Value >> 8);
      Create();
    }

    internal virtual void SetU24(int Offset, UInt32 Value)
    {
      _TxDataBuffer[Offset + 2] = (byte)(Value >> 0);
      _TxDataBuffer[Offset + 2 + 1] = (byte)(Value >> 8);
      _TxDataBuffer[Offset + 2 + 2] = (byte)(Value >> 16);
      Create();
    }

    internal virtual void SetU32(int Offset, UInt32 Value)
    {
      _TxDataBuffer[Offset + 2] = (byte)(Value >> 0);
      _TxDataBuffer[Offset + 2 + 1] = (byte)(Value >> 8);
      _TxDataBuffer[Offset + 2 + 2] = (byte)(Value >> 16);
      _TxDataBuffer[Offset + 2 + 3] = (byte)(Value >> 24);
      Create();
    }

    internal virtual void SetBOOL(int Offset, bool Value)
    {
      _TxDataBuffer[Offset + 2] = (byte)(Value ? 1 : 0);
      Create();
    }

    internal virtual void SetSTR(int Offset, string Value)
    {
      int index = Offset + 2;
      foreach (char c in Value)
      {
        // Each char is cast to a byte, so characters above 0xFF lose their high bits. No
        // terminator is written and the length is not checked against the payload.
        _TxDataBuffer[index++] = (byte)c;
      }
      Create();
    }

    internal virtual void SetARRAY(int Offset, byte[] Value, int Length)
    {
      int index = Offset + 2;
      for (int i = 0; i < Length; i++)
      {
        _TxDataBuffer[index++] = Value[i];
      }
      Create();
    }


  }
}

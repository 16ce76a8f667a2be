/*
 * Sends the current date and time as day, month, year minus 2000, hour, minute and second. Parse
 * then decodes the device's identity block from the reply.
 */
using System;
using System.Text;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_GetInfo : CBaseMessage
  {

    public XCmd_GetInfo()
      : base(6, DalderioMessageId.CMD_GET_INFO)
    {
      DateTime dt = DateTime.Now;
      SetU8(0, (byte)(dt.Day));
      SetU8(1, (byte)(dt.Month));
      SetU8(2, (byte)(dt.Year - 2000));
      SetU8(3, (byte)(dt.Hour));
      SetU8(4, (byte)(dt.Minute));
      SetU8(5, (byte)(dt.Second));
    }
    int _FirmwareBuildId;
    bool _Password1;
    bool _Password2;
    int _HwId;
    int _HwConfiguration;
    int _HwVariant;
    byte _Equipment;

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      // A reply of exactly the request's length is rejected, because it cannot hold the 37-byte
      // identity block read below.
      if (TxDataBuffer.Length == RxDataBuffer.Length) return false;
      try
      {
        // 2000 is added to the year byte, so a year byte of 5 prints as 2005.
        _ConfigDate = String.Format("{0:00}/{1:00}/{2:0000}", RxData[0], RxData[1], (2000 + RxData[2]));
        _ConfigTime = String.Format("{0:00}:{1:00}:{2:00}", RxData[3], RxData[4], RxData[5]);
        ASCIIEncoding enc = new ASCIIEncoding();
        // The serial number takes reply bytes 6 to 21 and the firmware version bytes 22 to 29,
        // both ASCII. Trim removes NUL padding at either end.
        _SerialNumber = enc.GetString(RxData, 6, 16).Trim('\0');
        _FirmwareVersion = enc.GetString(RxData, 22, 8).Trim('\0');
        _FirmwareBuildId = RxData[30];
        // Only a byte of exactly 1 sets a password flag.
        _Password1 = RxData[31] == 1 ? true : false;
        _Password2 = RxData[32] == 1 ? true : false;
        _HwId = RxData[33];
        _HwConfiguration = RxData[34];
        _HwVariant = RxData[35];
        _Equipment = RxData[36];
        // The fields are all assigned before this prefix check. A reply rejected here, or one too
        // short that throws partway, still leaves any fields already decoded with the new values.
        if (String.Compare(FirmwareVersion, 0, "CBB", 0, 3) != 0) return false;
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    String _ConfigDate = "";
    public String ConfigDate { get { return _ConfigDate; } }

    String _ConfigTime = "";
    public String ConfigTime { get { return _ConfigTime; } }

    String _SerialNumber = "";
    public String SerialNumber { get { return _SerialNumber; } }

    String _FirmwareVersion = "";
    public String FirmwareVersion { get { return _FirmwareVersion; } }

    public int FirmwareBuildId
    {
      get { return _FirmwareBuildId; }
    }

    public bool Password1 { get { return _Password1; } }
    public bool Password2 { get { return _Password2; } }

    public int HwId
    {
      get { return _HwId; }
    }

    public int HwConfiguration
    {
      get { return _HwConfiguration; }
    }

    public int HwVariant
    {
      get { return _HwVariant; }
    }

    public byte Equipment
    {
      get { return _Equipment; }
    }

  }
}

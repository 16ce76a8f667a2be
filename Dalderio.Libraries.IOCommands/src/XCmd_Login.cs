/*
 * Builds a 17-byte login request: index 0 selects which password is meant and the string starts at
 * index 1, leaving 16 indices for it.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_Login : CBaseMessage
  {
    public XCmd_Login()
      : base(17, DalderioMessageId.CMD_LOGIN)
    {
      // Inizializza in automatico
    }

    #region Public
    public byte WhichPassword
    {
      set
      {
        SetU8(0, value);
      }
    }

    public string Password
    {
      set
      {
        SetSTR(1, value);
      }
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      return true;
    }
    #endregion
  }
}

/*
 * Defines independent bit flags for log sources, so values combine with bitwise OR; bits 0–4,
 * 12–19, 24 and 27–30 are used and the rest stay free.
 */
namespace Dalderio.Libraries.IOCommands
{
  public enum LOG_FLAGS
  {
    LOG_MNGR_IC = (1 <<  0), LOG_MNGR_OC = (1 <<  1), LOG_MNGR_FC = (1 <<  2), LOG_MNGR_SC = (1 <<  3), LOG_MNGR_RD = (1 <<  4),
    LOG_L2TK_RX = (1 << 12), LOG_L2TK_TX = (1 << 13), LOG_L2TK_EV = (1 << 14), LOG_L2TK_RP = (1 << 15),
    LOG_L1TK_RX = (1 << 16), LOG_L1TK_TX = (1 << 17), LOG_L1TK_EV = (1 << 18), LOG_L1TK_PW = (1 << 19),
    LOG_SYS = (1 << 24), LOG_HEXONLY = (1 << 27), LOG_ADDINFO = (1 << 28), LOG_SERIALN = (1 << 29), LOG_ADDTIME = (1 << 30)
  }
}

/*
 * Defines two enumerations, one for the operating mode and one for which radio directions are
 * active, both numbered from zero.
 */
using Dalderio.Libraries.DBConfiguration;
 
namespace Dalderio.Libraries.IOCommands
{
    public enum WORK_MODE
    {
        DALDERIO_NORMAL_OPERATION=0,
        DALDERIO_TEST_LIVE,
        DALDERIO_LEARNING_REMOTE,
        DALDERIO_UNDER_TEST
    };

    public enum WORK_RADIO_MODE
    {
        DALDERIO_RADIO_OFF=0,
        DALDERIO_RADIO_TX_ONLY,
        DALDERIO_RADIO_RX_ONLY,
        /// <summary>
        /// Implicitly 3: both transmit and receive.
        /// </summary>
        DALDERIO_RADIO_TX_RX
    };
}

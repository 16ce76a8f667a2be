/*
 * Display modes for showing traced serial data.
 */
namespace Dalderio.Drivers.Serial
{
    public enum ViewMode
    {
        Hex,
        Ascii,
        Msg,
        /// <summary>
        /// Because enum values count from 0, this equals 3, the number of modes before it.
        /// </summary>
        __LASTVALUE__,
    }
}

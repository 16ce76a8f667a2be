/*
 * Defines two enumerations of two members each, numbered zero and one by default.
 */
#region Using directives


#endregion

namespace Dalderio.Libraries.DBConfiguration
{
    public enum DalderioStatesOrAlarms
    {
        States,
        Alarms
    } ;

    public enum NET_TYPE
    {
        PROTEUS_AEC,
        SICEP_TRM6
    } ;
}

/*
 * Declares the enumerations shared by the configuration library: option choices, radio protocols,
 * input and output line kinds, database section codes, log codes and remote identifiers. Several
 * are cast straight to and from single bytes when sections are encoded, so their numeric values
 * are part of the message format. Members without an explicit value count up from zero in
 * declaration order, so inserting or reordering a member shifts every later code.
 */
namespace Dalderio.Libraries.DBConfiguration
{
    public enum DalderioYesNo
    {
        No,
        Yes
    };
	
    public enum DalderioMode
    {
        Bidi,
        Mono
    };

    /// <summary>
    /// The MaxValue member equals the number of real choices (here 2), and the Unknown alias shares
    /// that value, so a check for value &lt; MaxValue accepts only real choices; the same pattern
    /// recurs below.
    /// </summary>
    public enum CassiopeFinalEcho
    {
	    EchoOff,
	    EchoOn,
	    EchoMaxValue,
	    EchoUnknown       = EchoMaxValue
    };
    public enum DalderioType
    {
	    DalderioStandard,
	    DalderioRipetuto,
	    DalderioRep,
	    DalderioTypeMaxValue,
	    DalderioTypeUnknown    = DalderioTypeMaxValue
    };
    public enum DalderioViaTx
    {
	    ViaTxDiretta,
	    ViaTxRipetuta,
	    ViaTxMaxValue,
	    ViaTxUnknown      = ViaTxMaxValue
    };

    public enum DalderioEquipment
    {	    
        EquipNone,       
        Equip8In_8Out,   
	    EquipMaxValue,
	    EquipUnknown      = EquipMaxValue
    };
   
    /// <summary>
    /// ProtocolMaxValue is 9, one past the last real protocol, with ProtocolUnknown as its alias,
    /// so new protocols must go before it to keep that property.
    /// </summary>
    public enum DalderioProtocol
    {
	    ProtocolProteus,
	    ProtocolProteusX,
	    ProtocolUpr51,
	    ProtocolUpr52,
        ProtocolUpr53,
        ProtocolSinData1,
        ProtocolSinData2,
        ProtocolProteusX_BRIRARIA,
        ProtocolProteus_BRIRARIA,
        ProtocolMaxValue,
        ProtocolUnknown = ProtocolMaxValue
    }

    public enum RemoteButtonAction
    {
	    REMOTE_BUTTON_UNUSED,
	    REMOTE_BUTTON_INS_DIS_PAR,
	    REMOTE_BUTTON_PANIC,
	    REMOTE_BUTTON_INS_DIS,
	    REMOTE_BUTTON_PAR,
	    REMOTE_BUTTON_INS,
	    REMOTE_BUTTON_DIS,
	    REMOTE_BUTTON_INS_PAR,
	    REMOTE_BUTTON_ACUSTIC_CYCLE,
	    REMOTE_BUTTON_PANIC_ON_INPUT,
	    REMOTE_BUTTON_ON_INPUT,
        REMOTE_BUTTON_ON_OUTPUT
    }

	/// <summary>
	/// Each value is the first byte of a section message and tells which section the remaining
	/// bytes describe; the high nibble groups related sections, such as 0x2x for ranges.
	/// DBC_OutputLine and DBC_Remote check for Output (0x40) and CentralinaRemotes (0x51) when they
	/// decode a reply.
	/// </summary>
	public enum DatabaseSectionId
	{
		GeneralOptions				= 0x00,
		GeneralProtocol				= 0x01,
		GeneralProtocolAecNet		= 0x02,

		RadioChannel				= 0x10, 	// DB config data
		RadioOptions				= 0x11,

		RangeMono					= 0x20,
		RangeBidi					= 0x21,
		RangeStrip					= 0x22,
		RepRange					= 0x23,	

		Input						= 0x30,
	
		Flag						= 0x31,
	
		Output						= 0x40,
	
		CentralinaOptions			= 0x50,
		CentralinaRemotes			= 0x51,
        Password                    = 0x60,
        SpareData                   = 0x77
    }

    public enum FlagType
    {
        Unused,
        Normal,
        Output,
        Input
    };

    public enum FlagID
    {
        LineAC,
        Battery,
        Panic
    };

    public enum RadioChanMode
    {
        OFF,
        VHF,
        UHF
    };
 

    /// <summary>
    /// DBC_OutputLine.MsgDataSet switches on these numeric values and sends each as a separate
    /// code, so reordering members changes what that switch receives; Reserved is 16.
    /// </summary>
    public enum OutputType 
    {
        Unused,
        Bistable,
        SinglePulse,
        InsDis,
        Enable,
        Disable,
        Acustic,
        Buzzer,
        DisableSensors,
        OnMissingResponce,
        EnableRep,
        InsDisZoneA,
        InsDisZoneB,
        DisableSpont,
        ResetHardware,
        AutoReset,
        
        Reserved,
    };

    public enum OutputMode
    {
        NormalyActive,
        NormalyUnActive
    };

    /// <summary>
    /// The last two members are in the opposite order from FW_InputType: here DeviceLowBatt is 10
    /// and Strip is 11, while FW_InputType has I_STRIP at 10 and I_DEVLOWBATT at 11, so a plain
    /// numeric cast between the two swaps them.
    /// </summary>
    public enum InputType
    {
        Unused,
        H24,
        Alarm,
        Tamper1,
        Tamper2,
        Tamper12,
        StatusZoneAB,
        StatusZoneA,
        StatusZoneB,
        Panic,
        DeviceLowBatt,
        Strip
    };

    public enum InputMode 
    {
        NormalyClosed,
        NormalyOpened
    };
    
    /// <summary>
    /// Codes come in numbered blocks: 64-71, 96-108, 144-148 for L1, 160-167 for L2 transmit,
    /// 176-183 for L2 receive and 192-206 for other L2 events; each receive code is its transmit
    /// code plus 16, e.g. UPR51 162 and 178.
    /// </summary>
    public enum SYSLOG_ID
    {
	    MSG_LOG_SYSTEM_BOOT						= 64,
	    MSG_LOG_SYSLOG_SUSPEND					= 65,
	    MSG_LOG_SYSLOG_RESUME						= 66,
        MSG_LOG_SYSLOG_ERASED_BY_USER			= 67,
        MSG_LOG_SYSLOG_ERASED_WHY_FULL			= 68,
        MSG_LOG_SYSTEM_CONFIGURED				= 69,
        MSG_LOG_SYSTEM_TASKFAULTS				= 70,
        MSG_LOG_STATUS_CHANGED_AT_RESET			= 71,

	    MSG_LOG_STATUS_CHANGED_BY_ENABLE			= 96,
	    MSG_LOG_STATUS_CHANGED_BY_REMOTE			= 97,
	    MSG_LOG_STATUS_CHANGED_BY_INPUTS			= 98,
        MSG_LOG_STATUS_CHANGED_BY_RADIO			= 99,
        MSG_LOG_STATUS_ACTIVATED				= 100,

	    MSG_LOG_INPUTS_CHANGED					= 101,
	    MSG_LOG_FLAGS_CHANGED					= 102,
	    MSG_LOG_OUTPUTS_CHANGED					= 103,

	    MSG_LOG_REMOTE_SHORT_CLICK_DETECTED		= 104,
	    MSG_LOG_REMOTE_LONG_CLICK_DETECTED		= 105,
	    MSG_LOG_PANIC_ALARM_FROM_REMOTE			= 106,
	    MSG_LOG_ACUSTIC_OFF_FROM_REMOTE			= 107,
        MSG_LOG_ACUSTIC_ALARM_FROM_REMOTE		= 108,

	    MSG_LOG_L1_TXDATA						= 144,
	    MSG_LOG_L1_RXDATA						= 145,
	    MSG_LOG_L1_TXPOWER						= 146,
	    MSG_LOG_L1_REDUCED_POWER					= 147,
        MSG_LOG_L1_RESTORED_POWER				= 148,

	    MSG_LOG_L2_TXDATA_PROTEUS				= 160,
	    MSG_LOG_L2_TXDATA_PROTEUS_X				= 161,
	    MSG_LOG_L2_TXDATA_UPR51					= 162,
	    MSG_LOG_L2_TXDATA_UPR52					= 163,
	    MSG_LOG_L2_TXDATA_UPR53					= 164,
	    MSG_LOG_L2_TXDATA_UPR54					= 165,
	    MSG_LOG_L2_TXDATA_SINDATA1				= 166,
        MSG_LOG_L2_TXDATA_SINDATA2				= 167,

	    MSG_LOG_L2_RXDATA_PROTEUS				= 176,
	    MSG_LOG_L2_RXDATA_PROTEUS_X				= 177,
	    MSG_LOG_L2_RXDATA_UPR51					= 178,
	    MSG_LOG_L2_RXDATA_UPR52					= 179,
	    MSG_LOG_L2_RXDATA_UPR53					= 180,
	    MSG_LOG_L2_RXDATA_UPR54					= 181,
	    MSG_LOG_L2_RXDATA_SINDATA1				= 182,
        MSG_LOG_L2_RXDATA_SINDATA2				= 183,

	    MSG_LOG_L2_SPONT						= 192,
	    MSG_LOG_L2_SPONT_POSTED					= 193,
	    MSG_LOG_L2_SPONT_NOREPLY					= 194,
	    MSG_LOG_L2_REQ_INPUTS					= 195,
	    MSG_LOG_L2_REQ_INPUTS_RSP				= 196,
	    MSG_LOG_L2_REQ_OUTPUTS					= 197,
	    MSG_LOG_L2_REQ_OUTPUTS_RSP				= 198,
	    MSG_LOG_L2_SET_OUTPUTS					= 199,
	    MSG_LOG_L2_SET_OUTPUTS_RSP				= 200,
	    MSG_LOG_L2_SET_OUTPUTS_REJ				= 201,
	    MSG_LOG_L2_REQUEST_UNKNOWN				= 202,
	    MSG_LOG_L2_REQUEST_REJECTED				= 203,
	    MSG_LOG_L2_TX_DISABLED					= 204,
	    MSG_LOG_L2_TX_ENABLED					= 205,
        MSG_LOG_L2_REP_MESSAGE    				= 206
    }
    
    public enum RadioTxModeWhenLineACOnly 
    {
		NormalTx,
		DisableTx,
		ReducePower
    }
    
    public enum FW_InputType
    {
	    I_UNUSED,						
	    I_24H,
	    I_NORMAL,
	    I_TAMPER_1,
	    I_TAMPER_2,
	    I_TAMPER_12,
	    I_ZONE_AB,		
	    I_ZONE_A,
	    I_ZONE_B,
	    I_PANIC,
        I_STRIP,
        I_DEVLOWBATT
    }

    /// <summary>
    /// Its numbers coincide with the third byte that DBC_OutputLine.MsgDataSet writes, e.g. Buzzer
    /// is sent as 6 (O_BUZZER) and DisableSensors as 10 (O_DIS_SENSOR).
    /// </summary>
    public enum FW_OutputType
    {
	    O_UNUSED,
	    O_NORMAL,
	    O_ENABLE1,
	    O_ENABLE2,
	    O_ENABLE3,
	    O_ACUSTIC,
	    O_BUZZER,
	    O_STATUS,
        O_STATUS_LED,
        O_RADIO_NORX,
        O_DIS_SENSOR,
        O_RESET_HW,
        O_AUTO_RESET,
        O_DIS_SPONT
    }
	
    /// <summary>
    /// NotActive is pinned to 0, and TargetStatus.Unknown below is too, so a field never assigned
    /// reads as the inactive or unknown state.
    /// </summary>
    public enum ConfiguratorStatus
    {
        NotActive = 0,
        ConfigActive,
        TargetActive
    }

    public enum TargetStatus
    {
        Unknown = 0,
        NotSaved = 1,
        Ok = 2
    }

	/// <summary>
	/// The manufacturer occupies the high byte of the values below. BRIRARIA_4_BUTTON is 0x104,
	/// which is the 0x100 base plus 4 buttons.
	/// </summary>
	public enum DeviceManufacturer
	{
	    Aurel					= 0x000,
	    BrirariaTech					= 0x100
    }

	/// <summary>
	/// Aurel entries hold the button count in the low byte over the 0x000 base; UNSUPPORTED_REMOTE
	/// is 0xFFFF, whose high byte matches neither manufacturer base.
	/// </summary>
	public enum DeviceRemoteIdentifier
	{
	    EMPTY_REMOTE				= 0x000,
	    AUR_1_BUTTON				= 0x001,
	    AUR_2_BUTTON				= 0x002,
	    AUR_3_BUTTON				= 0x003,
	    AUR_4_BUTTON				= 0x004,
	    BRIRARIA_4_BUTTON				= 0x104,
	    UNSUPPORTED_REMOTE			= 0xFFFF
    }

	public enum EnableType
	{
		OnOff					= 0x00,
		AB_A_OFF                = 0x01,
		AB_A_B_OFF              = 0x02,
    }
}

namespace Dalderio.Libraries.IOCommands
{
  /// <summary>
  /// Command codes sent on the link. Some pairs share a value, such as CMD_TEST_SD and
  /// CMD_FIND_VARCE_MIN_MAX at 0x13, and CMD_LENTO_1 and CMD_SET_POWER_LEVELS at 0x15. Because enum
  /// names are resolved from values, converting either of these codes back to a name or string
  /// gives one name for both, so logs cannot tell the pair apart. Codes run in groups: test and
  /// hardware commands from 0x01, session, mode and flash commands from 0x30, database sections
  /// from 0x40, syslog and remotes from 0x50, the 433 receiver from 0x60, status from 0x70, and
  /// calibration and analyzer commands from 0x90. Values between groups are unused, so a new
  /// command should take a free code inside its group.
  /// </summary>
  public enum DalderioMessageId
  {
    //! Sconosciuto
    CMD_UNKNOWN = 0x00,
    //! Versione
    CMD_VERSION = 0x01,
    //! Informazioni
    CMD_INFO = 0x02,
    //! Banda UHF/VHF
    CMD_SET_BAND = 0x03,
    //! Frequenza
    CMD_SET_FREQ = 0x04,
    //! Premo/Rilascio Ptt
    CMD_SET_PTT = 0x05,
    //! Imposta Potenza
    CMD_SET_POWER_LEVEL = 0x06,
    //! Imposta Bias
    CMD_SET_BIAS = 0x07,
    //! Imposta TarF0
    CMD_SET_TAR_F0 = 0x08,
    //! Imposta Varce
    CMD_SET_VARCE = 0x09,
    //! Imposta Frequenza Modello Nota/Tono
    CMD_SET_NOTE = 0x0A,
    //! Stato Ingressi
    CMD_GET_INPUTS = 0x0B,
    //! Stato Altri Ingressi
    CMD_GET_OTHER_INPUTS = 0x0C,
    //! Imposta Uscite
    CMD_SET_OUTPUTS = 0x0D,
    //! Temperatura
    CMD_READ_TEMPERATURE = 0x0E,
    //! Data e Ora Getta
    CMD_GET_RTC = 0x0F,
    //! Data e Ora Imposta
    CMD_SET_RTC = 0x10,
    //! Spi Leggi Pagina
    CMD_SPI_READ_PAGE = 0x11,
    //! Spi Scrivi Pagina
    CMD_SPI_WRITE_PAGE = 0x12,
    //! Test Sd Card
    CMD_TEST_SD = 0x13,
    //! Calcola i valori minimo e massimo della Varce
    CMD_FIND_VARCE_MIN_MAX = 0x13,
    //! Test Batteria
    CMD_TEST_BATTERY = 0x14,
    //! Lento 1
    CMD_LENTO_1 = 0x15,
    //! Imposta tabelle di potenza
    CMD_SET_POWER_LEVELS = 0x15,
    //! Disattiva Radio
    CMD_RADIO_OFF = 0x16,
    //! Inizializza EEProm
    CMD_EE_INIT = 0x17,
    //! Analogici (Raggruppati)
    CMD_GET_ANALOG_VALUES = 0x18,
    //! Calcola la tabella delle levelx senza variare la tarf0
    CMD_FIND_VARCE_MIN = 0x19,
    //! Imposta tempo rampa
    CMD_SET_RAMPTIME = 0x1A,
    //! Test Modem Tx
    CMD_TEST_MODEM = 0x1B,
    //! Leggi scambio di pacchetti test LCD  
    CMD_GET_TEST_PACKET = 0x1C,
    //! Modo di funzionamento
    CMD_TEST = 0x1D,
    //! Leggi valori grafico varce in calibrazione
    CMD_VARCE_GRAPH = 0x1E,
    //! Ottiene il numero seriale del dispositivo
    CMD_GET_SERIAL = 0x1F,
    //! Accede al modo di funzionamento "tecnico" da interfaccia utente
    CMD_TECNICI = 0x20,
    //! Comando per ottenere tutti gli ingressi
    CMD_GET_ALL_INPUTS = 0x21,
    //! Comando per imposta i relay
    CMD_SET_RELAY = 0x22,
    //! Comando per ottenere informazioni sull'ultimo controllo veicolo passato
    CMD_GET_LAST_DEVICE = 0x23,
    //! Stampa le informazioni del sistema (da BIOS)
    CMD_GET_INFO = 0x30,
    //! Login
    CMD_LOGIN = 0x31,
    //! Logout
    CMD_LOGOUT = 0x32,
    //! Ottiene il modo di funzionamento
    CMD_GET_MODE = 0x33,
    //! Imposta il modo di funzionamento
    CMD_SET_MODE = 0x34,
    //! Aggiorna tutti i parametri da factory
    CMD_FLASH_SAVE_DEFAULTS = 0x35,
    //! Salfa il database sulla memoria FLASH
    CMD_FLASH_SAVE_DATABASE = 0x36,
    //! Salva la calibrazione sulla memoria FLASH
    CMD_FLASH_SAVE_FACTORY = 0x37,
    //! Salva i parametri radio sulla FLASH
    CMD_FLASH_SAVE_PARAMS = 0x38,
    //! Legge una sezione del database
    CMD_READ_DATABASE_SECTION = 0x40,
    //! Scrive una sezione del database
    CMD_SAVE_DATABASE_SECTION = 0x41,
    //! Verifica una sezione del database
    CMD_TEST_DATABASE_SECTION = 0x42,
    //! Legge parametri radio
    CMD_READ_RADIO_PARAMS = 0x43,
    //! Salva parametri radio
    CMD_SAVE_RADIO_PARAMS = 0x44,
    //! Verifica parametri radio
    CMD_TEST_RADIO_PARAMS = 0x45,
    //! Cancella il ciclo di memoria "SYSLOG"
    CMD_SYSLOG_ERASE = 0x50,
    //! Sospende il ciclo di memoria "SYSLOG"
    CMD_SYSLOG_SUSPEND = 0x51,
    //! Riprende il ciclo di memoria "SYSLOG"
    CMD_SYSLOG_RESUME = 0x52,
    //! Richiede il numero di record nel ciclo di memoria "SYSLOG"
    CMD_SYSLOG_NUM_RECORDS = 0x53,
    //! Legge un record dal ciclo di memoria "SYSLOG"
    CMD_SYSLOG_READ_RECORD = 0x54,
    //! Richiede il numero di telecomandi nel database
    CMD_REMOTE_NUM_REMOTES = 0x55,
    //! Cancella un telecomando e/o tutti i telecomandi dal database
    CMD_REMOTE_DEL_REMOTES = 0x56,
    //! Legge un telecomando dal database
    CMD_REMOTE_READ_REMOTE = 0x57,
    //! Scrive un telecomando nel database
    CMD_REMOTE_SAVE_REMOTE = 0x58,
    //! Richiede il numero di telecomandi nel database
    CMD_DEVICE_RECV433_NUM_REMOTES = 0x60,
    //! Cancella un telecomando e/o tutti i telecomandi dal database
    CMD_DEVICE_RECV433_DEL_REMOTES = 0x61,
    //! Legge un telecomando dal database
    CMD_DEVICE_RECV433_READ_REMOTE = 0x62,
    //! Scrive un telecomando nel database
    CMD_DEVICE_RECV433_SAVE_REMOTE = 0x63,
    //! Richiede il numero di sensori nel database
    CMD_DEVICE_RECV433_NUM_SENSORS = 0x64,
    //! Cancella un sensore e/o tutti i sensori dal database
    CMD_DEVICE_RECV433_DEL_SENSORS = 0x65,
    //! Legge un sensore dal database
    CMD_DEVICE_RECV433_READ_SENSOR = 0x66,
    //! Scrive un sensore nel database
    CMD_DEVICE_RECV433_SAVE_SENSOR = 0x67,
    //! Imposta la capacità di inviare informazioni
    CMD_REMOTE_CLICK = 0x70,
    //! Imposta la capacità di inviare informazioni
    CMD_ENABLE_CLICK = 0x71,
    /// <summary>
    /// Spontaneous input report, sent with an empty payload.
    /// </summary>
    CMD_INPUTS_SPONT = 0x72,
    //! Stato digitali
    CMD_READ_DIGITAL_STATUS = 0x73,
    //! Stato alarmi analogici
    CMD_READ_ANALOGS_STATUS = 0x74,
    //! Attivazione TX/RX
    CMD_RADIO_ACTIVATE = 0x75,

    //! Auto imposta tabelle di potenza
    CMD_AUTOSET_POWER_TABLES = 0x90,
    //! Analogici (Canali)
    CMD_READ_ANALOG_CHANNELS = 0x91,
    //! Leggi valori di calibrazione
    CMD_READ_CALIBRATING_VAL = 0x92,
    //! Salva i dati di calibrazione
    CMD_SAVE_CALIBRATING_VAL = 0x93,
    //! Imposta TxRx
    CMD_TXRX_SET_RADIO = 0x94,
    //! Imposta la sequenza per modem
    CMD_TX_SET_MODEM_PATTERN = 0x95,
    //! Analizzatore da remoto
    CMD_RX_ANALYZER = 0x96,
    //! Imposta Livello da remoto
    CMD_VARCE_ANALYZER = 0x97,
    //! Analizzatore TX
    CMD_TX_ANALYZER = 0x98
  }

  /// <summary>
  /// Status bytes that mark a reply as accepted or rejected.
  /// </summary>
  public enum DalderioReturnCode
  {
    RSP_ACK = 0xAA,
    RSP_NACK = 0xEE
  }
}

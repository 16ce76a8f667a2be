/*
 * Bundles the objects the factory tool works with: a factory data set and a configuration from the
 * database libraries, plus a device driver and channel for I/O. Each is exposed through a plain
 * get/set property with no checks, so any holder can swap them.
 */
using Dalderio.Common;

using Dalderio.Libraries.DBConfiguration;
using Dalderio.Libraries.DBFactory;

using Dalderio.Drivers.Common;
using Dalderio.Drivers.Serial;

namespace Dalderio.Tools.FactoryManager
{
    public class DataUsed
    {
        //Generic
        private DBFactory _DB_Factory;
        private DBConfiguration _DB_Configuration;

        //I/O
        private IDeviceDriver _DeviceIO;
        private IDeviceChannel _ChannelIO;

        #region Initializations

        /// <summary>
        /// Only the two database objects are created here; DeviceIO and ChannelIO stay null until a
        /// caller assigns them.
        /// </summary>
        public DataUsed()
        {
            DB_Factory = new DBFactory();
            DB_Configuration = new DBConfiguration();
        }

        #endregion


        #region Getter And Setter Methods

        public DBFactory DB_Factory
        {
            get { return _DB_Factory; }
            set { _DB_Factory = value; }
        }

        public DBConfiguration DB_Configuration
        {
            get { return _DB_Configuration; }
            set { _DB_Configuration = value; }
        }

        public IDeviceDriver DeviceIO
        {
            get { return _DeviceIO; }
            set { _DeviceIO = value; }
        }

        public IDeviceChannel ChannelIO
        {
            get { return _ChannelIO; }
            set { _ChannelIO = value; }
        }


        #endregion
        
    }
}

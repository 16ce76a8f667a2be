/*
 * Holds one remote's identifier, name, type and the action assigned to each of its four buttons,
 * and exposes each field both directly and through a property. The constructor marks every button
 * unused.
 */
using System;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
    public class Remote
    {
        public DeviceRemoteIdentifier _Id;
        public string _Name;
        public string _Type;
        /// <summary>
        /// One slot per button; the Button setter can replace the array with one of any length.
        /// </summary>
        public RemoteButtonAction[] _Button = new RemoteButtonAction[4];

        public Remote(DeviceRemoteIdentifier id, string name, string type)
        {
            _Id = id;
            _Name = name;
            _Type = type;
            _Button[0] = RemoteButtonAction.REMOTE_BUTTON_UNUSED;
            _Button[1] = RemoteButtonAction.REMOTE_BUTTON_UNUSED;
            _Button[2] = RemoteButtonAction.REMOTE_BUTTON_UNUSED;
            _Button[3] = RemoteButtonAction.REMOTE_BUTTON_UNUSED;
        }

        public DeviceRemoteIdentifier Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// The getter returns the array itself, so callers can change button actions in place.
        /// </summary>
        public RemoteButtonAction[] Button
        {
            get { return _Button; }
            set { _Button = value; }
        }
    }
}

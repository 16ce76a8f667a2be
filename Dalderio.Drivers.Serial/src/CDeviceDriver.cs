/*
 * Holds a fixed set of MINORS serial channels (one here), each created with this driver passed in,
 * and presents them through the shared driver interfaces. The constructor gathers every channel's
 * setup and trace controls into flat lists, and Activate and Deactivate fan out to all channels.
 * The Raise methods let channels and their ports forward status, progress and message events to
 * subscribers on the driver; CDeviceChannelPort calls RaiseAsyncEvent this way. Handlers run
 * synchronously on whatever thread called the Raise method.
 */
using System;
using System.Collections.Generic;
using Dalderio.Drivers.Common;
using Dalderio.Common;

namespace Dalderio.Drivers.Serial
{
    public class CDeviceDriver : IDeviceDriver, IBaseDeviceDriver
    {
        /// <summary>
        /// Every index loop over _Channels runs up to this count, so it must match how many
        /// channels the constructor adds.
        /// </summary>
        const int MINORS = 1;
        
        string _Name = "";
        int _Major;
        List<IDeviceChannel> _Channels;
        
        List<IApplyCancel> _SetupControls;
        List<IApplyCancel> _TraceControls;

        public CDeviceDriver(int MajorId, string NameId)
        {
            _Major = MajorId;
            _Name = NameId;

            _Channels = new List<IDeviceChannel>(MINORS);

            for (int Minor = 0; Minor < MINORS; Minor++)
            {
                // Minor numbers run from 0, and each channel is given this driver as its owner.
                _Channels.Add(new CDeviceChannel(Minor, "Channel", this));
            }

            _SetupControls = new List<IApplyCancel>();
            for (int Minor = 0; Minor < MINORS; Minor++)
            {
                foreach (var Control in _Channels[Minor].SetupControls)
                {
                    _SetupControls.Add(Control);
                }
            }

            // An empty list is replaced by null, so callers test SetupControls and TraceControls
            // for null rather than for a zero count.
            if (_SetupControls.Count == 0)
            {
                _SetupControls = null;
            }

            _TraceControls = new List<IApplyCancel>();
            for (int Minor = 0; Minor < MINORS; Minor++)
            {
                foreach (var Control in _Channels[Minor].TraceControls)
                {
                    _TraceControls.Add(Control);
                }
            }

            if (_TraceControls.Count == 0)
            {
                _TraceControls = null;
            }
        }

        #region IDeviceDriver Members
        public int Major
        {
            get
            {
                return _Major;
            }
        }

        public string FullName
        {
            get
            {
                // Name and major are joined by a colon: name "Serial" with major 2 gives
                // "Serial:2".
                return _Name + ":" + _Major;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public List<IDeviceChannel> Channel
        {
            get
            {
                return _Channels;
            }
        }

        /// <summary>
        /// Holds the channels' SetupControls as gathered in the constructor; TraceControls below is
        /// rebuilt on every read instead.
        /// </summary>
        public List<IApplyCancel> SetupControls
        {
            get
            {
                return _SetupControls;
            }
        }

        public List<IApplyCancel> TraceControls
        {
        	get
        	{
                // Each read rebuilds the list from every channel's current TraceControls,
                // replacing the copy made in the constructor, and returns null when there are
                // none.
                _TraceControls = new List<IApplyCancel>();
                for (int Minor = 0; Minor < MINORS; Minor++)
                {
                    foreach (var Control in _Channels[Minor].TraceControls)
                    {
                        _TraceControls.Add(Control);
                    }
                }

                if (_TraceControls.Count == 0)
                {
                    _TraceControls = null;
                }

                return _TraceControls;
        	}
        }

        #endregion

        #region IDeviceDriver Members
        public bool Activate()
        {
            bool Result = true;

            // Channels are activated in order and the loop stops at the first failure. Every
            // channel is then deactivated, including ones never reached, so none stays active, and
            // false is returned.
            foreach (IDeviceChannel Channel in _Channels)
            {
                if (!Channel.Activate())
                {
                    Result = false;
                    break;
                }
            }

            if (Result)
            {
                return true;
            }
            else
            {
                foreach (IDeviceChannel Channel in _Channels)
                {
                    Channel.Deactivate();
                }

                return false;
            }
        }

        public bool Deactivate()
        {
            bool Result = true;

            // Unlike Activate, this keeps going after a failure so every channel is asked to stop;
            // the result is false if any channel failed.
            foreach (IDeviceChannel Channel in _Channels)
            {
                if (!Channel.Deactivate())
                {
                    Result = false;
                }
            }

            return Result;
        }

        public bool IsActive()
        {
            // Returns true as soon as any one channel reports active.
            foreach (IDeviceChannel Channel in _Channels)
            {
                if (Channel.IsActive())
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsTarget()
        {
            foreach (IDeviceChannel Channel in _Channels)
            {
                Channel.IsActive();
                return true;
            }

            return false;
        }

        #endregion

        #region IDeviceDriver Members
        public event EventHandler OnProgressChanged;
        public event EventHandler OnDeviceStatusChanged;
        public event EventHandler OnAsyncMessage;
        public event EventHandler OnSyncMessage;
        #endregion

        /// <summary>
        /// Expects sender to be an IDeviceChannel and e a DeviceStatusEvents; the casts throw
        /// otherwise. The channel's DeviceStatus is set before subscribers are called, so handlers
        /// reading it see the new value.
        /// </summary>
        public void RaiseDeviceStatusEvent(object sender, EventArgs e)
        {
            ((IDeviceChannel)sender).DeviceStatus = ((DeviceStatusEvents)e).Event;

            if (OnDeviceStatusChanged != null)
            {
                OnDeviceStatusChanged(sender, e);
            }
        }

        /// <summary>
        /// Like the other Raise methods, this calls subscribers synchronously and does nothing when
        /// no handler is attached.
        /// </summary>
        public void RaiseProgressEvent(object sender, EventArgs e)
        {
            if (OnProgressChanged != null)
            {
                OnProgressChanged(sender, e);
            }
        }

        public void RaiseAsyncEvent(object sender, EventArgs e)
        {
            if (OnAsyncMessage != null)
            {
                OnAsyncMessage(sender, e);
            }
        }

        public void RaiseSyncEvent(object sender, EventArgs e)
        {
            if (OnSyncMessage != null)
            {
                OnSyncMessage(sender, e);
            }
        }
    }
}

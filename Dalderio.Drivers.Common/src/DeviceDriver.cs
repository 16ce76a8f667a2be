/*
 * Defines the event-argument classes, status enums and interfaces shared by a device driver and
 * its channels. A driver owns a list of channels, can be activated and deactivated, and reports
 * through four events typed as plain EventHandler. Subscribers therefore receive EventArgs and
 * must cast to the matching argument class declared here to read the details. Each channel points
 * back to its driver, keeps a settable status, drives its DTR and RTS lines, and offers raw sends
 * plus send-receive calls with timeout and retry counts.
 */
using System;
using System.Collections.Generic;

#region using COMMON
using Dalderio.Common;
#endregion


namespace Dalderio.Drivers.Common
{
    #region events

    /// <summary>
    /// Neither constructor sets Channel, so a sender that wants handlers to know the source channel
    /// has to assign it after construction.
    /// </summary>
    public class DeviceStatusEvents : EventArgs
    {
        public IDeviceChannel Channel;
        public DeviceStatusId Event;
        public string EventInfo;
        public int EventData;
        //---------
        public DeviceStatusEvents(DeviceStatusId EventId)
        {
            // A null Channel is what handlers see unless the sender fills it in.
            Channel = null;
            Event = EventId;
            EventInfo = "";
            // Without detail, EventInfo is empty and EventData is -1, so handlers can tell that no
            // number was supplied.
            EventData = -1;
        }
        //---------
        public DeviceStatusEvents(DeviceStatusId EventId, string Info, int Data)
        {
            Channel = null;
            Event = EventId;
            EventInfo = Info;
            EventData = Data;
        }
    }

    //---------------------------
    public class TargetStatusEvents : EventArgs
    {
        /// <summary>
        /// Unlike DeviceStatusEvents, there is no Channel field, so these events cannot name the
        /// channel they came from.
        /// </summary>
        public TargetStatusId Event;
        public string EventInfo;
        public int EventData;
        //---------
        public TargetStatusEvents(TargetStatusId EventId)
        {
            Event = EventId;
            EventInfo = "";
            EventData = -1;
        }
        //---------
        public TargetStatusEvents(TargetStatusId EventId, string Info, int Data)
        {
            Event = EventId;
            EventInfo = Info;
            EventData = Data;
        }
    }

    //---------------------------
    /// <summary>
    /// Event data for transfer progress. Only the Buffer constructor sets EventBuffer, and it
    /// leaves EventData at -1; the other two constructors leave EventBuffer null.
    /// </summary>
    public class ChannelProgressEvents : EventArgs
    {
        public ChannelProgressId Event;
        public string EventInfo;
        public int EventData;
        public Byte[] EventBuffer;
        //---------
        public ChannelProgressEvents(ChannelProgressId EventId)
        {
            Event = EventId;
            EventInfo = "";
            EventData = -1;
        }
        //---------
        public ChannelProgressEvents(ChannelProgressId EventId, string Info, Byte[] Buffer)
        {
            Event = EventId;
            EventInfo = Info;
            EventData = -1;
            EventBuffer = Buffer;
        }
        //---------
        public ChannelProgressEvents(ChannelProgressId EventId, string Info, int Data)
        {
            Event = EventId;
            EventInfo = Info;
            EventData = Data;
        }
    }
    //---------------------------
    public class AsyncMessageEvents : EventArgs
    {
        public AsyncMessageId Event;
        /// <summary>
        /// Only the array reference is stored, so if the sender later changes the buffer, handlers
        /// see the change.
        /// </summary>
        public Byte[] Data;

        public AsyncMessageEvents(AsyncMessageId EventId, Byte[] DataBuffer)
        {
            Event = EventId;
            Data = DataBuffer;
        }
    }

    //---------------------------
    /// <summary>
    /// Event data for a message sent or received on a channel; Event tells whether Data went out
    /// or came in.
    /// </summary>
    public class SyncMessageEvents : EventArgs
    {
        public SyncMessageId Event;
        public Byte[] Data;

        public SyncMessageEvents(SyncMessageId EventId, Byte[] DataBuffer)
        {
            Event = EventId;
            // The buffer is kept by reference here too, not copied.
            Data = DataBuffer;
        }
    }

    //---------------------------
    #endregion

    public enum DeviceStatusId
    {
        /// <summary>
        /// Ok is the first member and so the default value, which is what an unassigned
        /// DeviceStatusId field holds.
        /// </summary>
        Ok,
        Opened,
        Closed,
        Busy,
        Error,
    }

    public enum TargetStatusId
    {
        /// <summary>
        /// Undefined is the default value of TargetStatusId, so an unassigned field reads as
        /// Undefined rather than NotConnected.
        /// </summary>
        Undefined,
        NotConnected,
        Connected,
    }

    public enum ChannelProgressId
    {
        Send,
        SendDone,
        SendError,
        Receive,
        Waiting,
        Aborting,
    }

    public enum AsyncMessageId
    {
        Info,
    }

    public enum SyncMessageId
    {
        Tx,
        Rx
    };

    //-------------------
    public interface IBaseDeviceDriver
    {
        /// <summary>
        /// Each raise method takes plain EventArgs, so the compiler does not tie it to its argument
        /// class; passing the wrong class only fails when a handler casts.
        /// </summary>
        void RaiseDeviceStatusEvent(object sender, EventArgs e);
        void RaiseProgressEvent(object sender, EventArgs e);
        void RaiseAsyncEvent(object sender, EventArgs e);
        void RaiseSyncEvent(object sender, EventArgs e);
    }

    //-------------------
    public interface IBaseDeviceChannel
    {
        string FullPathName { get;}
        string FullName { get;}
        string Name { get;}
        int Id { get;}
        
        string Settings { get; set; }
        string PortName { get; set; }
    }

    #region interfaccia del dispositivo
    //-------------------
    public interface IDeviceDriver
    {
        string FullName { get;}
        string Name { get;}
        int Major { get;}
        List<IDeviceChannel> Channel { get;}
        //-------
        List<IApplyCancel> SetupControls { get; }
        List<IApplyCancel> TraceControls { get; }
        //-------
        bool Activate();
        bool Deactivate();
        bool IsActive();
        bool IsTarget();
        //-------
        event EventHandler OnDeviceStatusChanged;
        event EventHandler OnProgressChanged;
        event EventHandler OnAsyncMessage;
        event EventHandler OnSyncMessage;
    }
    #endregion

    #region interfaccia del canale
    //-------------------
    public interface IDeviceChannel : IBaseDeviceChannel
    {
        /// <summary>
        /// Holds a reference back to the owning driver, so the driver and its channels refer to
        /// each other.
        /// </summary>
        IDeviceDriver DeviceDriver { get;}
        //-------
        List<IApplyCancel> SetupControls { get; }
        List<IApplyCancel> TraceControls { get; }
        //-------
        bool Activate();
        bool Deactivate();
        bool IsActive();
        bool SetDTR(bool active);
        bool SetRTS(bool active);
        //-------
        DeviceStatusId DeviceStatus { get; set; }
        //-------
        bool MsgSendReceive(Dalderio.Libraries.IOCommands.CBaseMessage IOMsg, int TimeOut, int Retries);
        int Send(Byte[] Buffer, int Count);
        /// <summary>
        /// This overload takes a byte count, while the next one takes retries and a timeout
        /// instead.
        /// </summary>
        Byte[] SendReceive(Byte[] TxBuffer, int TxCount);
        /// <summary>
        /// Retries comes before TimeOut here, but MsgSendReceive takes TimeOut before Retries; both
        /// are int, so swapped arguments still compile.
        /// </summary>
        Byte[] SendReceive(Byte[] TxBuffer, int Retries, int TimeOut);
    }
    #endregion
}

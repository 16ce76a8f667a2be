using System.Collections.Generic;

namespace Dalderio.Libraries.Common
{
    /// <summary>
    /// One section of a database as the device exchanges it: MsgDataSet builds the write message,
    /// MsgDataGet the read request, and RspDataSet reads a reply back.
    /// </summary>
    public interface IDataSection
    {
        byte[] MsgDataSet();
        byte[] MsgDataGet();
        bool RspDataSet(byte[] buffer);
    }

    /// <summary>
    /// A group of sections, with one message per section in the order of ListDataSection.
    /// </summary>
    public interface IData
    {
        List<byte[]> MsgDataSet();
        List<byte[]> MsgDataGet();
        bool RspDataSet(List<byte[]> list);
        List<IDataSection> ListDataSection { get; }
    }
}

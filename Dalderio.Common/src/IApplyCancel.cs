namespace Dalderio.Common
{
    /// <summary>
    /// A control of a device (setup or trace) that the program confirms with Apply or drops with
    /// Cancel.
    /// </summary>
    public interface IApplyCancel
    {
        void Apply();
        void Cancel();
    }
}

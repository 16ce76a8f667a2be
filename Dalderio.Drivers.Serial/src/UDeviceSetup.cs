/*
 * Builds a two-column grid of captions and editors for one channel's port name, baud rate,
 * retries, timeouts and resource wait, bound to a CDeviceChannelData that it changes only through
 * Apply and Cancel. The editors hold pending values: Apply copies them into the data, and Cancel
 * copies the data back into the editors. The constructor also runs Cancel at its end, so the form
 * opens showing the stored values and the data changes only on Apply.
 */
using System;
using System.Windows.Forms;
using Dalderio.Common;

namespace Dalderio.Drivers.Serial
{
    /// <summary>
    /// Setup of one channel: shows its CDeviceChannelData for editing. Apply stores the edited
    /// values, Cancel shows the stored ones again.
    /// </summary>
    public class UDeviceSetup : UserControl, IApplyCancel
    {
        CDeviceChannel _Channel;
        CDeviceChannelData _Data;

        ComboBox _PortName = new ComboBox();
        NumericUpDown _Baudrate = new NumericUpDown();
        NumericUpDown _TxRetries = new NumericUpDown();
        NumericUpDown _TxTimeout = new NumericUpDown();
        NumericUpDown _RxTimeout = new NumericUpDown();
        NumericUpDown _WaitResource = new NumericUpDown();

        public UDeviceSetup(CDeviceChannel Channel, CDeviceChannelData Data)
        {
            _Channel = Channel;
            _Data = Data;

            TableLayoutPanel Table = new TableLayoutPanel();
            Table.ColumnCount = 2;
            Table.Dock = DockStyle.Top;
            Table.AutoSize = true;
            AddRow(Table, "Porta", _PortName);
            AddRow(Table, "Velocità (baud)", _Baudrate);
            AddRow(Table, "Tentativi TX", _TxRetries);
            AddRow(Table, "Timeout TX (s)", _TxTimeout);
            AddRow(Table, "Timeout RX (s)", _RxTimeout);
            AddRow(Table, "Attesa risorsa (ms)", _WaitResource);
            Controls.Add(Table);

            // The list offers the ports present when the control is built; the box stays editable,
            // so a stored name that is not in the list still shows.
            _PortName.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            // The limits must be raised before Cancel loads the stored values: a NumericUpDown
            // keeps its default range of 0 to 100 and throws on a value outside it, so a stored
            // baud rate of 115200 would fail.
            _Baudrate.Maximum = 4000000;
            _TxRetries.Maximum = 100;
            _TxTimeout.Maximum = 600;
            _RxTimeout.Maximum = 600;
            _WaitResource.Maximum = 600000;

            Text = "Impostazioni " + _Channel.FullName;
            Size = new System.Drawing.Size(320, 200);
            Cancel();
        }

        void AddRow(TableLayoutPanel Table, string Caption, Control Field)
        {
            Label CaptionLabel = new Label();
            CaptionLabel.Text = Caption;
            CaptionLabel.AutoSize = true;
            CaptionLabel.Anchor = AnchorStyles.Left;
            Field.Dock = DockStyle.Fill;
            Table.Controls.Add(CaptionLabel);
            Table.Controls.Add(Field);
        }

        #region IApplyCancel Members
        public void Apply()
        {
            _Data.PortName = _PortName.Text;
            _Data.Baudrate = (int)_Baudrate.Value;
            _Data.TxRetries = (int)_TxRetries.Value;
            _Data.TxTimeout = (int)_TxTimeout.Value;
            _Data.RxTimeout = (int)_RxTimeout.Value;
            _Data.WaitResource = (int)_WaitResource.Value;
        }

        public void Cancel()
        {
            _PortName.Text = _Data.PortName;
            _Baudrate.Value = _Data.Baudrate;
            _TxRetries.Value = _Data.TxRetries;
            _TxTimeout.Value = _Data.TxTimeout;
            _RxTimeout.Value = _Data.RxTimeout;
            _WaitResource.Value = _Data.WaitResource;
        }
        #endregion
    }
}

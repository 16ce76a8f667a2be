/*
 * Shows every buffer a channel traces as one owner-drawn line in a list, with a combo box above
 * the list that picks how the bytes are read. The constructor registers Trace as the channel's
 * callback, and Trace hands each line to the UI thread, where AddLine appends it and scrolls to
 * it. Lines keep the raw bytes and are formatted only when drawn, so changing the mode redraws
 * every line in the new view. Cancel empties the list.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dalderio.Common;

namespace Dalderio.Drivers.Serial
{
    /// <summary>
    /// Trace of one channel: becomes its TraceCallback and shows each traced buffer as one line,
    /// marked by its ViewWhat, in the ViewMode chosen above the list.
    /// </summary>
    public class UDeviceTrace : UserControl, IApplyCancel
    {
        CDeviceChannel _Channel;

        ComboBox _Mode = new ComboBox();
        ListBox _Lines = new ListBox();

        /// <summary>
        /// A traced buffer; its text follows the view mode chosen when it is drawn.
        /// </summary>
        class TraceLine
        {
            public UDeviceTrace Owner;
            public ViewWhat What;
            public byte[] Buffer;
            public bool Darker;

            public override string ToString()
            {
                return What + ": " + Owner.Format(Buffer);
            }
        }

        public UDeviceTrace(CDeviceChannel Channel, CDeviceChannelData Data)
        {
            _Channel = Channel;

            // Lists each ViewMode from Hex up to, but not including, __LASTVALUE__, which counts
            // on the values in between being consecutive.
            for (ViewMode Mode = ViewMode.Hex; Mode < ViewMode.__LASTVALUE__; Mode++)
            {
                _Mode.Items.Add(Mode);
            }
            _Mode.DropDownStyle = ComboBoxStyle.DropDownList;
            _Mode.SelectedItem = ViewMode.Ascii;
            _Mode.Dock = DockStyle.Top;
            _Mode.SelectedIndexChanged += delegate { _Lines.Invalidate(); };

            _Lines.Dock = DockStyle.Fill;
            _Lines.Font = new Font(FontFamily.GenericMonospace, 9);
            _Lines.DrawMode = DrawMode.OwnerDrawFixed;
            _Lines.HorizontalScrollbar = true;
            _Lines.DrawItem += _Lines_DrawItem;

            // The filling list is added before the top-docked combo box so that the combo box
            // takes its strip first and the list fills what remains.
            Controls.Add(_Lines);
            Controls.Add(_Mode);
            Text = "Traccia " + _Channel.FullName;
            Size = new Size(600, 300);

            _Channel.TraceCallback = Trace;
        }

        void Trace(ViewWhat WhyTrace, byte[] buffer, bool Darker)
        {
            TraceLine Line = new TraceLine();
            Line.Owner = this;
            Line.What = WhyTrace;
            Line.Buffer = buffer;
            Line.Darker = Darker;
            // The channel traces from its own threads and from the port's.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<TraceLine>(AddLine), Line);
            }
            else
            {
                AddLine(Line);
            }
        }

        void AddLine(TraceLine Line)
        {
            _Lines.Items.Add(Line);
            _Lines.TopIndex = _Lines.Items.Count - 1;
        }

        string Format(byte[] buffer)
        {
            switch ((ViewMode)_Mode.SelectedItem)
            {
                case ViewMode.Hex:
                    // Hex mode prints each byte as two digits separated by spaces, so { 0x3C, 0x41
                    // } gives "3C 41".
                    return BitConverter.ToString(buffer).Replace('-', ' ');
                case ViewMode.Msg:
                    // A frame "<hex>" shows as the bytes of its message: id, length, data, CRC.
                    if (buffer.Length > 2 && buffer[0] == '<' && buffer[buffer.Length - 1] == '>')
                    {
                        // The bounds leave out the two brackets; if the text between them does not
                        // convert, Msg is null and the frame falls through to plain ASCII.
                        byte[] Msg = CUtilities.StringHexToByteArray(buffer, 1, buffer.Length - 2);
                        if (Msg != null)
                        {
                            return BitConverter.ToString(Msg).Replace('-', ' ');
                        }
                    }
                    break;
            }
            // Ascii mode ends here, and so does any Msg buffer that is not a convertible frame;
            // bytes above 127 come out as '?'.
            return Encoding.ASCII.GetString(buffer);
        }

        void _Lines_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An owner-drawn list can ask to draw index -1, for example when it is empty.
            if (e.Index < 0)
            {
                return;
            }
            TraceLine Line = (TraceLine)_Lines.Items[e.Index];
            e.DrawBackground();
            // Darker lines get a dark background, except while selected, so the selection colour
            // painted by DrawBackground stays visible.
            if (Line.Darker && (e.State & DrawItemState.Selected) == 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.ControlDark, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, Line.ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left);
        }

        #region IApplyCancel Members
        public void Apply()
        {
        }

        public void Cancel()
        {
            _Lines.Items.Clear();
        }
        #endregion
    }
}

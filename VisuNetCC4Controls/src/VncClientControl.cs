using System.Windows.Forms;

namespace VisuNetCC4.Controls
{
    /// <summary>
    /// Hosts the VNC viewer control, filling the whole control.
    /// </summary>
    public class VncClientControl : UserControl
    {
        /// <summary>
        /// The encrypted default VNC password, used for devices that report none. The files do not
        /// show its value: empty bytes decrypt to the empty password.
        /// </summary>
        public static byte[] Password = new byte[0];

        public VncClientControl()
        {
            this.vncControl = new AxViewerX.AxViewerX { Dock = DockStyle.Fill };
            this.Controls.Add(this.vncControl);
        }

        public AxViewerX.AxViewerX vncControl { get; }
    }
}

using System;

namespace VisuNetCC4.Shared.Models
{
    public class SecureTunnelEventArgs : EventArgs
    {
        public SecureTunnelEventArgs(SecureTunnelError error)
        {
            this.Error = error;
        }

        public SecureTunnelError Error { get; }
    }
}

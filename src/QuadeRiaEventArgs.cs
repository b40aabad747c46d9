using System;

namespace ZalreDor
{
    /// <summary>
    /// Event arguments for any event that gets triggered
    /// </summary>
    public class QuadeRiaEventArgs : EventArgs
    {
        /// <summary>
        /// Identifies which on-screen control raised the event, so listeners can tell controls
        /// apart.
        /// </summary>
        public Guid ControlIdentifier { get; set; }
    }

}

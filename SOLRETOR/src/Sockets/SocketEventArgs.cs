using System;

namespace SOLRETOR.Sockets
{
    /// <summary>
    ///  Soket olayı.
    /// </summary>  
    public class SocketEventArgs : EventArgs
    {
        /// <summary>
        ///  Soket olayı.
        /// </summary> 
        public SocketEventArgs()
        {
        }
    }
}

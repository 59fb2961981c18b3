/*
 * Holds a serializable description of a Windows client (remoting port, Windows user name, login
 * id) and the IPC names used to reach such clients. WinClientInformation compares by value over
 * its three strings, so a deserialized copy compares equal to the original and can be used to find
 * it in a collection. WinClientConstants builds a per-user port name from the current Windows
 * identity and a fixed address from constant strings.
 */
using System;

namespace Cyteren.TspRegistry.Contract
{
    /// <summary>
    /// Serializable so instances are passed by value across remoting calls rather than by
    /// reference.
    /// </summary>
    [Serializable]
    public class WinClientInformation
    {
        private String _remotingPort;
        private String _windowsUserName;
        private String _cyterenLoginId;

        public String RemotingPort
        {
            get { return this._remotingPort; }
            set { this._remotingPort = value; }
        }

        public String WindowsUserName
        {
            get { return this._windowsUserName; }
            set { this._windowsUserName = value; }
        }

        public String CyterenLoginId
        {
            get { return this._cyterenLoginId; }
            set { this._cyterenLoginId = value; }
        }

        /// <summary>
        /// Leaves all three fields null; callers fill them through the properties.
        /// </summary>
        public WinClientInformation()
        {
        }

        public WinClientInformation(string remotingPort, string windowsUserName, string cyterenLoginId)
        {
            this._remotingPort = remotingPort;
            this._windowsUserName = windowsUserName;
            this._cyterenLoginId = cyterenLoginId;
        }

        public override String ToString()
        {
            return "WinClientInformation(WindowsUserName=" + this._windowsUserName + ", CyterenLoginId=" + this._cyterenLoginId + ", RemotingPort=" + this._remotingPort + ")";
        }

        /// <summary>
        /// Equal only when the other object is a WinClientInformation and all three fields match by
        /// string value; a null field equals only a null field.
        /// </summary>
        public override bool Equals(Object obj)
        {
            WinClientInformation o = obj as WinClientInformation;

            if (o == null)
            {
                return false;
            }

            if (this._remotingPort == o._remotingPort && this._cyterenLoginId == o._cyterenLoginId && this._windowsUserName == o._windowsUserName)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Adds the hashes of the non-null fields, treating null as zero, so objects that Equals
        /// reports equal get the same hash; all fields null hashes to 0, and the sum wraps on
        /// overflow under default unchecked arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;

            if (this._remotingPort != null)
            {
                hashCode += this._remotingPort.GetHashCode();
            }

            if (this._cyterenLoginId != null)
            {
                hashCode += this._cyterenLoginId.GetHashCode();
            }

            if (this._windowsUserName != null)
            {
                hashCode += this._windowsUserName.GetHashCode();
            }

            return hashCode;
        }
    }

    public struct WinClientConstants
    {
        public static string IpcPortForWinClient
        {
            get
            {
                // The identity is disposed when the getter returns.
                using (System.Security.Principal.WindowsIdentity winIdentity = System.Security.Principal.WindowsIdentity.GetCurrent())
                {
                    return winIdentity.Name.Replace("\\", ".") + "@" + WinClientConstants.IpcPortForRS;
                }
            }
        }

        public static string IpcAddressForWinClient
        {
            get
            {
                return "ipc://" + WinClientConstants.IpcPortForRS + "/" + WinClientConstants.IpcObjectName;
            }
        }

        public static readonly string ChannelGuidToWinClient = "{A9D871CA-9F30-4b04-99BF-1A97309066BE}";

        public static readonly string IpcObjectName = "rswc";

        public static readonly string IpcPortForRS = "sftspreg.rswc";
    }
}

/*
 * Fixed names for the IPC channel and remoting endpoint on the TSP side of the registry.
 */
namespace Cyteren.TspRegistry.Contract
{
    public struct TspConstants
    {
        public static readonly string ChannelGuidToTsp = "{9DA47E4C-2FBB-4974-AF8E-8187DF75CABB}";

        public static readonly string IpcPortForTsp = "sftspreg.tsp";

        public static readonly string IpcPortForRS = "sftspreg.rstsp";

        public static readonly string IpcObjectName = "rstsp";

        public static readonly string IpcAddressForTsp = "ipc://" + TspConstants.IpcPortForRS + "/" + TspConstants.IpcObjectName;
    }
}

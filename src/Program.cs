/*
 * Hosts the registry in this process: it opens two named IPC server channels, one per side of the
 * contract, then publishes one WinClientRegistry under the TSP object name and a
 * WinClientRegistrar wrapping that same instance under the Win client name, so a registration
 * through either address lands in one list. Main calls Start and then blocks to keep the channels
 * serving.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;

using Cyteren.TspRegistry.Contract;

namespace Cyteren.TspRegistry
{
	public static class Program
	{
		/// <summary>
		/// Opens both IPC ports and publishes one registry on both addresses of the contract.
		/// </summary>
		public static void Start()
		{
			Program.RegisterChannel(TspConstants.ChannelGuidToTsp, TspConstants.IpcPortForRS);
			Program.RegisterChannel(WinClientConstants.ChannelGuidToWinClient, WinClientConstants.IpcPortForRS);

			WinClientRegistry registry = new WinClientRegistry();
			RemotingServices.Marshal(registry, TspConstants.IpcObjectName);
			RemotingServices.Marshal(new WinClientRegistrar(registry), WinClientConstants.IpcObjectName);
		}

		private static void RegisterChannel(string name, string portName)
		{
			// Full, since the TSP hands its listener in as an object reference.
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			provider.TypeFilterLevel = TypeFilterLevel.Full;

			IDictionary properties = new Hashtable();
			properties["name"] = name;
			properties["portName"] = portName;
			ChannelServices.RegisterChannel(new IpcChannel(properties, null, provider), false);
		}

		public static void Main()
		{
			Program.Start();
			Console.WriteLine("Registry published at " + WinClientConstants.IpcAddressForWinClient + " and " + TspConstants.IpcAddressForTsp);
			// Returning here would end the process and take both published objects with it.
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

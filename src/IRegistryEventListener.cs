/*
 * Callbacks a listener receives when a client is registered or unregistered.
 */
namespace Cyteren.TspRegistry.Contract
{
	public interface IRegistryEventListener
	{
		void ClientUnregistered ( WinClientInformation client );

		void ClientRegistered ( WinClientInformation client );
	}
}

/*
 * Contract to register or unregister a client, each returning a success flag.
 */
namespace Cyteren.TspRegistry.Contract
{
	public interface IWinClientRegistrar
	{
		bool RegisterClient(WinClientInformation client);
		bool UnregisterClient(WinClientInformation client);
	}
}

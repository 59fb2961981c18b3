/*
 * Contract for a registry that lists its clients, unregisters them, and attaches, detaches or
 * keeps alive clients passed as untyped objects.
 */
using System.Collections;
using System.Collections.Generic;

namespace Cyteren.TspRegistry.Contract
{
	public interface IWinClientRegistry
	{
        ICollection<WinClientInformation> GetClients();

        bool UnregisterClient(WinClientInformation client);
        
        bool Attach(object client);

        bool Detach(object client);

        bool KeepAlive(object client);
	}
}

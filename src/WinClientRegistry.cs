using System;
using System.Collections.Generic;

using Cyteren.TspRegistry.Contract;

namespace Cyteren.TspRegistry
{
	/// <summary>
	/// Holds the registered clients and the attached listeners. Listeners live in other processes, so they are
	/// called outside the lock, and one whose call throws is detached.
	/// </summary>
	public class WinClientRegistry : MarshalByRefObject, IWinClientRegistrar, IWinClientRegistry
	{
		private List<WinClientInformation> _clients = new List<WinClientInformation>();
		private List<IRegistryEventListener> _listeners = new List<IRegistryEventListener>();

		public override Object InitializeLifetimeService()
		{
			return null;
		}

		public bool RegisterClient(WinClientInformation client)
		{
			lock (this._clients)
			{
				if (this._clients.Contains(client))
				{
					return false;
				}

				this._clients.Add(client);
			}

			Console.WriteLine("Registered " + client);
			this.Notify(listener => listener.ClientRegistered(client));
			return true;
		}

		public bool UnregisterClient(WinClientInformation client)
		{
			lock (this._clients)
			{
				if (!this._clients.Remove(client))
				{
					return false;
				}
			}

			Console.WriteLine("Unregistered " + client);
			this.Notify(listener => listener.ClientUnregistered(client));
			return true;
		}

		public ICollection<WinClientInformation> GetClients()
		{
			lock (this._clients)
			{
				return new List<WinClientInformation>(this._clients);
			}
		}

		public bool Attach(Object client)
		{
			IRegistryEventListener listener = client as IRegistryEventListener;

			lock (this._clients)
			{
				if (listener == null || this.KeepAlive(listener))
				{
					return false;
				}

				this._listeners.Add(listener);
				return true;
			}
		}

		public bool Detach(Object client)
		{
			// Listeners are matched by reference: Equals on a proxy calls into a process that may be gone.
			lock (this._clients)
			{
				return this._listeners.RemoveAll(listener => listener == client) > 0;
			}
		}

		public bool KeepAlive(Object client)
		{
			lock (this._clients)
			{
				return this._listeners.Exists(listener => listener == client);
			}
		}

		private void Notify(Action<IRegistryEventListener> call)
		{
			List<IRegistryEventListener> listeners;

			lock (this._clients)
			{
				listeners = new List<IRegistryEventListener>(this._listeners);
			}

			foreach (IRegistryEventListener listener in listeners)
			{
				try
				{
					call(listener);
				}
				catch (Exception)
				{
					this.Detach(listener);
				}
			}
		}
	}

	/// <summary>
	/// Published for the Win clients, since one object takes only one URI; hands both calls on to the registry.
	/// </summary>
	public class WinClientRegistrar : MarshalByRefObject, IWinClientRegistrar
	{
		private WinClientRegistry _registry;

		public WinClientRegistrar(WinClientRegistry registry)
		{
			this._registry = registry;
		}

		public override Object InitializeLifetimeService()
		{
			return null;
		}

		public bool RegisterClient(WinClientInformation client)
		{
			return this._registry.RegisterClient(client);
		}

		public bool UnregisterClient(WinClientInformation client)
		{
			return this._registry.UnregisterClient(client);
		}
	}
}

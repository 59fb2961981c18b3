/*
 * Checks the registry in process through a listener that records what it hears, and once end to
 * end over IPC. xUnit builds a new instance for each test, so each one starts with an empty
 * registry, a fresh listener and the same client entry.
 */
using System;
using System.Collections.Generic;
using Cyteren.TspRegistry.Contract;
using Xunit;

namespace Cyteren.TspRegistry.Tests
{
	public class TspRegistryTests
	{
		// Its Heard left null, it throws as a listener whose process is gone.
		private class Listener : IRegistryEventListener
		{
			public List<string> Heard = new List<string>();

			public void ClientRegistered(WinClientInformation client)
			{
				// Records the login id, the third constructor argument, so the shared client is
				// heard as "registered a".
				this.Heard.Add("registered " + client.CyterenLoginId);
			}

			public void ClientUnregistered(WinClientInformation client)
			{
				this.Heard.Add("unregistered " + client.CyterenLoginId);
			}
		}

		private WinClientRegistry _registry = new WinClientRegistry();

		private Listener _listener = new Listener();

		private WinClientInformation _client = new WinClientInformation("port", "user", "a");

		[Fact]
		public void EqualsNeedsPortUserAndLoginToMatch()
		{
			WinClientInformation same = new WinClientInformation("port", "user", "a");

			Assert.True(this._client.Equals(same));
			Assert.Equal(this._client.GetHashCode(), same.GetHashCode());
			Assert.False(this._client.Equals(new WinClientInformation("x", "user", "a")));
			Assert.False(this._client.Equals(new WinClientInformation("port", "x", "a")));
			Assert.False(this._client.Equals(new WinClientInformation("port", "user", "x")));
			// Comparison is case-sensitive: USER does not match user.
			Assert.False(this._client.Equals(new WinClientInformation("port", "USER", "a")));
			// Two default-constructed entries compare equal, so unset fields match each other.
			Assert.True(new WinClientInformation().Equals(new WinClientInformation()));
			Assert.False(this._client.Equals(null));
		}

		[Fact]
		public void RegisterAndUnregisterAreHeardOnceAndSeenInGetClients()
		{
			this._registry.Attach(this._listener);

			Assert.True(this._registry.RegisterClient(this._client));
			// An equal but separate entry counts as a duplicate, because the registry's Contains
			// check uses Equals.
			Assert.False(this._registry.RegisterClient(new WinClientInformation("port", "user", "a")));
			Assert.Equal(new[] { this._client }, this._registry.GetClients());
			Assert.False(this._registry.UnregisterClient(new WinClientInformation("port", "user", "b")));
			Assert.True(this._registry.UnregisterClient(new WinClientInformation("port", "user", "a")));
			Assert.Empty(this._registry.GetClients());
			// The rejected duplicate and the failed unregister raise no event, so only two lines
			// are heard.
			Assert.Equal(new[] { "registered a", "unregistered a" }, this._listener.Heard);
		}

		[Fact]
		public void AttachDetachAndKeepAliveFollowTheAttachedListeners()
		{
			Assert.False(this._registry.Attach(new Object()));
			Assert.True(this._registry.Attach(this._listener));
			// The same reference is refused a second time, since Attach checks KeepAlive first.
			Assert.False(this._registry.Attach(this._listener));
			Assert.True(this._registry.KeepAlive(this._listener));
			Assert.True(this._registry.Detach(this._listener));
			Assert.False(this._registry.Detach(this._listener));
			Assert.False(this._registry.KeepAlive(this._listener));

			this._registry.RegisterClient(this._client);
			Assert.Empty(this._listener.Heard);
		}

		[Fact]
		public void AListenerThatThrowsIsDetachedAndTheNextStillHears()
		{
			Listener gone = new Listener { Heard = null };
			this._registry.Attach(gone);
			this._registry.Attach(this._listener);

			Assert.True(this._registry.RegisterClient(this._client));
			// Notify caught the exception from the null Heard and detached gone, yet still called
			// the next listener.
			Assert.False(this._registry.KeepAlive(gone));
			Assert.Equal(new[] { "registered a" }, this._listener.Heard);
		}

		[Fact]
		public void WhatAWinClientRegistersTheTspSees()
		{
			// Opens the real IPC channels; the objects fetched below are remoting proxies, so this
			// shows both addresses reach one registry.
			Program.Start();
			IWinClientRegistrar registrar = (IWinClientRegistrar)Activator.GetObject(typeof(IWinClientRegistrar), WinClientConstants.IpcAddressForWinClient);
			IWinClientRegistry registry = (IWinClientRegistry)Activator.GetObject(typeof(IWinClientRegistry), TspConstants.IpcAddressForTsp);

			Assert.True(registrar.RegisterClient(this._client));
			Assert.Contains(this._client, registry.GetClients());
		}
	}
}

using System;
using System.Collections.Generic;
using JalreTia.Managers;

namespace JalreTia
{
	/// <summary>
	/// Keeps the running DeviceServer of each section in GlobalData.ServerCollection. A server is
	/// made on first use from GlobalData.ServerDictionary by its section's ServerType and gets the
	/// section's settings; MainForm starts the sections marked AutoStart, once the licence check
	/// has passed. A server that fails to start or stop is logged and leaves the others alone.
	/// </summary>
	public class ServerManager
	{
		public ServerManager()
		{
			GlobalData.ServerCollection = new List<DeviceServer>();
		}

		private static DeviceServer FindServer(string serverId)
		{
			return GlobalData.ServerCollection.Find(server => server.ServerId == serverId);
		}

		/// <summary>
		/// The server of a section, or null when the section has no known server type.
		/// </summary>
		public DeviceServer GetServer(string serverId)
		{
			DeviceServer server = FindServer(serverId);
			if (server != null)
				return server;
			ServerSectionConfig section = GlobalData.SectionManager.GetSection(serverId);
			if (section == null || String.IsNullOrEmpty(section.ServerType) || !GlobalData.ServerDictionary.ContainsKey(section.ServerType))
				return null;
			server = (DeviceServer)Activator.CreateInstance(GlobalData.ServerDictionary[section.ServerType]);
			server.ServerId = serverId;
			server.ConfigServer();
			GlobalData.ServerCollection.Add(server);
			return server;
		}

		public DeviceServer GetCurrentServer()
		{
			return GetServer(GlobalData.CurrentSection);
		}

		public void RemoveServer(string serverId)
		{
			DeviceServer server = FindServer(serverId);
			if (server == null)
				return;
			StopServer(serverId);
			GlobalData.ServerCollection.Remove(server);
		}

		public bool IsServerStarted(string serverId)
		{
			DeviceServer server = FindServer(serverId);
			return server != null && server.Started;
		}

		public void StartServer(string serverId)
		{
			DeviceServer server = GetServer(serverId);
			if (server == null || server.Started)
				return;
			try
			{
				server.ConfigServer();
				server.StartWorking();
			}
			catch (Exception ex)
			{
				Logger.RegisterMessage(server, ex);
			}
		}

		public void StopServer(string serverId)
		{
			DeviceServer server = FindServer(serverId);
			if (server == null || !server.Started)
				return;
			try
			{
				server.StopWorking();
			}
			catch (Exception ex)
			{
				Logger.RegisterMessage(server, ex);
			}
		}
	}
}

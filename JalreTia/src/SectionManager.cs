using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;

namespace JalreTia
{
	/// <summary>
	/// The sections of JalreTia.config: one ServerSectionConfig per server, named by its ServerId,
	/// and one ClientConf per device of a multi-device server, named by its RecordId.
	/// </summary>
	public class SectionManager
	{
		/// <summary>
		/// The server and device sections of the configuration. A section without its id is a
		/// removed one: Mono keeps the declaration of a removed section and makes an empty one of it,
		/// and keeps a section removed in this run, so removing one clears its id.
		/// </summary>
		public IEnumerable<ConfigurationSection> Sections()
		{
			List<ConfigurationSection> sections = new List<ConfigurationSection>();
			foreach (ConfigurationSection section in GlobalData.Config.Sections)
				if ((section is ServerSectionConfig && !String.IsNullOrEmpty(((ServerSectionConfig)section).ServerId))
					|| (section is ClientConf && !String.IsNullOrEmpty(((ClientConf)section).RecordId)))
					sections.Add(section);
			return sections;
		}

		public List<ServerSectionConfig> ServerSections()
		{
			List<ServerSectionConfig> sections = new List<ServerSectionConfig>();
			foreach (ConfigurationSection section in Sections())
				if (section is ServerSectionConfig)
					sections.Add((ServerSectionConfig)section);
			return sections;
		}

		public ServerSectionConfig GetSection(string serverId)
		{
			if (String.IsNullOrEmpty(serverId))
				return null;
			return GlobalData.Config.Sections[serverId] as ServerSectionConfig;
		}

		/// <summary>
		/// Adds a section without a server type. Its settings start at the DefaultValue their
		/// properties declare (Mono's configuration, unlike .NET's, does not apply them itself).
		/// </summary>
		public ServerSectionConfig AddSection(string serverName)
		{
			ServerSectionConfig section = new ServerSectionConfig(serverName, "x" + Guid.NewGuid());
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(typeof(ServerSectionConfig)))
			{
				DefaultValueAttribute value = (DefaultValueAttribute)property.Attributes[typeof(DefaultValueAttribute)];
				if (value != null && !property.IsReadOnly)
					property.SetValue(section, value.Value is string ? TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)value.Value) : value.Value);
			}
			GlobalData.Config.Sections.Add(section.ServerId, section);
			Save();
			return section;
		}

		/// <summary>
		/// Removes a server's section with the sections of its devices.
		/// </summary>
		public void RemoveSection(string serverId)
		{
			SaveClients(serverId, new List<Client>());
			GetSection(serverId).ServerId = "";
			GlobalData.Config.Sections.Remove(serverId);
			Save();
		}

		/// <summary>
		/// Keeps the given devices as the server's devices: updates or adds their sections and
		/// removes the sections of the server's other devices.
		/// </summary>
		public void SaveClients(string serverId, List<Client> clients)
		{
			foreach (ConfigurationSection section in Sections())
			{
				ClientConf stored = section as ClientConf;
				if (stored != null && stored.ServerId == serverId && !clients.Exists(c => c.RecordId == stored.RecordId))
				{
					GlobalData.Config.Sections.Remove(stored.RecordId);
					stored.RecordId = "";
				}
			}
			foreach (Client client in clients)
			{
				ClientConf conf = GlobalData.Config.Sections[client.RecordId] as ClientConf;
				if (conf == null)
				{
					conf = new ClientConf();
					GlobalData.Config.Sections.Add(client.RecordId, conf);
				}
				conf.ECRSerialNumber = client.ECRSerialNumber;
				conf.Liter = client.Liter;
				conf.Partner = client.Partner;
				conf.Object = client.Object;
				conf.ServerId = serverId;
				conf.RecordId = client.RecordId;
				conf.ExchangeFolderInbox = client.ExchangeFolderInbox;
				conf.ExchangeFolderOutBox = client.ExchangeFolderOutbox;
			}
			Save();
		}

		public void Save()
		{
			GlobalData.Config.Save(ConfigurationSaveMode.Minimal);
		}
	}
}

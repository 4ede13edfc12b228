using System;
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace JalreTia.Tests
{
	/// <summary>
	/// The rules of the settings grid that the jobs rest on.
	/// </summary>
	public class RuleTests
	{
		private static string[] Shown(ServerSectionConfig section)
		{
			// Asks the section's converter for the Browsable properties, the same list the grid
			// shows.
			return TypeDescriptor.GetConverter(section).GetProperties(null, section, new Attribute[] { BrowsableAttribute.Yes })
				.Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
		}

		[Fact]
		public void The_grid_shows_settings_by_server_type_interface_and_flags_and_locks_a_started_server()
		{
			Host.Fresh();
			ServerSectionConfig section = GlobalData.SectionManager.AddSection("Scanner");
			GlobalData.CurrentSection = section.ServerId;
			// Before a server type is chosen only the name and the type are shown.
			Assert.Equal(new[] { "ServerName", "ServerType" }, Shown(section));

			section.ServerType = Host.Scanner;
			Assert.Contains("BaudRate", Shown(section));
			Assert.DoesNotContain("IPAddress", Shown(section));
			Assert.DoesNotContain("Prefix", Shown(section));

			section.Interface = Interfaces.WinHook;
			section.UsePrefixes = true;
			// WinHook hides the serial settings such as BaudRate, and Prefix shows only once
			// UsePrefixes is set.
			Assert.DoesNotContain("BaudRate", Shown(section));
			Assert.Contains("Prefix", Shown(section));

			GlobalData.ServerManager.StartServer(section.ServerId);
			// While the server is started every shown setting reads as read-only; it is stopped
			// after so it does not run into the next test.
			Assert.All(TypeDescriptor.GetConverter(section).GetProperties(null, section, new Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>(), p => Assert.True(p.IsReadOnly));
			GlobalData.ServerManager.StopServer(section.ServerId);
		}

		[Fact]
		public void Choosing_a_server_type_makes_a_new_server_and_resets_interface_baud_rate_and_request_interval()
		{
			Host.Fresh();
			ServerSectionConfig section = Host.NewScanner("Scanner");
			section.Interface = Interfaces.WinHook;
			section.BaudRate = BaudRates.bps115200;
			section.RequestInterval = 999;
			DeviceServer before = GlobalData.ServerManager.GetCurrentServer();

			// Setting the type, even to the same value, resets Interface to Serial, BaudRate to
			// 9600 and RequestInterval to 250.
			section.ServerType = Host.Scanner;
			Assert.Equal(Interfaces.Serial, section.Interface);
			Assert.Equal(BaudRates.bps9600, section.BaudRate);
			Assert.Equal(250, section.RequestInterval);
			Assert.NotSame(before, GlobalData.ServerManager.GetCurrentServer());

			// A reset in the grid puts back the declared default.
			section.HTTPPort = 8080;
			// ResetValue puts back the declared default, 80, not the previous value.
			TypeDescriptor.GetProperties(section)["HTTPPort"].ResetValue(section);
			Assert.Equal(80, section.HTTPPort);
		}

		[Fact]
		public void An_IP_address_from_the_grid_must_be_four_numbers()
		{
			Host.Fresh();
			TypeConverter ip = TypeDescriptor.GetProperties(typeof(ServerSectionConfig))["IPAddress"].Converter;
			// With a grid context a three-part address is refused with the localized message; with
			// a null context, as from the configuration, "localhost" passes unchanged.
			FormatException refused = Assert.Throws<FormatException>(() => ip.ConvertFrom(new GridContext(), null, "192.168.1"));
			Assert.Equal(GlobalData.TranslateManager.Localize("WrongIPFormat"), refused.Message);
			Assert.Equal("192.168.1.20", ip.ConvertFrom(new GridContext(), null, "192.168.1.20"));
			Assert.Equal("localhost", ip.ConvertFrom(null, null, "localhost"));
		}

		/// <summary>
		/// What the grid hands a converter; the configuration hands none.
		/// </summary>
		private class GridContext : ITypeDescriptorContext
		{
			public IContainer Container { get { return null; } }
			public object Instance { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public object GetService(Type serviceType) { return null; }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
		}
	}
}

using System;
using System.Collections.Generic;
using ZalsaZa.PluginInterface;

namespace JalsaNix.Plugins.Example
{
	/// <summary>
	/// Does the host's part: creates the plug-in, initializes it, then runs it with the host's
	/// parameters, which opens the flight browser.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			var plugin = new KmlViewer();
			plugin.InitAsync(new PluginInitParameters()).GetAwaiter().GetResult();
			Console.WriteLine(plugin.Metadata.DisplayName);

			var parameters = new Dictionary<string, object>
			{
				{ "IDFlightSimulator", 1 },
				{ "FlightSimulatorName", "FlightSim" }
			};
			plugin.ExecuteAsync(parameters).GetAwaiter().GetResult();
		}
	}
}

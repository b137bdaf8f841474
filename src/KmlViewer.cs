/*
 * Host plugin entry point: InitAsync sets the display name from the localized caption through
 * SetupCaption, then awaits the base initialisation. ExecuteAsync passes the parameter to the
 * flights browser, opens it as a modal dialog, and reports success after the dialog closes.
 */
using System;
using System.Threading.Tasks;
using ZalsaZa.PluginInterface;
using JalsaNix.Plugins.Localization;
using JalsaNix.Plugins.Views;

namespace JalsaNix.Plugins
{
	[System.ComponentModel.DisplayName("Local Flights Viewer")]
	[System.ComponentModel.Description("Local Flights Viewer for ZalsaZa FlightSim Logger")]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
	[Order(1000)]
	[PluginVersion("3.1.0.0")]
	public class KmlViewer : BasePlugin
	{
		public override void Dispose()
		{
			
		}

		public override Task<PluginResult> ExecuteAsync(object parameter)
		{
			var wndFlights = new BrowseFlightsWindow(parameter);
			// ShowDialog blocks until the window closes, so the returned task is already complete.
			wndFlights.ShowDialog();
			return Task.FromResult(PluginResult.Success);
		}

		public override async Task<PluginResult> InitAsync(PluginInitParameters parameters)
		{
			SetupCaption();
			await base.InitAsync(parameters);
			return PluginResult.Success;
		}

		public override string SetupCaption()
		{
			Metadata.DisplayName = Translations.PluginCaption;
			return base.SetupCaption();
		}
	}
}

using System.Collections.Generic;
using System.Windows;
using JalsaNix.Plugins.Localization;
using JalsaNix.Plugins.ViewModels;

namespace JalsaNix.Plugins.Views
{
	public partial class BrowseFlightsWindow : Window
	{
		/// <summary>
		/// The host's parameter is its dictionary of values (IDFlightSimulator, FlightSimulatorName),
		/// handed on to the view model for the upload.
		/// </summary>
		public BrowseFlightsWindow(object parameter)
		{
			InitializeComponent();
			Title = Translations.PluginCaption;
			UploadInProgressText.Text = Translations.UploadInProgress;
			DataContext = new BrowseFlightsViewModel { Parameters = (Dictionary<string, object>)parameter };
		}
	}
}

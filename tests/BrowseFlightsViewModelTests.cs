/*
 * Drives BrowseFlightsViewModel against real zip archives. Each test gets a fresh FlightFolder
 * holding two LogArchive archives and one Other.zip, builds a view model, sets properties or runs
 * commands, and checks both the results and the PropertyChanged names raised. Commands that open a
 * save or message dialog are answered by an xdotool process. FlightFolder.AnswerDialog starts that
 * process before Execute, so it is already searching when the dialog appears, and Answered waits
 * for its exit code afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Messaging;
using JalsaNix.Plugins.ViewModels;
using JalsaNix.ViewModels.Messages;
using Xunit;

namespace JalsaNix.Plugins.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test and disposes it afterwards, so every test starts
	/// from the three archives made in the constructor and the folder is deleted after it.
	/// </summary>
	public class BrowseFlightsViewModelTests : IDisposable
	{
		private const string Track = "<kml>track one</kml>";
		private static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		private readonly FlightFolder flights = new FlightFolder();
		private readonly string olderPath;
		private readonly string newerPath;

		public BrowseFlightsViewModelTests()
		{
			// The older archive holds a three-row log, a track, two photos and a licence of three
			// fields. FlightHelperTests expects GetLicenseMail to give an empty address for such a
			// licence, and the upload test below expects this flight to be refused like the newer
			// one, although PilotEMail shows its address.
			olderPath = flights.Add("LogArchive1.zip", DateTime.Now.AddDays(-2),
				("flight.csv", FlightFolder.Csv(("45.1", "9.1", "01-08-2026 10:00:00"), ("45.2", "9.2", "01-08-2026 10:30:00"), ("45.3", "9.3", "01-08-2026 11:00:00"))),
				("track.kml", Track),
				("p1.jpg", "first photo"),
				("p2.jpg", "second photo"),
				("License.lic", "Pilot|pilot@example.com|0001"));
			// The newer archive holds only a photo, so it has no rows, no track and no licence.
			newerPath = flights.Add("LogArchive2.zip", DateTime.Now.AddHours(-2), ("p3.jpg", "third photo"));
			// Other.zip is written last, yet every test expects it to be left out of Flights.
			flights.Add("Other.zip", DateTime.Now, ("flight.csv", FlightFolder.Csv()));
			// A file already there would make the save dialog ask before overwriting it.
			if (Directory.Exists(Home))
				Directory.Delete(Home, true);
			Directory.CreateDirectory(Home);
		}

		public void Dispose()
		{
			flights.Dispose();
		}

		private static string[] Names(BrowseFlightsViewModel viewModel)
		{
			return viewModel.Flights.Select(f => f.Name).ToArray();
		}

		/// <summary>
		/// The handler keeps adding to the returned list after this method returns, so a test reads
		/// the list after acting to see which names were raised, in order.
		/// </summary>
		private static List<string> RecordChanges(BrowseFlightsViewModel viewModel)
		{
			var changed = new List<string>();
			viewModel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
			return changed;
		}

		[Fact]
		public void Init_ListsTheArchivesNewestFirst()
		{
			// Constructing the view model is enough to fill Flights; no other call is made.
			var viewModel = new BrowseFlightsViewModel();

			// LogArchive2, written two hours ago, comes before LogArchive1, written two days ago.
			Assert.Equal(new[] { "LogArchive2.zip", "LogArchive1.zip" }, Names(viewModel));
			Assert.Equal(2, viewModel.TotalCount);
			Assert.Equal(2, viewModel.FilteredCount);
		}

		[Fact]
		public void Search_MatchesNamesIgnoringCase_AndEmptyRestoresTheList()
		{
			var viewModel = new BrowseFlightsViewModel();

			// ARCHIVE1 matches LogArchive1.zip despite the case; FilteredCount follows the filter
			// while TotalCount keeps counting both archives.
			viewModel.Search = "ARCHIVE1";
			Assert.True(viewModel.IsFiltering);
			Assert.Equal(new[] { "LogArchive1.zip" }, Names(viewModel));
			Assert.Equal(1, viewModel.FilteredCount);
			Assert.Equal(2, viewModel.TotalCount);

			viewModel.Search = string.Empty;
			Assert.False(viewModel.IsFiltering);
			Assert.Equal(new[] { "LogArchive2.zip", "LogArchive1.zip" }, Names(viewModel));
		}

		[Fact]
		public void SelectedFlight_ShowsEachFlightsOwnDetails()
		{
			var viewModel = new BrowseFlightsViewModel();
			// With the newest first, index 1 is the older archive, the one with a log, a track,
			// photos and a licence.
			var older = viewModel.Flights[1];

			viewModel.SelectedFlight = older;
			Assert.True(viewModel.IsFlightSelected);
			// Dimension is the archive's size in bytes, as an int, and for this small archive the
			// unit is byte.
			Assert.Equal((int)new FileInfo(olderPath).Length, viewModel.Dimension);
			Assert.Equal("byte", viewModel.DimensionUnitOfMeasure);
			// The date uses this pattern in the current culture, so the day and month names follow
			// that culture.
			Assert.Equal(File.GetLastWriteTime(olderPath).ToString("dddd dd MMMM yyyy HH:mm:ss"), viewModel.When);
			Assert.Equal(3, viewModel.Rows);
			Assert.Equal(Track, viewModel.KmlContent);
			Assert.Equal("pilot@example.com", viewModel.PilotEMail);
			// Photos come from the archive's jpg entries in the order they were added, and their
			// count is also written onto the flight itself.
			Assert.Equal(new[] { "p1.jpg", "p2.jpg" }, viewModel.Photos.Select(p => p.Name));
			Assert.Equal(2, viewModel.PhotosCount);
			Assert.Equal(2, older.PhotosCount);
			Assert.True(older.HasPhotos);

			// Selecting the photo-only archive must replace every detail rather than keep the
			// older flight's rows, track or address.
			viewModel.SelectedFlight = viewModel.Flights[0];
			Assert.Equal(0, viewModel.Rows);
			Assert.True(string.IsNullOrEmpty(viewModel.KmlContent));
			Assert.Equal(string.Empty, viewModel.PilotEMail);
			Assert.Equal(new[] { "p3.jpg" }, viewModel.Photos.Select(p => p.Name));
			Assert.Equal(1, viewModel.Flights[0].PhotosCount);
		}

		[Fact]
		public void SaveKmlCommand_WritesTheSelectedFlightsTrack()
		{
			var viewModel = new BrowseFlightsViewModel();
			viewModel.SelectedFlight = viewModel.Flights[1];
			// Selecting the older flight first checks that the save uses the current selection,
			// not an earlier one.
			viewModel.SelectedFlight = viewModel.Flights[0];

			// The answering process looks for a window titled Kml Source and clicks its Save
			// button.
			var answer = FlightFolder.AnswerDialog("Kml Source", "Save");
			viewModel.SaveKmlCommand.Execute(null);
			Assert.True(FlightFolder.Answered(answer));
			// The file is named after the archive with a kml extension and written in Home; a
			// flight without a track gives an empty file.
			Assert.Equal(string.Empty, File.ReadAllText(Path.Combine(Home, "LogArchive2.kml")));

			viewModel.SelectedFlight = viewModel.Flights[1];
			answer = FlightFolder.AnswerDialog("Kml Source", "Save");
			viewModel.SaveKmlCommand.Execute(null);
			Assert.True(FlightFolder.Answered(answer));
			Assert.Equal(Track, File.ReadAllText(Path.Combine(Home, "LogArchive1.kml")));
		}

		[Fact]
		public void SavePhotoCommand_WritesTheGivenPhoto()
		{
			var viewModel = new BrowseFlightsViewModel();
			viewModel.SelectedFlight = viewModel.Flights[1];

			var answer = FlightFolder.AnswerDialog("Photo", "Save");
			// Photos[1] is p2.jpg, and it is saved under its own name.
			viewModel.SavePhotoCommand.Execute(viewModel.Photos[1]);
			Assert.True(FlightFolder.Answered(answer));
			Assert.Equal(Encoding.ASCII.GetBytes("second photo"), File.ReadAllBytes(Path.Combine(Home, "p2.jpg")));
		}

		[Fact]
		public void DeleteFlightCommand_DeletesTheGivenElseTheSelectedFlight()
		{
			var viewModel = new BrowseFlightsViewModel();
			var changed = RecordChanges(viewModel);

			// A flight passed as the parameter is deleted from disk and from the list, and both
			// counts are raised.
			viewModel.DeleteFlightCommand.Execute(viewModel.Flights[0]);
			Assert.False(File.Exists(newerPath));
			Assert.Equal(new[] { "LogArchive1.zip" }, Names(viewModel));
			Assert.Equal(1, viewModel.TotalCount);
			Assert.Contains(nameof(viewModel.TotalCount), changed);
			Assert.Contains(nameof(viewModel.FilteredCount), changed);
			// Filtering and then clearing the search checks that the deleted flight does not come
			// back when the full list is restored.
			viewModel.Search = "archive";
			viewModel.Search = string.Empty;
			Assert.Equal(new[] { "LogArchive1.zip" }, Names(viewModel));

			viewModel.SelectedFlight = viewModel.Flights[0];
			// With a null parameter the command falls back to SelectedFlight.
			viewModel.DeleteFlightCommand.Execute(null);
			Assert.False(File.Exists(olderPath));
			Assert.Empty(viewModel.Flights);
			Assert.Equal(0, viewModel.TotalCount);
		}

		[Fact]
		public void UploadFlightCommand_RefusesAFlightWithoutAValidLicence_AndIsDisabledWhileBusy()
		{
			var viewModel = new BrowseFlightsViewModel();
			// These are the same keys that the host passes and that BrowseFlightsWindow hands on.
			viewModel.Parameters = new Dictionary<string, object> { { "IDFlightSimulator", 1 }, { "FlightSimulatorName", "Sim" } };
			var changed = RecordChanges(viewModel);

			foreach (var flight in viewModel.Flights.ToList())
			{
				viewModel.SelectedFlight = flight;
				Assert.True(viewModel.UploadFlightCommand.CanExecute(null));
				// The refusal is a dialog with an empty title, matched by the pattern ^$, and it
				// is answered with OK.
				var answer = FlightFolder.AnswerDialog("", "OK");
				viewModel.UploadFlightCommand.Execute(null);
				Assert.True(FlightFolder.Answered(answer));
			}
			// IsBusy is never raised and UploadingTime stays null, so neither flight got as far as
			// an upload.
			Assert.DoesNotContain(nameof(viewModel.IsBusy), changed);
			Assert.Null(viewModel.UploadingTime);

			bool asked = false;
			viewModel.UploadFlightCommand.CanExecuteChanged += (s, e) => asked = true;
			// Setting IsBusy must make bindings check CanExecute again, and the command is then
			// disabled.
			viewModel.IsBusy = true;
			Assert.True(asked);
			Assert.False(viewModel.UploadFlightCommand.CanExecute(null));
		}

		[Fact]
		public void ChangeLanguageMessage_RaisesTheLanguageDependentTexts()
		{
			var viewModel = new BrowseFlightsViewModel();
			var changed = RecordChanges(viewModel);
			var flightChanges = new List<string>();
			foreach (var flight in viewModel.Flights)
				flight.PropertyChanged += (s, e) => flightChanges.Add(e.PropertyName);

			// The message goes through MvvmLight's shared messenger, and the view model receives
			// it with no other setup.
			Messenger.Default.Send(new ChangeLanguageMessage());

			// Assert.Subset takes the superset first, so all four names must be among those
			// raised.
			Assert.Subset(new HashSet<string>(changed), new HashSet<string> { "Flights", "DimensionUnitOfMeasure", "When", "PhotosDescription" });
			// Each of the two flights raised PropertyChanged once with a null name, the form that
			// tells bindings every value changed.
			Assert.Equal(new string[] { null, null }, flightChanges);
		}
	}
}

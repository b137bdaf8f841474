/*
 * Backs the flight browser window: it lists the LogArchive*.zip files of the configured standard
 * folder, filters them by name, and for the selected archive loads its KML text, photos, CSV row
 * count and licence line. Setting SelectedFlight runs parseFile, which reads the archive through
 * showDetail before raising the properties that depend on it. originalList keeps every listed
 * flight, and Flights is the shown subset that refreshSearch rebuilds from it. Upload posts the
 * selected archive as JSON while IsBusy disables the command and a one-second timer shows the
 * elapsed time.
 */
using CsvHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Ionic.Crc;
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using JalsaNix.DomainModel;
using JalsaNix.Plugins.Helpers;
using JalsaNix.Plugins.Localization;
using JalsaNix.Plugins.Networking;
using JalsaNix.Styles.Helpers;
using JalsaNix.ViewModels.Messages;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace JalsaNix.Plugins.ViewModels
{
	/// <summary>
	/// This class contains properties that the main View can data bind to.
	/// </summary>
	public class BrowseFlightsViewModel : ViewModelBase
	{
		#region| Fields |

		/// <summary>
		/// Stamped when an upload begins; each timer tick shows the time since then.
		/// </summary>
		private DateTime uploadStart;
		/// <summary>
		/// Created once in init with a one-second interval; the upload starts and stops it.
		/// </summary>
		private DispatcherTimer timer;
		private LoggerConfiguration configuration;
		/// <summary>
		/// Every archive found by init, newest first; searches filter this list, never Flights.
		/// </summary>
		private List<LocalFlight> originalList;
		private string uploadingTime;
		private bool isBusy;
		private LocalFlight selectedFlight;
		private string kmlContent;
		private string licenseInfo;
		/// <summary>
		/// Size in bytes of the selected archive file, set by showDetail.
		/// </summary>
		private int dimension;
		private int rows;
		private string search;

		#endregion

		#region| Properties |

		public ObservableCollection<LocalFlight> Flights { get; set; }

		/// <summary>
		/// Host values read on upload; IDFlightSimulator is cast to int, so it must hold a boxed
		/// int, and FlightSimulatorName is turned to text with ToString.
		/// </summary>
		public Dictionary<string, object> Parameters { get; set; }

		public string UploadingTime
        {
			get
            {
				return uploadingTime;
            }
			set
            {
				uploadingTime = value;
				RaisePropertyChanged(nameof(UploadingTime));
			}
        }

		public bool IsBusy
        {
			get
            {
				return isBusy;
            }
			set
            {
				isBusy = value;
				RaisePropertyChanged(nameof(IsBusy));
				// IsNotBusy is computed from this flag, and the upload command can only run when
				// not busy, so both are refreshed.
				RaisePropertyChanged(nameof(IsNotBusy));
				UploadFlightCommand.RaiseCanExecuteChanged();
			}
        }

		public bool IsNotBusy
        {
			get
            {
				return !IsBusy;
            }
        }

		public LocalFlight SelectedFlight
		{
			get
			{
				return selectedFlight;
			}

			set
			{
				selectedFlight = value;
				RaisePropertyChanged(nameof(SelectedFlight));
				// Every assignment re-runs parseFile, so setting the same flight again reopens and
				// rereads its archive.
				UploadFlightCommand.RaiseCanExecuteChanged();
				parseFile();
			}
		}

		public string KmlContent
		{
			get { return kmlContent; }
			set
			{
				kmlContent = value;
				RaisePropertyChanged("KmlContent");
			}
		}

		public string LicenseInfo
		{
			get { return licenseInfo; }
			set
			{
				licenseInfo = value;
				RaisePropertyChanged(nameof(LicenseInfo));
				RaisePropertyChanged(nameof(PilotEMail));
			}
		}

		public string PilotEMail
		{
			get
			{
				// The licence text is split on '|' and its second field is returned; e.g. "a|b|c"
				// gives "b".
				if (!string.IsNullOrEmpty(LicenseInfo))
					return LicenseInfo.Split('|')[1];

				return string.Empty;
			}
		}

		public int Dimension
		{
			get { return dimension; }
			set
			{
				dimension = value;
				RaisePropertyChanged("Dimension");
			}
		}

		public int Rows
		{
			get { return rows; }
			set
			{
				rows = value;
				RaisePropertyChanged(nameof(Rows));
			}
		}

		public string When
		{
			get
			{
				// The date uses the current culture's day and month names, which is why a language
				// change raises this property again.
				if (SelectedFlight != null)
					return SelectedFlight.FileInfo.LastWriteTime.ToString("dddd dd MMMM yyyy HH:mm:ss");

				return string.Empty;
			}
		}

		public bool IsFlightSelected
		{
			get
			{
				return (SelectedFlight != null);
			}
		}

		public int TotalCount
        {
			get
            {
				return originalList.Count;
            }
        }

		public int FilteredCount
        {
			get
            {
				return Flights.Count;
            }
        }

		public ObservableCollection<LocalImage> Photos { get; set; } = new ObservableCollection<LocalImage>();

		public int PhotosCount
        {
			get
            {
				return Photos.Count;
            }
        }

		public string DimensionUnitOfMeasure
        {
			get
            {
				return Translations.DimensionUnitOfMeasure;
            }
        }

		public string PhotosDescription
        {
			get
            {
				return Translations.Photos;
            }
        }

		public bool IsFiltering
		{
			get
			{
				return !string.IsNullOrEmpty(Search);
			}
		}

		public string Search
		{
			get
			{
				return search;
			}
			set
			{
				search = value;
				RaisePropertyChanged(nameof(Search));
				RaisePropertyChanged(nameof(IsFiltering));
				// Each change of the text rebuilds Flights at once.
				refreshSearch();
			}
		}

		public RelayCommand<LocalFlight> DeleteFlightCommand { get; set; }

		public RelayCommand SaveKmlCommand { get; set; }

		public RelayCommand<LocalImage> SavePhotoCommand { get; set; }

		public RelayCommand UploadFlightCommand { get; set; }

		#endregion

		public BrowseFlightsViewModel()
        {
			DeleteFlightCommand = new RelayCommand<LocalFlight>(deleteFlightCommandExecute);
			SaveKmlCommand = new RelayCommand(saveKmlCommandExecute);
			SavePhotoCommand = new RelayCommand<LocalImage>(savePhotoCommandExecute);
            UploadFlightCommand = new RelayCommand(uploadFlightCommandExecute, uploadFlightCommandCanExecute);
			// init runs after the commands exist and loads the folder listing during construction.
			init();
        }

		/// <summary>
		/// Re-checked whenever SelectedFlight or IsBusy is set, because both setters raise
		/// CanExecuteChanged.
		/// </summary>
		private bool uploadFlightCommandCanExecute()
        {
			return SelectedFlight != null && !IsBusy;

		}

	    private async void uploadFlightCommandExecute()
        {
	        string path = SelectedFlight.FileInfo.FullName;

			// The licence mail is read from the archive path; an empty result stops the upload
			// before anything is sent.
			if (string.IsNullOrEmpty(FlightHelper.GetLicenseMail(path)))
            {
		        MessageBox.Show("Cannot read license for this flight!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
		        return;
	        }
			
			if (!Parameters.ContainsKey("IDFlightSimulator") || !Parameters.ContainsKey("FlightSimulatorName"))
            {
                MessageBox.Show("Missing critical parameters from FlightSim Logger core!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
	        }

			// Start and end are filled only when exactly two waypoints come back; any other count
			// sends empty FlightWaypoint objects.
			List<FlightWaypoint> waypoints = FlightHelper.GetFlightWaypoint(path);
			
			// BinaryData is null when the file is no longer on disk.
			SaveFlightLogRequest request = new SaveFlightLogRequest
            {
		        BinaryData = File.Exists(path) ? File.ReadAllBytes(path) : null,
		        Category = string.Empty,
		        ContestID = configuration.ContestID,
		        StartWaypoint = waypoints.Count == 2 ? waypoints[0] : new FlightWaypoint(),
		        FlightRule = configuration.FlightRule,
		        LicenseMail = FlightHelper.GetLicenseMail(path),
		        EndWaypoint = waypoints.Count == 2 ? waypoints[1] : new FlightWaypoint(),
				IDFlightSimulator = (int)Parameters["IDFlightSimulator"],
		        FlightSimulatorName = Parameters["FlightSimulatorName"].ToString(),
		        FlightNumber = "",
		        Filename = SelectedFlight.FileInfo.Name,
				SimEngine = configuration.SimulatorEngine,
				TimerAircraftPosition = configuration.TimerAircraftPosition,
				AutoDequeue = true
			};

	        // From here until the response is handled, the command is disabled and the elapsed
	        // time ticks each second.
	        IsBusy = true;
	        uploadStart = DateTime.Now;
			timer.Start();
	        HttpClient client = new HttpClient();
	        client.BaseAddress = new Uri(Metadata.Instance.UrlApi);
	        client.Timeout = TimeSpan.FromMinutes(15);
	        SaveFlightLogResponse result = null;
	        // A network failure or the timeout leaves the result null too, so the busy flag and
	        // timer are reset and the failure is shown.
	        try
	        {
		        var response = await client.PostAsJsonAsync("ScalableSaveFlightLog", request);
		        // A non-success status leaves result null, which leads to the generic failure
		        // message below.
		        if (response.IsSuccessStatusCode)
		        {
			        result = JsonConvert.DeserializeObject<SaveFlightLogResponse>(await response.Content.ReadAsStringAsync());
		        }
	        }
	        catch (HttpRequestException)
	        {
	        }
	        catch (TaskCanceledException)
	        {
	        }
	        IsBusy = false;
	        timer.Stop();
	        if (result != null && result.Result)
	        {
		        MessageBox.Show("Flight successfully uploaded!", "Confirm", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	        }
            else
            {
		        // When a response arrived, its Message is shown if it is not null; otherwise the
		        // generic text is shown.
		        MessageBox.Show(result?.Message ?? "Flight upload failed!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
	        }
        }

		private void Timer_Tick(object sender, EventArgs e)
		{
			// Format mm\:ss shows minutes and seconds, e.g. 75 seconds since uploadStart gives "
			// 01:15".
			UploadingTime = " " + (DateTime.Now - uploadStart).ToString("mm\\:ss");
		}

		private void deleteFlightCommandExecute(LocalFlight parameter)
        {
			// The command parameter wins; without one, the current selection is deleted.
			LocalFlight selFlight = null;
			if (parameter != null)
				selFlight = parameter;
			else
				selFlight = SelectedFlight;

			// Any exception is swallowed; if DeleteFile throws, both lists keep the flight.
			try
			{
				if (selFlight != null && selFlight.FileInfo.Exists)
				{
					Styles.Helpers.FileHelper.DeleteFile(selFlight.FileInfo);
					// The flight leaves the list used for searching too, so it does not come back.
					Flights.Remove(selFlight);
					originalList.Remove(selFlight);
					RaisePropertyChanged(nameof(TotalCount));
					RaisePropertyChanged(nameof(FilteredCount));
				}
			}
			catch (Exception)
			{

			}
		}

		private void savePhotoCommandExecute(LocalImage parameter)
        {
			// The filter and default extension follow the photo's own name, e.g. an entry
			// photo1.jpg gives the filter *.jpg.
			var ext = new FileInfo(parameter.Name).Extension;
			var saveFile = new System.Windows.Forms.SaveFileDialog();
			saveFile.Filter = "Images Files (*" + ext + ")|*" + ext;
			saveFile.Title = Translations.SavePhotoTitle;
			saveFile.DefaultExt = ext;
			saveFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			saveFile.FileName = parameter.Name;
			if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Writes the bytes already held in memory from the archive; the zip is not
				// reopened.
				System.IO.File.WriteAllBytes(saveFile.FileName, parameter.Content);
			}
		}

		private void saveKmlCommandExecute()
        {
			var saveFile = new System.Windows.Forms.SaveFileDialog();
			saveFile.Filter = "Kml Files (*.kml)|*.kml";
			saveFile.Title = Translations.SaveKmlTitle;
			saveFile.DefaultExt = "kml";
			saveFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// The extension text is replaced with .kml, e.g. LogArchive7.zip is suggested as
			// LogArchive7.kml.
			saveFile.FileName = SelectedFlight.FileInfo.Name.Replace(SelectedFlight.FileInfo.Extension, ".kml");
			if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Saves the already decoded KML text, so the archive is not read again.
				System.IO.File.WriteAllText(saveFile.FileName, KmlContent);
			}
		}

		public void init()
		{
			timer = new DispatcherTimer();
			timer.Tick += new EventHandler(Timer_Tick);
			timer.Interval = TimeSpan.FromSeconds(1);

			// Language changes arrive through the default messenger and re-raise every text that
			// comes from Translations or the culture.
			Messenger.Default.Register<ChangeLanguageMessage>(this, changeLanguageMessage);

			configuration = LoggerConfiguration.GetConfiguration();

			var dirInfo = new DirectoryInfo(configuration.StandardFolder);
			// Newest first by last write time; refreshSearch sorts filtered lists the same way.
			var files = dirInfo.GetFiles("LogArchive*.zip").OrderByDescending(f => f.LastWriteTime);

			// Each file becomes one LocalFlight; an empty folder gives empty lists and counts of
			// zero.
			originalList = new List<LocalFlight>(
				files.Select(f => new LocalFlight(f)));
			
			Flights = new ObservableCollection<LocalFlight>(originalList);
			RaisePropertyChanged(nameof(Flights));
			RaisePropertyChanged(nameof(TotalCount));
			RaisePropertyChanged(nameof(FilteredCount));
		}

		private void changeLanguageMessage(ChangeLanguageMessage obj)
		{
			RaisePropertyChanged(nameof(Flights));
			RaisePropertyChanged(nameof(DimensionUnitOfMeasure));
			RaisePropertyChanged(nameof(When));
			RaisePropertyChanged(nameof(PhotosDescription));
			// Each flight raises its own change so its displayed texts are read again in the new
			// language.
			foreach (var flight in Flights)
				flight.RaisePropertyChanged();
		}

		private void parseFile()
		{
			// showDetail runs first so the loaded content is in place when the dependent
			// properties are raised.
			showDetail();
			
			RaisePropertyChanged(nameof(IsFlightSelected));
			RaisePropertyChanged(nameof(When));
			
			SelectedFlight?.RaisePropertyChanged();
		}

		/// <summary>
		/// Photos, KML, row count and licence are cleared for each new selection, so a flight whose
		/// archive lacks those entries shows none of the previous flight's.
		/// </summary>
		private void showDetail()
		{
			// Clearing the selection returns before the reset below, so the last flight's photos,
			// KML, rows and licence stay set.
			if (SelectedFlight == null)
			{				
				return;
			}
			Photos.Clear();
			KmlContent = string.Empty;
			Rows = 0;
			LicenseInfo = string.Empty;
			// The archive is disposed after the loop, also when reading an entry throws.
			ZipFile zip = new ZipFile(SelectedFlight.FileInfo.FullName);
			try
			{
				Dimension = (int)SelectedFlight.FileInfo.Length;
				// EndsWith and the switch below both match case-sensitively, so an entry ending in
				// .JPG is neither counted nor loaded.
				SelectedFlight.PhotosCount = zip.Entries.Where(e => e.FileName.EndsWith(".jpg")).Count();
				foreach (var entry in zip.Entries)
				{
					var inner = new FileInfo(entry.FileName);
					// Entries with other extensions are skipped; with several .kml, .csv or .lic
					// entries the last one read wins, while every .jpg is added.
					switch (inner.Extension)
					{
						case ".kml":
							readKml(entry);
							break;

						case ".csv":
							readCsv(entry);
							break;

						case ".jpg":
							SelectedFlight.HasPhotos = true;
							readPhotos(entry);
							break;

						case ".lic":
							readLicense(entry);
							break;
					}
				}
			}
			finally
			{
				zip.Dispose();
			}
		}

		private void readLicense(ZipEntry entry)
        {
			using (CrcCalculatorStream stream = entry.OpenReader())
			{
				// The buffer is sized to the entry's stream length, and the text is decoded with
				// Encoding.Default.
				byte[] output = new byte[stream.Length];
				stream.Read(output, 0, (int)output.Length);
				LicenseInfo = Encoding.Default.GetString(output);
			}
		}

		private void readPhotos(ZipEntry entry)
        {
			using (CrcCalculatorStream stream = entry.OpenReader())
			{
				byte[] output = new byte[stream.Length];
				stream.Read(output, 0, output.Length);
				// Each photo keeps its entry name, which savePhotoCommandExecute later uses for
				// the file name and filter.
				Photos.Add(new LocalImage(output) { Name = entry.FileName });
				RaisePropertyChanged(nameof(Photos));
				RaisePropertyChanged(nameof(PhotosCount));
			}
		}

		private void readKml(ZipEntry entry)
		{
			using (CrcCalculatorStream stream = entry.OpenReader())
			{
				byte[] output = new byte[stream.Length];
				stream.Read(output, 0, output.Length);
				KmlContent = Encoding.Default.GetString(output);
			}
		}

		private void readCsv(ZipEntry entry)
		{
			// Counts the data rows: the first record, the header row, is read before counting.
			int rows = 0;
			using (CrcCalculatorStream stream = entry.OpenReader())
			{
				byte[] outputData = new byte[stream.Length];
				stream.Read(outputData, 0, outputData.Length);
				using (var sr = new StringReader(Encoding.Default.GetString(outputData)))
				{
					using (var csv = new CsvReader(sr, CultureInfo.InvariantCulture))
					{
						// Records are split on semicolons; e.g. a header and 120 data lines give
						// Rows = 120, and a header alone gives 0.
						csv.Configuration.Delimiter = ";";
						csv.Read();
						while (csv.Read())
							rows++;
					}
				}
			}
			// Rows is set once after counting, so the view sees only the final number.
			Rows = rows;
		}

		/// <summary>
		/// Matching is a case-insensitive substring test on Name via ToLower, e.g. Search "ABC"
		/// matches any name containing "abc"; an empty search shows the whole originalList again.
		/// </summary>
		private void refreshSearch()
		{
			if (string.IsNullOrEmpty(Search))
				Flights = new ObservableCollection<LocalFlight>(originalList);
			else
			{
				var filteredFlights = originalList
					.Where(f => f.Name.ToLower().Contains(Search.ToLower())).OrderByDescending(f => f.LastWriteTime);
				// A new collection replaces Flights, so Flights itself is raised for the view to
				// bind to it.
				Flights = new ObservableCollection<LocalFlight>(filteredFlights);
			}
			RaisePropertyChanged(nameof(Flights));
			RaisePropertyChanged(nameof(TotalCount));
			RaisePropertyChanged(nameof(FilteredCount));
		}

	}
}

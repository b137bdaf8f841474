// Stand-in for the host's JalsaNix.DomainModel, JalsaNix.Styles and JalsaNix.ViewModels
// assemblies, with only the members that the plug-in calls. The host's settings are read from
// LoggerSettings.xml beside the running program.
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;

namespace JalsaNix.DomainModel
{
	public class LocalFlight : INotifyPropertyChanged
	{
		private int photosCount;
		private bool hasPhotos;

		public LocalFlight(FileInfo fileInfo)
		{
			FileInfo = fileInfo;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public FileInfo FileInfo { get; }

		public string Name => FileInfo.Name;

		public DateTime LastWriteTime => FileInfo.LastWriteTime;

		public int PhotosCount
		{
			get { return photosCount; }
			set { photosCount = value; RaisePropertyChanged(nameof(PhotosCount)); }
		}

		public bool HasPhotos
		{
			get { return hasPhotos; }
			set { hasPhotos = value; RaisePropertyChanged(nameof(HasPhotos)); }
		}

		/// <summary>
		/// With no name, tells bindings that every value changed.
		/// </summary>
		public void RaisePropertyChanged(string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	public class LocalImage
	{
		public LocalImage(byte[] content)
		{
			Content = content;
		}

		public byte[] Content { get; }

		public string Name { get; set; }
	}

	public class LoggerConfiguration
	{
		public string StandardFolder { get; set; }

		public int ContestID { get; set; }

		public string FlightRule { get; set; }

		public string SimulatorEngine { get; set; }

		public double TimerAircraftPosition { get; set; }

		internal static XElement ReadSettings()
		{
			return XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoggerSettings.xml"));
		}

		public static LoggerConfiguration GetConfiguration()
		{
			var settings = ReadSettings();
			return new LoggerConfiguration
			{
				// A relative folder is taken from the program's own folder.
				StandardFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)settings.Element("StandardFolder")),
				ContestID = (int)settings.Element("ContestID"),
				FlightRule = (string)settings.Element("FlightRule"),
				SimulatorEngine = (string)settings.Element("SimulatorEngine"),
				TimerAircraftPosition = (double)settings.Element("TimerAircraftPosition")
			};
		}
	}

	public class Metadata
	{
		public static Metadata Instance { get; } = new Metadata();

		public string UrlApi => (string)LoggerConfiguration.ReadSettings().Element("UrlApi");
	}
}

namespace JalsaNix.Styles.Helpers
{
	public static class FileHelper
	{
		public static void DeleteFile(FileInfo file)
		{
			file.Delete();
		}
	}
}

namespace JalsaNix.ViewModels.Messages
{
	public class ChangeLanguageMessage
	{
	}
}

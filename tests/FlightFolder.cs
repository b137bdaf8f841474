using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ionic.Zip;
using Xunit;

// The host's settings file and the working directory are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalsaNix.Plugins.Tests
{
	/// <summary>
	/// A temporary folder of flight archives that the host stand-in's settings point at; it is also
	/// the working directory, where FlightHelper extracts entries.
	/// </summary>
	internal sealed class FlightFolder : IDisposable
	{
		public FlightFolder()
		{
			Folder = Path.Combine(Path.GetTempPath(), "flights-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			Environment.CurrentDirectory = Folder;
			new XElement("LoggerSettings",
				new XElement("StandardFolder", Folder),
				new XElement("ContestID", 7),
				new XElement("FlightRule", "VFR"),
				new XElement("SimulatorEngine", "Test"),
				new XElement("TimerAircraftPosition", 5))
				.Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoggerSettings.xml"));
		}

		public string Folder { get; }

		public string Add(string name, DateTime written, params (string Name, string Text)[] entries)
		{
			string path = Path.Combine(Folder, name);
			using (var zip = new ZipFile())
			{
				foreach (var entry in entries)
					zip.AddEntry(entry.Name, Encoding.ASCII.GetBytes(entry.Text));
				zip.Save(path);
			}
			File.SetLastWriteTime(path, written);
			return path;
		}

		/// <summary>
		/// A flight log: a header, then one row per (latitude, longitude, time) in columns 4, 5 and 42.
		/// </summary>
		public static string Csv(params (string Latitude, string Longitude, string Time)[] rows)
		{
			var lines = rows.Select(r => string.Join(";", Enumerable.Range(0, 43)
				.Select(i => i == 4 ? r.Latitude : i == 5 ? r.Longitude : i == 42 ? r.Time : "x")));
			return string.Join("\n", new[] { string.Join(";", Enumerable.Range(0, 43).Select(i => "c" + i)) }.Concat(lines));
		}

		/// <summary>
		/// On the Xvfb display, clicks the button of the visible window titled exactly so, trying
		/// again while the window is not there yet or vanishes during a search, and clicking again
		/// a few times while the button still shows.
		/// </summary>
		public static Process AnswerDialog(string title, string button)
		{
			const string script = "n=0; for i in $(seq 75); do " +
				"id=$(xdotool search --onlyvisible --name \"^$1$\" search --onlyvisible --name \"^$2$\" 2>/dev/null | head -1); " +
				"if [ -n \"$id\" ]; then xdotool mousemove --window $id 5 5 click 1 2>/dev/null; n=$((n+1)); fi; " +
				"if [ $n -gt 0 ] && { [ -z \"$id\" ] || [ $n -ge 5 ]; }; then exit 0; fi; sleep 0.2; done; exit 1";
			return Process.Start(new ProcessStartInfo("bash", "-c '" + script + "' dialog \"" + title + "\" " + button)
				{ UseShellExecute = false });
		}

		public static bool Answered(Process answer)
		{
			if (answer.WaitForExit(20000))
				return answer.ExitCode == 0;
			answer.Kill();
			return false;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = Path.GetTempPath();
			Directory.Delete(Folder, true);
		}
	}
}

/*
 * Checks FlightHelper's two readers of a flight archive. GetFlightWaypoint turns the flight.csv
 * log into a start and an end waypoint, and GetLicenseMail reads the address from License.lic.
 * Each test gets its own FlightFolder, which is also the working directory where entries are
 * extracted. Two tests then open the archive with FileShare.None to show that the helper released
 * it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using JalsaNix.Plugins.Helpers;
using Xunit;

namespace JalsaNix.Plugins.Tests
{
	public class FlightHelperTests : IDisposable
	{
		private readonly FlightFolder flights = new FlightFolder();

		public void Dispose()
		{
			flights.Dispose();
		}

		[Fact]
		public void GetFlightWaypoint_TakesTheFirstAndLastRows_InBothDateLayouts_WhateverTheCulture()
		{
			// There are three rows, and the last has slashes in its date; columns 4, 5 and 42
			// carry the latitude, longitude and time.
			string path = flights.Add("LogArchive1.zip", DateTime.Now, ("flight.csv", FlightFolder.Csv(
				("45.25", "9.5", "01-08-2026 10:00:00"), ("45.3", "9.6", "01-08-2026 10:30:00"), ("46.75", "10.125", "01/08/2026 11:15:30"))));
			var culture = Thread.CurrentThread.CurrentCulture;
			// Italian culture writes decimals with a comma, so this checks that the dot in the log
			// is still read as a decimal point.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
			try
			{
				var waypoints = FlightHelper.GetFlightWaypoint(path);

				// Only the first and the last rows become waypoints; the middle one is skipped.
				Assert.Equal(2, waypoints.Count);
				Assert.Equal(45.25, waypoints[0].Latitude);
				Assert.Equal(9.5, waypoints[0].Longitude);
				// The date 01-08-2026 is read day first, as 1 August.
				Assert.Equal(new DateTime(2026, 8, 1, 10, 0, 0), waypoints[0].Time);
				Assert.Equal(46.75, waypoints[1].Latitude);
				Assert.Equal(10.125, waypoints[1].Longitude);
				Assert.Equal(new DateTime(2026, 8, 1, 11, 15, 30), waypoints[1].Time);
			}
			finally
			{
				// The culture is restored so that later tests on this thread run in their own
				// culture.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void GetFlightWaypoint_BuildsBothFromASingleRow_AndNoneOutsideTheWorkingFolder()
		{
			string single = flights.Add("LogArchive1.zip", DateTime.Now, ("flight.csv", FlightFolder.Csv(("45.5", "9.5", "01-08-2026 10:00:00"))));
			// An entry named ../flight.csv would be extracted above the working folder, so no
			// waypoint is expected from it.
			string escaping = flights.Add("LogArchive2.zip", DateTime.Now, ("../flight.csv", FlightFolder.Csv(("45.5", "9.5", "01-08-2026 10:00:00"))));

			var waypoints = FlightHelper.GetFlightWaypoint(single);
			// From a single row, both waypoints carry the same values.
			Assert.Equal(2, waypoints.Count);
			Assert.Equal(45.5, waypoints[1].Latitude);
			Assert.Equal(waypoints[0].Time, waypoints[1].Time);

			Assert.Empty(FlightHelper.GetFlightWaypoint(escaping));
			// Opening with FileShare.None throws if anything still holds the archive, which would
			// fail the test.
			File.Open(single, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
		}

		[Fact]
		public void GetLicenseMail_IsEmptyWithoutALicenceOrWithAMalformedOne()
		{
			string missing = flights.Add("LogArchive1.zip", DateTime.Now, ("flight.csv", FlightFolder.Csv()));
			// A licence of three fields and one of four fields without an at sign both give an
			// empty address, as does an archive without License.lic.
			string threeFields = flights.Add("LogArchive2.zip", DateTime.Now, ("License.lic", "Pilot|pilot@example.com|0001"));
			string noAt = flights.Add("LogArchive3.zip", DateTime.Now, ("License.lic", "Pilot|pilot.example.com|0001|0002"));

			Assert.Equal(string.Empty, FlightHelper.GetLicenseMail(missing));
			Assert.Equal(string.Empty, FlightHelper.GetLicenseMail(threeFields));
			Assert.Equal(string.Empty, FlightHelper.GetLicenseMail(noAt));
			// The archive is released again, so nothing keeps it locked afterwards.
			File.Open(threeFields, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
		}
	}
}

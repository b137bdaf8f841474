/*
 * Body posted as JSON to the upload endpoint: the flight archive bytes, the licence mail, start
 * and end waypoints, the simulator ID and name supplied by the host, and settings copied from the
 * logger configuration.
 */
namespace JalsaNix.Plugins.Networking
{
	public class SaveFlightLogRequest
	{
		public string LicenseMail { get; set; }

		public int ContestID { get; set; }

		public int IDFlightSimulator { get; set; }

		public string FlightSimulatorName { get; set; }

		public string FlightRule { get; set; }

		public string Category { get; set; }

		public FlightWaypoint StartWaypoint { get; set; }

		public FlightWaypoint EndWaypoint { get; set; }

		public string FlightNumber { get; set; }

		public string Filename { get; set; }

		public string SimEngine { get; set; }

		public byte[] BinaryData { get; set; }

		public double TimerAircraftPosition { get; set; }

		public bool AutoDequeue { get; set; }
	}
}

using System;

namespace JalsaNix.Plugins.Networking
{
	/// <summary>
	/// A point of the flight's track, sent as the start or end of an uploaded flight.
	/// </summary>
	public class FlightWaypoint
	{
		public double Latitude { get; set; }

		public double Longitude { get; set; }

		public string Description { get; set; }

		public DateTime Time { get; set; }
	}
}

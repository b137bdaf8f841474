/*
 * Upload reply; a true Result means success, otherwise Message is shown when set.
 */
namespace JalsaNix.Plugins.Networking
{
    public class SaveFlightLogResponse
    {
        public decimal NewID { get; set; }

		public bool Result { get; set; }

		public string Message { get; set; }

		public string Error { get; set; }
    }
}

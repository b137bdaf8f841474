// Stand-in for CommonLibrary.NET's ComLib.CsvParse, which NuGet does not serve: only the members
// that the plug-in calls. The parsing itself is handed on to CsvHelper.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CsvHelper;

namespace ComLib.CsvParse
{
	public class CsvConfig
	{
		public bool ContainsHeaders { get; set; }

		public bool IsReadOnly { get; set; }

		public string Separator { get; set; }
	}

	public class CsvDoc
	{
		private readonly string contentOrFilePath;
		private readonly bool isFilePath;
		private readonly CsvConfig settings;

		public CsvDoc(string contentOrFilePath, bool isFilePath, CsvConfig settings, bool autoLoad)
		{
			this.contentOrFilePath = contentOrFilePath;
			this.isFilePath = isFilePath;
			this.settings = settings;
			if (autoLoad)
				Load();
		}

		/// <summary>
		/// The data rows, without the header row; each row's values are indexed by column number.
		/// </summary>
		public List<string[]> Data { get; } = new List<string[]>();

		private void Load()
		{
			using (var reader = isFilePath ? (TextReader)new StreamReader(contentOrFilePath) : new StringReader(contentOrFilePath))
			using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
			{
				csv.Configuration.Delimiter = settings.Separator;
				if (settings.ContainsHeaders && csv.Read())
					csv.ReadHeader();
				while (csv.Read())
					Data.Add(csv.Context.Record);
			}
		}
	}
}

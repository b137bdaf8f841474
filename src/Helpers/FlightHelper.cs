/*
 * Reads data from zip archives by extracting entries into the process's current working directory
 * and parsing the extracted files there. One path reads a pipe-delimited license file for an
 * e-mail field. The other reads a semicolon-separated CSV and keeps its first and last rows as two
 * waypoints. The shared cultures fix how numbers and dates are parsed, so results do not depend on
 * the machine's regional settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ComLib.CsvParse;
using Ionic.Zip;
using JalsaNix.Plugins.Networking;

namespace JalsaNix.Plugins.Helpers
{
    public static class FlightHelper
    {
        private static CultureInfo ItalianCulture = new CultureInfo("it-IT");
        private static CultureInfo EnglishCulture = new CultureInfo("en-US");

        public static string GetLicenseMail(string zipFilename)
        {
            string email = string.Empty;

            using (ZipFile ZalsaZa = new ZipFile(zipFilename))
            {
                // Only an entry named exactly License.lic at the archive root matches; otherwise
                // the method returns an empty string.
                ZipEntry license = ZalsaZa.Entries.Where(e => e.FileName.Equals("License.lic")).FirstOrDefault();
                if (license != null)
                {
                    // Extraction overwrites any existing License.lic in the working directory, and
                    // the file stays there after it is read.
                    license.Extract(Environment.CurrentDirectory, ExtractExistingFileAction.OverwriteSilently);
                    string[] barFile = File.ReadAllText(Path.Combine(Environment.CurrentDirectory, "License.lic")).Split('|');
                    // The text must split into exactly four fields with an @ in the second field;
                    // any other shape returns an empty string.
                    if (barFile.Length == 4 && barFile[1].Contains("@"))
                        email = barFile[1];
                }
            }

            return email;
        }

        public static List<FlightWaypoint> GetFlightWaypoint(string zipFilename)
        {
            var waypoints = new List<FlightWaypoint>();

            using (ZipFile ZalsaZa = new ZipFile(zipFilename))
            {
                ZipEntry csvEntry = ZalsaZa.Entries.Where(e => e.FileName.EndsWith(".csv")).FirstOrDefault();
                // Only the first .csv entry is used. It is used only if its path resolves inside
                // the working directory, and this check runs before anything is written.
                if (csvEntry != null && IsInsideFolder(Environment.CurrentDirectory, csvEntry.FileName))
                {
                    csvEntry.Extract(Environment.CurrentDirectory, ExtractExistingFileAction.OverwriteSilently);

                    CsvConfig config = new CsvConfig();
                    config.ContainsHeaders = true;
                    config.IsReadOnly = true;
                    config.Separator = ";";

                    CsvDoc doc = new CsvDoc(Environment.CurrentDirectory + "\\" + csvEntry.FileName, true, config, true);
                    // An empty data set throws here, and a single row yields two identical
                    // waypoints. Columns 4, 5 and 42 supply latitude, longitude and time.
                    var first = doc.Data[0];
                    var last = doc.Data[doc.Data.Count - 1];
                    waypoints.Add(new FlightWaypoint()
                    {
                        Latitude = ParseDouble(first[4].ToString()),
                        Longitude = ParseDouble(first[5].ToString()),
                        Description = string.Empty,
                        Time = ParseDateTime(first[42].ToString())
                    });
                    waypoints.Add(new FlightWaypoint()
                    {
                        Latitude = ParseDouble(last[4].ToString()),
                        Longitude = ParseDouble(last[5].ToString()),
                        Description = string.Empty,
                        Time = ParseDateTime(last[42].ToString())
                    });

                }
            }

            return waypoints;
        }

        private static bool IsInsideFolder(string baseFolder, string relativePath)
        {
            string basePath = Path.GetFullPath(baseFolder);
            // The trailing separator stops a sibling such as C:\data2 from passing a prefix check
            // against C:\data. An entry like ..\x.csv resolves outside the base and returns false.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static DateTime ParseDateTime(string value)
        {
            // Dashes at indexes 2 and 5 select the dash pattern; otherwise slashes are assumed.
            // Values shorter than six characters throw.
            string thirdChar = value.Substring(2, 1);
            string sixthChar = value.Substring(5, 1);

            if (thirdChar == "-" && sixthChar == "-")
            {
                return DateTime.ParseExact(value, "dd-MM-yyyy HH:mm:ss", ItalianCulture);
            }
            return DateTime.ParseExact(value, "dd/MM/yyyy HH:mm:ss", ItalianCulture);
        }

        private static double ParseDouble(string value)
        {
            // Using en-US makes the dot the decimal separator whatever the current culture is.
            return Double.Parse(value, EnglishCulture);
        }
    }

}

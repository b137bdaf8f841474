// Stand-in for the logging application's server, which takes the flights that the plug-in
// uploads: each POST to ScalableSaveFlightLog stores the archive under its file name in the
// "uploads" folder and answers with the count of flights stored.
using JalsaNix.Plugins.Networking;

var app = WebApplication.Create(args);
string folder = Path.Combine(app.Environment.ContentRootPath, "uploads");

app.MapPost("/ScalableSaveFlightLog", (SaveFlightLogRequest request) =>
{
	Directory.CreateDirectory(folder);
	File.WriteAllBytes(Path.Combine(folder, request.Filename), request.BinaryData ?? Array.Empty<byte>());
	return new SaveFlightLogResponse { Result = true, NewID = Directory.GetFiles(folder).Length };
});

app.Run();

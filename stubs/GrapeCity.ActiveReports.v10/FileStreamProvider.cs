// Stand-in for ActiveReports 10's GrapeCity.ActiveReports.Rendering.IO stream providers: where a rendering extension writes.
using System.IO;

namespace GrapeCity.ActiveReports.Rendering.IO
{
    public abstract class StreamProvider
    {
        /// <summary>Opens the main output stream, named with the given extension (".xls").</summary>
        public abstract Stream CreatePrimaryStream(string extension);
    }

    /// <summary>Writes the output as a file named primaryStreamName in the destination folder.</summary>
    public class FileStreamProvider : StreamProvider
    {
        public FileStreamProvider(DirectoryInfo destinationDirectory, string primaryStreamName)
        {
            DestinationDirectory = destinationDirectory;
            PrimaryStreamName = primaryStreamName;
        }

        public DirectoryInfo DestinationDirectory { get; private set; }

        public string PrimaryStreamName { get; private set; }

        public override Stream CreatePrimaryStream(string extension)
        {
            return File.Create(Path.Combine(DestinationDirectory.FullName, PrimaryStreamName + extension));
        }
    }
}

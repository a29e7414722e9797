using System;
using System.IO;
using System.Linq;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Makes the folders where the add-in writes files for the user.
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// Creates a new empty folder under the user's temporary folder and returns its path.
        /// </summary>
        public static string CreateTemporaryDirectory()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }
    }

    /// <summary>
    /// Writes contents to files.
    /// </summary>
    public static class StreamHelper
    {
        /// <summary>
        /// Writes the contents to the file at this path, replacing what it held.
        /// </summary>
        public static void WriteToFile(string path, byte[] contents)
        {
            File.WriteAllBytes(path, contents);
        }
    }

    /// <summary>
    /// Tells kinds of files apart.
    /// </summary>
    public static class FileHelper
    {
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

        /// <summary>
        /// Returns whether a file of this extension (with its dot, in any case) is a picture.
        /// </summary>
        public static bool IsImageFile(string extension)
        {
            return ImageExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
        }
    }
}

using System.IO;

namespace TormeRa.Utils
{
    public static class FileUtils
    {
        /// <summary>The user's own temporary folder (created when missing).</summary>
        public static string UserTempFolder
        {
            get
            {
                var folder = Path.Combine(Path.GetTempPath(), "TormeRa", Environment.UserName);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>
        /// The full path of a new, unused file name in the temporary folder, ending with the
        /// extension given with or without its dot ("pdf" and ".pdf" both give "….pdf"). The file
        /// is not created.
        /// </summary>
        public static string GetTempFile(string extension)
        {
            extension = extension ?? string.Empty;
            if (extension.Length > 0 && !extension.StartsWith("."))
            {
                extension = "." + extension;
            }

            return GetFullPathTempFile(Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>The full path of the named file in the temporary folder.</summary>
        public static string GetFullPathTempFile(string fileName) => Path.Combine(UserTempFolder, fileName);
    }
}

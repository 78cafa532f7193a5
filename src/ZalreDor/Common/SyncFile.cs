using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Android.Util;
using Java.Lang;

namespace ZalreDor.Common
{
    /// <summary>
    /// The sync file is GZip over BinaryWriter data: an Int32 count, then per item key, URL path
    /// and destination as length-prefixed strings.
    /// </summary>
    class SyncFile
    {
        /// <summary>
        /// Reads from the synchronisation file and returns a list of all data items.
        /// </summary>
        /// <param name="file">The sync file to lead from</param>
        /// <param name="mapsFolder">The full path to the folder containing the maps.</param>
        /// <returns>A list of sync items, or null if not successful.</returns>
        public static List<System.Tuple<string, string, string>> Read(string file, string mapsFolder)
        {
            try
            {
                return Read(File.ReadAllBytes(file), mapsFolder);
            }
            catch (System.Exception e)
            {
                Log.Write("Could not read sync file.", e);
                return null;
            }
        }

        /// <summary>
        /// Reads this device's synchronisation file from the exchange service.
        /// </summary>
        /// <returns>A list of sync items, or null if not successful.</returns>
        public static List<System.Tuple<string, string, string>> ReadFromServer()
        {
            try
            {
                byte[] data;
                string error = "";
                if (!PUB.ExchangeService().PullSyncFile(Activation.ActEmail, Activation.ActPassword, Activation.GetDeviceID(), ref error, out data))
                    throw new System.Exception(error);
                return Read(data, MxpData.MapsFolder);
            }
            catch (System.Exception e)
            {
                Log.Write("Could not read the sync file from the server.", e);
                return null;
            }
        }

        /// <summary>
        /// Reads from the synchronisation file and returns a list of all data items.
        /// </summary>
        /// <param name="data">The compressed sync file data to read</param>
        /// <param name="mapsFolder">The full path to the folder containing the maps.</param>
        /// <returns>A list of sync items, or null if not successful.</returns>
        public static List<System.Tuple<string, string, string>> Read(byte[] data, string mapsFolder)
        {
            var msData = new MemoryStream(data);
            var gz = new GZipStream(msData, CompressionMode.Decompress);

            var msDecompress = new MemoryStream();
            var readLength = 0;
            try
            {
                do
                {
                    var to_decompress = new byte[4096];
                    // Reads in 4096-byte chunks until the stream returns 0.
                    readLength = gz.Read(to_decompress, 0, 4096);
                    msDecompress.Write(to_decompress, 0, readLength);

                } while (readLength > 0);
            }
            catch (System.Exception e)
            {
                Log.Write("Error decompressing sync file data.", e);
                return null;
            }

            try
            {
                var reader = new BinaryReader(msDecompress);
                // Writing left the position at the end, so rewind before parsing.
                reader.BaseStream.Seek(0, SeekOrigin.Begin);

                var nCount = reader.ReadInt32();

                var sync_data = new List<System.Tuple<string, string, string>>();

                for (var i = 0; i < nCount; i++)
                {
                    var key = reader.ReadString();
                    // Only the path is stored; the host is added here and stripped again in Write.
                    var url = "http://download.braririo.com" + reader.ReadString();
                    // Backslashes become forward slashes and the $MAPS$ placeholder becomes the
                    // maps folder.
                    var destination = reader.ReadString().Replace("\\", "/").Replace("$MAPS$", mapsFolder);

                    // Entries that resolve outside the maps folder are dropped, so the list can be
                    // shorter than the stored count.
                    if (IsInsideFolder(destination, mapsFolder))
                        sync_data.Add(new System.Tuple<string, string, string>(key, url, destination));
                }

                return sync_data;
            }
            catch (System.Exception e)
            {
                Log.Write("Error reading sync file.", e);
                return null;
            }
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            try
            {
                // The trailing separator stops a folder such as "maps" from matching "maps2"; an
                // empty folder means the current directory.
                var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                // Ordinal, so the comparison is case-sensitive.
                return Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes a list of synchronisation items to a file.
        /// </summary>
        /// <param name="file">The file to write to.</param>
        /// <param name="sync_data">The list of items to write.</param>
        /// <param name="mapsFolder">The full path to the folder containing the maps.</param>
        /// <param name="data">The data written</param>
        /// <returns>True if the file was written, otherwise false</returns>
        public static bool Write(string file, List<System.Tuple<string, string, string>> sync_data, string mapsFolder, out byte[] data)
        {
            try
            {
                using (var ms = new MemoryStream())
                using (var writer = new BinaryWriter(ms))
                using (var src_ms = new MemoryStream())
                using (var dest_gz = new GZipStream(src_ms, CompressionMode.Compress))
                {
                    // The count goes first; Read loops on it.
                    writer.Write(sync_data.Count);

                    foreach (var sync_item in sync_data)
                    {
                        writer.Write(sync_item.Item1); // Unique Key
                        writer.Write(sync_item.Item2.Replace("http://download.braririo.com", "")); // Url
                        // An empty mapsFolder makes Replace throw, and the method returns false.
                        writer.Write(sync_item.Item3.Replace(mapsFolder, "$MAPS$")); // Destination File
                    }

                    dest_gz.Write(ms.ToArray(), 0, (int)ms.Length);
                    // Closing flushes the GZip footer; reading src_ms before this would give
                    // incomplete data.
                    dest_gz.Close();
                    data = src_ms.ToArray();
                    File.WriteAllBytes(file, data);

                    return true;
                }
            }
            catch (System.Exception)
            {
                data = null;
                return false;
            }
        }

        /// <summary>
        /// Removes files from the sync file whose url ends with any of the keys in keys_to_remove.
        /// </summary>
        public static List<System.Tuple<string, string, string>> RemoveKeys(List<string> keys_to_remove, List<System.Tuple<string, string, string>> sync_data)
        {
            // Build list of files to download.
            var download_files = new List<System.Tuple<string, string, string>>();

            foreach (var sync_item in sync_data)
            {
               // Suffix match on the URL; an empty key matches every item and removes them all.
               if (!keys_to_remove.Exists(delegate(string x) { return sync_item.Item2.EndsWith(x); }))
                   download_files.Add(sync_item);
            }

            return download_files;
        }
    }
}

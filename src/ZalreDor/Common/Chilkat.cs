/*
 * Unpacks a map package: opens the zip bytes in memory with the given password and returns the
 * full contents of its first entry.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace ZalreDor.Common
{
    /// <summary>
    /// Map packages are password-protected zips holding one entry.
    /// </summary>
    public static class Chilkat
    {
        public static byte[] Decompress(byte[] data, string password)
        {
            using (var zip = new ZipFile(new MemoryStream(data)))
            {
                zip.Password = password;
                // Only entry 0 is read; any other entries are ignored.
                ZipEntry entry = zip[0];
                using (Stream stream = zip.GetInputStream(entry))
                using (var output = new MemoryStream())
                {
                    stream.CopyTo(output);
                    return output.ToArray();
                }
            }
        }
    }
}

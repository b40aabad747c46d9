using System;
using System.IO;
using System.Reflection;
using System.Windows;

namespace ZalreDor
{
    /// <summary>
    /// Resource helpers. Each swallows failures and returns an empty string or empty array, so
    /// callers can't tell a missing resource from an empty one.
    /// </summary>
    public static class Utils
    {
        // Reads a text file with a given filename which is a resource of the current assembly
        public static string ReadTextResource(string name)
        {
            return ReadTextResource (name, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// GetManifestResourceStream returns null for an unknown name, so the StreamReader
        /// constructor throws and the caller gets string.Empty.
        /// </summary>
        public static string ReadTextResource(string name, System.Text.Encoding encoding)
        {
            try
            {
                using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(name), encoding))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }

        // Reads a Jpeg image with a given filename which is a resource of the current assembly
        public static byte[] ReadImageResource (string name)
        {
            try
            {
                // Names must be fully qualified manifest names. A wrong name gives a null stream,
                // and the CopyTo below throws into the catch.
                using (Stream stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream(name))
                {
                    MemoryStream ms = new MemoryStream ();
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            } 
            catch (Exception) 
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Helper function that gets the contents of a given resource.
        /// </summary>
        /// <param name="resource">Path to the resource within the assembly.</param>
        /// <returns>
        ///     The contents of the resource -- e.g. image bytes for a jpeg 
        ///     image file.
        /// </returns>
        public static byte[] ResourceToBytes(Uri resource)
        {
            // Starts empty so every path returns a non-null array. A failure is only written to
            // the console.
            byte[] data = new byte[0];
            try
            {
                var resourceStream = Application.GetResourceStream(resource);
                using (var stream = resourceStream.Stream)
                {
                    var ms = new MemoryStream();
                    stream.CopyTo(ms);
                    data = ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                data = new byte[0];
                Console.WriteLine("Error is: " + ex);
            }
            return data;
        }       
    }
}

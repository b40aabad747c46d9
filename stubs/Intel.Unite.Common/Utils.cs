// Stand-in for the hub SDK's helpers (Intel.Unite.Common.Utils).
using Intel.Unite.Common.Display;
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Intel.Unite.Common.Utils
{
    public static class BytesHelper
    {
        /// <summary>
        /// An image with the given id and type, holding the bytes of an embedded resource of the
        /// given assembly.
        /// </summary>
        public static UniteImage SetImageFromResource(Guid id, UniteImageType imageType, string resourceName, Assembly assembly)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName) ?? throw new MissingManifestResourceException(resourceName))
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return new UniteImage { Id = id, ImageType = imageType, Data = bytes.ToArray() };
            }
        }
    }
}

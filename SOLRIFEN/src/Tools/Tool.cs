using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace SOLRIFEN.Tools
{
    internal static class Tool
    {
        /// <summary>Copies the values of the readable source properties to the writable target properties of the same name.</summary>
        public static void SetProperties(object source, object target)
        {
            var targetProps = target.GetType().GetRuntimeProperties().Where(p => p.CanWrite).ToDictionary(p => p.Name);
            foreach (var prop in source.GetType().GetRuntimeProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                if (targetProps.TryGetValue(prop.Name, out var t) && t.PropertyType.IsAssignableFrom(prop.PropertyType))
                    t.SetValue(target, prop.GetValue(source));
            }
        }

        /// <summary>Writes the data contract of the object to the stream.</summary>
        public static void Serialize(this MemoryStream stream, object obj)
        {
            new DataContractSerializer(obj.GetType()).WriteObject(stream, obj);
        }

        /// <summary>Gzips the whole content of the stream.</summary>
        public static byte[] Compress(this MemoryStream stream)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                    gzip.Write(stream.ToArray(), 0, (int)stream.Length);
                return output.ToArray();
            }
        }

        public static byte[] Decompress(this byte[] data)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>The messages and stack traces of the exception and its inner exceptions.</summary>
        public static string ToContent(this Exception exception)
        {
            var sb = new StringBuilder();
            for (var e = exception; e != null; e = e.InnerException)
                sb.AppendLine($"{e.GetType().Name}: {e.Message}").AppendLine(e.StackTrace);
            return sb.ToString();
        }
    }
}

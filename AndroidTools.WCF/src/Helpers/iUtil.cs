using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Model.Tools;

namespace AndroidTools.Helpers
{
    /// <summary>
    /// Android-side helpers; the folder and unzip helpers are the ones of Model.Tools.Tool.
    /// </summary>
    public static class iUtil
    {
        public static string DocumentsPath => Tool.DocumentsPath;

        public static string GetFolder(string folder) => Tool.GetFolder(folder);

        public static void GZUnZip(string filePath, string destinationPath) => Tool.GZUnZip(filePath, destinationPath);

        // Reads a DataContract XML document from the stream.
        public static T Deserialize<T>(Stream stream) => (T)new DataContractSerializer(typeof(T)).ReadObject(stream);

        // Value of a public static property, e.g. the MenuTitle a menu page declares; default when the type has none.
        public static T GetStaticProperty<T>(Type type, string name)
        {
            var value = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null);
            return value is T t ? t : default(T);
        }
    }
}

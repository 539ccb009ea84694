// Stand-in for Android resources (Mono.Android's Android.Runtime.ResourceIdManager and Android.Content.Res.Resources).
// Design: each Android part keeps its generated designer (class <ns>.Resource with nested String, Attribute, Layout, ...
// classes of `static int` ids) and embeds its Resources/values/*.xml (strings.xml, colors.xml, styles.xml) as
// EmbeddedResource, e.g. <EmbeddedResource Include="Resources/values/*.xml" /> in its csproj; any manifest resource whose
// name contains "values" and ends in ".xml" is read. As on Android, where the app build gives every library id an
// app-wide number, every designer of an assembly that references Mono.Android is renumbered with unique ids when it is
// loaded (or when a designer's static constructor calls UpdateIdValues), so an id maps back to (assembly, class, field
// name). Resources.GetString(id) then reads <string name="field">; Theme.ResolveAttribute reads the attribute from the
// activity theme's <style> items. The values of all parts are merged, the id's own part first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        static readonly object Gate = new object();
        static readonly HashSet<Assembly> Seen = new HashSet<Assembly>();
        static readonly List<Assembly> Parts = new List<Assembly>();
        static readonly Dictionary<int, (Assembly assembly, string kind, string name)> Ids = new Dictionary<int, (Assembly, string, string)>();
        static readonly Dictionary<Assembly, Dictionary<string, string>> Values = new Dictionary<Assembly, Dictionary<string, string>>();
        static int _next = 0x7f000001;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Install()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) => Number(e.LoadedAssembly);
            UpdateIdValues();
        }

        public static void UpdateIdValues()
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) Number(a);
        }

        static void Number(Assembly assembly)
        {
            lock (Gate)
            {
                if (!Seen.Add(assembly) || assembly.IsDynamic || !assembly.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android")) return;
                Parts.Add(assembly);
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var kind in types.Where(t => t.DeclaringType?.Name == "Resource" && t.DeclaringType.DeclaringType == null))
                    foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        if (f.IsLiteral) { Ids.TryAdd((int)f.GetRawConstantValue(), (assembly, kind.Name, f.Name)); continue; }
                        var id = _next++;
                        Ids[id] = (assembly, kind.Name, f.Name);
                        f.SetValue(null, id);
                    }
            }
        }

        internal static (Assembly assembly, string kind, string name) Lookup(int id)
        {
            lock (Gate)
                return Ids.TryGetValue(id, out var entry) ? entry : throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x}");
        }

        // Keys: "string/<name>", "color/<name>", "style/<style>/<item>"; the part's own values first, then the others.
        internal static string Value(Assembly first, string key)
        {
            lock (Gate)
                foreach (var a in Parts.OrderBy(a => a == first ? 0 : 1))
                    if (ValuesOf(a).TryGetValue(key, out var v))
                        return v.StartsWith("@") && !v.StartsWith("@style/") ? Value(first, v.Substring(1)) : v;
            return null;
        }

        static Dictionary<string, string> ValuesOf(Assembly a)
        {
            if (Values.TryGetValue(a, out var map)) return map;
            Values[a] = map = new Dictionary<string, string>();
            foreach (var res in a.GetManifestResourceNames().Where(n => n.Contains("values") && n.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
                using (var stream = a.GetManifestResourceStream(res))
                    foreach (var e in XDocument.Load(stream).Root.Elements())
                    {
                        var name = (string)e.Attribute("name");
                        if (e.Name.LocalName == "style")
                            foreach (var item in e.Elements("item")) map[$"style/{name}/{(string)item.Attribute("name")}"] = item.Value.Trim();
                        else if (name != null) map[$"{e.Name.LocalName}/{name}"] = Unescape(e.Value);
                    }
            return map;
        }

        // Android string syntax: surrounding quotes are dropped, \n \t \' \" \\ \@ are escapes.
        static string Unescape(string text)
        {
            text = text.Trim();
            if (text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"') text = text.Substring(1, text.Length - 2);
            return Regex.Replace(text, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Content.Res
{
    using Android.Runtime;

    public class Resources
    {
        internal static readonly Resources Instance = new Resources();

        public string GetString(int id)
        {
            var (assembly, kind, name) = ResourceIdManager.Lookup(id);
            return ResourceIdManager.Value(assembly, "string/" + name) ?? throw new NotFoundException($"String resource ID #0x{id:x} ({kind}.{name})");
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public class Theme
        {
            readonly string _style;
            internal Theme(string style) { _style = style?.Replace("@style/", ""); }

            // Reads the attribute (e.g. colorAccent) from the theme's style items; a color value gives its ARGB in Data.
            public bool ResolveAttribute(int resid, Android.Util.TypedValue outValue, bool resolveRefs)
            {
                var (assembly, _, name) = ResourceIdManager.Lookup(resid);
                var value = ResourceIdManager.Value(assembly, $"style/{_style}/{name}") ?? ResourceIdManager.Value(assembly, $"style/{_style}/android:{name}");
                if (value == null) return false;
                outValue.Data = value.StartsWith("#") ? Android.Graphics.Color.ParseArgb(value) : int.TryParse(value, out var n) ? n : 0;
                return true;
            }
        }
    }
}

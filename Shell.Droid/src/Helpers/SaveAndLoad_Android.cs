/*
 * Reads and writes whole text files by name in the app's personal folder, registered as the
 * Xamarin.Forms dependency for ISaveAndLoad. Each method turns the name into a full path through
 * CreatePathToFile first.
 */
using System.IO;
using System.Threading.Tasks;
using Model.Interfaces;
using Shell.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(SaveAndLoad_Android))]
namespace Shell.Droid.Helpers
    {
    public class SaveAndLoad_Android : ISaveAndLoad
        {
        public async Task SaveTextAsync(string filename, string text)
            {
            var path = this.CreatePathToFile(filename);
            // CreateText truncates an existing file, so the new text replaces the old content.
            using (StreamWriter sw = File.CreateText(path))
                {
                await sw.WriteAsync (text);
            }
            }

        public async Task<string> LoadTextAsync(string filename)
            {
            
            var path = this.CreatePathToFile(filename);
            // OpenText throws FileNotFoundException for a missing file; FileExists lets callers
            // check first.
            using (StreamReader sr = File.OpenText(path))
                {
                return await sr.ReadToEndAsync ();
            }
            }

        public bool FileExists(string filename)
            {
            var path = this.CreatePathToFile(filename);
            return File.Exists (path);
            }

        private string CreatePathToFile(string filename)
            {
            // Path.Combine returns the second argument unchanged when it is a rooted path.
            return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);

        }
        }
}

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Model.Tools
{
    /// <summary>
    /// A progress or result message of a background job.
    /// </summary>
    public delegate void SyncMessageExt(string message, bool success);

    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

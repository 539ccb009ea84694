/*
 * A list row that tells bound views when its title, subtitle, info text, info emphasis or image
 * changes, all through Set. The longer constructor first runs the shorter one, then adds the info
 * text and its emphasis. ImagePath, Section, Origin, Tag and AllowSwipping are plain properties,
 * so changing them later raises no PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace XF.QuickCount.Model.Table
{
    /// <summary>One list row: title, subtitle, info value and icon; Section groups the rows.</summary>
    public class TableViewItem : INotifyPropertyChanged
    {
        string _title, _subtitle, _info;
        ImageSource _imageSource;
        bool _emphasizeInfo;

        public event PropertyChangedEventHandler PropertyChanged;

        public TableViewItem(string title, string subtitle, string image, object origin, object tag, string section)
        {
            _title = title;
            _subtitle = subtitle;
            ImagePath = image;
            // A null or blank path leaves the image empty rather than loading a file, while
            // ImagePath keeps the raw string as given.
            _imageSource = string.IsNullOrWhiteSpace(image) ? null : ImageSource.FromFile(image);
            Origin = origin;
            Tag = tag;
            Section = section;
            // Every new row can be swiped unless a caller turns this off.
            AllowSwipping = true;
        }

        public TableViewItem(string title, string subtitle, string image, object origin, object tag, string section, string info, bool emphasizeInfo)
            : this(title, subtitle, image, origin, tag, section)
        {
            // The backing fields are written directly, so building a row raises no
            // PropertyChanged.
            _info = info;
            _emphasizeInfo = emphasizeInfo;
        }

        public string Title { get => _title; set => Set(ref _title, value); }
        public string Subtitle { get => _subtitle; set => Set(ref _subtitle, value); }
        public string Info { get => _info; set => Set(ref _info, value); }
        public bool EmphasizeInfo { get => _emphasizeInfo; set => Set(ref _emphasizeInfo, value); }
        public ImageSource ImageSource { get => _imageSource; set => Set(ref _imageSource, value); }
        public string ImagePath { get; set; }
        public string Section { get; set; }
        /// <summary>The container the row was built from.</summary>
        public object Origin { get; set; }
        public object Tag { get; set; }
        public bool AllowSwipping { get; set; }

        /// <summary>
        /// Assigns and notifies with no equality check, so setting the same value still notifies.
        /// CallerMemberName supplies the property name, so the Title setter raises "Title".
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

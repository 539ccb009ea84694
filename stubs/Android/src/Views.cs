// Stand-in for Mono.Android's Android.Views and Android.Widget: plain view trees (children, colors, text) without drawing.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public class View
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        Color _background;
        /// <summary>
        /// Only stores the color, as TextView's SetTextColor and SetTypeface do; nothing is drawn,
        /// unlike Android, where the view shows it.
        /// </summary>
        public void SetBackgroundColor(Color color) => _background = color;
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public int ChildCount => _children.Count;
        public void AddView(View child) => _children.Add(child);
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context) { }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
        public float TextSize { get; set; } = 14;
        Color _textColor;
        (Typeface face, TypefaceStyle style) _typeface;
        public void SetTextColor(Color color) => _textColor = color;
        public void SetTypeface(Typeface typeface, TypefaceStyle style) => _typeface = (typeface, style);
    }
}

/*
 * A list labelled by a heading, whose Lines property returns the list itself.
 */
using System.Collections.Generic;

namespace XF.QuickCount.Models
{
    public class LinesGroup<T> : List<T>
    {
        public string Heading { get; set; }

        public List<T> Lines => this;
    }
}

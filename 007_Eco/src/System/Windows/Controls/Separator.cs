/*
 * A MenuItem subtype that adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace System.Windows.Controls
{
    public class Separator : MenuItem
    {
        public  Separator() { }
    }
}

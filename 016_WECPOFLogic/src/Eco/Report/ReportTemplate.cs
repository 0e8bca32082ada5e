/*
 * Declares four StackPanel subclasses and one ContentControl subclass that add nothing to their
 * WPF base classes, plus an ItemsControl subclass that carries four dependency properties. These
 * types can be told apart by class in markup or code. Their layout and rendering come entirely
 * from the WPF base classes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Eco.Report
{
    public class ReportTemplate: StackPanel
    {
        public ReportTemplate(): base()
        {

        }
    }

    public class Header : StackPanel
    {
        public Header(): base()
        {

        }
    }

    public class Footer : StackPanel
    {
        public Footer(): base()
        {

        }
    }

    public class ListContent : ItemsControl
    {
        /// <summary>
        /// Each of the four properties is registered without metadata, so it defaults to null and
        /// has no change callback. The CLR wrappers below only cast GetValue and call SetValue, so
        /// bindings and styles that set a property never pass through them.
        /// </summary>
        static public DependencyProperty SubListProperty = DependencyProperty.Register("SubList"
          , typeof(ListContent), typeof(ListContent));
        static public DependencyProperty HeaderProperty = DependencyProperty.Register("Header"
          , typeof(ContentReference), typeof(ListContent));
        static public DependencyProperty HeaderRepeatedProperty = DependencyProperty.Register("HeaderRepeated"
          , typeof(ContentReference), typeof(ListContent));
        static public DependencyProperty FooterProperty = DependencyProperty.Register("Footer"
          , typeof(ContentReference), typeof(ListContent));

        /// <summary>
        /// SubList is typed as ListContent, so a list can hold another list of the same kind to any
        /// depth.
        /// </summary>
        public ListContent SubList
        {
            get { return (ListContent)GetValue(SubListProperty); }
            set { SetValue(SubListProperty, value); }
        }

        /// <summary>
        /// Header, HeaderRepeated and Footer each hold a ContentReference; nothing in this type
        /// decides where those appear or how often.
        /// </summary>
        public ContentReference Header
        {
            get { return (ContentReference)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public ContentReference HeaderRepeated
        {
            get { return (ContentReference)GetValue(HeaderRepeatedProperty); }
            set { SetValue(HeaderRepeatedProperty, value); }
        }

        public ContentReference Footer
        {
            get { return (ContentReference)GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }

        public ListContent() : base()
        {

        }
     }

    public class Content : StackPanel
    {
        public Content() : base()
        {
        }
    }

    public class ContentReference : ContentControl
    {
        public ContentReference(): base()
        {

        }
    }
}

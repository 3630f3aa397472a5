// Stands in for Silverlight's bindings, bitmaps and page bridge (System.Windows.Data, .Media.Imaging,
// .Browser), and for the namespaces that UserGroups imports but does not use.
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// What {Binding Path, Converter=...} makes: the source's property named by Path, through the converter.
    /// </summary>
    public class Binding
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public IValueConverter Converter { get; set; }

        internal object Evaluate(object source)
        {
            object value = Path == "" ? source : source?.GetType().GetProperty(Path)?.GetValue(source);
            return Converter == null ? value : Converter.Convert(value, typeof(object), null, CultureInfo.CurrentCulture);
        }
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// Keeps its address only: there is nothing to draw it on.
    /// </summary>
    public class BitmapImage
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        /// <summary>
        /// There is no page: its script goes to standard error.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Documents
{
    public class Inline
    {
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
    }
}

// Stands in for Silverlight's System.Windows: the application, elements, templates and event types that
// UserGroups uses. Elements keep no layout and draw nothing; the plug-in host shows them as text.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public Application()
        {
            Current = this;
        }

        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>();

        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());

        internal void OnExit() => Exit?.Invoke(this, EventArgs.Empty);

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        public static void LoadComponent(object component, Uri resourceLocator) => Xaml.Load(component, resourceLocator);
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }

        /// <summary>
        /// Writes what the element shows, as text; a shown tree item is also added to shown.
        /// </summary>
        internal void Print(TextWriter w, string indent, List<TreeViewItem> shown)
        {
            if (Visibility == Visibility.Visible)
                Show(w, indent, shown);
        }

        internal virtual void Show(TextWriter w, string indent, List<TreeViewItem> shown)
        {
        }

        /// <summary>
        /// The element's texts, and with icons the file names of its images.
        /// </summary>
        internal virtual IEnumerable<string> Words(bool icons) => Enumerable.Empty<string>();
    }

    public class FrameworkElement : UIElement
    {
        private object _dataContext;
        internal FrameworkElement Parent;
        internal int Row;
        internal readonly Dictionary<string, Binding> Bindings = new Dictionary<string, Binding>();
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        /// <summary>
        /// Inherited from the parent unless set here.
        /// </summary>
        public object DataContext
        {
            get { return _dataContext ?? Parent?.DataContext; }
            set { _dataContext = value; }
        }

        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>();

        public object FindName(string name) => Names.TryGetValue(name, out object found) ? found : null;

        /// <summary>
        /// A bound property is evaluated when it is read, against the current DataContext.
        /// </summary>
        internal object Bound(string property, object local) =>
            Bindings.TryGetValue(property, out Binding binding) ? binding.Evaluate(DataContext) : local;
    }

    public class RoutedPropertyChangedEventArgs<T> : EventArgs
    {
        public RoutedPropertyChangedEventArgs(T newValue)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    /// <summary>
    /// Its content is built anew for each item; ItemsSource gives the item's own items.
    /// </summary>
    public class HierarchicalDataTemplate
    {
        internal XElement Content;

        public Binding ItemsSource { get; set; }

        internal UIElement LoadContent(FrameworkElement parent) => (UIElement)Xaml.Build(Content, parent, null);
    }
}

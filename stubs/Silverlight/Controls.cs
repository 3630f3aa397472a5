// Stands in for Silverlight's System.Windows.Controls, with the toolkit's TreeView and DataGrid: the
// members that UserGroups uses. Each control shows itself as text instead of drawing.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }

        internal override void Show(TextWriter w, string indent, List<TreeViewItem> shown) => Content?.Print(w, indent, shown);
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<string> Words(bool icons) => Children.SelectMany(c => c.Words(icons));

        /// <summary>
        /// The texts and images of one row share a line; anything else shows itself.
        /// </summary>
        internal override void Show(TextWriter w, string indent, List<TreeViewItem> shown)
        {
            foreach (var row in Children.GroupBy(c => (c as FrameworkElement)?.Row))
            {
                if (row.All(c => c is TextBlock || c is Image))
                    w.WriteLine(indent + string.Join(" ", row.Where(c => c.Visibility == Visibility.Visible).SelectMany(c => c.Words(true))));
                else
                    foreach (UIElement child in row)
                        child.Print(w, indent, shown);
            }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        private string _text;
        public string Text
        {
            get { return (string)Bound(nameof(Text), _text); }
            set { _text = value; }
        }

        internal override IEnumerable<string> Words(bool icons) => new[] { Text };
    }

    public class Image : FrameworkElement
    {
        private BitmapImage _source;
        public BitmapImage Source
        {
            get { return (BitmapImage)Bound(nameof(Source), _source); }
            set { _source = value; }
        }

        internal override IEnumerable<string> Words(bool icons) =>
            icons ? new[] { Path.GetFileName(Source?.UriSource.OriginalString) } : new string[0];
    }

    /// <summary>
    /// Holds the tree's items; each gets a TreeViewItem, prepared once, as the real control does.
    /// </summary>
    public class ItemsControl : FrameworkElement
    {
        private readonly Dictionary<object, TreeViewItem> _containers = new Dictionary<object, TreeViewItem>();

        public List<object> Items { get; } = new List<object>();

        public IEnumerable ItemsSource { get; set; }

        public HierarchicalDataTemplate ItemTemplate { get; set; }

        internal List<TreeViewItem> Containers() =>
            (ItemsSource ?? Items).Cast<object>()
                .Select(item => _containers.TryGetValue(item, out TreeViewItem c) ? c : _containers[item] = _Prepare(item))
                .ToList();

        /// <summary>
        /// The header is built from the template, and the template's ItemsSource binding is read now.
        /// Child items use the same template.
        /// </summary>
        private TreeViewItem _Prepare(object item)
        {
            TreeViewItem container = new TreeViewItem { Parent = this, DataContext = item, ItemTemplate = ItemTemplate };
            container.Header = ItemTemplate.LoadContent(container);
            container.ItemsSource = (IEnumerable)ItemTemplate.ItemsSource?.Evaluate(item);
            return container;
        }

        internal override void Show(TextWriter w, string indent, List<TreeViewItem> shown)
        {
            foreach (TreeViewItem item in Containers())
            {
                shown.Add(item);
                w.WriteLine(indent + (item.IsSelected ? "* " : "  ") + string.Join(" ", item.Header.Words(true)));
                if (item.IsExpanded)
                    item.Show(w, indent + "  ", shown);
            }
        }
    }

    public class TreeView : ItemsControl
    {
        public object SelectedItem { get; private set; }

        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged;

        internal void Select(object item)
        {
            SelectedItem = item;
            SelectedItemChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(item));
        }
    }

    public class TreeViewItem : ItemsControl
    {
        internal UIElement Header;

        internal string Text => string.Join(" ", Header.Words(false));

        /// <summary>
        /// Setting IsExpanded raises no Expanded or Collapsed event in this stub, unlike the
        /// toolkit's TreeViewItem. It only matters the next time the tree is shown.
        /// </summary>
        public bool IsExpanded { get; set; }

        public bool IsSelected
        {
            get { return _Tree().SelectedItem == DataContext; }
            // Setting false does nothing in this stub, whereas the toolkit's TreeViewItem clears
            // the tree's selection when its selected item is set to false.
            set
            {
                if (value && !IsSelected)
                    _Tree().Select(DataContext);
            }
        }

        private TreeView _Tree() => Parent as TreeView ?? ((TreeViewItem)Parent)._Tree();
    }

    /// <summary>
    /// Shows a header of its columns and a line for each item; columns are generated from the public
    /// properties of the items' type.
    /// </summary>
    public class DataGrid : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// AutoGenerateColumns starts false in this stub, while the toolkit's DataGrid defaults it
        /// to true. Unless it is set, no columns are shown.
        /// </summary>
        public bool AutoGenerateColumns { get; set; }

        public bool IsReadOnly { get; set; }

        internal override void Show(TextWriter w, string indent, List<TreeViewItem> shown)
        {
            PropertyInfo[] columns = AutoGenerateColumns && ItemsSource != null
                ? ItemsSource.GetType().GetGenericArguments()[0].GetProperties()
                : new PropertyInfo[0];
            w.WriteLine(indent + string.Join(" | ", columns.Select(c => c.Name)));
            foreach (object item in ItemsSource ?? new object[0])
                w.WriteLine(indent + string.Join(" | ", columns.Select(c => c.GetValue(item))));
        }
    }
}

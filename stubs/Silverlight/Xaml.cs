// Stands in for Silverlight's XAML parser: builds what an embedded .xaml describes, with reflection.
// Attributes that name no property (layout, brushes) and row and column definitions have no effect.
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// resourceLocator is "/Assembly;component/path.xaml"; the path is the resource's name.
        /// </summary>
        internal static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using (var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
                _Fill(component, XElement.Load(stream), component as FrameworkElement);
        }

        /// <summary>
        /// An x:Name is kept by scope, the component being loaded.
        /// </summary>
        internal static object Build(XElement e, FrameworkElement parent, FrameworkElement scope)
        {
            string ns = e.Name.NamespaceName;
            ns = ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls";
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(ns + "." + e.Name.LocalName)).First(t => t != null);
            object o = Activator.CreateInstance(type);
            if (o is FrameworkElement fe)
                fe.Parent = parent;
            _Fill(o, e, scope);
            return o;
        }

        private static void _Fill(object o, XElement e, FrameworkElement scope)
        {
            FrameworkElement fe = o as FrameworkElement;
            foreach (XAttribute a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                // An attribute naming no property of the element is skipped here, whereas
                // Silverlight's parser rejects such markup with a parse error.
                PropertyInfo p = o.GetType().GetProperty(a.Name.LocalName);
                if (a.Name == X + "Name")
                    scope.Names[a.Value] = o;
                else if (a.Name.LocalName == "Grid.Row")
                    fe.Row = int.Parse(a.Value);
                else if (p != null && a.Name.Namespace != X)
                    p.SetValue(o, _Value(a.Value, p, fe));
            }
            foreach (XElement c in e.Elements())
            {
                if (c.Name.LocalName.EndsWith(".Resources"))
                    foreach (XElement r in c.Elements())
                        (o is Application app ? app.Resources : fe.Resources)[(string)r.Attribute(X + "Key")] = Build(r, fe, scope);
                else if (c.Name.LocalName.Contains('.'))
                    continue;
                else if (o is HierarchicalDataTemplate template)
                    template.Content = c;
                else if (o is Panel panel)
                    panel.Children.Add((UIElement)Build(c, fe, scope));
                else
                    ((UserControl)o).Content = (UIElement)Build(c, fe, scope);
            }
        }

        /// <summary>
        /// A binding that the property cannot hold is kept by the element and evaluated when read.
        /// </summary>
        private static object _Value(string text, PropertyInfo p, FrameworkElement fe)
        {
            Match m = Regex.Match(text, @"^\{StaticResource\s+(\w+)\}$");
            if (m.Success)
                return _Resource(fe, m.Groups[1].Value);
            m = Regex.Match(text, @"^\{Binding\s*(\w*)(?:,\s*Converter=\{StaticResource\s+(\w+)\})?\}$");
            if (!m.Success)
                return TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(text);
            Binding binding = new Binding(m.Groups[1].Value);
            if (m.Groups[2].Success)
                binding.Converter = (IValueConverter)_Resource(fe, m.Groups[2].Value);
            if (p.PropertyType == typeof(Binding))
                return binding;
            fe.Bindings[p.Name] = binding;
            return null;
        }

        /// <summary>
        /// Looked up the parents, then in the application.
        /// </summary>
        private static object _Resource(FrameworkElement fe, string key)
        {
            for (; fe != null; fe = fe.Parent)
                if (fe.Resources.TryGetValue(key, out object found))
                    return found;
            // A key found nowhere throws KeyNotFoundException from the dictionary here, where
            // Silverlight's parser raises a XamlParseException.
            return Application.Current.Resources[key];
        }
    }
}

// Stand-in for Silverlight's build of each .xaml into InitializeComponent: loads the .xaml embedded beside the class.
using System.Collections;
using System.Collections.Generic;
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
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly Dictionary<string, string> Namespaces = new Dictionary<string, string>
        {
            { "http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Controls" },
            { "http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls" },
        };

        internal static void Load(object component)
        {
            Type type = component.GetType();
            Build(XElement.Load(type.Assembly.GetManifestResourceStream(type.FullName + ".xaml")), component, component);
        }

        static object Build(XElement element, object instance, object root)
        {
            instance = instance ?? Activator.CreateInstance(Find(element.Name, root));
            // Attributes in a namespace, such as x:Name, are skipped, so no named fields are
            // filled as Silverlight's InitializeComponent does.
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None))
            {
                Set(instance, attribute.Name.LocalName, attribute.Value, root);
            }
            foreach (XElement child in element.Elements())
            {
                string[] names = child.Name.LocalName.Split('.');
                if (names.Length == 2)
                {
                    object collection = instance.GetType().GetProperty(names[1]).GetValue(instance);
                    foreach (XElement item in child.Elements())
                    {
                        object value = Build(item, null, root);
                        if (collection is IDictionary dictionary)
                        {
                            dictionary.Add(item.Attribute(X + "Key").Value, value);
                        }
                        else
                        {
                            ((IList)collection).Add(value);
                        }
                    }
                }
                else
                {
                    FrameworkElement content = (FrameworkElement)Build(child, null, root);
                    if (instance is Grid grid)
                    {
                        grid.Children.Add(content);
                        content.Parent = grid;
                    }
                    else
                    {
                        ((ContentControl)instance).Content = content;
                    }
                }
            }
            return instance;
        }

        static Type Find(XName name, object root)
        {
            string space = Namespaces.GetValueOrDefault(name.NamespaceName) ?? name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0];
            Assembly assembly = root.GetType().Assembly;
            return assembly.GetReferencedAssemblies().Select(Assembly.Load).Append(assembly)
                .Select(a => a.GetType(space + "." + name.LocalName))
                .First(type => type != null);
        }

        // A value is text, {Binding Path} or {Binding Path, Converter={StaticResource key}}.
        static void Set(object instance, string name, string text, object root)
        {
            // Any other markup extension, or a Binding with other settings, is treated as plain
            // text here.
            Match match = Regex.Match(text, @"^\{Binding (\w+)(, Converter=\{StaticResource (\w+)\})?\}$");
            PropertyInfo property = instance.GetType().GetProperty(name);
            if (!match.Success)
            {
                // Plain text goes through Convert.ChangeType, not the XAML type converters, so
                // text for an enum or a Thickness throws here where Silverlight parses it.
                property.SetValue(instance, Convert.ChangeType(text, property.PropertyType));
                return;
            }
            Binding binding = new Binding { Path = new PropertyPath(match.Groups[1].Value) };
            if (match.Groups[3].Success)
            {
                binding.Converter = (IValueConverter)((FrameworkElement)root).Resources[match.Groups[3].Value];
            }
            FieldInfo field = instance.GetType().GetField(name + "Property");
            if (field != null)
            {
                ((FrameworkElement)instance).SetBinding((DependencyProperty)field.GetValue(null), binding);
            }
            else
            {
                property.SetValue(instance, binding);
            }
        }
    }
}

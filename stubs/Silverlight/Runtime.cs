// Stand-in for the Silverlight runtime (System.Windows.dll): only the members that SilverlightApplication14 calls.
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

[assembly: InternalsVisibleTo("Telerik")]
[assembly: InternalsVisibleTo("Host")]

namespace System.Windows
{
    public class Application
    {
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public FrameworkElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        protected void InitializeComponent()
        {
            Xaml.Load(this);
        }

        internal void Start()
        {
            this.Run(() => this.Startup?.Invoke(this, new StartupEventArgs()));
        }

        internal void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
                this.UnhandledException?.Invoke(this, e);
                if (!e.Handled)
                {
                    throw;
                }
            }
            Deployment.Current.Dispatcher.Run();
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class DependencyProperty
    {
        internal object DefaultValue;

        /// <summary>
        /// Name, property type and owner type are ignored here; only the metadata's default value
        /// is kept.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { DefaultValue = typeMetadata?.DefaultValue };
        }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            this.DefaultValue = defaultValue;
        }

        public object DefaultValue { get; }
    }

    public class DependencyObject
    {
        internal readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value = this.values.GetValueOrDefault(dp, dp.DefaultValue);
            return value is BindingExpression expression ? expression.Value : value;
        }

        /// <summary>
        /// A bound property keeps a set value inside its binding until UpdateSource, whatever the
        /// Mode; in Silverlight a local value replaces a OneWay binding, and a TwoWay binding
        /// passes it to the source as its UpdateSourceTrigger says.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            if (this.values.GetValueOrDefault(dp) is BindingExpression expression)
            {
                expression.Value = value;
            }
            else
            {
                this.values[dp] = value;
            }
        }
    }

    public class FrameworkElement : DependencyObject
    {
        object dataContext;

        public object DataContext
        {
            get { return this.dataContext ?? this.Parent?.DataContext; }
            set { this.dataContext = value; }
        }

        public FrameworkElement Parent { get; internal set; }

        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public Thickness Margin { get; set; }

        public Style Style { get; set; }

        public bool IsHitTestVisible { get; set; }

        public event EventHandler<KeyEventArgs> KeyDown;

        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            this.values[dp] = new BindingExpression(binding, this);
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            return this.values.GetValueOrDefault(dp) as BindingExpression;
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            this.OnKeyDown(e);
            this.KeyDown?.Invoke(this, e);
        }

        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }
    }

    public record struct Thickness(double Left, double Top, double Right, double Bottom);

    public class Style
    {
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        object content;

        public object Content
        {
            get { return this.content; }
            set
            {
                this.content = value;
                if (value is FrameworkElement element)
                {
                    element.Parent = this;
                }
            }
        }

        public bool IsTabStop { get; set; }
    }

    public class UserControl : ContentControl
    {
        protected void InitializeComponent()
        {
            Xaml.Load(this);
        }
    }

    public class Grid : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class CheckBox : Primitives.ToggleButton
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ContentControl
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), null);

        public bool? IsChecked
        {
            get { return (bool?)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }
    }
}

namespace System.Windows.Data
{
    public enum BindingMode
    {
        OneWay,
        TwoWay,
    }

    public enum UpdateSourceTrigger
    {
        Default,
        Explicit,
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class PropertyPath
    {
        public PropertyPath(string path)
        {
            this.Path = path;
        }

        public string Path { get; }
    }

    public class RelativeSource
    {
    }

    public class Binding
    {
        public PropertyPath Path { get; set; }

        public IValueConverter Converter { get; set; }

        public CultureInfo ConverterCulture { get; set; }

        public object ConverterParameter { get; set; }

        public object TargetNullValue { get; set; }

        public object FallbackValue { get; set; }

        public BindingMode Mode { get; set; }

        public UpdateSourceTrigger UpdateSourceTrigger { get; set; }

        public bool NotifyOnValidationError { get; set; }

        public bool ValidatesOnExceptions { get; set; }

        public string StringFormat { get; set; }

        public string ElementName { get; set; }

        public RelativeSource RelativeSource { get; set; }

        public object Source { get; set; }

        /// <summary>
        /// Only Path and Converter take effect here: Mode, StringFormat, TargetNullValue,
        /// FallbackValue, Source, ElementName and RelativeSource are unused, and a path the source
        /// lacks throws where Silverlight would leave the fallback.
        /// </summary>
        internal object Read(object source)
        {
            object value = source.GetType().GetProperty(this.Path.Path).GetValue(source);
            return this.Converter == null ? value : this.Converter.Convert(value, typeof(object), this.ConverterParameter, this.ConverterCulture);
        }

        internal void Write(object source, object value)
        {
            Reflection.PropertyInfo property = source.GetType().GetProperty(this.Path.Path);
            property.SetValue(source, this.Converter == null ? value : this.Converter.ConvertBack(value, property.PropertyType, this.ConverterParameter, this.ConverterCulture));
        }
    }

    // Reads its source when asked; a value the target is given is kept until UpdateSource writes it back.
    public class BindingExpression
    {
        readonly Binding binding;
        readonly FrameworkElement target;
        object value;
        bool isHeld;

        internal BindingExpression(Binding binding, FrameworkElement target)
        {
            this.binding = binding;
            this.target = target;
        }

        internal object Value
        {
            get { return this.isHeld ? this.value : this.binding.Read(this.target.DataContext); }
            set
            {
                this.value = value;
                this.isHeld = true;
            }
        }

        public void UpdateSource()
        {
            this.binding.Write(this.target.DataContext, this.Value);
        }
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Only three keys exist, so any other key name fails Enum.Parse in the host; Silverlight's Key
    /// has many more.
    /// </summary>
    public enum Key
    {
        Enter,
        Space,
        F2,
    }

    public class KeyEventArgs : EventArgs
    {
        public Key Key { get; set; }

        public object OriginalSource { get; set; }

        public bool Handled { get; set; }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// In Silverlight, BeginInvoke returns a DispatcherOperation and the action runs later on
        /// the UI thread; here actions wait in a queue until Application.Run drains it, outside the
        /// try that raises UnhandledException.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            this.queue.Enqueue(action);
        }

        internal void Run()
        {
            while (this.queue.Count > 0)
            {
                this.queue.Dequeue()();
            }
        }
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
        // A browser would run the script; its console shows it here.
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

// Stand-in for the Caliburn.Micro 3.x WPF platform (Caliburn.Micro.Platform, not served by a registry): only
// the members the studio code calls, handed on to Caliburn.Micro.Core 5 and WPF: the window manager (views found
// by the ViewModel-to-View naming convention), Message.Attach for XAML event-to-action wiring, the synchronous
// TryClose and PublishOnUIThread of the 3.x API, the platform provider that closes a screen's window, and the
// bootstrapper base a WPF application starts from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]

namespace Caliburn.Micro
{
    /// <summary>
    /// Shows view models as dialogs.
    /// </summary>
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    /// <summary>
    /// Shows a view model in a modal window: its view is found by convention, bound to it, the model is
    /// activated while shown, asked whether it can close when the window is closing (a refusal keeps the
    /// window open) and deactivated when the window closes.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            XamlPlatformProvider.EnsureCurrent();
            Window window = CreateWindow(rootModel, context, settings);
            return window.ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            XamlPlatformProvider.EnsureCurrent();
            Window window = CreateWindow(rootModel, context, settings);
            if (Application.Current != null && Application.Current.MainWindow == null)
                Application.Current.MainWindow = window;
            window.Show();
        }

        protected virtual Window CreateWindow(object rootModel, object context, IDictionary<string, object> settings)
        {
            UIElement view = ViewLocator.LocateForModel(rootModel, context);
            Window window = view as Window;
            if (window == null)
            {
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                Window owner = Application.Current != null ? Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) : null;
                if (owner != null && owner != window)
                    window.Owner = owner;
            }
            window.DataContext = rootModel;

            IHaveDisplayName named = rootModel as IHaveDisplayName;
            if (named != null)
                window.SetBinding(Window.TitleProperty, new System.Windows.Data.Binding("DisplayName") { Mode = System.Windows.Data.BindingMode.TwoWay });

            if (settings != null)
            {
                foreach (KeyValuePair<string, object> setting in settings)
                {
                    PropertyInfo property = typeof(Window).GetProperty(setting.Key);
                    if (property != null)
                        property.SetValue(window, setting.Value, null);
                }
            }

            IViewAware viewAware = rootModel as IViewAware;
            if (viewAware != null)
                viewAware.AttachView(window, context);

            IActivate activatable = rootModel as IActivate;
            if (activatable != null)
                activatable.ActivateAsync(CancellationToken.None);

            IDeactivate deactivatable = rootModel as IDeactivate;
            if (deactivatable != null)
                window.Closed += (s, e) => deactivatable.DeactivateAsync(true, CancellationToken.None);

            IGuardClose guard = rootModel as IGuardClose;
            if (guard != null)
            {
                bool closing = false;
                window.Closing += async (s, e) =>
                {
                    if (e.Cancel || closing)
                        return;
                    bool? dialogResult = window.DialogResult;
                    e.Cancel = true;
                    await Task.Yield();
                    if (!await guard.CanCloseAsync(CancellationToken.None))
                        return;
                    closing = true;
                    if (dialogResult == null || window.DialogResult == dialogResult)
                        window.Close();
                    else
                        window.DialogResult = dialogResult;
                };
            }

            return window;
        }
    }

    /// <summary>
    /// Finds the view of a view model by the naming convention: "ViewModel" in the type's full name becomes
    /// "View" (e.g. Modules.X.ViewModels.XViewModel is shown by Modules.X.Views.XView).
    /// </summary>
    public static class ViewLocator
    {
        public static UIElement LocateForModel(object model, object context)
        {
            Type viewType = LocateTypeForModelType(model.GetType());
            if (viewType == null)
                return new System.Windows.Controls.TextBlock { Text = "Cannot find view for " + model.GetType() + "." };
            return (UIElement)Activator.CreateInstance(viewType);
        }

        public static Type LocateTypeForModelType(Type modelType)
        {
            for (Type type = modelType; type != null && type != typeof(object); type = type.BaseType)
            {
                string viewName = type.FullName.Replace("ViewModel", "View");
                if (viewName.EndsWith("ViewModel"))
                    continue;
                Type viewType = type.Assembly.GetType(viewName)
                    ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(viewName)).FirstOrDefault(t => t != null);
                if (viewType != null && typeof(UIElement).IsAssignableFrom(viewType))
                    return viewType;
            }
            return null;
        }
    }

    /// <summary>
    /// The platform part the core asks for UI-thread work and for closing a screen's window.
    /// </summary>
    public class XamlPlatformProvider : IPlatformProvider
    {
        public static void EnsureCurrent()
        {
            if (!(PlatformProvider.Current is XamlPlatformProvider))
                PlatformProvider.Current = new XamlPlatformProvider();
        }

        private static Dispatcher Dispatcher
        {
            get { return Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher; }
        }

        public bool InDesignMode
        {
            get { return false; }
        }

        public bool PropertyChangeNotificationsOnUIThread
        {
            get { return true; }
        }

        public void BeginOnUIThread(Action action)
        {
            Dispatcher.BeginInvoke(action);
        }

        public Task OnUIThreadAsync(Func<Task> action)
        {
            return Dispatcher.CheckAccess() ? action() : Dispatcher.InvokeAsync(action).Task.Unwrap();
        }

        public void OnUIThread(Action action)
        {
            if (Dispatcher.CheckAccess())
                action();
            else
                Dispatcher.Invoke(action);
        }

        public object GetFirstNonGeneratedView(object view)
        {
            return view;
        }

        public void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            FrameworkElement element = view as FrameworkElement;
            if (element == null || element.IsLoaded)
            {
                handler(view);
                return;
            }
            RoutedEventHandler loaded = null;
            loaded = (s, e) => { element.Loaded -= loaded; handler(view); };
            element.Loaded += loaded;
        }

        public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            FrameworkElement element = view as FrameworkElement;
            if (element == null)
            {
                handler(view);
                return;
            }
            EventHandler updated = null;
            updated = (s, e) => { element.LayoutUpdated -= updated; handler(view); };
            element.LayoutUpdated += updated;
        }

        /// <summary>
        /// Closes the screen's view that is a window (a view inside another window, e.g. a document in the
        /// shell, is closed by its conductor), setting its dialog result when it is a dialog.
        /// </summary>
        public Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            return ct =>
            {
                foreach (object view in views)
                {
                    Window window = view as Window;
                    if (window != null)
                    {
                        if (dialogResult != null && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                            window.DialogResult = dialogResult;
                        else
                            window.Close();
                        break;
                    }
                }
                return Task.FromResult(true);
            };
        }
    }

    /// <summary>
    /// The synchronous close of the 3.x API.
    /// </summary>
    public static class CloseExtensions
    {
        public static void TryClose(this IClose screen, bool? dialogResult = null)
        {
            XamlPlatformProvider.EnsureCurrent();
            screen.TryCloseAsync(dialogResult);
        }
    }

    /// <summary>
    /// The publish-on-UI-thread call of the 3.x API.
    /// </summary>
    public static class PublishExtensions
    {
        public static void PublishOnUIThread(this IEventAggregator eventAggregator, object message)
        {
            XamlPlatformProvider.EnsureCurrent();
            eventAggregator.PublishOnUIThreadAsync(message);
        }
    }

    /// <summary>
    /// Message.Attach: "[Event Name] = [Action Method(args)]" calls the named method of the element's data
    /// context when the event is raised; the arguments $source and $eventArgs pass the element and the event's
    /// arguments, other arguments are passed as text. Several messages are separated by ';'.
    /// </summary>
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            string text = e.NewValue as string;
            if (element == null || string.IsNullOrWhiteSpace(text))
                return;

            foreach (string message in text.Split(';').Where(m => !string.IsNullOrWhiteSpace(m)))
            {
                string[] parts = message.Split('=');
                string eventName = Inner(parts[0]).Substring("Event".Length).Trim();
                string action = Inner(parts[1]).Substring("Action".Length).Trim();
                string methodName = action.Contains("(") ? action.Substring(0, action.IndexOf('(')).Trim() : action;
                string[] arguments = action.Contains("(")
                    ? action.Substring(action.IndexOf('(') + 1).TrimEnd(')').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToArray()
                    : new string[0];

                EventInfo eventInfo = element.GetType().GetEvent(eventName);
                if (eventInfo == null)
                    continue;
                var target = new ActionTarget(element, methodName, arguments);
                Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, target,
                    typeof(ActionTarget).GetMethod("Handle").MakeGenericMethod(eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType));
                eventInfo.AddEventHandler(element, handler);
            }
        }

        private static string Inner(string part)
        {
            part = part.Trim();
            return part.TrimStart('[').TrimEnd(']').Trim();
        }

        private class ActionTarget
        {
            private readonly FrameworkElement m_element;
            private readonly string m_methodName;
            private readonly string[] m_arguments;

            public ActionTarget(FrameworkElement element, string methodName, string[] arguments)
            {
                m_element = element;
                m_methodName = methodName;
                m_arguments = arguments;
            }

            public void Handle<TEventArgs>(object sender, TEventArgs eventArgs)
            {
                object target = m_element.DataContext;
                if (target == null)
                    return;
                MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == m_methodName && m.GetParameters().Length == m_arguments.Length);
                if (method == null)
                    return;
                object[] values = m_arguments.Select(a => a == "$source" ? m_element : a == "$eventArgs" ? (object)eventArgs : a).ToArray();
                object result = method.Invoke(target, values);
                IEnumerable<IResult> results = result as IEnumerable<IResult>;
                if (results != null)
                    Coroutine.BeginExecute(results.GetEnumerator(), new CoroutineExecutionContext { Source = m_element, Target = target });
            }
        }
    }

    /// <summary>
    /// Starts a WPF application on view models: Initialize hooks the application's start-up, which
    /// configures the container, hands it to IoC and calls OnStartup (where the root view is shown).
    /// </summary>
    public abstract class BootstrapperBase
    {
        private bool _isInitialized;

        public void Initialize()
        {
            if (_isInitialized)
                return;
            _isInitialized = true;
            XamlPlatformProvider.EnsureCurrent();
            Application.Current.Startup += (s, e) =>
            {
                Configure();
                IoC.GetInstance = GetInstance;
                IoC.GetAllInstances = GetAllInstances;
                IoC.BuildUp = BuildUp;
                OnStartup(s, e);
            };
            Application.Current.Exit += (s, e) => OnExit(s, e);
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new[] { Activator.CreateInstance(service) };
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        protected void DisplayRootViewFor(Type viewModelType, IDictionary<string, object> settings = null)
        {
            IoC.Get<IWindowManager>().ShowWindow(IoC.GetInstance(viewModelType, null), null, settings);
        }

        protected void DisplayRootViewFor<TViewModel>(IDictionary<string, object> settings = null)
        {
            DisplayRootViewFor(typeof(TViewModel), settings);
        }
    }

    /// <summary>
    /// View.Model: shows the view of a view model (found by the naming convention) as the content of a
    /// content control, bound to the view model and attached to it.
    /// </summary>
    public static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static object GetModel(DependencyObject d)
        {
            return d.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject d, object value)
        {
            d.SetValue(ModelProperty, value);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.ContentControl host = d as System.Windows.Controls.ContentControl;
            if (host == null)
                return;
            if (e.NewValue == null)
            {
                host.Content = null;
                return;
            }
            UIElement view = ViewLocator.LocateForModel(e.NewValue, null);
            FrameworkElement element = view as FrameworkElement;
            if (element != null)
                element.DataContext = e.NewValue;
            IViewAware viewAware = e.NewValue as IViewAware;
            if (viewAware != null)
                viewAware.AttachView(view, null);
            host.Content = view;
        }
    }
}

// Stand-in for .NET MAUI's controls (Microsoft.Maui.Controls is not served here): the members that
// the app's code and XAML use, each doing its work on the device stand-in of stubs/Android.
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui
{
    public enum FlowDirection
    {
        MatchParent,
        LeftToRight,
        RightToLeft
    }
}

namespace Microsoft.Maui.Controls
{
    public class Element
    {
        internal readonly List<Element> Children = new List<Element>();
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public Dispatcher Dispatcher => Dispatcher.UI;

        public object FindByName(string name)
        {
            return names.TryGetValue(name, out var element) ? element : null;
        }
    }

    /// <summary>Also the stand-in for each element that only lays out (Grid, Border, ScrollView, Image...).</summary>
    public class View : Element
    {
        internal readonly List<TapGestureRecognizer> GestureRecognizers = new List<TapGestureRecognizer>();
    }

    public class Label : View
    {
        public string Text { get; set; }
        public FlowDirection FlowDirection { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public event EventHandler Clicked;

        internal void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class WebView : View
    {
        public WebViewSource Source { get; set; }
    }

    public class WebViewSource
    {
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }
    }

    public class TapGestureRecognizer : Element
    {
        public event EventHandler<TappedEventArgs> Tapped;

        internal void SendTapped(View sender) => Tapped?.Invoke(sender, new TappedEventArgs());
    }

    public class TappedEventArgs : EventArgs
    {
    }

    public class Page : Element
    {
    }

    public class ContentPage : Page
    {
    }

    /// <summary>
    /// This is a plain dictionary, so its indexer and TryGetValue look only at its own entries and
    /// never search MergedDictionaries. MAUI's ResourceDictionary also finds keys held in its
    /// merged dictionaries.
    /// </summary>
    public class ResourceDictionary : Dictionary<string, object>
    {
        public IList<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();
    }

    public class Application : Element
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public Page MainPage { get; set; }
        public ResourceDictionary Resources { get; set; }

        /// <summary>The page on the screen: a shell's current page, or the main page.</summary>
        internal Page CurrentPage => MainPage is Shell shell ? shell.CurrentPage : MainPage;
    }

    public class DataTemplate
    {
        private readonly Type type;

        public DataTemplate(Type type)
        {
            this.type = type;
        }

        public object CreateContent() => Activator.CreateInstance(type);
    }

    public class ShellContent : Element
    {
        public string Route { get; set; }
        public DataTemplate ContentTemplate { get; set; }
    }

    public static class Routing
    {
        internal static readonly Dictionary<string, Type> routes = new Dictionary<string, Type>();

        public static void RegisterRoute(string route, Type type)
        {
            routes[route] = type;
        }
    }

    /// <summary>Shows its first content; GoToAsync pushes the page of a registered route, GoBack pops it.</summary>
    public class Shell : Page
    {
        private readonly List<Page> pushed = new List<Page>();
        private Page first;

        public static Shell Current => Application.Current?.MainPage as Shell;

        internal Page CurrentPage => pushed.Count > 0 ? pushed[^1] : first ??= (Page)Children.OfType<ShellContent>().First().ContentTemplate.CreateContent();

        /// <summary>
        /// Only a route name exactly as registered works here. Relative routes such as "..",
        /// absolute "//" routes and query parameters, which MAUI's Shell accepts, throw a
        /// KeyNotFoundException from the dictionary lookup instead.
        /// </summary>
        public Task GoToAsync(string route)
        {
            pushed.Add((Page)Activator.CreateInstance(Routing.routes[route]));
            return Task.CompletedTask;
        }

        internal void GoBack()
        {
            if (pushed.Count > 0)
                pushed.RemoveAt(pushed.Count - 1);
        }
    }

    public static class MessagingCenter
    {
        private static readonly List<(string message, Type sender, Type args, Action<object, object> callback)> subscriptions = new List<(string, Type, Type, Action<object, object>)>();

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback) where TSender : class
        {
            subscriptions.Add((message, typeof(TSender), typeof(TArgs), (sender, args) => callback((TSender)sender, (TArgs)args)));
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            foreach (var subscription in subscriptions.Where(s => s.message == message && s.sender == typeof(TSender) && s.args == typeof(TArgs)).ToList())
                subscription.callback(sender, args);
        }
    }
}

namespace Microsoft.Maui.Dispatching
{
    /// <summary>The UI queue: Dispatch queues an action, the device stand-in runs the queue.</summary>
    public class Dispatcher
    {
        internal static readonly Dispatcher UI = new Dispatcher();
        private readonly Queue<Action> queue = new Queue<Action>();

        public bool Dispatch(Action action)
        {
            queue.Enqueue(action);
            return true;
        }

        internal void RunUntilIdle()
        {
            while (queue.Count > 0)
                queue.Dequeue()();
        }
    }
}

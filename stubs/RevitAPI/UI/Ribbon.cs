// Stand-in for Autodesk Revit's API (Autodesk.Revit.UI ribbon and panes): UIControlledApplication keeps
// the tabs, panels, buttons and dockable panes that an add-in adds; nothing is drawn.
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public partial class UIControlledApplication
    {
        private readonly List<RibbonPanel> panels = new List<RibbonPanel>();

        public ApplicationServices.ControlledApplication ControlledApplication { get; } = new ApplicationServices.ControlledApplication();

        public List<string> Tabs { get; } = new List<string>();

        public Dictionary<DockablePaneId, (string Title, IDockablePaneProvider Provider)> DockablePanes { get; } = new Dictionary<DockablePaneId, (string, IDockablePaneProvider)>();

        public event EventHandler<Events.ThemeChangedEventArgs> ThemeChanged;

        public void CreateRibbonTab(string tabName)
        {
            if (Tabs.Contains(tabName)) throw new Exceptions.ArgumentException("A tab with this name already exists.");
            Tabs.Add(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!Tabs.Contains(tabName)) throw new Exceptions.ArgumentException("The tab does not exist.");
            // This stub allows a second panel of the same name on a tab, whereas Revit throws.
            RibbonPanel panel = new RibbonPanel(panelName, tabName);
            panels.Add(panel);
            return panel;
        }

        /// <summary>
        /// Revit always has an Add-Ins tab. This stub's Tabs list lacks it unless
        /// CreateRibbonTab("Add-Ins") ran first, so otherwise this overload throws "The tab does
        /// not exist."
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel("Add-Ins", panelName);

        public List<RibbonPanel> GetRibbonPanels() => panels.ToList();

        public List<RibbonPanel> GetRibbonPanels(string tabName) => panels.Where(p => p.TabName == tabName).ToList();

        /// <summary>
        /// Registering an id twice here overwrites the earlier title and provider, whereas Revit
        /// throws.
        /// </summary>
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider) => DockablePanes[id] = (title, provider);

        /// <summary>Stand-in only: what Revit does when its theme changes.</summary>
        public void RaiseThemeChanged() => ThemeChanged?.Invoke(this, new Events.ThemeChangedEventArgs());
    }

    public partial class RibbonItem
    {
        public string Name { get; protected set; }
        public string ItemText { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ToolTip { get; set; }
        public ImageSource LargeImage { get; set; }
        public ImageSource Image { get; set; }
        public ContextualHelp ContextualHelp { get; private set; }
        public void SetContextualHelp(ContextualHelp help) => ContextualHelp = help;
    }

    public partial class RibbonPanel
    {
        public RibbonPanel(string name, string tabName) { Name = name; TabName = tabName; }

        public string Name { get; }

        public string TabName { get; }

        public string Title { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        public List<RibbonItem> Items { get; } = new List<RibbonItem>();

        public IList<RibbonItem> GetItems() => Items.ToList();

        public RibbonItem AddItem(RibbonItemData data)
        {
            RibbonItem item = data.Create();
            Items.Add(item);
            return item;
        }

        /// <summary>
        /// The empty body adds nothing to Items, so GetItems shows no separator. Revit places one
        /// on the panel.
        /// </summary>
        public void AddSeparator() { }
    }

    public abstract partial class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public ImageSource LargeImage { get; set; }
        public ImageSource Image { get; set; }
        public ContextualHelp ContextualHelp { get; private set; }
        public void SetContextualHelp(ContextualHelp help) => ContextualHelp = help;
        internal abstract RibbonItem Create();
    }

    public partial class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name)
        {
            Text = text; AssemblyName = assemblyName; ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }

        internal override RibbonItem Create() => new PushButton(this);
    }

    public partial class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data)
        {
            Name = data.Name; ItemText = data.Text; ToolTip = data.ToolTip; LargeImage = data.LargeImage; Image = data.Image;
            // AvailabilityClassName is not copied, so this stub's buttons keep no availability
            // class, while Revit uses it to decide when a button is enabled.
            AssemblyName = data.AssemblyName; ClassName = data.ClassName;
            if (data.ContextualHelp != null) SetContextualHelp(data.ContextualHelp);
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public partial class SplitButtonData : RibbonItemData
    {
        public SplitButtonData(string name, string text) : base(name) { Text = text; }
        internal override RibbonItem Create() => new SplitButton(this);
    }

    public partial class SplitButton : RibbonItem
    {
        /// <summary>
        /// Only the name and text are copied here. The data's tooltip, images and contextual help
        /// are dropped, unlike Revit, which applies them to the split button.
        /// </summary>
        internal SplitButton(SplitButtonData data) { Name = data.Name; ItemText = data.Text; }

        public List<PushButton> Buttons { get; } = new List<PushButton>();

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;

        public PushButton AddPushButton(PushButtonData data)
        {
            PushButton button = (PushButton)data.Create();
            Buttons.Add(button);
            return button;
        }

        public IList<RibbonItem> GetItems() => Buttons.Cast<RibbonItem>().ToList();
    }

    public enum ContextualHelpType { None, Url, ChmFile, Html }

    public partial class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType type, string path) { HelpType = type; HelpPath = path; }
        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }

    public partial class DockablePaneId : IEquatable<DockablePaneId>
    {
        public DockablePaneId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
        public bool Equals(DockablePaneId other) => other != null && other.Guid == Guid;
        public override bool Equals(object obj) => Equals(obj as DockablePaneId);
        public override int GetHashCode() => Guid.GetHashCode();
    }

    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    public partial class DockablePaneProviderData
    {
        public FrameworkElement FrameworkElement { get; set; }
        public DockablePaneState InitialState { get; set; }
        public bool VisibleByDefault { get; set; } = true;
    }

    public enum DockPosition { Floating, Left, Right, Top, Bottom, Tabbed }

    public partial class DockablePaneState
    {
        public DockPosition DockPosition { get; set; }
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    /// <summary>
    /// Hands work to Revit's thread. The stand-in has no idle loop: a raised event waits until
    /// the host (a test or the example) calls <see cref="RunPending"/> with its UIApplication.
    /// </summary>
    public partial class ExternalEvent : IDisposable
    {
        private static readonly List<ExternalEvent> pending = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public bool IsPending { get { lock (pending) return pending.Contains(this); } }

        public ExternalEventRequest Raise()
        {
            lock (pending)
            {
                if (pending.Contains(this)) return ExternalEventRequest.Pending;
                pending.Add(this);
                return ExternalEventRequest.Accepted;
            }
        }

        /// <summary>Stand-in only: runs the raised events on the caller's thread, as Revit does when idle.</summary>
        public static int RunPending(UIApplication app)
        {
            List<ExternalEvent> raised;
            lock (pending) { raised = pending.ToList(); pending.Clear(); }
            foreach (ExternalEvent e in raised) e.handler.Execute(app);
            return raised.Count;
        }

        public void Dispose() { lock (pending) pending.Remove(this); }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public partial class ThemeChangedEventArgs : EventArgs { }
}

/*
 * Hosts a web view in a Revit dockable pane, starting it only once the pane is visible and the
 * user is signed in. Loading, becoming visible, the sign-in button and OnSignedIn all call
 * TryStart, which ignores calls unless state is NotStarted. Missing runtime, no sign-in or a
 * server error show the message panel instead; success swaps in the web view and opens the
 * server's launch URL.
 */
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.Gipsy.Views;

/// <summary>
/// Logika interakcji dla klasy frmGipsyDockablePanel.xaml
/// </summary>
public partial class frmGipsyDockablePanel : Page, IDockablePaneProvider
{
    /// <summary>
    /// Starting blocks re-entry while the async start runs; Ready means the web view was launched.
    /// </summary>
    enum State { NotStarted, Starting, Ready }

    static frmGipsyDockablePanel current;
    State state;
    GipsyWebView client;

    public static frmGipsyDockablePanel Current { get => current; private set => current = value; }

    public frmGipsyDockablePanel()
    {
        BsTheme.Track(this);
        InitializeComponent();
        Current = this;
        Loaded += Control_Loaded;
        IsVisibleChanged += Control_IsVisibleChanged;
    }

    public void SetupDockablePane(DockablePaneProviderData data)
    {
        data.FrameworkElement = this;
        data.InitialState = new DockablePaneState();
        data.InitialState.DockPosition = DockPosition.Left;
        data.VisibleByDefault = false;

    }

    public bool IsRunning => state == State.Ready;
    /// <summary>
    /// Being async void, no caller can await this, so exceptions from TryStartCore are caught and
    /// shown here; a false result or failure returns state to NotStarted so a later trigger can
    /// retry.
    /// </summary>
    public async void TryStart()
    {
        if (state != State.NotStarted) return;
        state = State.Starting;
        try
        {
            state = await TryStartCore() ? State.Ready : State.NotStarted;
        }
        catch (Exception ex)
        {
            ShowMessage(Strings.Error, ex.Message, true);
            state = State.NotStarted;
        }
    }
    public void OnSignedIn()
    {
        if (IsVisible) TryStart();
    }
    public void OnSignedOut()
    {
        // Disposes the web view and resets state, so signing in again rebuilds it from scratch.
        Unload();
        state = State.NotStarted;
        ShowSignIn();
    }

    void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (IsVisible) TryStart();
    }
    async Task<bool> TryStartCore()
    {
        if (GipsyWebView.RuntimeVersion() == null)
        {
            ShowMessage(Strings.GipsyLibNotInstalled, Strings.DownloadAndInstallIt, true);
            return false;
        }
        if (!GipsyServer.IsSignedIn)
        {
            ShowSignIn();
            return false;
        }
        ShowMessage(Strings.Starting, Strings.PleaseWait);
        // EnsureStarted runs off the UI thread; only InvalidOperationException is handled here,
        // anything else reaches TryStart's catch.
        try { await Task.Run(GipsyServer.EnsureStarted); }
        catch (InvalidOperationException ex)
        {
            ShowMessage(Strings.Error, ex.Message, true);
            return false;
        }
        // Disposes any previous web view before a new one is created on this panel's Dispatcher
        // and attached to bim.
        Unload();
        client = new GipsyWebView(Dispatcher);
        bim.Child = client.View;
        ShowBim();
        await client.StartAsync(GipsyServer.LaunchUrl);
        return true;
    }

    void Unload()
    {
        bim.Child = null;
        client?.Dispose();
        client = null;
    }
    void ShowSignIn()
    {
        ShowMessage(Strings.SignIn, Strings.PleaseSignInToTaldaTix, true);
    }
    /// <summary>
    /// Hides the web view; the sign-in button appears only when showSignIn is true.
    /// </summary>
    void ShowMessage(string header, string description, bool showSignIn=false)
    {
        headerText.Text = header;
        descriptionText.Text = description;
        signIn.Visibility = showSignIn ? Visibility.Visible : Visibility.Collapsed;
        message.Visibility = Visibility.Visible;
        bim.Visibility = Visibility.Collapsed;
    }
    void ShowBim()
    {
        message.Visibility = Visibility.Collapsed;
        bim.Visibility = Visibility.Visible;
    }
    void Control_Loaded(object sender, RoutedEventArgs e)
    {
        TryStart();
    }
    /// <summary>
    /// Does nothing while a start is running or already Ready.
    /// </summary>
    void SignIn_Click(object sender, RoutedEventArgs e)
    {
        TryStart();
    }
}

/*
 * Shows a modal update dialog built from one snapshot of UpdateService state taken when it opens.
 * The dialog shows the current version, a notice, and buttons that call UpdateService. Every
 * button handler reports back through one shared status TextBlock, which sits inside the notice
 * body. The Later and Install-on-close buttons exist only if an update was already staged when the
 * dialog opened. ShowDialog blocks until the window closes, and then the command returns OkResult.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.Attributes;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.Updates;

/// <summary>The ribbon's Update button: the current version, the update that is ready, Check now
/// and turning the startup checks off or on. The status tile is UpdateNotice's body, so it reads
/// like the startup card.</summary>
[Transaction(TransactionMode.Manual)]
public class UpdatesCommand : RevitBaseCommand
{
    /// <summary>
    /// If the language instance or its Update part is null, a new UpdateLanguageModel is used
    /// instead, so the properties read below always have a model to come from.
    /// </summary>
    private static UpdateLanguageModel Text => LanguageModel.Instance?.Update ?? new UpdateLanguageModel();

    public override IRevitBaseCommandResult Execute()
    {
        // State is read once here, so the message and the set of buttons reflect the moment the
        // dialog opens; later actions change only the status text and the toggle's caption.
        UpdateService.State state = UpdateService.Load();
        UpdateService.StagedUpdate staged = state.Staged;
        BsWindow window = new BsWindow
        {
            Title = Text.Title,
            File = null,
            Width = 380,
            SizeToContent = SizeToContent.Height,
            WindowStartupLocation = WindowStartupLocation.CenterScreen
        };

        TextBlock status = new TextBlock();
        StackPanel body = new StackPanel();
        body.Children.Add(new TextBlock
        {
            Text = $"{Text.CurrentVersion}: {UpdateService.CurrentVersion}",
            Margin = new Thickness(0, 0, 0, 12)
        });
        // Checks being off takes priority over a staged update. With checks on and nothing staged,
        // the message is empty.
        string message = state.ChecksOff ? Text.ChecksOff
            : staged != null ? string.Format(staged.Mandatory ? Text.ReadyMandatory : Text.Ready, staged.Version)
            : "";
        // The status block is handed into the notice, so every handler below writes its result
        // into the same tile that shows the message.
        body.Children.Add(UpdateNotice.Body(message, BsTone.Info, staged?.Notes, status));
        window.Content = body;

        StackPanel actions = new StackPanel { Orientation = Orientation.Horizontal };
        if (staged != null)
        {
            // A mandatory update gets no Later button, leaving only Install on close.
            if (!staged.Mandatory)
                actions.Children.Add(Btn(Text.Later, (s, e) =>
                {
                    UpdateService.Later(staged.Version);
                    status.Text = Text.Deferred;
                }));
            actions.Children.Add(Btn(Text.InstallOnClose, (s, e) =>
            {
                UpdateService.InstallOnClose();
                status.Text = string.Format(Text.Ready, staged.Version);
            }));
        }

        Button check = Btn(Text.CheckNow, null);
        // The button is disabled for the whole check so a second click cannot start an overlapping
        // one. Task.Run keeps CheckNow off the UI thread, and the code after the await writes
        // status on the WPF UI context. Any exception shows CheckFailed, and the button is
        // re-enabled on both paths.
        check.Click += async (s, e) =>
        {
            check.IsEnabled = false;
            status.Text = Text.Checking;
            try
            {
                UpdateService.StagedUpdate found = await Task.Run(UpdateService.CheckNow);
                status.Text = found == null ? Text.UpToDate
                    : string.Format(found.Mandatory ? Text.ReadyMandatory : Text.Ready, found.Version);
            }
            catch (Exception)
            {
                status.Text = Text.CheckFailed;
            }
            check.IsEnabled = true;
        };
        actions.Children.Add(check);

        Button toggle = Btn(state.ChecksOff ? Text.TurnOnChecks : Text.TurnOffChecks, null);
        toggle.Click += (s, e) =>
        {
            // The state is loaded again after the flip, so the caption and status follow the
            // stored value rather than a local copy.
            UpdateService.Update(a => a.ChecksOff = !a.ChecksOff);
            bool off = UpdateService.Load().ChecksOff;
            toggle.Content = off ? Text.TurnOnChecks : Text.TurnOffChecks;
            status.Text = off ? Text.ChecksOff : "";
        };
        actions.Children.Add(toggle);
        actions.Children.Add(Btn(Text.Close, (s, e) => window.Close()));
        window.Actions = actions;

        window.ShowDialog();
        return this.OkResult();
    }

    /// <summary>
    /// Each button gets an 8-unit left gap. A null handler leaves the button unwired, for buttons
    /// that attach their Click later.
    /// </summary>
    private static Button Btn(string content, RoutedEventHandler onClick)
    {
        Button button = new Button { Content = content, Margin = new Thickness(8, 0, 0, 0) };
        if (onClick != null)
            button.Click += onClick;
        return button;
    }
}

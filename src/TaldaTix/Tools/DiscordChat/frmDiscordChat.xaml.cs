/*
 * Shows chat channels and messages through DiscordBackendService and posts new messages. On load
 * it fetches the channel list and selects the first channel. A channel change reloads that
 * channel's messages, and a successful send clears the box and reloads. The service is disposed
 * when the window closes. Every text comes from the language model, bound through the window
 * acting as its own DataContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using TaldaTix.Controls;
using TaldaTix.HTTPServices.Discord;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;

namespace TaldaTix.Tools.DiscordChat;

/// <summary>
/// Community chat: the channels and messages the backend relays from Discord
/// </summary>
public partial class frmDiscordChat : BsWindow
{
    private readonly DiscordBackendService _service = new DiscordBackendService();

    /// <summary>
    /// Falls back to an empty DiscordChatFormModel when any step of the language path is null, so
    /// the properties below never dereference null.
    /// </summary>
    private static DiscordChatFormModel Text => LanguageModel.Instance?.ToolForm?.DiscordChatForm ?? new DiscordChatFormModel();

    public string ChannelText => Text.ChannelName;
    public string SendText => Text.SendButton;
    public string MessagePlaceholderText => Text.MessagePlaceholder;

    public frmDiscordChat()
    {
        InitializeComponent();
        Title = Text.Title;
        // The window binds to itself, so XAML reads ChannelText, SendText and
        // MessagePlaceholderText from these properties.
        DataContext = this;

        Loaded += OnLoaded;
        // The service lives exactly as long as the window.
        Closed += (s, e) => _service.Dispose();
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        txtStatus.Text = Text.Connecting;
        var channels = await _service.GetChannelsAsync();
        // An empty channel list counts as a connection failure, and the combo box is left
        // unfilled.
        if (channels.Count == 0)
        {
            txtStatus.Text = Text.ConnectionError;
            return;
        }
        txtStatus.Text = Text.Connected;
        cboChannels.ItemsSource = channels;
        // Messages are not loaded here; LoadMessages runs from OnChannelChanged when the selection
        // changes.
        cboChannels.SelectedIndex = 0;
    }

    private async void OnChannelChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        await LoadMessages();
    }

    private async Task LoadMessages()
    {
        // With no selected channel, e.g. before the list has loaded, there is nothing to load.
        if (cboChannels.SelectedItem is not DiscordChannelInfo channel)
            return;

        var messages = await _service.GetChannelMessagesAsync(channel.Name);
        lstMessages.ItemsSource = messages;
        // Scrolls to the last item of the returned list. An empty list is skipped because Last
        // would throw on it.
        if (messages.Count > 0)
            lstMessages.ScrollIntoView(messages.Last());
    }

    private async void OnSendClick(object sender, RoutedEventArgs e)
    {
        // Blank or whitespace-only text, or no channel, sends nothing.
        if (cboChannels.SelectedItem is not DiscordChannelInfo channel || string.IsNullOrWhiteSpace(txtMessage.Text))
            return;

        // The button stays disabled while the send and any reload are awaited, so a second click
        // cannot post the same text twice.
        btnSend.IsEnabled = false;
        bool sent = await _service.SendMessageAsync(channel.Name, txtMessage.Text);
        txtStatus.Text = sent ? Text.MessageSent : Text.SendFailed;
        if (sent)
        {
            txtMessage.Text = string.Empty;
            await LoadMessages();
        }
        // Re-enabled after a failed send as well as a successful one.
        btnSend.IsEnabled = true;
    }

    private void OnImageClick(object sender, MouseButtonEventArgs e)
    {
        // Only messages carrying an image open the viewer, which gets the image URL and the
        // author.
        if ((sender as FrameworkElement)?.DataContext is DiscordMessage message && message.Image != null)
            ImageViewerWindow.ShowImage(message.Image.Url, message.Author);
    }
}

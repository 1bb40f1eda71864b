/*
 * Supplies the chat form's labels and status messages as mutable strings. Each one starts from its
 * own call on k.zv when an instance is created and can be replaced by assignment afterward.
 */
namespace TaldaTix.Models.Language.Tool_Form;

/// <summary>
/// Localized strings for the Discord chat form.
/// </summary>
public class DiscordChatFormModel
{
    public string Title { get; set; } = k.zv.npi();
    public string ChannelName { get; set; } = k.zv.npj();
    public string SendButton { get; set; } = k.zv.npk();
    public string UsernamePlaceholder { get; set; } = k.zv.npl();
    public string MessagePlaceholder { get; set; } = k.zv.npm();

    /// <summary>
    /// This second group holds status text for connecting, sending and loading outcomes, not fixed
    /// labels.
    /// </summary>
    public string Connecting { get; set; } = k.zv.mqw();
    public string Connected { get; set; } = k.zv.npn();
    public string ConnectionError { get; set; } = k.zv.npo();
    public string MessageSent { get; set; } = k.zv.npp();
    public string SendFailed { get; set; } = k.zv.npq();
    public string LoadFailed { get; set; } = k.zv.npr();
}

/*
 * Revit command that opens the chat window and reports success.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.DiscordChat;

[Transaction(TransactionMode.Manual)]
public class DiscordChatCommand : RevitBaseCommand
{
    public override IRevitBaseCommandResult Execute()
    {
        var window = new frmDiscordChat();
        // Show does not block, so the window stays open after Execute returns.
        window.Show();
        return this.OkResult();
    }
}

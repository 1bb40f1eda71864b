/*
 * Revit command, run under manual transaction mode, that opens the login form as a blocking modal
 * dialog and returns an OK result once it closes, whatever the dialog's result.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Services.Login;
using TaldaTix.Tools.ManageIssues;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace TaldaTix.Tools.Login
{
    [Transaction(TransactionMode.Manual)]
    public class LoginToTaldaTix : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            frmLoginTaldaTix login = new frmLoginTaldaTix();
            login.ShowDialog();

            return this.OkResult();
        }
    }
}

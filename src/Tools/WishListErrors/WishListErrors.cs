/*
 * Opens the wish-list and error report window modally and returns an OK result once it closes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
namespace TaldaTix.Tools.WishListErrors
{
	[Transaction(TransactionMode.Manual)]
	public class WishListErrors: RevitBaseCommand
	{	
		public override IRevitBaseCommandResult Execute()
		{
			frmWishListErrors frm = new frmWishListErrors();
			frm.ShowDialog();
			return this.OkResult();
		}

	}
}

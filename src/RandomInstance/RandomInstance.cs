/*
 * Revit command run in manual transaction mode, whose PreExecute and Execute both return OkResult
 * without doing anything else.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;

namespace TaldaTix.Tools.RandomInstance
{
	[Transaction(TransactionMode.Manual)]
	public class RandomInstance : RevitBaseCommand
	{
		public override IRevitBaseCommandResult PreExecute()
		{
			return this.OkResult();
		}
		public override IRevitBaseCommandResult Execute()
		{
			return this.OkResult();
		}
	}

}

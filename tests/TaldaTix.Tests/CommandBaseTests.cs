/*
 * Drives RevitBaseCommand subclasses through the same Execute(ExternalCommandData, ref string,
 * ElementSet) entry point Revit calls, with Run building the application and document around each
 * one. Each test checks the Result and the message the base writes for three cases: an error from
 * PreExecute, a product key without a licence, and a cancelled pick inside an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.Language;
using TaldaTix.Models.Licensing;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>What every ribbon command goes through: RevitBaseCommand as Revit calls it.</summary>
    public class CommandBaseTests
    {
        public CommandBaseTests()
        {
            // Loads the English language set so the expected messages read from
            // LanguageModel.Instance match what the commands write.
            TestLanguage.English();
        }

        /// <summary>
        /// PreExecute always returns an error result, so Ran staying false shows the base stops
        /// before Execute; Key feeds ProductKey.
        /// </summary>
        private class WallCommand : RevitBaseCommand
        {
            public string Key;
            public bool Ran;
            protected override string ProductKey => Key;
            public override IRevitBaseCommandResult PreExecute() => ErrorResult(RevitCommandErrorCode.SELECT_WALL_BEFORE_RUN);
            public override IRevitBaseCommandResult Execute() { Ran = true; return OkResult(); }
        }

        private class PickingCommand : RevitBaseCommand
        {
            public override IRevitBaseCommandResult Execute()
            {
                // Starts the base's transaction before the pick; the test expects the pick to end
                // as a cancellation and the document to be left not modifiable afterwards.
                t.Start();
                uiDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element);
                return OkResult();
            }
        }

        private static (Result, string) Run(RevitBaseCommand command, Document doc = null)
        {
            var app = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(doc ?? new Document()) };
            // Starts null so the assertions see only what the command wrote.
            string message = null;
            var result = command.Execute(new ExternalCommandData(app), ref message, new ElementSet());
            return (result, message);
        }

        [Fact]
        public void ErrorResultFailsWithTheErrorsMessageAndSkipsExecute()
        {
            var command = new WallCommand();
            var (result, message) = Run(command);
            Assert.Equal(Result.Failed, result);
            Assert.Equal(LanguageModel.Instance.RevitCommandErrorCode.SELECT_WALL_BEFORE_RUN, message);
            Assert.False(string.IsNullOrEmpty(message));
            Assert.False(command.Ran);
        }

        [Fact]
        public void ProductCommandIsRefusedWithoutALicence()
        {
            UrlPathVariable.mainUrl = "http://127.0.0.1:9/";
            var command = new WallCommand { Key = ProductKeys.Formwork };
            var (result, message) = Run(command);
            Assert.Equal(Result.Failed, result);
            Assert.Equal(LanguageModel.Instance.ToolForm.LicenseForm.StillLocked, message);
        }

        [Fact]
        public void CancelledPickCancelsAndClosesTheTransaction()
        {
            var doc = new Document();
            var (result, _) = Run(new PickingCommand(), doc);
            Assert.Equal(Result.Cancelled, result);
            Assert.False(doc.IsModifiable);
        }
    }
}

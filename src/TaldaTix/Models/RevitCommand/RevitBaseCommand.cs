/*
 * Defines the result record that commands return and the base class that runs them. The entry
 * point fills the shared fields and checks the licence, then runs PreExecute, Execute and
 * PostExecute, stopping at the first result that is not a success. It creates the Transaction and
 * TransactionGroup, rolls back a transaction a step left open, disposes both, reports the outcome
 * to a usage tracker and maps it to Revit's Result. The error-code helper finds its message by
 * name in the loaded language texts.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.HTTPServices.Analytics;
using TaldaTix.Models.RevitError;
using TaldaTix.Tools.ProgressForm;

namespace TaldaTix.Models.RevitCommand
{
    public class RevitBaseCommandResult : IRevitBaseCommandResult
    {
        public RevitBaseCommandResponseResult Result { get; set; }
        public string Message { get; set; }
        public RevitCommandErrorCode.RevitCommandErrorCode ErrorCode { get; set; }
    }

    /// <summary>
    /// What every ribbon command shares: Revit's entry point sets the application, document and
    /// transaction, checks the command's product licence, then runs PreExecute, Execute and PostExecute
    /// and turns their result into Revit's.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public abstract class RevitBaseCommand : IExternalCommand, IRevitCommand
    {
        protected UIApplication uiApp;
        protected UIDocument uiDoc;
        protected Document doc;
        protected Transaction t;
        protected Transaction transaction => t;
        protected TransactionGroup transactionGroup;
        private frmProgress _progressForm;
        private bool _withoutProgressForm;

        /// <summary>The progress window, made when a command first shows it; a run without windows sets it to null.</summary>
        protected frmProgress progressForm
        {
            // Once null has been assigned, the getter returns null instead of making a window,
            // until a non-null form is assigned again.
            get => _withoutProgressForm ? null : _progressForm ??= new frmProgress();
            set { _progressForm = value; _withoutProgressForm = value == null; }
        }

        /// <summary>The licensed product the command belongs to; null for the free tools.</summary>
        protected virtual string ProductKey => null;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            uiApp = commandData.Application;
            uiDoc = uiApp.ActiveUIDocument;
            doc = uiDoc?.Document;

            // The check runs before the tracker or any transaction exists, so a locked tool
            // returns Failed with no usage record; message is null when no language texts are
            // loaded.
            if (!string.IsNullOrEmpty(ProductKey) && !IsLicensed(ProductKey))
            {
                message = TaldaTix.Language.LanguageModel.Instance?.ToolForm?.LicenseForm?.StillLocked;
                return Result.Failed;
            }

            using var tracker = new ToolExecutionTracker(GetType().Name);
            // Both are created but not started, and a step starts them when it needs to; with no
            // open document both stay null, and the cleanup below guards against that.
            t = doc == null ? null : new Transaction(doc, GetType().Name);
            transactionGroup = doc == null ? null : new TransactionGroup(doc, GetType().Name);
            IRevitBaseCommandResult result;
            try
            {
                result = PreExecute();
                // A failed or cancelled step skips all later ones, and its result is the one
                // reported.
                if (result.Result == RevitBaseCommandResponseResult.SUCCESS) result = Execute();
                if (result.Result == RevitBaseCommandResponseResult.SUCCESS) result = PostExecute();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A cancel raised inside Revit becomes a Cancelled result and not an error.
                result = CancelResult();
            }
            catch (Exception ex)
            {
                // Any other exception is logged with the tracker and added to
                // Application.RevitErrors with Revit's version details, then rethrown; the finally
                // block still cleans up.
                tracker.Error(ex.Message);
                Application.RevitErrors.Add(new RevitErrorPostModel(ex.ToString(), uiApp.Application.VersionName, uiApp.Application.VersionNumber, uiApp.Application.VersionBuild));
                throw;
            }
            finally
            {
                // A transaction that a step started but never finished is rolled back here, so
                // none of its changes are kept.
                if (t?.HasStarted() == true) t.RollBack();
                t?.Dispose();
                transactionGroup?.Dispose();
            }

            message = result.Message;
            if (result.Result == RevitBaseCommandResponseResult.SUCCESS) tracker.Complete();
            else if (result.Result == RevitBaseCommandResponseResult.CANCELLED) tracker.Cancel();
            else tracker.Error(result.Message);
            return result.Result switch
            {
                RevitBaseCommandResponseResult.SUCCESS => Result.Succeeded,
                RevitBaseCommandResponseResult.CANCELLED => Result.Cancelled,
                _ => Result.Failed
            };
        }

        public virtual IRevitBaseCommandResult PreExecute() => OkResult();

        public abstract IRevitBaseCommandResult Execute();

        public virtual IRevitBaseCommandResult PostExecute() => OkResult();

        // Only the licensing server grants a licence: an active one, or a trial it has just started.
        private static bool IsLicensed(string productKey) => Tools.Licensing.LicenseFlow.Unlock(productKey) is Tools.Licensing.ViewModel.LockedToolOutcome.Active or Tools.Licensing.ViewModel.LockedToolOutcome.TrialStarted;

        public IRevitBaseCommandResult OkResult() => new RevitBaseCommandResult { Result = RevitBaseCommandResponseResult.SUCCESS };

        public IRevitBaseCommandResult CancelResult() => new RevitBaseCommandResult { Result = RevitBaseCommandResponseResult.CANCELLED };

        public IRevitBaseCommandResult ErrorResult(string message) => new RevitBaseCommandResult
        {
            Result = RevitBaseCommandResponseResult.FAILURE,
            Message = message
        };

        public IRevitBaseCommandResult ErrorResult(RevitCommandErrorCode.RevitCommandErrorCode errorCode)
        {
            // The error code's name is looked up by reflection as a property of the loaded
            // error-code texts; with no texts, no such property, or a value that isn't a string,
            // the message is the code's own name.
            object strings = TaldaTix.Language.LanguageModel.Instance?.RevitCommandErrorCode;
            string message = strings?.GetType().GetProperty(errorCode.ToString())?.GetValue(strings) as string;
            return new RevitBaseCommandResult
            {
                Result = RevitBaseCommandResponseResult.FAILURE,
                Message = message ?? errorCode.ToString(),
                ErrorCode = errorCode
            };
        }
    }
}

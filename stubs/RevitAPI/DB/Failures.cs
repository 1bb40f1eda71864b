// Stand-in for Autodesk Revit's API (failure handling): the failures a transaction would post, as a
// list the preprocessor reads and trims.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }

    public enum FailureProcessingResult { Continue, ProceedWithCommit, ProceedWithRollBack, WaitForUserInput }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public partial class FailureMessageAccessor
    {
        private readonly FailureSeverity severity;

        /// <summary>Stand-in only: a posted failure of the given severity.</summary>
        public FailureMessageAccessor(FailureSeverity severity) { this.severity = severity; }

        public FailureSeverity GetSeverity() => severity;
    }

    public partial class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> messages;

        /// <summary>Stand-in only: the failures posted during a transaction.</summary>
        public FailuresAccessor(IEnumerable<FailureMessageAccessor> messages) { this.messages = messages.ToList(); }

        public IList<FailureMessageAccessor> GetFailureMessages() => messages.ToList();

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.GetSeverity() != FailureSeverity.Warning) throw new Exceptions.ArgumentException("The failure is not a warning.");
            messages.Remove(failure);
        }
    }
}

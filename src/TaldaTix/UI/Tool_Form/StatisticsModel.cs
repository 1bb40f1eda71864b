/*
 * Settable strings grouped by blank lines into a title block, a statistics group of counts and
 * execution time, and an errors group with a close button; no logic or defaults.
 */
namespace TaldaTix.Language.Tool_Form;

public class StatisticsModel
{
    public string Title { get; set; }
    public string Summary { get; set; }

    public string StatisticsGroup { get; set; }
    public string TotalProcessed { get; set; }
    public string SuccessfulJoins { get; set; }
    public string SuccessfulUnjoins { get; set; }
    public string FailedOps { get; set; }
    public string SkippedElements { get; set; }
    public string ExecutionTime { get; set; }

    public string ErrorsGroup { get; set; }
    public string CloseButton { get; set; }
}

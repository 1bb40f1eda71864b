/*
 * Exposes one run's statistics to a results window. The count properties forward to the wrapped
 * statistics object on every read, and execution time is shown as whole milliseconds. Error
 * messages are copied into an observable collection once, in the constructor. The label texts come
 * from the language model's auto-join statistics section through field initializers, which run
 * before the constructor body. None of these properties raise change notifications, so a bound
 * view shows the values it reads, not later updates.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.AutoJoin.Models;

namespace TaldaTix.Tools.AutoJoin.ViewModels;

public class AutoJoinStatisticsViewModel : BaseViewModel
{
    private AutoJoinStatistics _stats;
    private ObservableCollection<string> _errors;

    public int TotalElementsProcessed => _stats.TotalElementsProcessed;
    public int SuccessfulJoins => _stats.SuccessfulJoins;
    public int SuccessfulUnjoins => _stats.SuccessfulUnjoins;
    public int TotalFailed => _stats.TotalFailed;
    public int SkippedElements => _stats.SkippedElements;
    /// <summary>
    /// F0 rounds to whole milliseconds, e.g. 1234.6 ms shows as "1235ms"; the text summary uses
    /// seconds instead.
    /// </summary>
    public string ExecutionTimeDisplay => $"{_stats.ExecutionTime.TotalMilliseconds:F0}ms";

    public ObservableCollection<string> Errors
    {
        get => _errors;
        set => _errors = value;
    }

    /// <summary>
    /// Reads the statistics' own error list, not the copied Errors collection, so changes to Errors
    /// don't affect this value.
    /// </summary>
    public Visibility HasErrors => _stats.Errors.Any()
        ? Visibility.Visible
        : Visibility.Collapsed;

    #region Text Properties (Localization)

    public string TitleText
    {
        get => _titleText;
        set => _titleText = value;
    }

    public string SummaryText
    {
        get => _summaryText;
        set => _summaryText = value;
    }

    public string StatisticsGroupText
    {
        get => _statisticsGroupText;
        set => _statisticsGroupText = value;
    }

    public string TotalProcessedText
    {
        get => _totalProcessedText;
        set => _totalProcessedText = value;
    }

    public string SuccessfulJoinsText
    {
        get => _successfulJoinsText;
        set => _successfulJoinsText = value;
    }

    public string SuccessfulUnjoinsText
    {
        get => _successfulUnjoinsText;
        set => _successfulUnjoinsText = value;
    }

    public string FailedOpsText
    {
        get => _failedOpsText;
        set => _failedOpsText = value;
    }

    public string SkippedElementsText
    {
        get => _skippedElementsText;
        set => _skippedElementsText = value;
    }

    public string ExecutionTimeText
    {
        get => _executionTimeText;
        set => _executionTimeText = value;
    }

    public string ErrorsGroupText
    {
        get => _errorsGroupText;
        set => _errorsGroupText = value;
    }

    public string CloseButtonText
    {
        get => _closeButtonText;
        set => _closeButtonText = value;
    }

    #endregion

    /// <summary>
    /// Each label is read from the language model once, when the view model is created, so a later
    /// language change only shows in a new instance.
    /// </summary>
    private string _titleText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.Title;
    private string _summaryText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.Summary;
    private string _statisticsGroupText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.StatisticsGroup;
    private string _totalProcessedText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.TotalProcessed;
    private string _successfulJoinsText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.SuccessfulJoins;
    private string _successfulUnjoinsText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.SuccessfulUnjoins;
    private string _failedOpsText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.FailedOps;
    private string _skippedElementsText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.SkippedElements;
    private string _executionTimeText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.ExecutionTime;
    private string _errorsGroupText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.ErrorsGroup;
    private string _closeButtonText = LanguageModel.Instance.ToolForm.AutoJoinForm.Statistics.CloseButton;

    public AutoJoinStatisticsViewModel(AutoJoinStatistics stats)
    {
        _stats = stats;
        // Snapshot of the error list at construction; errors added to the statistics afterwards
        // are not shown. A null stats argument throws NullReferenceException here.
        Errors = new ObservableCollection<string>(_stats.Errors);
    }
}

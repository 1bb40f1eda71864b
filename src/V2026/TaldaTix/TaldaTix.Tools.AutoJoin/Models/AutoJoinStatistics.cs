/*
 * Collects the counters of one auto-join run: elements processed, successful and failed joins and
 * unjoins, skipped elements, elapsed time and error messages. The totals are computed on each read
 * from the four join and unjoin counters. GetSummary turns the counters into a multi-line text
 * report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaldaTix.Tools.AutoJoin.Models;

public class AutoJoinStatistics
{
    private int _totalElementsProcessed;

    public int TotalElementsProcessed
    {
        get => _totalElementsProcessed;
        set => _totalElementsProcessed = value;
    }

    private int _successfulJoins;

    public int SuccessfulJoins
    {
        get => _successfulJoins;
        set => _successfulJoins = value;
    }

    private int _failedJoins;

    public int FailedJoins
    {
        get => _failedJoins;
        set => _failedJoins = value;
    }

    private int _successfulUnjoins;

    public int SuccessfulUnjoins
    {
        get => _successfulUnjoins;
        set => _successfulUnjoins = value;
    }

    private int _failedUnjoins;

    public int FailedUnjoins
    {
        get => _failedUnjoins;
        set => _failedUnjoins = value;
    }

    private int _skippedElements;

    public int SkippedElements
    {
        get => _skippedElements;
        set => _skippedElements = value;
    }

    private TimeSpan _executionTime;

    public TimeSpan ExecutionTime
    {
        get => _executionTime;
        set => _executionTime = value;
    }

    /// <summary>
    /// Starts as an empty list so Any and Count in GetSummary work before any error is recorded.
    /// </summary>
    private List<string> _errors = new List<string>();

    public List<string> Errors
    {
        get => _errors;
        set => _errors = value;
    }

    /// <summary>
    /// Skipped elements are not counted: 3 joins, 1 unjoin and 2 failed joins give TotalSuccess 4,
    /// TotalFailed 2 and TotalOperations 6.
    /// </summary>
    public int TotalSuccess => SuccessfulJoins + SuccessfulUnjoins;
    public int TotalFailed => FailedJoins + FailedUnjoins;
    public int TotalOperations => TotalSuccess + TotalFailed;

    public string GetSummary()
    {
        var sb = new StringBuilder();
        sb.AppendLine("=== Auto Join Statistics ===");
        sb.AppendLine($"Total elements processed: {TotalElementsProcessed}");
        sb.AppendLine($"Successful joins: {SuccessfulJoins}");
        sb.AppendLine($"Successful unjoins: {SuccessfulUnjoins}");
        // Failed joins and failed unjoins are reported together as a single number.
        sb.AppendLine($"Failed operations: {TotalFailed}");
        sb.AppendLine($"Skipped elements: {SkippedElements}");
        // Elapsed time is shown in seconds with two decimals, so 1500 ms prints as 1.50, formatted
        // with the current culture.
        sb.AppendLine($"Execution time: {ExecutionTime.TotalSeconds:F2} seconds");
        
        if (Errors.Any())
        {
            // Only the number of errors is printed, not the messages.
            sb.AppendLine($"Errors encountered: {Errors.Count}");
        }

        return sb.ToString();
    }
}

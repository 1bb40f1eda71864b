using System.Windows.Controls;

namespace TaldaTix.Controls;

/// <summary>Busy indicator: an indeterminate progress bar.</summary>
public class BsSpinner : ProgressBar
{
    public BsSpinner()
    {
        IsIndeterminate = true;
        Width = 120;
        Height = 6;
    }
}

using System.Windows.Controls;

namespace TaldaTix.Controls;

/// <summary>Busy indicator shown while something loads: an indeterminate bar.</summary>
public class BsSpinner : ProgressBar
{
    public BsSpinner()
    {
        IsIndeterminate = true;
        Width = 120;
        Height = 4;
    }
}

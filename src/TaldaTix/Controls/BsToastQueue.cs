using System.Collections.ObjectModel;

namespace TaldaTix.Controls;

/// <summary>
/// The messages a tool window shows its user one after another (newest last); the window lists them.
/// </summary>
public class BsToastQueue
{
    public ObservableCollection<string> Messages { get; } = new ObservableCollection<string>();

    public void Enqueue(string message)
    {
        if (!string.IsNullOrEmpty(message)) Messages.Add(message);
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace TaldaTix.Controls;

/// <summary>A toast: a short message, its tone and an optional action.</summary>
public sealed record BsToast(string Message, BsTone Tone, string ActionText, Action Action);

/// <summary>
/// The messages a tool window shows its user one after another (newest last); the window lists them.
/// A BsToastHost that listens shows each as a toast, a spacing after the one before.
/// </summary>
public class BsToastQueue
{
    private readonly Queue<BsToast> pending = new();
    private bool showing;

    public BsToastQueue() : this(TimeSpan.FromSeconds(3)) { }

    public BsToastQueue(TimeSpan spacing)
    {
        Spacing = spacing;
    }

    public ObservableCollection<string> Messages { get; } = new ObservableCollection<string>();

    public TimeSpan Spacing { get; }

    /// <summary>Raised when a toast is to be shown.</summary>
    public event Action<BsToast> Shown;

    public void Enqueue(string message) => Enqueue(message, BsTone.Info);

    public void Enqueue(string message, BsTone tone, string actionText = null, Action action = null)
    {
        if (string.IsNullOrEmpty(message)) return;
        Messages.Add(message);
        if (Shown == null) return;
        pending.Enqueue(new BsToast(message, tone, actionText, action));
        if (!showing) Next();
    }

    private async void Next()
    {
        showing = true;
        while (pending.Count > 0)
        {
            Shown?.Invoke(pending.Dequeue());
            await Task.Delay(Spacing);
        }
        showing = false;
    }
}

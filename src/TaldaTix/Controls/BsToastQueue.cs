using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace TaldaTix.Controls;

/// <summary>A toast: a short message, its tone and an optional action.</summary>
public sealed record BsToast(string Message, BsTone Tone, string ActionText, Action Action);

/// <summary>Toasts waiting to be shown; each is shown a spacing after the one before.</summary>
public sealed class BsToastQueue
{
    private readonly Queue<BsToast> pending = new();
    private readonly DispatcherTimer timer;

    public BsToastQueue(TimeSpan spacing)
    {
        timer = new DispatcherTimer { Interval = spacing };
        timer.Tick += (_, _) => Next();
    }

    public TimeSpan Spacing => timer.Interval;

    /// <summary>Raised when a toast is to be shown.</summary>
    public event Action<BsToast> Shown;

    public void Enqueue(string message, BsTone tone = BsTone.Info, string actionText = null, Action action = null)
    {
        pending.Enqueue(new BsToast(message, tone, actionText, action));
        if (!timer.IsEnabled) Next();
    }

    private void Next()
    {
        if (pending.Count == 0)
        {
            timer.Stop();
            return;
        }
        Shown?.Invoke(pending.Dequeue());
        timer.Start();
    }
}

using System.Threading;

namespace TaldaTix.Models.ModelessDialog;

/// <summary>
/// The request a modeless window leaves for its external event handler: the window makes it,
/// the handler takes it once Revit runs the event.
/// </summary>
public class Request
{
    private int _request = (int)RequestId.None;

    public RequestId Take()
    {
        return (RequestId)Interlocked.Exchange(ref _request, (int)RequestId.None);
    }

    public void Make(RequestId request)
    {
        Interlocked.Exchange(ref _request, (int)request);
    }
}

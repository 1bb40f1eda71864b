using System.Threading.Tasks;

namespace TaldaTix.Services.SignalR
{
    public class SignalRService
    {
        /// <summary>
        /// Closes the live connection to the main server on logout.
        /// No connection is opened anywhere in the add-in, so there is nothing to close.
        /// </summary>
        public static Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }
    }
}

/*
 * Keeps one shared client WebSocket connection, raises an event for each incoming text message,
 * and raises another for every connection state change. ConnectAsync opens the socket and starts a
 * background receive loop. That loop joins message fragments, and on socket or other errors it
 * hands off to a backoff reconnect that calls ConnectAsync again with the remembered URL.
 * DisconnectAsync cancels the shared token source so the loop stops without reconnecting, then
 * disposes the socket. The socket, token source, state and attempt counter are plain fields shared
 * by all these paths.
 */
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TaldaTix.Tools.MCPConnector.Models;

namespace TaldaTix.Tools.MCPConnector
{
    public class WebSocketService
    {
        private ClientWebSocket _webSocket;
        private CancellationTokenSource _cancellationTokenSource;
        private ConnectionState _state = ConnectionState.Disconnected;
        /// <summary>
        /// Counts reconnect tries since the last successful connect; ConnectAsync resets it and
        /// AttemptReconnectAsync stops once it reaches 3.
        /// </summary>
        private int _reconnectAttempts = 0;
        /// <summary>
        /// Remembered so that ConnectAsync() with no argument, as the reconnect path calls it,
        /// reuses the last URL.
        /// </summary>
        private string _lastUrl;

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public bool IsConnected => _webSocket?.State == WebSocketState.Open;
        public ConnectionState State => _state;

        private WebSocketService()
        {
        }

        /// <summary>
        /// A null url falls back to _lastUrl; if both are null it returns false without changing
        /// state. Any exception, including a malformed URL rejected by new Uri, is reported as
        /// Disconnected with the exception message appended, and the method returns false instead
        /// of throwing.
        /// </summary>
        public async Task<bool> ConnectAsync(string url = null)
        {
            if (url == null)
            {
                url = _lastUrl;
            }

            if (url == null)
            {
                return false;
            }

            _lastUrl = url;

            try
            {
                UpdateState(ConnectionState.Connecting, Strings.bca());
                
                // Dispose old WebSocket if exists
                if (_webSocket != null)
                {
                    _webSocket.Dispose();
                    _webSocket = null;
                }
                
                // Create new WebSocket and cancellation token
                _webSocket = new ClientWebSocket();
                _cancellationTokenSource = new CancellationTokenSource();
                
                await _webSocket.ConnectAsync(new Uri(url), _cancellationTokenSource.Token);
                
                UpdateState(ConnectionState.Connected, Strings.bcb());
                // Reset only after a successful connect, so a later failure again gets three tries
                // starting at a one-second delay.
                _reconnectAttempts = 0;

                // Start receiving messages
                _ = Task.Run(() => ReceiveMessagesAsync(_cancellationTokenSource.Token));

                return true;
            }
            catch (Exception ex)
            {
                UpdateState(ConnectionState.Disconnected, Strings.bcc() + ex.Message);
                return false;
            }
        }

        public async Task DisconnectAsync()
        {
            try
            {
                // Cancelling first makes the loop's pending ReceiveAsync end with
                // OperationCanceledException, and its handlers check this token, so no reconnect
                // starts.
                _cancellationTokenSource?.Cancel();

                if (_webSocket?.State == WebSocketState.Open)
                {
                    await _webSocket.CloseAsync(
                        WebSocketCloseStatus.NormalClosure,
                        Strings.bcd(),
                        CancellationToken.None
                    );
                }
            }
            catch (Exception)
            {
                // Ignore errors during close
            }
            finally
            {
                // Runs even when closing fails, so the state always ends as Disconnected with both
                // fields null, while _lastUrl is kept for a later ConnectAsync().
                _webSocket?.Dispose();
                _webSocket = null;
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
                UpdateState(ConnectionState.Disconnected, Strings.bce());
            }
        }

        public async Task SendAsync(string message)
        {
            // When not open, the message is dropped without notice; send errors are also
            // swallowed, so callers get no failure signal.
            if (_webSocket?.State != WebSocketState.Open) return;

            try
            {
                var buffer = Encoding.UTF8.GetBytes(message);
                await _webSocket.SendAsync(
                    new ArraySegment<byte>(buffer),
                    WebSocketMessageType.Text,
                    true,
                    _cancellationTokenSource.Token
                );
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The private constructor makes Instance the only way to get the service, and Lazy builds
        /// it once even on concurrent first access.
        /// </summary>
        static readonly Lazy<WebSocketService> _instance = new Lazy<WebSocketService>(() => new WebSocketService());
        public static WebSocketService Instance => _instance.Value;

        private async Task ReceiveMessagesAsync(CancellationToken token)
        {
            // Read chunks are 8 KB; longer messages are built up in the MemoryStream until
            // EndOfMessage.
            var buffer = new byte[8192];

            try
            {
                while (_webSocket?.State == WebSocketState.Open && !token.IsCancellationRequested)
                {
                    using (var ms = new MemoryStream())
                    {
                        WebSocketReceiveResult result;

                        do
                        {
                            result = await _webSocket.ReceiveAsync(
                                new ArraySegment<byte>(buffer),
                                token
                            );

                            // A close from the server ends the loop as Disconnected and does not
                            // attempt a reconnect.
                            if (result.MessageType == WebSocketMessageType.Close)
                            {
                                UpdateState(ConnectionState.Disconnected, Strings.bcf());
                                return;
                            }

                            ms.Write(buffer, 0, result.Count);
                        }
                        while (!result.EndOfMessage);

                        // Binary messages are read in full but discarded.
                        if (result.MessageType == WebSocketMessageType.Text)
                        {
                            var message = Encoding.UTF8.GetString(ms.ToArray());
                            OnMessageReceived(message);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancelled intentionally
            }
            catch (WebSocketException)
            {
                // Reconnects only when the failure was not caused by cancelling this connection's
                // token.
                if (!token.IsCancellationRequested)
                {
                    await AttemptReconnectAsync();
                }
            }
            catch (Exception)
            {
                if (!token.IsCancellationRequested)
                {
                    await AttemptReconnectAsync();
                }
            }
        }

        private async Task AttemptReconnectAsync()
        {
            // After three failed attempts it reports Disconnected and stops retrying.
            if (_reconnectAttempts >= 3)
            {
                UpdateState(ConnectionState.Disconnected, Strings.bcg());
                return;
            }

            UpdateState(ConnectionState.Reconnecting, Strings.bch() + (_reconnectAttempts + 1) + Strings.bci());

            // With _reconnectAttempts at 0, 1 and 2 the delay is 1000, 2000 and 4000 ms; the 30000
            // ms cap is never reached within three attempts.
            var delayMs = (int)Math.Min(1000 * Math.Pow(2, _reconnectAttempts), 30000);
            _reconnectAttempts++;

            try
            {
                // Wait before reconnecting
                await Task.Delay(delayMs);
                // A successful connect starts a new receive loop. A failure recurses, and because
                // the counter has grown, the recursion ends at the cap.
                if (!await ConnectAsync())
                {
                    await AttemptReconnectAsync();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread, which may be the background receive
        /// task.
        /// </summary>
        private void UpdateState(ConnectionState state, string message)
        {
            _state = state;
            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs
            {
                State = state,
                Message = message
            });
        }

        private void OnMessageReceived(string message)
        {
            // Timestamp is the local time when the event is raised, not when the frames arrived.
            MessageReceived?.Invoke(this, new MessageReceivedEventArgs
            {
                Message = message,
                Timestamp = DateTime.Now
            });
        }
    }

    /// <summary>
    /// Message holds text from Strings, with the exception message appended for connect failures.
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionState State { get; set; }
        public string Message { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public string Message { get; set; }
        public DateTime Timestamp { get; set; }
    }
}

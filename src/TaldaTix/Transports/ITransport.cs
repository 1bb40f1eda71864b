/*
 * Declares a transport that stores serialized objects by id, copies an object and its children to
 * another transport, and checks which ids exist. It reports progress and errors through callbacks
 * and carries a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TaldaTix.Models.Viral.Transports;

public interface ITransport
{
        string? TransportName { get; set; }
        CancellationToken CancellationToken { get; set; }
        Action<string, int> OnProgressAction { get; set; }
        Action<string, Exception> OnErrorAction { get; set; }
        void BeginWrite();
        void EndWrite();
        void SaveObject(string id, string serializedObject);
        void SaveObject(string id, ITransport sourceTransport);
        Task WriteComplete();
        string GetObject(string id);
        /// <summary>
        /// The optional callback takes an int, the child count; it defaults to null.
        /// </summary>
        Task<string> CopyObjectAndChildren(string id, ITransport targetTransport, Action<int>? onTotalChildrenCountKnown = default);
        Task<Dictionary<string, bool>> HasObjects(List<string> objectIds);
}

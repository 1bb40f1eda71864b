/*
 * Defines the JSON shapes of a command exchange: a request with an id, command name and optional
 * raw data, and a response that echoes the id with a success flag, result and error text.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TaldaTix.Tools.MCPConnector.Models;

/// <summary>Inbound command request.</summary>
public class MCPRequest
{
    [JsonPropertyName("requestId")]
    public string RequestId { get; set; }

    [JsonPropertyName("command")]
    public string Command { get; set; }

    /// <summary>
    /// A missing or null "data" field deserializes to null; otherwise the JSON stays unparsed until
    /// read.
    /// </summary>
    [JsonPropertyName("data")]
    public JsonElement? Data { get; set; }
}

/// <summary>Response sent back for a command request.</summary>
public class MCPResponse
{
    [JsonPropertyName("requestId")]
    public string RequestId { get; set; }

    [JsonPropertyName("success")]
    public bool Success { get; set; }

    /// <summary>
    /// Declared as object, so System.Text.Json serializes it by its runtime type.
    /// </summary>
    [JsonPropertyName("data")]
    public object Data { get; set; }

    [JsonPropertyName("error")]
    public string Error { get; set; }
}

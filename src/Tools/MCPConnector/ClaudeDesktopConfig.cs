/*
 * Registers the local Gipsy MCP endpoint under the key taldatix-revit in Claude Code's user file
 * and in each Claude Desktop config found: a Microsoft Store package copy and the classic AppData
 * copy. Each writer parses the existing JSON, replaces only its own entry under mcpServers and
 * writes the whole tree back indented, so other servers survive. The check and the writers share
 * IsCurrent, so a file whose entry already mentions the current URL is left untouched. Claude Code
 * failures are swallowed and show only as a false flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TaldaTix.Tools.MCPConnector
{
    /// <summary>
    /// Each flag is true only when that file was written on this call; a file that was already
    /// current also leaves it false.
    /// </summary>
    internal class ConfigWriteResults
    {
        public List<string> Errors { get; } = new List<string>();

        public bool ClaudeCode { get; set; }
        public bool Msix { get; set; }
        public bool Traditional { get; set; }
        public bool AnyWritten => ClaudeCode || Msix || Traditional;
    }

    internal static class ClaudeDesktopConfig
    {
        private const string ServerName = "taldatix-revit";

        internal static bool IsConfigured()
        {
            if (HasEntry(GetClaudeCodeMcpPath())) return true;
            return GetClaudeDesktopConfigPaths().Any(HasEntry);
        }

        internal static bool EnsureConfigured()
        {
            // False both when every file was already current and when every write failed;
            // IsConfigured tells the two apart.
            return EnsureConfiguredDetailed().AnyWritten;
        }

        internal static ConfigWriteResults EnsureConfiguredDetailed()
        {
            var results = new ConfigWriteResults();

            // Claude Code CLI (~/.claude/.mcp.json)
            results.ClaudeCode = WriteClaudeCodeConfig();

            // Claude Desktop - configure both MSIX store and traditional install
            foreach (var path in GetClaudeDesktopConfigPaths())
            {
                var (changed, error) = WriteClaudeDesktopConfigWithError(path);
                // The Store path is built under a Packages folder, so that substring decides which
                // flag the result goes to.
                if (path.Contains("Packages")) results.Msix = changed;
                else results.Traditional = changed;
                if (error != null)
                    results.Errors.Add($"{Path.GetDirectoryName(path)}: {error}");
            }

            return results;
        }

        private static string GetClaudeCodeMcpPath()
        {
            var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return Path.Combine(userProfile, ".claude", ".mcp.json");
        }

        private static string[] GetClaudeDesktopConfigPaths()
        {
            var paths = new List<string>();

            // MSIX / Microsoft Store
            try
            {
                var msixBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages");
                // Only the first Claude_* package folder is used; any error while probing is
                // swallowed so the classic path is still returned.
                var claudePackage = Directory.Exists(msixBase)
                    ? Directory.GetDirectories(msixBase, "Claude_*").FirstOrDefault()
                    : null;
                if (claudePackage != null)
                {
                    var msixPath = Path.Combine(claudePackage, "LocalCache", "Roaming", "Claude", "claude_desktop_config.json");
                    paths.Add(msixPath);
                }
            }
            catch { }

            // Traditional install
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Added even when it does not exist; the Desktop writer then reports the missing
            // directory instead of creating it.
            paths.Add(Path.Combine(appData, "Claude", "claude_desktop_config.json"));

            return paths.ToArray();
        }

        // Is this server registered AND pointing at the current MCP endpoint?
        private static bool HasEntry(string path)
        {
            if (!File.Exists(path)) return false;

            try
            {
                // A missing mcpServers section or entry yields null and so false; an unreadable
                // file or malformed JSON also gives false.
                return IsCurrent(JsonNode.Parse(File.ReadAllText(path))?["mcpServers"]?[ServerName]);
            }
            catch
            {
                return false;
            }
        }

        private static bool IsCurrent(JsonNode entry)
        {
            // A substring match on the serialized entry, so both entry shapes pass: the URL sits
            // under url for Claude Code and inside args for Desktop. An entry with another URL
            // fails and is rewritten.
            return entry != null && entry.ToJsonString().Contains(ServerUrl);
        }

        // Serializing the parsed tree writes every value with the JSON escaping rules,
        // so the registrations set by the user or by another tool come back intact.
        private static string ToIndentedJson(JsonNode node)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                    node.WriteTo(writer);
                // The writer is disposed first, so its buffered bytes are flushed into the stream
                // before they are read.
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        // Claude Code (CLI) reads user-scoped MCP servers from ~/.claude/.mcp.json.
        // Writes the Streamable HTTP transport Claude Code supports natively.
        private static bool WriteClaudeCodeConfig()
        {
            var configPath = GetClaudeCodeMcpPath();

            try
            {
                JsonNode config;
                if (File.Exists(configPath))
                {
                    config = JsonNode.Parse(File.ReadAllText(configPath)) ?? new JsonObject();
                    if (IsCurrent(config["mcpServers"]?[ServerName])) return false;
                }
                else
                {
                    // Unlike the Desktop writer, this one creates the .claude folder when it is
                    // missing.
                    Directory.CreateDirectory(Path.GetDirectoryName(configPath));
                    config = new JsonObject();
                }

                if (config["mcpServers"] == null)
                    config["mcpServers"] = new JsonObject();
                // Replaces only this server's entry, so other registrations in mcpServers are
                // kept.
                config["mcpServers"][ServerName] = new JsonObject
                {
                    ["type"] = "http",
                    ["url"] = ServerUrl
                };

                File.WriteAllText(configPath, ToIndentedJson(config));
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a root that is not a JSON object, is reported only as
                // false, without a message.
                return false;
            }
        }

        private static bool WriteClaudeDesktopConfig(string path)
        {
            return WriteClaudeDesktopConfigWithError(path).Changed;
        }

        private static (bool Changed, string Error) WriteClaudeDesktopConfigWithError(string path)
        {
            var dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir)) return (false, $"Directory not found: {dir}");

            try
            {
                JsonNode config;
                if (File.Exists(path))
                {
                    config = JsonNode.Parse(File.ReadAllText(path)) ?? new JsonObject();
                    // Already current means no write and no error, so this target's flag stays
                    // false.
                    if (IsCurrent(config["mcpServers"]?[ServerName])) return (false, null);
                }
                else
                {
                    config = new JsonObject();
                }

                if (config["mcpServers"] == null)
                    config["mcpServers"] = new JsonObject();

                config["mcpServers"][ServerName] = new JsonObject
                {
                    ["command"] = "npx",
                    ["args"] = new JsonArray("mcp-remote", ServerUrl, "--transport", "http-only")
                };

                File.WriteAllText(path, ToIndentedJson(config));
                return (true, null);
            }
            catch (Exception ex)
            {
                // The message is passed back so EnsureConfiguredDetailed can prefix it with the
                // folder and list it.
                return (false, ex.Message);
            }
        }

        private static readonly string ServerUrl = Gipsy.GipsyServer.McpUrl;
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.Json;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;

namespace TaldaTix.Tools.Updates;

/// <summary>The update subsystem without its windows: asks the main server for the newest
/// release, downloads its setup.exe and keeps it staged only when Authenticode trusts it, and
/// runs it (the setup.exe child) when Revit closes. The state lives in one JSON file under
/// %AppData%\TaldaTix\Updates; the child writes its result next to it.</summary>
internal static class UpdateService
{
    private const string Publisher = "TaldaTix";
    private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

    public static string Folder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TaldaTix", "Updates");
    private static string StatePath => Path.Combine(Folder, "state.json");
    private static string ResultPath => Path.Combine(Folder, "result.json");

    public static string CurrentVersion =>
        typeof(UpdateService).Assembly.GetName().Version?.ToString(3) ?? "0.0.0";

    /// <summary>The server's answer: the newest release and where its setup.exe is.</summary>
    public class Release
    {
        public string Version { get; set; }
        public bool Mandatory { get; set; }
        public string Notes { get; set; }
        public string Url { get; set; }
    }

    /// <summary>A verified setup.exe waiting for Revit to close.</summary>
    public class StagedUpdate
    {
        public string Version { get; set; }
        public bool Mandatory { get; set; }
        public string Notes { get; set; }
        public string SetupPath { get; set; }
    }

    /// <summary>What the setup.exe child wrote: installed | failed | staged.</summary>
    public class SetupResult
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }

    public class State
    {
        public bool ChecksOff { get; set; }
        public StagedUpdate Staged { get; set; }
        public bool InstallOnClose { get; set; }
        public string DeferredVersion { get; set; }
        public string NotifiedVersion { get; set; }
        public DateTime? NotifiedUtc { get; set; }
    }

    public static State Load()
    {
        try
        {
            if (File.Exists(StatePath))
                return JsonSerializer.Deserialize<State>(File.ReadAllText(StatePath), Json) ?? new State();
        }
        catch
        {
            // A broken state file is started over.
        }
        return new State();
    }

    public static void Update(Action<State> change)
    {
        State state = Load();
        change(state);
        Directory.CreateDirectory(Folder);
        File.WriteAllText(StatePath, JsonSerializer.Serialize(state));
    }

    /// <summary>The newest release when it is newer than this add-in, otherwise null.
    /// Throws when the server cannot be asked.</summary>
    public static Release Check()
    {
        RestClient client = new RestClient(UrlPathVariable.mainUrl);
        RestRequest request = new RestRequest("revitplugin/latest_version", Method.Get);
        request.AddQueryParameter("current", CurrentVersion);
        RestResponse response = client.Get(request);

        Release release = JsonSerializer.Deserialize<Release>(response.Content, Json);
        if (release == null || !System.Version.TryParse(release.Version, out Version latest))
            throw new InvalidOperationException("The update server gave no version.");
        return latest > System.Version.Parse(CurrentVersion) ? release : null;
    }

    /// <summary>Downloads the release's setup.exe and stages it when its signature is trusted;
    /// anything else is deleted and nothing is staged.</summary>
    public static StagedUpdate Stage(Release release)
    {
        Directory.CreateDirectory(Folder);
        string setupPath = Path.Combine(Folder, $"TaldaTix-{release.Version}-setup.exe");
        RestResponse response = new RestClient(release.Url).Get(new RestRequest());
        File.WriteAllBytes(setupPath, response.RawBytes);

        Authenticode.Result trust;
        try
        {
            trust = Authenticode.Check(setupPath, Publisher);
        }
        catch (Exception)
        {
            // No WinVerifyTrust here: nothing can be trusted.
            trust = Authenticode.Result.Invalid;
        }
        if (trust != Authenticode.Result.Trusted)
        {
            File.Delete(setupPath);
            return null;
        }

        StagedUpdate staged = new StagedUpdate
        {
            Version = release.Version,
            Mandatory = release.Mandatory,
            Notes = release.Notes,
            SetupPath = setupPath
        };
        Update(s =>
        {
            s.Staged = staged;
            s.InstallOnClose = false;
        });
        return staged;
    }

    /// <summary>Check and stage in one go: the staged update, or null when up to date.
    /// Throws when the server cannot be asked or its setup is not trusted.</summary>
    public static StagedUpdate CheckNow()
    {
        Release release = Check();
        if (release == null) return null;
        StagedUpdate staged = Load().Staged;
        return staged != null && staged.Version == release.Version && File.Exists(staged.SetupPath)
            ? staged
            : Stage(release) ?? throw new InvalidOperationException("The setup is not signed by " + Publisher + ".");
    }

    public static void Later(string version)
    {
        Update(s =>
        {
            s.DeferredVersion = version;
            s.InstallOnClose = false;
        });
    }

    public static void InstallOnClose()
    {
        Update(s => s.InstallOnClose = true);
    }

    /// <summary>The result the setup.exe child left behind, once; null when there is none.</summary>
    public static SetupResult TakeSetupResult()
    {
        if (!File.Exists(ResultPath)) return null;
        try
        {
            return JsonSerializer.Deserialize<SetupResult>(File.ReadAllText(ResultPath), Json);
        }
        catch
        {
            return null;
        }
        finally
        {
            File.Delete(ResultPath);
        }
    }

    /// <summary>On Revit's close: runs the staged setup.exe when it was asked for or is mandatory.</summary>
    public static void RunStaged()
    {
        State state = Load();
        StagedUpdate staged = state.Staged;
        if (staged == null || !(state.InstallOnClose || staged.Mandatory) || !File.Exists(staged.SetupPath))
            return;

        Process.Start(new ProcessStartInfo
        {
            FileName = staged.SetupPath,
            Arguments = $"/quiet /result \"{ResultPath}\"",
            UseShellExecute = false
        });
        Update(s =>
        {
            s.Staged = null;
            s.InstallOnClose = false;
        });
    }
}

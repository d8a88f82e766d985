using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

/// <summary>
/// A player at the game: each Play starts the host in a process of its own, types the commands and
/// returns the screens it printed; the saved progress is this session's own file.
/// </summary>
sealed class Session
{
    private readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    /// <summary>The player's log (standard error) of the last Play.</summary>
    public string Log { get; private set; }

    /// <summary>Saved progress of a player who has seen the tutorial.</summary>
    public void Seed(int stage, int level)
    {
        var user = JsonSerializer.Serialize(new { stage, level });
        File.WriteAllText(prefsFile, JsonSerializer.Serialize(new Dictionary<string, string> { ["KEY_TUTO"] = "1", ["KEY_USER_INFO"] = user }));
    }

    public (int stage, int level) Saved()
    {
        var prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(prefsFile));
        JsonElement user = JsonDocument.Parse(prefs["KEY_USER_INFO"]).RootElement;
        return (user.GetProperty("stage").GetInt32(), user.GetProperty("level").GetInt32());
    }

    /// <summary>The screen at start, then one a command.</summary>
    public string[] Play(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["PLAYERPREFS_FILE"] = prefsFile;
        using Process process = Process.Start(info);
        var log = process.StandardError.ReadToEndAsync();
        foreach (string command in commands)
        {
            process.StandardInput.WriteLine(command);
        }
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Log = log.Result;
        return output.Split("==== after ", StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>The board's lines of a screen.</summary>
    public static string Board(string screen)
    {
        int start = screen.IndexOf("board:");
        return screen.Substring(start, screen.IndexOf("picture:") - start);
    }
}

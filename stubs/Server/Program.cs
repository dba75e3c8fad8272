// The stand-in for the game's web server and GameSparks' backend: the command that runs it until killed.
using System.Globalization;

namespace StandInServer;

public static class Program
{
    public static async Task Main()
    {
        string Env(string name, string fallback) =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name)) ? fallback : Environment.GetEnvironmentVariable(name);
        int port = int.Parse(Env("SNAKE_PORT", "5080"), CultureInfo.InvariantCulture);
        double seconds = double.Parse(Env("SNAKE_MATCH_SECONDS", "20"), CultureInfo.InvariantCulture);
        var app = ServerHost.Start(port, Env("SNAKE_APP_VERSION", "1.0"), Env("SNAKE_COUNTRY", "India"), seconds);
        Console.WriteLine($"stand-in server on http://127.0.0.1:{port}");
        await app.WaitForShutdownAsync();
    }
}

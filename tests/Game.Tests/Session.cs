namespace Game.Tests;

// Starts the player's scene on a fresh data folder, with the time server answering on a loopback port.
static class Session
{
    static TimeServer server;

    public static Player Start(bool timeServer = true, string dataDir = null)
    {
        if (timeServer && server == null) server = TimeServer.Start();
        if (!timeServer) { server?.Dispose(); server = null; }
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + (server?.Port ?? FreePort()));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir ?? Directory.CreateTempSubdirectory("game").FullName);
        return Player.Start();
    }

    public static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // Boots to MainView on a fresh save: the disclaimer agreed, the any-key tap.
    public static Player Home()
    {
        var p = Start();
        p.Run("wait 3");
        p.Run("click ConfirmBtn");
        p.Run("click AnyKeyBtn");
        p.Run("wait 2");
        return p;
    }

    public static string Today => DateTime.Now.ToString("yyyyMMdd");

    // The text `screen` shows for the label whose path ends with `path`, or null.
    public static string Label(string screen, string path)
    {
        var m = System.Text.RegularExpressions.Regex.Match(screen, System.Text.RegularExpressions.Regex.Escape(path) + " label \"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }
}

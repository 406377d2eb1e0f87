// Stands in for the game's server when it runs alone: listens on the port of the packaged debug_local_server
// setting (xml/constants.xml, default 18088) until Ctrl+C. Optional arguments: port, seed file, download folder.
using System.Xml;

namespace GameServer;

public static class Program
{
    public static int DefaultPort(string constantsXml = null)
    {
        string path = constantsXml ?? Path.Combine(AppContext.BaseDirectory, "GameServerData", "xml", "constants.xml");
        if (File.Exists(path))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            string url = doc.DocumentElement.SelectSingleNode("debug_local_server")?.Attributes?["val"]?.Value;
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return uri.Port;
        }
        return 18088;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort();
        Server server = Server.Start(port, args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null);
        Console.WriteLine("GameServer listening on " + server.BaseUrl);
        using ManualResetEventSlim quit = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
        quit.Wait();
        server.Stop();
    }
}

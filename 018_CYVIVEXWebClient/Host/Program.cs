using System;
using System.IO;
using System.Threading;
using System.Web.Hosting;

namespace CYVIVEX.WebClient.Host
{
    /// <summary>
    /// Serves the web client (the site is the folder above this program's bin/) on http://127.0.0.1:PORT/ until ended.
    /// Usage: CYVIVEX.WebClient.Host.exe [port] (8090 if none).
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            string site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            var server = (SiteServer)ApplicationHost.CreateApplicationHost(typeof(SiteServer), "/", site);
            string prefix = "http://127.0.0.1:" + port + "/";
            server.Start(prefix);
            Console.WriteLine("Web client " + site + " on " + prefix);
            new ManualResetEvent(false).WaitOne();
            return 0;
        }
    }
}

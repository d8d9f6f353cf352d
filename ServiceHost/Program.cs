using System;
using System.Configuration;
using System.Threading;

namespace CYVIVEX.Service.Host
{
    /// <summary>
    /// Starts the web service on this machine and runs until stopped (Ctrl+C). The base address and the service
    /// settings (connection string, file storage, session management) come from the program's config file.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Uri baseAddress = new Uri(ConfigurationManager.AppSettings["BaseAddress"]);
            using (ManualResetEvent stopped = new ManualResetEvent(false))
            using (ServiceHosting hosting = new ServiceHosting(baseAddress))
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stopped.Set();
                };
                hosting.Open();
                Console.WriteLine("CYVIVEX web service running at {0}{1}, {0}{2}, {0}{3}, {0}{4}, {0}{5} (Ctrl+C stops).", baseAddress, ServiceHosting.ContentService, ServiceHosting.UsamService, ServiceHosting.PushService, ServiceHosting.WebContentService, ServiceHosting.PresetService);
                stopped.WaitOne();
            }
        }
    }
}

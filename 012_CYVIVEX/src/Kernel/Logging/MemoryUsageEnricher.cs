using System;
using System.Diagnostics;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace CYVIVEX.Kernel.Logging
{
    /// <summary>
    /// Adds the process's memory use (private bytes) as the "MemoryUsage" property to each log event.
    /// </summary>
    public class MemoryUsageEnricher : ILogEventEnricher
    {
        public const string PropertyName = "MemoryUsage";

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            long bytes;
            using (Process process = Process.GetCurrentProcess())
            {
                bytes = process.PrivateMemorySize64;
            }
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty(PropertyName, bytes));
        }
    }

    public static class MemoryUsageEnricherExtensions
    {
        /// <summary>
        /// Enriches log events with the process's memory use.
        /// </summary>
        public static LoggerConfiguration WithMemoryUsage(this LoggerEnrichmentConfiguration enrich)
        {
            if (enrich == null)
            {
                throw new ArgumentNullException(nameof(enrich));
            }
            return enrich.With<MemoryUsageEnricher>();
        }
    }
}

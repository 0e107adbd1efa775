// Stands in for the maker's Bridge client framework, which can't be had: its diagnostics log.
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Logging
{
    /// <summary>
    /// The event source that the Bridge's clients log to.
    /// </summary>
    [EventSource(Name = "Ixvevo-Bridge-Diagnostics")]
    public sealed class DiagnosticsEventSource : EventSource
    {
        public static readonly DiagnosticsEventSource Log = new DiagnosticsEventSource();
    }
}

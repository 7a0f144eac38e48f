/*
 * Contract for log settings: display level, vertical offset and typed lookup by key.
 */
using Oblafen.Log;

namespace Oblafen.Applications.Log;
public interface ILogConfig {
    public Level DisplayLogLevel { get; set; }
    public double VerticalOffsetValue { get; set; }
    T GetValue<T>(string key);
}

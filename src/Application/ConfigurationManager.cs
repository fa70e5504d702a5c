/*
 * Reads named settings from IConfiguration and caches them in a static, lock-guarded dictionary
 * that all instances share. GetValue looks in the cache first. On a miss it reads either a
 * connection string, for names ending in "ConnectionString", or a key under the "JalreZa" section.
 * It then caches the result, or a sentinel when nothing was configured, so later calls for that
 * name skip configuration. SetValue writes into the same cache, so it overrides configured values.
 */
using JalreZa.Application;
using JalreZa.Data;
using Microsoft.Extensions.Configuration;
using IConfigurationManager = JalreZa.Application.IConfigurationManager;
using System.Threading;

namespace JalreZa.WasmClient.Application;

public sealed class ConfigurationManager : IConfigurationManager
{
    private const string ConnectionStringSuffix = "ConnectionString";

    /// <summary>
    /// Static, so readers and writers from every instance take this one lock; reads share it and
    /// writes are exclusive.
    /// </summary>
    private static readonly ReaderWriterLockSlim _lock = new();
    private static readonly Dictionary<string, object> _values = new();
    /// <summary>
    /// Marks a name that was looked up but not configured; compared by reference.
    /// </summary>
    private static readonly object _unsetValue = new();

    private IConfiguration _configuration;

    public ConfigurationManager(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public T GetValue<T>(string name)
    {
        return GetValue<T>(name, EmptyValues.Get<T>());
    }

    public T GetValue<T>(string name, T defaultValue)
    {

        // The cache read and write take the lock separately, so two threads that miss together may
        // both read configuration and both store a result.
        if (!TryGetValue<T>(name, defaultValue, out var value))
        {
            bool set = TryGetSetting<T>(name, defaultValue, out value);
            // Stored as object so the sentinel and values of any T share one dictionary; on a
            // miss, the caller's defaultValue is returned but never cached.
            SetValue<object>(name, set ? value! : _unsetValue);
        }

        return value;
    }

    public void SetValue<T>(string name, T value)
    {
        _lock.EnterWriteLock();

        try
        {
            _values[name] = value!;
        }
        finally
        {
            _lock.ExitWriteLock();
        }
    }

    private bool TryGetSetting<T>(string name, T defaultValue, out T value)
    {
        // is connection string
        if (name.EndsWith(ConnectionStringSuffix))
        {
            // Drops the 16-character suffix, so "DefaultConnectionString" looks up the connection
            // string named "Default".
            string cnxName = name[0..^ConnectionStringSuffix.Length];
            string? setting = _configuration.GetConnectionString(cnxName);
            var hasValue = !string.IsNullOrEmpty(setting);
            // The cast through object succeeds only when T is string, so names with this suffix
            // must be requested as string.
            value = hasValue ? (T)(object)setting! : defaultValue;

            return hasValue;
        }
        else
        {
            var section = _configuration.GetSection("JalreZa");
            var setting = section.GetSection(name);
            // An empty value counts as missing, so the name is cached as unset and defaultValue is
            // returned.
            var hasValue = setting.Exists() && !string.IsNullOrEmpty(setting.Value);
            // Converts the raw string to T through the configuration binder.
            value = hasValue ? section.GetValue<T>(name) : defaultValue;

            return hasValue;
        }
    }

    private bool TryGetValue<T>(string name, T defaultValue, out T value)
    {
        bool found = false;
        _lock.EnterReadLock();

        try
        {
            found = _values.TryGetValue(name, out var objValue);
            // A cached sentinel still returns true, with the caller's defaultValue, so GetValue
            // does not reread configuration.
            value = found && !_unsetValue.Equals(objValue) ? (T)objValue! : defaultValue!;
        }
        finally
        {
            _lock.ExitReadLock();
        }

        return found;
    }
}

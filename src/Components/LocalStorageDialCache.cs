/*
 * Caches dial objects in browser local storage: each dial is serialized, GZip-compressed and
 * stored under its own GUID key, and an XML index document stored under the "DialCache" key maps a
 * code plus a set of name/value parameters to that key. The constructor loads the index
 * synchronously and replaces it with an empty one when it cannot be parsed or its Version differs
 * from the configured ApplicationVersion. Lookups and changes of the index are made while holding
 * a one-slot semaphore, and each change is written back to storage. Storage and serialization
 * failures are swallowed, so callers see a miss or a write that did not stick rather than an
 * exception.
 */
using JalreZa.Caching;
using JalreZa.Data;
using JalreZa.Serialization;
using JalreZa.Services;
using JalreZa.Tools;
using Blazored.LocalStorage;
using Microsoft.Extensions.Configuration;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace JalreZa.WasmClient.Components
{
    public class LocalStorageDialCache : ISolidDialCache
    {
        /// <summary>
        /// DialCache is both the storage key of the index and its root element name; the index has
        /// the shape DialCache[Version] &gt; Dial[Code, Id] &gt; Parameters &gt; Parameter[Name,
        /// Value].
        /// </summary>
        private const string DialCache = "DialCache";
        private const string Code = "Code";
        private const string Id = "Id";
        private const string Parameters = "Parameters";
        private const string Name = "Name";
        private const string Value = "Value";
        private const string Dial = "Dial";
        private const string Parameter = "Parameter";
        private const string Version = "Version";

        /// <summary>
        /// Null only until the constructor returns; every path through
        /// CreateCacheMetadataIfEligible that does not throw assigns it.
        /// </summary>
        private XDocument? _dialCacheMetadata;
        /// <summary>
        /// One holder at a time and not reentrant, so code that holds it calls
        /// SaveCacheMetadataAsync directly instead of SaveAsync, which would wait on it again.
        /// </summary>
        private readonly SemaphoreSlim _lock;
        private readonly ILocalStorageService _asyncLocalStorageService;
        /// <summary>
        /// The synchronous service is used only by the constructor and GetDial; every other member
        /// uses the asynchronous one.
        /// </summary>
        private readonly ISyncLocalStorageService _syncLocalStorageService;

        public LocalStorageDialCache(ILocalStorageService asyncLocalStorageService, ISyncLocalStorageService syncLocalStorageService)
        {
            _asyncLocalStorageService = asyncLocalStorageService;
            _syncLocalStorageService = syncLocalStorageService;
            _dialCacheMetadata = null;
            _lock = new SemaphoreSlim(1, 1);
            CreateCacheMetadataIfEligible();
        }

        /// <summary>
        /// Returns null when the lock is busy, when no index entry matches, when the stored item is
        /// absent, or when reading, decompressing or deserializing fails or the result is not an
        /// IDial.
        /// </summary>
        public IDial? GetDial(string code, Parameter[] parameters)
        {
            // The lock guards only the index lookup; reading and decompressing the stored bytes
            // happen outside it. A blocking wait would hold the browser's only thread while a set
            // or remove awaits under the lock, so a held lock reads as a miss.
            if (!_lock.Wait(0))
                return null;

            XElement? e;
            try
            {
                e = FindDialElement(code, parameters);
            }
            finally
            {
                _lock.Release();
            }

            if (e == null)
                return null;

            string? dialId = e.Attribute(Id)?.Value;
            if (!_syncLocalStorageService.ContainKey(dialId))
                return null;

            try
            {
                // The bytes are the GZip output written by SetDialAsync, so they are decompressed
                // before the formatter reads them.
                using (var stream = new MemoryStream(_syncLocalStorageService.GetItem<byte[]>(dialId)))
                using (var compression = new GZipStream(stream, CompressionMode.Decompress))
                    return ServiceProvider.GetService<ISerializationFormatter>().Deserialize(compression) as IDial;
            }
            catch
            {
            }

            // Reached only after an exception above has been swallowed.
            return null;
        }

        public async Task<IDial?> GetDialAsync(string code, Parameter[] parameters)
        {
            // Unlike GetDial, this waits for the lock, so a lookup that overlaps a set or remove
            // sees the index as it is after that call finishes.
            await _lock.WaitAsync();

            XElement? e;
            try
            {
                e = FindDialElement(code, parameters);
            }
            finally
            {
                _lock.Release();
            }

            if (e == null)
                return null;

            string? dialId = e.Attribute(Id)?.Value;
            if (!await _asyncLocalStorageService.ContainKeyAsync(dialId))
                return null;

            try
            {
                var bytes = await _asyncLocalStorageService.GetItemAsync<byte[]>(dialId);
                await using (var stream = new MemoryStream(bytes))
                await using (var compression = new GZipStream(stream, CompressionMode.Decompress))
                    return ServiceProvider.GetService<ISerializationFormatter>().Deserialize(compression) as IDial;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// An existing entry for the same code and parameters keeps its Id, so the new bytes
        /// overwrite the old item. A new entry gets a fresh GUID, and the index is saved before the
        /// item is written; if the item write then fails, the entry points at a missing key, which
        /// the Get methods treat as a miss.
        /// </summary>
        public async Task SetDialAsync(string code, IDial dial, Parameter[] parameters)
        {
            await _lock.WaitAsync();

            try
            {
                var element = FindDialElement(code, parameters);
                string dialId = string.Empty;
                if (element != null)
                {
                    dialId = element.Attribute(Id)?.Value;
                }

                if (element == null)
                {
                    dialId = Guid.NewGuid().ToString();
                    var elements = new List<XObject>
                    {
                        new XAttribute(Code, code),
                        new XAttribute(Id, dialId!)
                    };
                    // With no parameters no Parameters element is written, which is exactly what
                    // FindDialElement checks for when it looks up a parameterless dial.
                    if (parameters.Length != 0)
                    {
                        elements.Add(new XElement(Parameters,
                            from i in parameters
                            select new XElement(Parameter,
                                new XAttribute(Name, i.Name),
                                new XAttribute(Value, i.Value))));
                    }
                    _dialCacheMetadata.Root?.Add(new XElement(Dial, elements));
                    try
                    {
                        // If this save fails, the entry stays in the in-memory index and is
                        // persisted by the next save that succeeds.
                        await SaveCacheMetadataAsync();
                    }
                    catch { }
                }

                byte[] bytes;
                await using (MemoryStream buffer = new MemoryStream())
                {
                    await using (var compression = new GZipStream(buffer, CompressionMode.Compress))
                        ServiceProvider.GetService<ISerializationFormatter>().Serialize(compression, dial);

                    // The GZip stream was disposed just above, which writes its final block and
                    // footer into buffer and also closes buffer; MemoryStream.ToArray still
                    // returns the contents of a closed stream.
                    bytes = buffer.ToArray();
                }

                try
                {
                    await _asyncLocalStorageService.SetItemAsync(dialId, bytes);
                }
                catch { }
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Removes every entry with this code, whatever its parameters, together with each entry's
        /// stored item, then saves the index once.
        /// </summary>
        public async Task RemoveDialAsync(string code)
        {
            await _lock.WaitAsync();

            try
            {
                // Materialized with ToArray because the loop removes these elements from the tree
                // it would otherwise still be enumerating.
                var elements = _dialCacheMetadata.Root?.Elements()
                    .Where(i => i.Attribute(Code)?.Value == code)
                    .ToArray();
                // Null only when the index has no root element.
                if (elements == null)
                    return;

                foreach (var element in elements)
                {
                    string? dialId = element.Attribute(Id)?.Value;
                    if (await _asyncLocalStorageService.ContainKeyAsync(dialId))
                        await _asyncLocalStorageService.RemoveItemAsync(dialId);

                    element.Remove();
                }

                try
                {
                    await SaveCacheMetadataAsync();
                }
                catch { }
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Persists the in-memory index; a failure to save is ignored.
        /// </summary>
        public async Task SaveAsync()
        {
            if (_dialCacheMetadata == null)
            {
                return;
            }

            await _lock.WaitAsync();
            try
            {
                await SaveCacheMetadataAsync();
            }
            catch
            {
                return;
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Callers must hold the lock. Returns the first Dial in document order whose Code matches
        /// and whose stored parameters contain every requested pair; extra stored parameters do not
        /// prevent a match. For example, a request for a=1 matches an entry stored with a=1 and
        /// b=2, but a request for a=1 and c=3 does not.
        /// </summary>
        private XElement? FindDialElement(string code, IReadOnlyCollection<Parameter> parameters)
        {
            if (parameters.Count == 0)
            {
                return _dialCacheMetadata.Root?.Elements()
                .FirstOrDefault(i => i.Attribute(Code)?.Value == code
                    && i.Element(Parameters) == null);
            }

            return _dialCacheMetadata.Root?.Elements()
                .FirstOrDefault(i =>
                {
                    if (i.Attribute(Code)?.Value != code)
                        return false;

                    XElement parametersElement = i.Element(Parameters);
                    if (parametersElement == null)
                        return false;

                    foreach (var parameter in parameters)
                    {
                        string name = parameter.Name;
                        // The match is on the exact attribute text, so the value is converted with
                        // XmlConvert to compare against the text stored when the entry was
                        // written.
                        string value = XmlConvert.ToString(parameter.Value);
                        if (parametersElement.Elements().FirstOrDefault(p
                            => p.Attribute(Name)?.Value == name && p.Attribute(Value)?.Value == value) == null)
                            return false;
                    }

                    return true;
                });
        }

        /// <summary>
        /// For example, with a stored Version of "1.2" and a configured version of "1.3", each item
        /// named by an Id attribute is removed, then the index item, and a new empty index carrying
        /// "1.3" is used. An index that fails to parse is left in storage until the next save
        /// replaces it.
        /// </summary>
        private void CreateCacheMetadataIfEligible()
        {
            bool keepStoredIndex = false;

            string? appVer = ApplicationContext.ConfigurationManager.GetValue<string>("ApplicationVersion");
            if (_syncLocalStorageService.ContainKey(DialCache))
            {
                try
                {
                    _dialCacheMetadata = XDocument.Parse(_syncLocalStorageService.GetItemAsString(DialCache));
                    keepStoredIndex = true;
                }
                catch { }

                if (keepStoredIndex)
                {
                    // Compared as strings, so any difference, not only a newer version, discards
                    // the stored index.
                    if (_dialCacheMetadata.Root?.Attribute(Version)?.Value != appVer)
                    {
                        keepStoredIndex = false;

                        // The dial items it referenced are removed with the index item.
                        try
                        {
                            foreach (XAttribute dialId in _dialCacheMetadata.Root!.Elements().Attributes(Id))
                                _syncLocalStorageService.RemoveItem(dialId.Value);
                            _syncLocalStorageService.RemoveItem(DialCache);
                        }
                        catch { }
                    }
                }
            }

            if (!keepStoredIndex)
            {
                _dialCacheMetadata = XDocument.Parse($"<{DialCache} {Version}=\"{appVer}\" />");
            }
        }

        /// <summary>
        /// Writes the whole index as one string; it takes no lock, so callers must already hold it.
        /// </summary>
        private async Task SaveCacheMetadataAsync()
        {
            await _asyncLocalStorageService.SetItemAsStringAsync(DialCache, _dialCacheMetadata.ToString());
        }
    }
}

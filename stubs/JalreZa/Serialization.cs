// Stand-in for the JalreZa framework (the maker's, not to be had here): the serialization formatter,
// with one implementation that writes dials as JSON, and the text form of XML values.
using System.Text.Json;
using System.Xml.Linq;
using JalreZa.Tools;

namespace JalreZa.Serialization;

public interface ISerializationFormatter
{
    void Serialize(Stream stream, object graph);

    object Deserialize(Stream stream);
}

public class DialSerializationFormatter : ISerializationFormatter
{
    public void Serialize(Stream stream, object graph) => JsonSerializer.Serialize(stream, (Dial)graph);

    public object Deserialize(Stream stream) => JsonSerializer.Deserialize<Dial>(stream);
}

public static class XmlConvert
{
    /// <summary>
    /// The text that an XML attribute holds for the value.
    /// </summary>
    public static string ToString(object value) => new XAttribute(nameof(value), value).Value;
}

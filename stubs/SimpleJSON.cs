// Stand-in for the SimpleJSON library: a read-only node over System.Text.Json, which does the
// parsing and the escaping of a JSONString. A missing key or index gives a node that equals null,
// with Value "" and Count 0.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>An empty text parses to null.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            using var document = JsonDocument.Parse(text);
            return new JSONNode(document.RootElement.Clone());
        }
    }

    public class JSONNode
    {
        readonly JsonElement? element;

        internal JSONNode(JsonElement? element)
        {
            this.element = element;
        }

        JsonValueKind Kind => element?.ValueKind ?? JsonValueKind.Undefined;

        public JSONNode this[string key] =>
            new JSONNode(Kind == JsonValueKind.Object && element.Value.TryGetProperty(key, out var value) ? value : (JsonElement?)null);

        public JSONNode this[int index] =>
            new JSONNode(Kind == JsonValueKind.Array && index >= 0 && index < Count ? element.Value[index] : (JsonElement?)null);

        public int Count => Kind == JsonValueKind.Array ? element.Value.GetArrayLength() : Kind == JsonValueKind.Object ? element.Value.EnumerateObject().Count() : 0;

        /// <summary>The bare text: a string without its quotes, anything else as JSON.</summary>
        public string Value =>
            Kind == JsonValueKind.String ? element.Value.GetString() : Kind == JsonValueKind.Undefined || Kind == JsonValueKind.Null ? "" : element.Value.GetRawText();

        public bool AsBool => Kind == JsonValueKind.True || Kind == JsonValueKind.String && bool.TryParse(Value, out var b) && b;

        public double AsDouble => double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0;

        public static explicit operator string(JSONNode node) => node?.Value;

        public static explicit operator int(JSONNode node) => (int)(node?.AsDouble ?? 0);

        public static bool operator ==(JSONNode node, object other)
        {
            bool missing = ReferenceEquals(node, null) || node.Kind == JsonValueKind.Undefined || node.Kind == JsonValueKind.Null;
            if (other == null)
            {
                return missing;
            }
            return other is string text ? !ReferenceEquals(node, null) && node.Value == text : ReferenceEquals(node, other);
        }

        public static bool operator !=(JSONNode node, object other) => !(node == other);

        public override bool Equals(object obj) => this == obj;

        public override int GetHashCode() => Value.GetHashCode();

        /// <summary>JSON text, so a string keeps its quotes.</summary>
        public override string ToString() => element?.GetRawText() ?? "";
    }

    /// <summary>A string value; ToString gives it quoted and escaped, as JSON text.</summary>
    public class JSONString : JSONNode
    {
        public JSONString(string value) : base(JsonSerializer.SerializeToElement(value))
        {
        }
    }
}

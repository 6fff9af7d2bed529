// Stands in for System.Json's JsonValue (the package is not served here): a parsed JSON value,
// its string indexer, its JSON text and its conversions, handed on to Newtonsoft.Json's JToken.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Json
{
    public abstract class JsonValue
    {
        internal readonly JToken token;

        internal JsonValue(JToken token)
        {
            this.token = token;
        }

        public static JsonValue Parse(string jsonString)
        {
            return Wrap(JToken.Parse(jsonString));
        }

        // A JSON null is a null JsonValue, as callers test for it.
        internal static JsonValue Wrap(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
                return null;
            if (token is JObject jObject)
                return new JsonObject(jObject);
            return new JsonToken(token);
        }

        public virtual JsonValue this[string key]
        {
            get { throw new InvalidOperationException("The indexer by name is only valid on a JSON object, not on " + token.Type + "."); }
        }

        // The JSON text: a string value keeps its quotes.
        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }

        public static implicit operator string(JsonValue value)
        {
            return value == null ? null : (string)value.token;
        }

        public static implicit operator bool(JsonValue value)
        {
            return (bool)Token(value);
        }

        public static implicit operator long(JsonValue value)
        {
            return (long)Token(value);
        }

        public static implicit operator int(JsonValue value)
        {
            return (int)Token(value);
        }

        public static implicit operator double(JsonValue value)
        {
            return (double)Token(value);
        }

        static JToken Token(JsonValue value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            return value.token;
        }

        sealed class JsonToken : JsonValue
        {
            internal JsonToken(JToken token) : base(token) { }
        }
    }

    // Stands in for System.Json's JsonObject: a JSON object read by member name.
    public class JsonObject : JsonValue
    {
        internal JsonObject(JObject jObject) : base(jObject) { }

        // A name the object lacks throws, as a dictionary lookup does.
        public override JsonValue this[string key]
        {
            get
            {
                if (!((JObject)token).TryGetValue(key, out JToken value))
                    throw new KeyNotFoundException("The JSON object has no member '" + key + "'.");
                return Wrap(value);
            }
        }
    }
}

// Stand-in for SimpleJSON's reading side (JSON.Parse, JSONNode, JSONArray), parsing with System.Text.Json.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Wrap(string.IsNullOrEmpty(aJSON) ? null : JsonNode.Parse(aJSON));
		}
	}

	// A missing key, an index out of range and a JSON null are all a node with nothing in it: it equals null,
	// reads as "", 0 and false, and has no children.
	public class JSONNode
	{
		readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		internal static JSONNode Wrap(JsonNode n)
		{
			return n is JsonArray ? new JSONArray(n) : new JSONNode(n);
		}

		public JSONNode this[string aKey]
		{
			get { JsonObject o = node as JsonObject; return Wrap(o != null && o.ContainsKey(aKey) ? o[aKey] : null); }
		}

		public JSONNode this[int aIndex]
		{
			get { JsonArray a = node as JsonArray; return Wrap(a != null && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null); }
		}

		public int Count
		{
			get
			{
				if (node is JsonArray) return ((JsonArray)node).Count;
				if (node is JsonObject) return ((JsonObject)node).Count;
				return 0;
			}
		}

		// A string's text, a number's or bool's literal, a container's JSON text.
		public string Value
		{
			get
			{
				if (node == null) return "";
				if (node is JsonValue && node.GetValueKind() == JsonValueKind.String) return node.GetValue<string>();
				return node.ToJsonString();
			}
		}

		public double AsDouble
		{
			get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0; }
		}

		public int AsInt
		{
			get { return (int)AsDouble; }
		}

		public bool AsBool
		{
			get { bool b; return bool.TryParse(Value, out b) ? b : AsInt != 0; }
		}

		public JSONArray AsArray
		{
			get { return this as JSONArray ?? new JSONArray(new JsonArray()); }
		}

		public override string ToString()
		{
			return node == null ? "null" : node.ToJsonString();
		}

		public static implicit operator string(JSONNode d)
		{
			return (object)d == null ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			bool an = (object)a == null || a.node == null;
			bool bn = b == null || (b is JSONNode && ((JSONNode)b).node == null);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonNode node) : base(node)
		{
		}
	}
}

// Stand-in for the SimpleJSON code that the privacy plug-in bundles (outside code; the plug-in's own
// JSONBinaryTag.cs stays in src/PolicySimpleJSON/). Compiled with the game, beside that file's namespace.
/*
 * The parsed privacy-server reply: JSON.Parse reads a JSON text (System.Text.Json does the parsing and
 * throws on a malformed text); a node's string indexer gives the named member or null, and a node
 * converts to its string value.
 */
using System.Text.Json;

namespace PolicySimpleJSON
{
    public class JSONNode
    {
        private readonly JsonElement element;

        public JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement value))
                    return new JSONNode(value);
                return null;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            if (node == null)
                return null;
            return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
                return new JSONNode(document.RootElement.Clone());
        }
    }
}

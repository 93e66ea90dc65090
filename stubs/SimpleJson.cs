// Stand-in for the SimpleJson package (not served): a JSON object and array that write themselves as JSON.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson {

	public class JsonObject : Dictionary<string, object> {
		public override string ToString() {
			return JsonSerializer.Serialize( this );
		}
	}

	public class JsonArray : List<object> {
		public JsonArray() {
		}

		public JsonArray( int capacity ) : base( capacity ) {
		}
	}
}

#if UNITY_5_4_OR_NEWER || NET20
#define USING_ARRAYLIST
#endif

#if NETFX_CORE
#define  SIMPLE_JSON_TYPEINFO
#endif

#define SIMPLE_JSON_OBJARRAYINTERNAL
#define SIMPLE_JSON_READONLY_COLLECTIONS
#define SIMPLE_JSON_INOTIFYPROPERTYCHANGING

using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;

namespace SimpleJson {
    /// <summary>
    /// Represents the json array.
    /// </summary>
    [GeneratedCode("simple-json", "1.0.0"), System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonArray : System.Collections.Generic.List<object> {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleJson.JsonArray"/> class.
        /// </summary>
        public JsonArray() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleJson.JsonArray"/> class.
        /// </summary>
        /// <param name="capacity">The capacity of the json array.</param>
        public JsonArray(int capacity)
            : base(capacity) { }

        /// <summary>
        /// The json representation of the array.
        /// </summary>
        /// <returns>The json representation of the array.</returns>
        public override string ToString() {
            return SimpleJson.SerializeObject(this) ?? string.Empty;
        }
    }
}

// Stand-in for the JSON library Codeplex.Data.DynamicJson, which is not served by any registry.
// Only the members this program calls are here; parsing and writing are handed to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Codeplex.Data
{
    /// <summary>
    /// A parsed JSON object or array read through dynamic: json.name reads a member (JSON null
    /// gives null), json.name() tells whether it is present, json["key"] and json[0] index,
    /// foreach gives array elements or KeyValuePair&lt;string, object&gt; for an object.
    /// </summary>
    public class DynamicJson : DynamicObject, IEnumerable
    {
        private readonly JToken token;

        private DynamicJson(JToken token)
        {
            this.token = token;
        }

        public static dynamic Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                var token = JToken.ReadFrom(reader);
                // Text after the first value (a CSV line, say) is not JSON: the reader throws.
                while (reader.Read()) { }
                return ToValue(token);
            }
        }

        public static string Serialize(object obj)
        {
            return ToToken(obj).ToString(Formatting.None);
        }

        public bool IsDefined(string name)
        {
            return token is JObject o && o.ContainsKey(name);
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }

        public IEnumerator GetEnumerator()
        {
            if (token is JObject o)
            {
                return o.Properties().Select(p => new KeyValuePair<string, object>(p.Name, ToValue(p.Value))).GetEnumerator();
            }
            return token.Children().Select(ToValue).GetEnumerator();
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return TryGet(binder.Name, out result);
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = IsDefined(binder.Name);
            return args.Length == 0;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            if (indexes[0] is int i && token is JArray a && i >= 0 && i < a.Count)
            {
                result = ToValue(a[i]);
                return true;
            }
            return TryGet(indexes[0] as string, out result);
        }

        private bool TryGet(string name, out object result)
        {
            result = null;
            if (name == null || !IsDefined(name)) return false;
            result = ToValue(token[name]);
            return true;
        }

        private static object ToValue(JToken token)
        {
            return (token is JValue value) ? value.Value : new DynamicJson(token);
        }

        private static JToken ToToken(object obj)
        {
            switch (obj)
            {
                case null:
                    return JValue.CreateNull();
                case DynamicJson json:
                    return json.token.DeepClone();
                case string s:
                    return new JValue(s);
                case IDictionary dictionary:
                    var o = new JObject();
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        o[entry.Key.ToString()] = ToToken(entry.Value);
                    }
                    return o;
                case IEnumerable list:
                    return new JArray(list.Cast<object>().Select(ToToken));
            }
            var type = obj.GetType();
            if (type.IsPrimitive || obj is decimal)
            {
                return new JValue(obj);
            }
            var result = new JObject();
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    result[property.Name] = ToToken(property.GetValue(obj));
                }
            }
            return result;
        }
    }
}

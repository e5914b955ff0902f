using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace KPos.Tests.Midevel
{
    /// <summary>
    /// Stand-in of the cloud-config API (/open/api/certificate/curd/{query,save,update,delete}):
    /// rows kept per customer and table; a query returns the rows of params.table_name whose
    /// fields equal the other params, save adds rows with a new id (flow_id for subject lines),
    /// update and delete go by that id, or by sheet_id for a sheet's one base row sent without id.
    /// </summary>
    public sealed class CloudConfigStandIn : IDisposable
    {
        public readonly Dictionary<string, List<JObject>> Tables = new Dictionary<string, List<JObject>>();
        public LocalHttp Http { get; }
        long nextId = 1;

        public CloudConfigStandIn() { Http = new LocalHttp(Handle); }

        public void Add(string cust, string table, object row)
        {
            JObject o = JObject.FromObject(row);
            o[o.Property("flow_id") != null ? "flow_id" : "id"] = nextId++;
            Rows(cust, table).Add(o);
        }

        public List<JObject> Rows(string cust, string table)
        {
            string key = cust + "/" + table.ToLower();
            lock (Tables) { if (!Tables.ContainsKey(key)) Tables[key] = new List<JObject>(); return Tables[key]; }
        }

        string Handle(string path, string body)
        {
            JObject req = JObject.Parse(body);
            string op = path.Substring(path.LastIndexOf('/') + 1);
            if (op == "query")
            {
                JObject p = (JObject)req["params"];
                var rows = Rows((string)p["cust_id"], (string)p["table_name"]).Where(r => p.Properties()
                    .Where(c => c.Name != "table_name" && c.Name != "cust_id" && (string)c.Value != "" && r[c.Name] != null)
                    .All(c => (string)r[c.Name] == (string)c.Value));
                return new JArray(rows.Take((int)req["rows"])).ToString();
            }
            List<JObject> table = Rows((string)req["cust_id"], (string)req["table_name"]);
            foreach (JObject item in req["param_list"])
            {
                string key = item.Property("flow_id") != null ? "flow_id" : "id";
                if (op == "save") { item[key] = nextId++; table.Add(item); continue; }
                JObject old = table.FirstOrDefault(r => (long?)item[key] != null ? (long?)r[key] == (long?)item[key] : (string)r["sheet_id"] == (string)item["sheet_id"])
                    ?? throw new Exception("no row " + item);
                table.Remove(old);
                if (op == "update") table.Add(item);
            }
            return "{\"result\":\"ok\"}";
        }

        public void Dispose() { Http.Dispose(); }
    }
}

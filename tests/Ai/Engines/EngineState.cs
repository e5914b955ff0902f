// Test helper: what an AI engine stand-in keeps — the products synced to it, the confirmations it
// learned, what it was sent, and the product images it can point to (files of the image server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KPos.Tests.Ai.Engines
{
    public class EngineState
    {
        public List<KeyValuePair<string, string>> Products = new List<KeyValuePair<string, string>>();
        public Dictionary<string, int> Learned = new Dictionary<string, int>();
        public List<KeyValuePair<string, JObject>> Received = new List<KeyValuePair<string, JObject>>();
        public string ImageDir;
        public string ImageBaseUrl;

        /// <summary>Recognition: synced products, most often confirmed first, at most max.</summary>
        public List<KeyValuePair<string, string>> Rank(int max) =>
            Products.OrderByDescending(p => Learned.TryGetValue(p.Key, out var n) ? n : 0).Take(max).ToList();

        public bool Learn(string code)
        {
            if (Products.All(p => p.Key != code)) return false;
            Learned[code] = (Learned.TryGetValue(code, out var n) ? n : 0) + 1;
            return true;
        }

        public string ImageUrl(string code)
        {
            var file = ImageDir == null ? null : Directory.GetFiles(ImageDir, code + ".*").FirstOrDefault();
            return file == null ? null : ImageBaseUrl + "/" + Path.GetFileName(file);
        }

        public JObject LastSent(string key) => Received.LastOrDefault(r => r.Key == key).Value;

        public string Export(string dir, string name)
        {
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, name);
            File.WriteAllText(file, JsonConvert.SerializeObject(new { Products, Learned }));
            return file;
        }

        public void Import(string file)
        {
            var data = JObject.Parse(File.ReadAllText(file));
            Products = data["Products"].ToObject<List<KeyValuePair<string, string>>>();
            Learned = data["Learned"].ToObject<Dictionary<string, int>>();
        }
    }
}

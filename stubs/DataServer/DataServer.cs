// A small stand-in for the tool maker's database server (the PHP scripts that
// src/SqlNetConnector.cs calls), written for this project. It answers from what was sent
// to it, kept as XML files in its data folder, and is reached through the program's proxy
// setting: it also answers requests sent to it as an HTTP proxy, whatever their host.
// Usage: mono DataServer.exe [port=8085] [data folder=<exe dir>/data]
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace DataServer
{
    static class Program
    {
        static string dataDir;

        // Collections served by getXMLfromSQL: object name -> (file/root element, item element).
        static readonly Dictionary<string, string[]> Collections = new Dictionary<string, string[]>
        {
            { "ToolSetCollection", new[] { "ArrayOfSettingsClass", "SettingsClass" } },
            { "CalibrationSetCollection", new[] { "ArrayOfCalibrationSetClass", "CalibrationSetClass" } },
            { "FactoryConfigurationCollection", new[] { "ArrayOfFactoryConfigurationClass", "FactoryConfigurationClass" } },
            { "CalibrationDataCollection", new[] { "ArrayOfCalibrationDataClass", "CalibrationDataClass" } },
        };

        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            dataDir = Path.GetFullPath(args.Length > 1 ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            Directory.CreateDirectory(dataDir);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Console.WriteLine("DataServer listening on port " + port + ", data in " + dataDir);
            while (true)
            {
                HttpListenerContext c = listener.GetContext();
                int status; string text, type = "text/plain";
                Console.WriteLine(c.Request.HttpMethod + " " + c.Request.RawUrl + " HTTP/" + c.Request.ProtocolVersion);
                try { status = Handle(c.Request, out text, ref type); }
                catch (Exception e) { status = 500; text = "Error: " + e.Message; }
                Console.WriteLine("  -> " + status + " " + text.Split('\n')[0]);
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                try
                {
                    c.Response.StatusCode = status;
                    c.Response.ContentType = type + "; charset=utf-8";
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
                catch (Exception e) { Console.WriteLine("  reply failed: " + e.Message); }
            }
        }

        static int Handle(HttpListenerRequest req, out string text, ref string type)
        {
            string body;
            using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string script = req.Url.AbsolutePath.Split('/').Last();
            if (!script.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
            {
                // http://www.toolmaker.example/, the server root, anything that is not a script.
                text = "OK " + req.Url.Host;
                return 200;
            }
            var form = Form(req.Url.Query.TrimStart('?'));
            if (!(req.ContentType ?? "").Contains("xml"))
                foreach (var kv in Form(body)) form[kv.Key] = kv.Value;
            string v;
            switch (script.ToLowerInvariant())
            {
                case "getxmlfromsql.php":
                    // A getXMLfromSQL.txt in the data folder is the reply, as from a script that
                    // prints an error in place of the XML.
                    if (File.Exists(Path.Combine(dataDir, "getXMLfromSQL.txt")))
                    {
                        text = File.ReadAllText(Path.Combine(dataDir, "getXMLfromSQL.txt"));
                        return 200;
                    }
                    form.TryGetValue("object", out v);
                    if (v == "CalibrationDataClass")
                    {
                        // The last calibration record received, as <CalibrationDataClass><field>..</field>..</CalibrationDataClass>.
                        var last = Load("ArrayOfCalibrationDataClass").Elements().LastOrDefault();
                        text = Reply("CalibrationDataClass", null, last == null ? new XElement[0] : new[] { last });
                    }
                    else if (v != null && Collections.ContainsKey(v))
                        text = Reply(Collections[v][0], Collections[v][1], Load(Collections[v][0]).Elements());
                    else { text = "Error: unknown object '" + v + "'"; return 404; }
                    type = "text/xml";
                    return 200;
                case "toolsettosql.php": text = StoreSet("ArrayOfSettingsClass", body, false); return 200;
                case "toolsetchangesql.php": text = StoreSet("ArrayOfSettingsClass", body, true); return 200;
                case "calibrationsettosql.php": text = StoreSet("ArrayOfCalibrationSetClass", body, false); return 200;
                case "calibrationsetchangesql.php": text = StoreSet("ArrayOfCalibrationSetClass", body, true); return 200;
                case "factorysettosql.php": text = StoreSet("ArrayOfFactoryConfigurationClass", body, false); return 200;
                case "factorysetchangesql.php": text = StoreSet("ArrayOfFactoryConfigurationClass", body, true); return 200;
                case "tooldatatosql.php": text = StoreRecord("ToolData", body, "tool data"); return 200;
                case "calibrationdatatosql.php": text = StoreRecord("ArrayOfCalibrationDataClass", body, "calibration data"); return 200;
                case "existidfromsql.php":
                    if (!form.TryGetValue("id", out v) || v == "") { text = "Error: no id"; return 400; }
                    bool known = Load("Tools").Elements().Any(e => (string)e.Attribute("id") == v)
                        || Load("ToolData").Elements().Any(e => (string)e.Element("serialid") == v);
                    text = known ? "Exists: " + v : "Unknown id: " + v;
                    return known ? 200 : 404;
                case "newusertosql.php":
                    if (!form.TryGetValue("id", out v) || v == "") { text = "Error: no id"; return 400; }
                    var tools = Load("Tools");
                    tools.Elements().Where(e => (string)e.Attribute("id") == v).Remove();
                    tools.Add(new XElement("tool", new XAttribute("id", v),
                        new XAttribute("name", form.ContainsKey("name") ? form["name"] : ""),
                        new XAttribute("ver", form.ContainsKey("ver") ? form["ver"] : ""), Stamp()));
                    Save(tools);
                    text = "Success: tool " + v + " registered";
                    return 200;
                case "registerusertosql.php":
                    // Sign-in service stand-in: keeps the registration form, issues nothing.
                    if (form.Count == 0) { text = "Error: empty registration"; return 400; }
                    var users = Load("Registrations");
                    users.Add(new XElement("registration", Stamp(),
                        form.Select(kv => new XElement("field", new XAttribute("name", kv.Key), kv.Value))));
                    Save(users);
                    text = "Registration received";
                    return 200;
                case "getencrypted.php":
                    // Sign-in service stand-in: never produces an access code or key.
                    form.TryGetValue("login", out v);
                    bool registered = !string.IsNullOrEmpty(v)
                        && Load("Registrations").Elements().Any(reg => reg.Elements("field").Any(f => f.Value == v));
                    text = registered ? "registration of " + v + " is on file; this stand-in issues no access codes"
                        : "no access code for " + v;
                    return 200;
                default:
                    text = "Error: no script " + script;
                    return 404;
            }
        }

        /// <summary>
        /// Builds the getXMLfromSQL answer as a DataSet with an inline schema, so the connector's
        /// DataSet.ReadXml gets the right DataSet name and at least one table even when nothing is
        /// stored; its WriteXml then gives the XmlSerializer document LoadFromXML expects. With
        /// item == null the DataSet is one record: each field a simple-content table, written as
        /// &lt;root&gt;&lt;field&gt;value&lt;/field&gt;...&lt;/root&gt;. Stored items are flat (one
        /// element per field); attributes and nested elements are not carried over.
        /// </summary>
        static string Reply(string root, string item, IEnumerable<XElement> items)
        {
            var ds = new DataSet(root);
            if (item != null)
            {
                DataTable t = ds.Tables.Add(item);
                foreach (var f in items.SelectMany(i => i.Elements()))
                    if (!t.Columns.Contains(f.Name.LocalName)) t.Columns.Add(f.Name.LocalName);
                if (t.Columns.Count == 0) t.Columns.Add(item == "FactoryConfigurationClass" ? "name" : "Parameters_Name");
                foreach (var i in items)
                {
                    DataRow r = t.NewRow();
                    foreach (var f in i.Elements()) r[f.Name.LocalName] = f.Value;
                    t.Rows.Add(r);
                }
            }
            else
            {
                foreach (var f in items.SelectMany(i => i.Elements()))
                {
                    if (ds.Tables.Contains(f.Name.LocalName)) continue;
                    DataTable t = ds.Tables.Add(f.Name.LocalName);
                    t.Columns.Add(f.Name.LocalName + "_Text").ColumnMapping = MappingType.SimpleContent;
                    t.Rows.Add(f.Value);
                }
                // Nothing stored: one empty table, written as <root />.
                if (ds.Tables.Count == 0) ds.Tables.Add("serialid").Columns.Add("serialid_Text").ColumnMapping = MappingType.SimpleContent;
            }
            using (var ms = new MemoryStream())
            {
                ds.WriteXml(ms, XmlWriteMode.WriteSchema);
                return new UTF8Encoding(false).GetString(ms.ToArray()).TrimStart('\uFEFF');
            }
        }

        static string Key(XElement e)
        {
            return ((string)e.Element("Parameters_Name") ?? (string)e.Element("name") ?? "").Trim();
        }

        /// <summary>ToSQL adds a set whose name is new; ChangeSQL replaces the set with the same name.</summary>
        static string StoreSet(string store, string body, bool change)
        {
            XElement posted;
            try { posted = XElement.Parse(body); }
            catch (Exception e) { return "Error: bad XML: " + e.Message; }
            var items = posted.Elements().ToList();
            if (items.Count == 0) return "Error: no set in the request";
            var all = Load(store);
            var done = new List<string>();
            foreach (var it in items)
            {
                string key = Key(it);
                var same = all.Elements().Where(e => Key(e) == key).ToList();
                if (change && same.Count == 0) return "Error: no set named '" + key + "' to change";
                if (!change && same.Count > 0) return "Error: a set named '" + key + "' exists already";
                if (change) { same[0].ReplaceWith(new XElement(it)); same.Skip(1).Remove(); }
                else all.Add(new XElement(it));
                done.Add(key);
            }
            Save(all);
            return "Success: " + (change ? "changed " : "added ") + string.Join(", ", done);
        }

        /// <summary>Keeps a posted tool or calibration record (with its serialid and results).</summary>
        static string StoreRecord(string store, string body, string what)
        {
            XElement posted;
            try { posted = XElement.Parse(body); }
            catch (Exception e) { return "Error: bad XML: " + e.Message; }
            var it = posted.Elements().FirstOrDefault();
            string id = it == null ? null : (string)it.Element("serialid");
            if (string.IsNullOrWhiteSpace(id)) return "Error: no serialid in the " + what;
            var all = Load(store);
            all.Add(new XElement(it));
            Save(all);
            return "Success: " + what + " of " + id.Trim() + " stored";
        }

        static XAttribute Stamp() { return new XAttribute("received", DateTime.Now.ToString("s")); }

        static XElement Load(string store)
        {
            string path = Path.Combine(dataDir, store + ".xml");
            return File.Exists(path) ? XDocument.Load(path).Root : new XElement(store);
        }

        static void Save(XElement root)
        {
            string path = Path.Combine(dataDir, root.Name.LocalName + ".xml");
            new XDocument(root).Save(path + ".new");
            if (File.Exists(path)) File.Delete(path);
            File.Move(path + ".new", path);
        }

        static Dictionary<string, string> Form(string s)
        {
            var d = new Dictionary<string, string>();
            foreach (var p in s.Split('&').Where(p => p.Length > 0))
            {
                var kv = p.Split(new[] { '=' }, 2);
                d[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            return d;
        }
    }
}

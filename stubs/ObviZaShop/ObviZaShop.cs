// Stand-in for the online shop's SOAP API (namespace http://schemas.obviza.com/api/soap/v1/, served at
// /api/soap/v1/Service.php), which cannot be had here. It answers the getSync and modify calls
// that ObviZa.SynchronizationService makes, over a catalogue it keeps in memory: per kind, the sync id with the shop's id,
// the hash and the item as sent. A plain HTTP listener that reads the XML by local names, because
// Mono's WCF client writes the body root unqualified and the header fields as usernameField and
// passwordField, and reads only replies whose body root is unqualified.
// Run: mono ObviZaShop.exe <port> <user> <password>; every change is printed on stdout, and a GET
// on the same address lists the catalogue held.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ObviZaShop
{
  public class Shop : IDisposable
  {
    public class Item { public int Id; public string Hash; public XElement Data; }

    static readonly XNamespace Api = "http://schemas.obviza.com/api/soap/v1/";
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    // In the order of the reply types' elements.
    static readonly string[] Kinds = { "Category", "Manufacturer", "ProductClass", "ProductClassAttribute", "ProductClassAttributeValue", "ProductAttributeValue", "Product" };

    public readonly Dictionary<string, Dictionary<string, Item>> Catalog = Kinds.ToDictionary(k => k, k => new Dictionary<string, Item>());
    public TextWriter Output = Console.Out;
    readonly HttpListener listener = new HttpListener();
    readonly string user, password;
    int lastId;

    public Shop(int port, string user, string password)
    {
      this.user = user;
      this.password = password;
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/api/soap/v1/");
      listener.Start();
      new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
      new Shop(int.Parse(args[0]), args[1], args[2]);
      Console.WriteLine("ObviZa shop stand-in at http://127.0.0.1:{0}/api/soap/v1/Service.php", args[0]);
      Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose() { listener.Close(); }

    void Serve()
    {
      while (listener.IsListening)
      {
        HttpListenerContext context;
        try { context = listener.GetContext(); } catch (Exception) { return; }
        lock (Catalog)
        {
          int status = 200;
          string reply;
          try
          {
            if (context.Request.HttpMethod == "GET") reply = Dump();
            else reply = Envelope(Answer(XDocument.Load(context.Request.InputStream), ref status));
          }
          catch (Exception e) { status = 500; reply = Envelope(Fault("s:Server", e.Message)); }
          byte[] bytes = Encoding.UTF8.GetBytes(reply);
          context.Response.StatusCode = status;
          context.Response.ContentType = "text/xml; charset=utf-8";
          context.Response.OutputStream.Write(bytes, 0, bytes.Length);
          context.Response.Close();
        }
      }
    }

    XElement Answer(XDocument request, ref int status)
    {
      XElement header = request.Descendants().FirstOrDefault(e => e.Name.LocalName == "scSoapApiRequestHeader");
      XElement body = request.Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
      if (Value(header, "Username", "usernameField") != user || Value(header, "Password", "passwordField") != password)
      {
        status = 500;
        Output.WriteLine("refused: wrong user or password");
        return Fault("s:Client", "Wrong user name or password");
      }
      if (body.Name.LocalName == "scSoapApiSyncRequest") return GetSync(body);
      if (body.Name.LocalName == "scSoapApiModifyRequest") return Modify(body);
      status = 500;
      return Fault("s:Client", "Unknown operation " + body.Name.LocalName);
    }

    // INSERT for an unknown sync id, UPDATE when the hash differs, nothing when it is equal; with
    // ReturnNonSynced, DELETE for the held items of each kind sent that were not sent (a kind with
    // no item in the request is left alone: the XML cannot tell it from a kind not asked for).
    XElement GetSync(XElement request)
    {
      bool returnNonSynced = Value(request, "ReturnNonSynced") == "true";
      XElement reply = new XElement("scSoapApiSyncResponse");
      foreach (string kind in Kinds)
      {
        Dictionary<string, Item> held = Catalog[kind];
        List<string> sent = new List<string>();
        foreach (XElement info in Children(request, kind + "SyncInfo"))
        {
          string syncId = Value(info, kind + "SyncId");
          sent.Add(syncId);
          Item item;
          if (!held.TryGetValue(syncId, out item)) reply.Add(Result(kind, "SyncInfoResult", syncId, 0, "INSERT"));
          else if (item.Hash != Value(info, "HashCode")) reply.Add(Result(kind, "SyncInfoResult", syncId, item.Id, "UPDATE"));
        }
        if (returnNonSynced && sent.Count > 0)
          foreach (var pair in held.Where(p => !sent.Contains(p.Key)))
            reply.Add(Result(kind, "SyncInfoResult", pair.Key, pair.Value.Id, "DELETE"));
      }
      return reply;
    }

    // Applies each operation and answers per item; an item that names a key the shop does not
    // hold, an INSERT of a held sync id, or an UPDATE/DELETE of an item not held is refused.
    XElement Modify(XElement request)
    {
      XElement reply = new XElement("scSoapApiModifyResponse");
      foreach (string kind in Kinds)
      {
        Dictionary<string, Item> held = Catalog[kind];
        foreach (XElement operationElement in Children(request, kind + "Operation"))
        {
          string operation = Value(operationElement, "Operation");
          XElement entity = Children(operationElement, kind).First();
          XElement syncInfo = Children(entity, kind + "SyncInfo").FirstOrDefault();
          string syncId = Value(syncInfo, kind + "SyncId");
          string idText = Value(entity, kind + "Id");
          Item item = idText != null ? held.Values.FirstOrDefault(i => i.Id.ToString() == idText) : null;
          if (item == null && syncId != null) held.TryGetValue(syncId, out item);
          string error = null;
          if (operation == "INSERT" && item != null) error = kind + " '" + syncId + "' is held already";
          else if (operation != "INSERT" && item == null) error = kind + " '" + (syncId ?? idText) + "' is not held";
          else if (operation != "DELETE") error = MissingReference(entity);

          if (error == null)
          {
            if (operation == "DELETE") held.Remove(held.First(p => p.Value == item).Key);
            else
            {
              if (item == null) held[syncId] = item = new Item { Id = ++lastId };
              item.Hash = Value(syncInfo, "HashCode");
              item.Data = entity;
            }
            Output.WriteLine("{0} {1} '{2}' id {3}{4}", operation, kind, syncId, item.Id, operation == "DELETE" ? "" : ": " + Describe(entity));
          }
          else Output.WriteLine("{0} {1} refused: {2}", operation, kind, error);
          reply.Add(Result(kind, "OperationResult", syncId, item == null ? 0 : item.Id, operation,
            new XElement(Api + "OperationStatusCode", error == null ? "SUCCESS" : "FAILURE"),
            new XElement(Api + "OperationStatusMessage", error ?? "")));
        }
      }
      return reply;
    }

    // A key (CategoryKey, ProductClassAttributeKey, ...) holds KindSyncId or KindId; an empty or
    // blank key names nothing.
    string MissingReference(XElement entity)
    {
      foreach (XElement key in entity.Descendants().Where(e => e.Name.LocalName.EndsWith("Key")))
      {
        XElement reference = key.Elements().FirstOrDefault();
        if (reference == null || reference.Value.Trim() == "") continue;
        string name = reference.Name.LocalName;
        bool bySyncId = name.EndsWith("SyncId");
        string kind = name.Substring(0, name.Length - (bySyncId ? 6 : 2));
        Dictionary<string, Item> held;
        if (!Catalog.TryGetValue(kind, out held)) return "unknown key " + name;
        if (bySyncId ? !held.ContainsKey(reference.Value) : !held.Values.Any(i => i.Id.ToString() == reference.Value))
          return key.Name.LocalName + " names " + kind + " '" + reference.Value + "', which is not held";
      }
      return null;
    }

    public string Dump()
    {
      StringBuilder text = new StringBuilder();
      foreach (string kind in Kinds)
        foreach (var pair in Catalog[kind])
          text.AppendFormat("{0} '{1}' id {2}: {3}\n", kind, pair.Key, pair.Value.Id, Describe(pair.Value.Data));
      return text.ToString();
    }

    // The item's values as sent, without its ids and hash.
    public static string Describe(XElement entity)
    {
      return string.Join(", ", entity.Elements().Where(e => !e.Name.LocalName.EndsWith("SyncInfo") && e.Name.LocalName != entity.Name.LocalName + "Id")
        .Select(e => e.Name.LocalName + "=" + string.Join("/", e.DescendantsAndSelf().Where(d => !d.HasElements).Select(d => d.Value))));
    }

    static XElement Result(string kind, string type, string syncId, int id, string operation, params object[] more)
    {
      return new XElement(Api + kind + type, new XElement(Api + kind + "SyncId", syncId), new XElement(Api + kind + "Id", id), new XElement(Api + "Operation", operation), more);
    }

    static XElement Fault(string code, string message)
    {
      return new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", message));
    }

    static string Envelope(XElement body)
    {
      return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", body)).ToString(SaveOptions.DisableFormatting);
    }

    static IEnumerable<XElement> Children(XElement parent, string localName)
    {
      return parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(e => e.Name.LocalName == localName);
    }

    static string Value(XElement parent, params string[] localNames)
    {
      XElement child = localNames.SelectMany(n => Children(parent, n)).FirstOrDefault();
      return child == null ? null : child.Value;
    }
  }
}

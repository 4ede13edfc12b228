using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using ObviZaShop;
using Xunit;

namespace Sync.Tests
{
    // Each test runs a copy of build/WarehouseObviZaSynchronization as its own mono process, over a
    // sample warehouse made by stubs/warehouse-db/setup.py in a temporary folder, against the shop
    // stand-in started here.
    public class SyncJobTests : IDisposable
    {
        static readonly string Root = FindRoot();
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder, copy and shop.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "sync-tests-" + Guid.NewGuid().ToString("N"));
        readonly string exe, url;
        readonly Shop shop;

        public SyncJobTests()
        {
            exe = Path.Combine(temp, "exe", "WarehouseObviZaSynchronization.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            // The build is copied so changes to its config file stay in the temporary folder.
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "build", "WarehouseObviZaSynchronization")))
                File.Copy(file, Path.Combine(temp, "exe", Path.GetFileName(file)));
            Start("python3", Quote(Path.Combine(Root, "stubs", "warehouse-db", "setup.py")) + " " + Quote(Path.Combine(temp, "wh")));
            // Port 0 lets the system pick a free port; the listener is stopped so the shop can
            // bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port;
            shop = new Shop(port, "shop", "secret") { Output = TextWriter.Null };
        }

        public void Dispose()
        {
            shop.Dispose();
            Directory.Delete(temp, true);
        }

        [Fact]
        public void HttpSwitchWritesAddressAndCredentialsIntoTheConfigFile()
        {
            string config = exe + ".config";
            string before = File.ReadAllText(config);
            // Without -http the config file is left exactly as it was.
            Run("-user:shop", "-password:secret");
            Assert.Equal(before, File.ReadAllText(config));

            Run("-http:" + url, "-user:shop", "-password:secret");

            XDocument saved = XDocument.Load(config);
            // The endpoint is the given base address plus the SOAP path.
            Assert.Equal(url + "/api/soap/v1/Service.php", (string)saved.Descendants("endpoint").Single().Attribute("address"));
            XElement adapter = saved.Descendants("obviZaAdapter").Single();
            Assert.Equal(new[] { "shop", "secret" }, new[] { (string)adapter.Attribute("username"), (string)adapter.Attribute("password") });
        }

        [Fact]
        public void SyncSendsTheGroupsCatalogueInOrderAndUpdatesAChangedGood()
        {
            // The config file names another shop: the sync goes to the one its own -http names.
            Run("-http:http://127.0.0.1:1", "-user:shop", "-password:secret");
            Sync("1,2,3,4");

            // The shop numbers items as it takes them, so the ids show the order of the kinds.
            string[] order = { "Manufacturer", "ProductClass", "ProductClassAttribute", "Category", "Product", "ProductAttributeValue" };
            Assert.Equal(new[] { 4, 4, 8, 4, 5, 8 }, order.Select(kind => shop.Catalog[kind].Count));
            for (int i = 1; i < order.Length; i++)
                Assert.True(shop.Catalog[order[i - 1]].Values.Max(item => item.Id) < shop.Catalog[order[i]].Values.Min(item => item.Id), order[i]);
            Shop.Item juice = shop.Catalog["Product"]["3"];
            Assert.Contains("ProductPrice=2.8,", Shop.Describe(juice.Data));

            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(temp, "wh", "Warehouse.db")))
            {
                connection.Open();
                // PriceOut2 of good 3 is what the shop shows as ProductPrice, 2.8 before and 2.95
                // after.
                SqliteCommand command = new SqliteCommand("UPDATE Goods SET PriceOut2 = @price WHERE ID = @id", connection);
                command.Parameters.AddWithValue("@price", 2.95);
                command.Parameters.AddWithValue("@id", 3);
                command.ExecuteNonQuery();
            }
            Sync("1,2,3,4");

            // The same item object, with the count still 5, shows the change was sent as an update
            // rather than a new insert.
            Assert.Same(juice, shop.Catalog["Product"]["3"]);
            Assert.Contains("ProductPrice=2.95,", Shop.Describe(juice.Data));
            Assert.Equal(5, shop.Catalog["Product"].Count);
        }

        [Fact]
        public void RefusedCredentialsAndItemsAreLoggedAndLeftUnsynchronised()
        {
            string output = Run("-http:" + url, "-user:shop", "-password:wrong", "-sync", "-agent:Warehouse", "-groups:1,2,3,4");

            Assert.Contains("|ERROR|", output);
            Assert.Contains("Wrong user name or password", output);
            // Start already asserted exit code 0, so a refused login still ends normally, with
            // nothing in the shop.
            Assert.All(shop.Catalog.Values, held => Assert.Empty(held));

            // Group 2 (Drinks) without its parent group: the shop refuses the category, then the
            // goods in it and their values, and takes the rest.
            output = Sync("2");

            Assert.Contains("|WARN|", output);
            Assert.Contains("INSERT failed for Category", output);
            Assert.Contains("INSERT failed for Product ", output);
            Assert.Empty(shop.Catalog["Category"]);
            Assert.Empty(shop.Catalog["Product"]);
            Assert.Empty(shop.Catalog["ProductAttributeValue"]);
            Assert.Equal(4, shop.Catalog["Manufacturer"].Count);
        }

        string Sync(string groups)
        {
            return Run("-http:" + url, "-user:shop", "-password:secret", "-sync", "-agent:Warehouse", "-groups:" + groups);
        }

        string Run(params string[] args)
        {
            return Start("mono", Quote(exe) + " " + string.Join(" ", args.Select(Quote)));
        }

        string Start(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            // Keeps the program's registry inside this test's folder, apart from other runs.
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(temp, "reg");
            using (Process process = Process.Start(start))
            {
                // Both streams are read before waiting, so a full pipe cannot block the child.
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                // After two minutes the process is killed; the second wait makes sure it has
                // exited before ExitCode and the output are read.
                if (!process.WaitForExit(120000)) process.Kill();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, program + " failed: " + output.Result + error.Result);
                return output.Result + error.Result;
            }
        }

        static string Quote(string value)
        {
            return "\"" + value + "\"";
        }

        static string FindRoot()
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(SyncJobTests).Assembly.CodeBase).LocalPath);
            while (!File.Exists(Path.Combine(dir, "All.slnx"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}

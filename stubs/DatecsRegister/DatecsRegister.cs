// Stand-in for the Datecs DP-500+ cash register in online mode, which can't be had here: the TCP end
// that the JalreTia plug-in DatecsDP500PlusOnline connects to. It listens on 127.0.0.1 at the
// port given, answers the plug-in's open and close requests of each set, and, once the plug-in has
// opened the sale and program sets, sends the register's requests for one receipt: a look-up of each
// item (by code, or by barcode when it has 8 digits or more), a sold line with the code and price of
// each answer, free sales on a section, the payment and the close of the receipt. It prints each frame
// it gets.
// Frames as the plug-in builds and parses them: [LEN][SET][COP][EXTRA][LOGN][ERR][data], LEN counting
// the bytes after itself; data is text in UTF-8 (set the section's ServerEncoding to UTF-8), fields
// separated by ';' at the places the plug-in reads them (the others are left empty), numbers with a
// decimal point.
// Run: mono DatecsRegister.exe <port> <item>[:<qtty>] ... [free:<section>:<sum>] ... [pay:<amount>]
// (no items: read from stdin).
// It exits when the plug-in closes the sale connection (the section is stopped).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DatecsRegister
{
  public class Register : IDisposable
  {
    const byte Sale = 0x01, Program = 0x05;
    const byte OpenSet = 0x01, CloseSet = 0x02, ItemInfo = 0x04, ByCode = 0x81, ByBarcode = 0x84, ItemSold = 0x80, ItemSoldToDepartment = 0x93, Payment = 0x88, CloseReceipt = 0x92;
    const string ECRID = "1";

    public TextWriter Output = Console.Out;
    /// <summary>The wait in ms after each sold line and the payment, which get no answer; 0 sends the next frame at once.</summary>
    public int Pause = 300;
    /// <summary>Answers the sale set's open one byte short, so that the plug-in does not take the session.</summary>
    public bool RefuseSale;
    /// <summary>Sends the last byte of each request apart, a moment later, as the network may deliver it.</summary>
    public bool LastByteApart;
    public readonly ManualResetEvent SaleOpen = new ManualResetEvent(false), SaleClosed = new ManualResetEvent(false);
    readonly TcpListener listener;
    readonly BlockingCollection<byte[]> answers = new BlockingCollection<byte[]>();
    readonly List<Socket> sockets = new List<Socket>();
    Socket sale;
    int receipt = 1, operation;

    public Register(int port)
    {
      listener = new TcpListener(IPAddress.Loopback, port);
      listener.Start();
      new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port
    {
      get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public static void Main(string[] args)
    {
      using (Register register = new Register(int.Parse(args[0])))
      {
        Console.WriteLine("Datecs DP-500+ stand-in at 127.0.0.1:{0}", args[0]);
        string[] input = args.Length > 1 ? args.Skip(1).ToArray() : Console.In.ReadToEnd().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        register.SaleOpen.WaitOne();
        register.Run(input);
        register.SaleClosed.WaitOne();
      }
    }

    /// <summary>One receipt of the items (code or barcode, ":qtty" when not 1), free sales ("free:section:sum")
    /// and the payment ("pay:amount", else the total); gives the fields of each item's answer, null if refused.</summary>
    public List<string[]> Run(IEnumerable<string> input)
    {
      List<string[]> found = new List<string[]>();
      double total = 0, money = -1;
      foreach (string word in input)
      {
        string[] parts = word.Split(':');
        if (parts[0] == "pay")
        {
          money = Number(parts[1]);
          continue;
        }
        if (parts[0] == "free")
        {
          Sell(parts[1], Number(parts[2]), 1, ItemSoldToDepartment);
          total += Number(parts[2]);
          continue;
        }
        string[] item = LookUp(parts[0]);
        found.Add(item);
        if (item == null)
          continue;
        double price = Number(item[4]), qtty = parts.Length > 1 ? Number(parts[1]) : 1;
        Sell(item[0], price, qtty);
        total += price * qtty;
      }
      Pay(total, money < 0 ? total : money);
      Close();
      return found;
    }

    public string[] LookUp(string code)
    {
      Send(Sale, code.Length >= 8 ? ByBarcode : ByCode, ECRID + ";;" + code + ";0;1;");
      byte[] answer = Answer();
      return answer[2] == ItemInfo ? Data(answer).Split(';') : null;
    }

    public void Sell(string code, double price, double qtty, byte cop = ItemSold)
    {
      operation++;
      Send(Sale, cop, string.Format(CultureInfo.InvariantCulture, "{0};;{1};{2:0.00};{3:0.###};;;{4};{5};", ECRID, code, price, qtty, receipt, operation));
      Thread.Sleep(Pause);
    }

    public void Pay(double sum, double money)
    {
      Send(Sale, Payment, string.Format(CultureInfo.InvariantCulture, "{0};;0;;;;;{1};;;{2:0.00};{3:0.00};", ECRID, receipt, sum, money));
      Thread.Sleep(Pause);
    }

    /// <summary>Closes the receipt and waits for the plug-in's answer (its request to delete the items).</summary>
    public void Close()
    {
      Send(Sale, CloseReceipt, ECRID + ";;;;;;;" + receipt + ";");
      Answer();
      receipt++;
      operation = 0;
    }

    byte[] Answer()
    {
      byte[] answer;
      if (!answers.TryTake(out answer, 30000))
        throw new TimeoutException("no answer from the program");
      return answer;
    }

    void Send(byte set, byte cop, string data)
    {
      byte[] frame = Frame(set, cop, 1, Encoding.UTF8.GetBytes(data));
      if (!LastByteApart)
        sale.Send(frame);
      else
      {
        sale.Send(frame, frame.Length - 1, SocketFlags.None);
        Thread.Sleep(100);
        sale.Send(frame, frame.Length - 1, 1, SocketFlags.None);
      }
    }

    static byte[] Frame(byte set, byte cop, byte logN, byte[] data)
    {
      return new byte[] { (byte)(data.Length + 5), set, cop, 0, logN, 0 }.Concat(data).ToArray();
    }

    static string Data(byte[] frame)
    {
      return Encoding.UTF8.GetString(frame, 6, frame.Length - 6);
    }

    static double Number(string text)
    {
      return double.Parse(text, CultureInfo.InvariantCulture);
    }

    void Accept()
    {
      try
      {
        while (true)
        {
          Socket socket = listener.AcceptSocket();
          lock (sockets)
            sockets.Add(socket);
          new Thread(() => Serve(socket)) { IsBackground = true }.Start();
        }
      }
      catch (Exception)
      {
      }
    }

    void Serve(Socket socket)
    {
      try
      {
        byte[] frame;
        while ((frame = Read(socket)) != null)
        {
          Output.WriteLine("got SET {0:X2} COP {1:X2}: {2}", frame[1], frame[2], Data(frame));
          if (frame[2] == OpenSet || frame[2] == CloseSet)
          {
            byte[] answer = Frame(frame[1], frame[2], frame[4], new byte[0]);
            socket.Send(answer, RefuseSale && frame[1] == Sale && frame[2] == OpenSet ? answer.Length - 1 : answer.Length, SocketFlags.None);
            if (frame[1] == Program && frame[2] == OpenSet)
            {
              sale = socket;
              SaleOpen.Set();
            }
          }
          else
            answers.Add(frame);
        }
      }
      catch (Exception)
      {
      }
      if (socket == sale)
        SaleClosed.Set();
    }

    static byte[] Read(Socket socket)
    {
      byte[] length = new byte[1];
      if (socket.Receive(length) == 0)
        return null;
      byte[] frame = new byte[length[0] + 1];
      frame[0] = length[0];
      for (int read = 1, n; read < frame.Length; read += n)
        if ((n = socket.Receive(frame, read, frame.Length - read, SocketFlags.None)) == 0)
          return null;
      return frame;
    }

    public void Dispose()
    {
      listener.Stop();
      lock (sockets)
        foreach (Socket socket in sockets)
          socket.Close();
    }
  }
}

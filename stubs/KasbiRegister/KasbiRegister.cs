// Stand-in for the cash registers of two JalreTia plug-ins, which can't be had here: the KASBI-02K in
// online mode (plug-in Kasbi_02K_Online) and the KASBI-03M in offline mode (plug-in KASBI_03M_Offline), each on a serial line. It
// opens the far end of the pseudo-terminal pair whose near end is the plug-in's COM port, speaks the
// plug-in's framing as the plug-in builds and reads it, and prints each frame it gets. Names are in
// windows-1251 (set the section's ServerEncoding to it).
// 02k: [00][LEN][NR][CMD][data][SUM]; LEN counts the bytes from itself to the end of the data, NR is the
//   register number in BCD, SUM the low byte of the sum of NR, CMD and data. The PC polls (20); the register
//   answers with its next request, or 0A when it has none: A1 item by code, A3 item by barcode (the PC
//   answers 21, the item record), A2 a sold line at the price of that answer, C6 a free sale on a section at
//   a sum, 2A cancel of the receipt, C8 close of the receipt paid in full (the PC answers 7F, confirmed with
//   90). While a request waits for its answer, polls get none; after 3 s the request is sent again. The
//   requests come from stdin, one a line: "code <code> [qtty]", "barcode <barcode> [qtty]" (each a look-up,
//   then a sold line), "free <section> <sum> [qtty]", "cancel", "close".
// 03m: [02][LEN][NR][CMD][data][SUM]; LEN counts the data bytes, SUM is the low byte of the sum of all bytes
//   before it. The PC clears the register's goods (13) and writes each good (0B); the register prints them,
//   prices scaled by the decimal places given. The PC reads the daily journal: state (0E), core (0D) and
//   15-byte cells from address 98304 on (01); erased cells read FF. The journal is read from a file:
//   "date dd.MM.yyyy", then for each receipt "receipt HH:mm [operation]" (0, a sale, when not given; 1 a
//   return) and its lines "<code> <qtty> <price>".
// Run: mono KasbiRegister.exe 02k <tty> <register number> <decimal places>
//      mono KasbiRegister.exe 03m <tty> <register number> <decimal places> <journal file>
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace KasbiRegister
{
  public static class Program
  {
    const int JournalStart = 98304, Cell = 15;
    static readonly Encoding Names = Encoding.GetEncoding(1251);
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static FileStream line;
    static readonly List<byte> input = new List<byte>();
    static byte number;
    static int decimals;

    public static int Main(string[] args)
    {
      if (args.Length < 4 || !(args[0] == "02k" || args[0] == "03m" && args.Length == 5))
      {
        Console.Error.WriteLine("usage: KasbiRegister.exe 02k <tty> <register number> <decimal places>\n" +
                                "       KasbiRegister.exe 03m <tty> <register number> <decimal places> <journal file>");
        return 2;
      }
      line = new FileStream(args[1], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
      number = Bcd(int.Parse(args[2]) % 100);
      decimals = int.Parse(args[3]);
      Say("KASBI-{0} register {1:X2} on {2}", args[0] == "02k" ? "02K" : "03M", number, args[1]);
      if (args[0] == "02k") Online(); else Offline(File.ReadAllLines(args[4]));
      return 0;
    }

    static void Say(string format, params object[] values)
    {
      Console.WriteLine(String.Format(Inv, format, values));
      Console.Out.Flush();
    }

    static byte Bcd(int value) { return Convert.ToByte(value.ToString("00"), 16); }

    static byte[] BigEndian(long value, int bytes)
    {
      byte[] result = new byte[bytes];
      for (int i = bytes - 1; i >= 0; i--, value >>= 8) result[i] = (byte)value;
      return result;
    }

    static long BigEndian(byte[] data, int from, int bytes)
    {
      long value = 0;
      for (int i = from; i < from + bytes; i++) value = value * 256 + data[i];
      return value;
    }

    static byte Sum(IEnumerable<byte> bytes) { return (byte)bytes.Sum(b => b); }

    static string Hex(byte[] frame) { return BitConverter.ToString(frame).Replace('-', ' '); }

    /// <summary>The next frame: from a start byte, its length byte and LEN + extra bytes in all; null at the line's end.</summary>
    static byte[] ReadFrame(byte start, int extra)
    {
      byte[] buffer = new byte[256];
      while (true)
      {
        int at = input.IndexOf(start);
        input.RemoveRange(0, at < 0 ? input.Count : at);
        if (input.Count >= 2 && input.Count >= input[1] + extra)
        {
          byte[] frame = input.GetRange(0, input[1] + extra).ToArray();
          input.RemoveRange(0, frame.Length);
          return frame;
        }
        int read = line.Read(buffer, 0, buffer.Length);
        if (read <= 0) return null;
        input.AddRange(buffer.Take(read));
      }
    }

    /// <summary>A frame with the right checksum for this register; others are printed and left unanswered.</summary>
    static bool Ours(byte[] frame, int sumFrom)
    {
      if (Sum(frame.Skip(sumFrom).Take(frame.Length - 1 - sumFrom)) != frame[frame.Length - 1])
        Say("<- bad checksum, ignored: {0}", Hex(frame));
      else if (frame[2] != number)
        Say("<- for register {0:X2}, ignored: {1}", frame[2], Hex(frame));
      else
        return true;
      return false;
    }

    static void Send(byte[] frame)
    {
      line.Write(frame, 0, frame.Length);
      line.Flush();
    }

    #region KASBI-02K online

    struct Request
    {
      public byte[] Frame;
      public string Text;
      public double Qtty, Amount;
    }

    static void Send02K(byte cmd) { Send(Make02K(null, 0, 0, cmd).Frame); }

    static Request Make02K(string text, double qtty, double amount, byte cmd, params byte[] data)
    {
      List<byte> frame = new List<byte> { 0x00, (byte)(3 + data.Length), number, cmd };
      frame.AddRange(data);
      frame.Add(Sum(frame.Skip(2)));
      return new Request { Frame = frame.ToArray(), Text = text, Qtty = qtty, Amount = amount };
    }

    /// <summary>A quantity flag (1: in thousandths) and two bytes.</summary>
    static byte[] Qtty(double qtty)
    {
      bool whole = qtty == Math.Floor(qtty);
      return new[] { (byte)(whole ? 0 : 1) }.Concat(BigEndian((long)Math.Round(whole ? qtty : qtty * 1000), 2)).ToArray();
    }

    /// <summary>The request that a typed line stands for, or null for a line it can't read.</summary>
    static Request? Typed(string text)
    {
      string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      double qtty = 1;
      long code;
      byte section;
      double sum;
      if (words.Length > 2 && words.Length < 5 && words[0] == "free" && byte.TryParse(words[1], out section) && double.TryParse(words[2], NumberStyles.Float, Inv, out sum)
          && (words.Length == 3 || double.TryParse(words[3], NumberStyles.Float, Inv, out qtty)))
        return Make02K(String.Format(Inv, "C6 free sale: section {0}, qtty {1}, sum {2:F2}", section, qtty, sum), qtty, Math.Round(sum * qtty, 2), 0xC6,
          new byte[5].Concat(new byte[] { 0, section, 0, 0 }).Concat(Qtty(qtty)).Concat(BigEndian((long)Math.Round(sum * 100), 3)).ToArray());
      if (words.Length > 1 && words.Length < 4 && (words.Length == 2 || double.TryParse(words[2], NumberStyles.Float, Inv, out qtty)) && long.TryParse(words[1], out code))
      {
        if (words[0] == "code")
          return Make02K("A1 item by code " + words[1], qtty, 0, 0xA1,
            BigEndian(code, 2).Concat(new byte[] { 0 }).Concat(Qtty(qtty)).Concat(new byte[] { 0 }).ToArray());
        if (words[0] == "barcode")
          return Make02K("A3 item by barcode " + words[1], qtty, 0, 0xA3,
            new byte[] { 0 }.Concat(Qtty(qtty)).Concat(new byte[] { 0, (byte)words[1].Length }).Concat(Encoding.ASCII.GetBytes(words[1])).ToArray());
      }
      if (words.Length == 1 && words[0] == "cancel")
        return Make02K("2A cancel receipt", 0, 0, 0x2A);
      if (words.Length == 1 && words[0] == "close")
        return new Request { Text = "close" };
      Say("?? can't read: {0}", text);
      return null;
    }

    static void Online()
    {
      ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
      new Thread(() => { string text; while ((text = Console.In.ReadLine()) != null) typed.Enqueue(text); }) { IsBackground = true }.Start();
      Request? pending = null;
      int receipt = 0;
      double total = 0;
      bool idle = false;
      DateTime sent = DateTime.MinValue;
      byte[] frame;
      while ((frame = ReadFrame(0x00, 2)) != null)
      {
        if (!Ours(frame, 2)) continue;
        switch (frame[3])
        {
          case 0x20:
            string text;
            while (pending == null && typed.TryDequeue(out text))
            {
              pending = Typed(text);
              sent = DateTime.MinValue;
            }
            if (pending != null && pending.Value.Text == "close")
              pending = Make02K(String.Format(Inv, "C8 close receipt {0}, paid {1:F2}", receipt + 1, total), 0, 0, 0xC8,
                new byte[] { 0, 0 }.Concat(BigEndian(receipt, 2)).Concat(new byte[3]).Concat(BigEndian((long)Math.Round(total * 100), 5)).ToArray());
            if (pending == null)
            {
              if (!idle) Say("<- 20 poll -> 0A nothing to ask");
              idle = true;
              Send02K(0x0A);
              break;
            }
            // A request is sent once, and again only when its answer has not come within 3 s; polls
            // in between get no answer.
            if (DateTime.Now < sent.AddSeconds(3)) break;
            idle = false;
            sent = DateTime.Now;
            Say("<- 20 poll -> {0}", pending.Value.Text);
            Send(pending.Value.Frame);
            break;
          case 0x21:
            if (frame.Length != 46) { Say("<- 21 item record of {0} bytes, ignored: {1}", frame.Length, Hex(frame)); break; }
            string name = Names.GetString(frame, 4, 15);
            string barcode = Encoding.ASCII.GetString(frame, 19, 13);
            long digits = 0;
            for (int i = 32; i < 39; i++) digits = digits * 10 + frame[i];
            double price = digits / Math.Pow(10, decimals);
            long plu = BigEndian(frame, 41, 2);
            Say("<- 21 item: PLU {0}, barcode {1}, name '{2}', price {3}, VAT {4}, measure {5}", plu, barcode, name,
              price.ToString("F" + decimals, Inv), frame[39], frame[40]);
            if (pending == null || pending.Value.Frame[3] != 0xA1 && pending.Value.Frame[3] != 0xA3) break;
            if (plu == 0 && name.Trim() == "") { Say("   no such item"); pending = null; break; }
            double qtty = pending.Value.Qtty;
            sent = DateTime.MinValue;
            pending = Make02K(String.Format(Inv, "A2 line: PLU {0}, qtty {1}, price {2:F2}", plu, qtty, price), qtty, Math.Round(price * qtty, 2), 0xA2,
              new byte[8].Concat(BigEndian(plu, 2)).Concat(Qtty(qtty)).Concat(new byte[] { 0 }).Concat(BigEndian((long)Math.Round(price * 100), 3)).ToArray());
            break;
          case 0x7F:
            Say("<- 7F accepted{0}", pending == null ? "" : ": " + pending.Value.Text);
            if (pending != null && (pending.Value.Frame[3] == 0xA2 || pending.Value.Frame[3] == 0xC6)) total += pending.Value.Amount;
            if (pending != null && pending.Value.Frame[3] == 0xC8) { receipt++; total = 0; }
            if (pending != null && pending.Value.Frame[3] == 0x2A) total = 0;
            pending = null;
            Send02K(0x90);
            break;
          case 0x03:
            Say("<- 03 cancel all{0}", pending == null ? "" : ": " + pending.Value.Text);
            pending = null;
            total = 0;
            Send02K(0x83);
            break;
          default:
            Say("<- {0:X2} {1}", frame[3], Hex(frame));
            break;
        }
      }
    }

    #endregion

    #region KASBI-03M offline

    static void Send03M(byte cmd, params byte[] data)
    {
      List<byte> frame = new List<byte> { 0x02, (byte)data.Length, number, cmd };
      frame.AddRange(data);
      frame.Add(Sum(frame));
      Send(frame.ToArray());
    }

    /// <summary>The journal's cells: per line code, quantity (in thousandths for a weight good), line total in
    /// hundredths, new-receipt flag with cashier 1 and department 1, the receipt's operation, piece flag with
    /// the hour and the minute in BCD.</summary>
    static List<byte> Journal(string[] text, out DateTime date)
    {
      List<byte> cells = new List<byte>();
      date = DateTime.Today;
      bool first = false;
      int hour = 0, minute = 0, operation = 0;
      foreach (string[] words in text.Select(t => t.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0))
      {
        if (words[0] == "date") { date = DateTime.ParseExact(words[1], "dd.MM.yyyy", Inv); continue; }
        if (words[0] == "receipt")
        {
          DateTime time = DateTime.ParseExact(words[1], "HH:mm", Inv);
          hour = time.Hour; minute = time.Minute; first = true;
          operation = words.Length > 2 ? int.Parse(words[2]) : 0;
          continue;
        }
        double qtty = double.Parse(words[1], Inv), price = double.Parse(words[2], Inv);
        bool piece = qtty == Math.Floor(qtty);
        cells.AddRange(BigEndian(long.Parse(words[0]), 2));
        cells.AddRange(BigEndian((long)Math.Round(piece ? qtty : qtty * 1000), 2));
        cells.AddRange(BigEndian((long)Math.Round(qtty * price * 100), 4));
        cells.Add((byte)((first ? 0x80 : 0) | 1 << 4 | 1 << 1));
        cells.Add((byte)(operation << 5));
        cells.Add((byte)((piece ? 0x40 : 0) | Bcd(hour)));
        cells.Add(Bcd(minute));
        cells.AddRange(new byte[3]);
        first = false;
      }
      return cells;
    }

    static void Offline(string[] journalText)
    {
      DateTime date;
      List<byte> journal = Journal(journalText, out date);
      Say("journal of {0:dd.MM.yyyy}: {1} cells", date, journal.Count / Cell);
      byte[] frame;
      while ((frame = ReadFrame(0x02, 5)) != null)
      {
        if (!Ours(frame, 0)) continue;
        switch (frame[3])
        {
          case 0x13:
            Say("<- 13 clear the goods");
            Send03M(0x13);
            break;
          case 0x0B:
            if (frame.Length != 44) { Say("<- 0B good of {0} bytes, ignored: {1}", frame.Length, Hex(frame)); break; }
            Say("<- 0B good: PLU {0}, barcode {1}, name '{2}', price {3}, stock {4}, unit {5}, VAT {6}",
              BigEndian(frame, 41, 2), Encoding.ASCII.GetString(frame, 4, 13), Names.GetString(frame, 21, 15),
              (BigEndian(frame, 17, 4) / Math.Pow(10, decimals)).ToString("F" + decimals, Inv), BigEndian(frame, 36, 3), frame[39], frame[40]);
            Send03M(0x0B);
            break;
          case 0x0E:
            Say("<- 0E journal state");
            Send03M(0x0E, new byte[] { 0x01 }.Concat(BigEndian(1, 2)).ToArray());
            break;
          case 0x0D:
            Say("<- 0D journal core");
            Send03M(0x0D, BigEndian(1, 2).Concat(BigEndian(journal.Count / Cell, 2))
              .Concat(new[] { Bcd(date.Day), Bcd(date.Month), Bcd(date.Year % 100) }).Concat(new byte[5]).ToArray());
            break;
          case 0x01:
            long at = BigEndian(frame, 5, 4) - JournalStart;
            byte[] cell = Enumerable.Range(0, Cell).Select(i => at + i >= 0 && at + i < journal.Count ? journal[(int)at + i] : (byte)0xFF).ToArray();
            Say("<- 01 read cell {0}: {1}", at / Cell, Hex(cell));
            Send03M(0x01, cell);
            break;
          default:
            Say("<- {0:X2} {1}", frame[3], Hex(frame));
            break;
        }
      }
    }

    #endregion
  }
}

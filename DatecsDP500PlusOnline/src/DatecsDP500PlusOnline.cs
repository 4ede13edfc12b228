/*
 * Links the warehouse program to a cash register over TCP. It opens protocol sets with OpenSet
 * packets and polls the sale socket from a WinForms timer. It answers the register's item look-ups
 * from the goods nomenclature, gathers sold lines into a Receipt, and at close of receipt saves
 * sale and refund operations with a row in ecrreceipts. Each packet goes ScanPacketTick,
 * ReceiveFromECR, PacketObject, ProcessPacket, then ItemStruct and Receipt, and CreateReceipt at
 * close. The static defString is set in StartWorking, and the packet parsers and GetEncodedString
 * read it, so StartWorking must run before any packet is handled.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Telbebex.Nomenclatures;
using JalreTia;
using JalreTia.Managers;
using JalreTia.Operations;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Reflection;

namespace DatecsDP500PlusOnline
{
  public class DatecsDP500PlusOnline : DeviceServer
  {
    #region Constructor

    public DatecsDP500PlusOnline()
    {
      // базовые значения
      _AutoStart = true;
      _BaudRate = true;
      _Clients = true;
      _DataBits = true;
      _Enabled = true;
      _Interface = true;
      _Parity = true;
      _Permission = false;
      _PortNumber = true;
      _RequestInterval = true;
      _ServerId = true;
      _ServerName = true;
      _ServerType = true;
      _Started = true;
      _StopBit = true;
      _SupportedInterfaces = true;
      _ECRSerialNumber = true;
      _Liter = true;
      _Partner = true;
      _Object = true;
      _RecordId = true;
      _DecimalPlaces = true;
      _ServerEncoding = true;
      _ServerObject = true;
      _ServerPartner = true;
      _IPAddress = true;
      _IPPort = true;

      // поддержка интерфейсов
      SupportedInterfaces = new List<Interfaces> { Interfaces.Network };

      SetCulture();
      // Stores the full display name of the executing assembly, not just its version number.
      AssemblyVersion = Assembly.GetExecutingAssembly().GetName().ToString();
      // arabic is static, so each new server instance replaces the mapper that GetEncodedString
      // uses for every instance.
      arabic = new Arabic();

    }

    #endregion

    #region Публичные классы

    /// <summary>
    /// One goods record in the form the register needs. It is filled either by the constructor
    /// (sold lines) or by Populate (look-ups), both reading the current record of
    /// GlobalData.WHPro.goods after a search.
    /// </summary>
    public class ItemStruct
    {
      public int PLU;
      public string Barcode;
      public string Name;
      public double Price;
      public double Stock;
      public byte Section;
      public byte Group;
      public byte Measure;
      public byte VAT;
      public byte Discount;
      public byte Flags;
      public string Code;
      public ErrorCodes ErrorCode;
      public double Qtty;

      public int ID;

      /// <summary>
      /// Builds the semicolon line sent with an ItemInfo reply. Price takes two decimals in the
      /// current culture, so for Code "12", Name "Milk", VAT 2, Barcode "4801", Price 1.5 the text
      /// is "12;Milk;2;4801;1.50;1;2;2;;" in a culture with a point separator.
      /// </summary>
      public byte[] GetBytes()
      {
        // This writes back to the field, so after GetBytes a VAT of 0 or 9 and above reads 1 on
        // the object too.
        if (VAT < 1 || VAT > 8)
          VAT = 1;
        string strData = string.Format("{0};{1};{2};{3};{4:F2};{5};{6};{7};;", Code, Name, VAT, Barcode, Price, 1, VAT, VAT);
        return GetEncodedString(strData);
      }

      /// <summary>
      /// Leaves every field at its default, so Section is 0 and ErrorCode is NoError until Populate
      /// runs.
      /// </summary>
      public ItemStruct()
      {
      }

      /// <summary>
      /// Unlike Populate, this always ends with a good selected unless the code is null, so
      /// ErrorCode is NoError for every non-null code.
      /// </summary>
      public ItemStruct(string code)
      {
        bool itemFound = false;
        // A null code gives blank fields of fixed width (15-space name, 13-space barcode) and
        // ReceiptInvalid, without touching the database.
        if (code == null)
        {
          ErrorCode = ErrorCodes.ReceiptInvalid;
          Name = "".PadLeft(15, ' ');
          Code = "0";
          Barcode = "".PadLeft(13, ' ');
          PLU = 0;
          Price = 0;
          VAT = 0;

        }
        else
        {
          // The goods list is reloaded on every look-up, so changes made in the database between
          // packets are seen.
          GlobalData.WHPro.LoadGoods();
          // Barcodes are looked up as sent; a numeric code without its leading zeros, so "002"
          // finds code "2".
          decimal number;
          string plu = decimal.TryParse(code, out number) ? number.ToString() : code;
          // "-1" marks a sale to a section: the section number is first tried as a good code, and
          // only when that fails good 1 is used, with its tax group rewritten in the database to
          // the VAT group whose ID is Section, or to 1 when no such group exists.
          if (code == "-1")
          {
            if (GlobalData.WHPro.goods.Find(Section.ToString()) != INomenclature.SearchResultsType.Found)
            {
              GlobalData.WHPro.goods.Find(1);
              if (GlobalData.WHPro.vatgroups.Find(Section) == INomenclature.SearchResultsType.Found)
              {
                if (GlobalData.WHPro.vatgroups.VATGroup.ID !=
                  GlobalData.WHPro.goods.Good.VATGroupID)
                {
                  GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET TaxGroup = ? WHERE ID = ?",
                                               GlobalData.WHPro.vatgroups.VATGroup.ID,
                                               GlobalData.WHPro.goods.Good.ID);
                  // After the update the list is reloaded and good 1 searched again, so the fields
                  // copied below read the new tax group.
                  GlobalData.WHPro.LoadGoods();
                  GlobalData.WHPro.goods.Find(1);
                }
              }
              else
              {
                if (GlobalData.WHPro.goods.Good.VATGroupID != 1)
                {
                  GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET TaxGroup = 1 WHERE ID = ?",
                                               GlobalData.WHPro.goods.Good.ID);
                  GlobalData.WHPro.LoadGoods();
                  GlobalData.WHPro.goods.Find(1);
                }
              }
            }
          }
          else
          {
            if (GlobalData.WHPro.goods.FindByBarcode(code))
            {
              itemFound = true;
            }
            else
            {
              if (GlobalData.WHPro.goods.Find(plu) == INomenclature.SearchResultsType.Found)
              {
                itemFound = true;
              }
            }

            // In the constructor, which the sold lines use, an unknown code falls back to item 1.
            // The look-ups use Populate, which refuses the code with ItemInfoAbsent.
            if (!itemFound)
            {
              GlobalData.WHPro.goods.Find(1);
            }
          }

          // PLU keeps only the digits of the good code, e.g. "A-015" becomes "015" and then 15; a
          // code without digits gives 0 through GetDigits.
          PLU = Convert.ToInt32(GetDigits(GlobalData.WHPro.goods.Good.Code));
          Barcode = GetDigits(GlobalData.WHPro.goods.Good.BarCode1);
          // The name is cut or space-padded to exactly 22 characters.
          Name = GetString(GlobalData.WHPro.goods.Good.Name, 22, false);
          Price = GlobalData.WHPro.goods.Good.PriceOut;
          Stock = 1000;
          // Section and Group take the absolute value and the cast keeps only the low byte, so 257
          // becomes 1.
          Section = (byte)Math.Abs(GlobalData.WHPro.goods.Good.VATGroupID);
          Group = (byte)Math.Abs(GlobalData.WHPro.goods.Good.GroupID);
          // Measure is 1 when the first barcode holds a "w" in either case, otherwise 0.
          Measure = GlobalData.WHPro.goods.Good.BarCode1.ToLower().Contains("w") ? (byte)1 : (byte)0;
          VAT = (byte)GlobalData.WHPro.goods.Good.VATGroupID;
          Discount = 0;
          // Code is rebuilt from PLU, so leading zeros and any non-digit characters of the stored
          // code are gone.
          Code = PLU.ToString();
          ErrorCode = ErrorCodes.NoError;
          ID = GlobalData.WHPro.goods.Good.ID;
        }
      }

      /// <summary>
      /// Same search as the constructor but on an existing instance. ProcessPacket sends
      /// RefuseItemInfo unless ErrorCode ends as NoError.
      /// </summary>
      public void Populate(string code)
      {
        bool itemFound = false;
        if (code == null)
        {
          ErrorCode = ErrorCodes.ReceiptInvalid;
          Name = "".PadLeft(15, ' ');
          Code = "0";
          Barcode = "".PadLeft(13, ' ');
          PLU = 0;
          Price = 0;
          VAT = 0;

        }
        else
        {
          GlobalData.WHPro.LoadGoods();
          // Barcodes are looked up as sent; a numeric code without its leading zeros, so "002"
          // finds code "2".
          decimal number;
          string plu = decimal.TryParse(code, out number) ? number.ToString() : code;
          // For "-1" the caller sets Section first, because the search below reads it.
          if (code == "-1")
          {
            if (GlobalData.WHPro.goods.Find(Section.ToString()) != INomenclature.SearchResultsType.Found)
            {
              GlobalData.WHPro.goods.Find(1);
              if (GlobalData.WHPro.vatgroups.Find(Section) == INomenclature.SearchResultsType.Found)
              {
                if (GlobalData.WHPro.vatgroups.VATGroup.ID !=
                  GlobalData.WHPro.goods.Good.VATGroupID)
                {
                  GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET TaxGroup = ? WHERE ID = ?",
                                               GlobalData.WHPro.vatgroups.VATGroup.ID,
                                               GlobalData.WHPro.goods.Good.ID);
                  GlobalData.WHPro.LoadGoods();
                  GlobalData.WHPro.goods.Find(1);
                }
              }
              else
              {
                if (GlobalData.WHPro.goods.Good.VATGroupID != 1)
                {
                  GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET TaxGroup = 1 WHERE ID = ?",
                                               GlobalData.WHPro.goods.Good.ID);
                  GlobalData.WHPro.LoadGoods();
                  GlobalData.WHPro.goods.Find(1);
                }
              }
            }
          }
          else
          {
            if (GlobalData.WHPro.goods.FindByBarcode(code))
            {
              itemFound = true;
            }
            else
            {
              if (GlobalData.WHPro.goods.Find(plu) == INomenclature.SearchResultsType.Found)
              {
                itemFound = true;
              }
            }

            // On a miss only the listed fields are reset; Section, Group, Measure, Stock and ID
            // keep what they held before.
            if (!itemFound)
            {
              ErrorCode = ErrorCodes.ItemInfoAbsent;
              Name = "".PadLeft(15, ' ');
              Code = "0";
              Barcode = "".PadLeft(13, ' ');
              PLU = 0;
              Price = 0;
              VAT = 0;

              return;
            }
          }

          // From here on, the fields are copied from the current good exactly as the constructor
          // does.
          PLU = Convert.ToInt32(GetDigits(GlobalData.WHPro.goods.Good.Code));
          Barcode = GetDigits(GlobalData.WHPro.goods.Good.BarCode1);
          Name = GetString(GlobalData.WHPro.goods.Good.Name, 22, false);
          Price = GlobalData.WHPro.goods.Good.PriceOut;
          Stock = 1000;
          Section = (byte)Math.Abs(GlobalData.WHPro.goods.Good.VATGroupID);
          Group = (byte)Math.Abs(GlobalData.WHPro.goods.Good.GroupID);
          Measure = GlobalData.WHPro.goods.Good.BarCode1.ToLower().Contains("w") ? (byte)1 : (byte)0;
          VAT = (byte)GlobalData.WHPro.goods.Good.VATGroupID;
          Discount = 0;
          Code = PLU.ToString();
          ErrorCode = ErrorCodes.NoError;
          ID = GlobalData.WHPro.goods.Good.ID;
        }
      }
    }

    #endregion

    #region Внутренние классы

    /// <summary>
    /// Collects the lines of one register receipt between its first sold line and its close packet.
    /// Sum comes from the payment packet, RefundSum and refundRows from Add.
    /// </summary>
    internal class Receipt
    {
      public int Number;
      public string POSNumber;
      public DateTime Date;
      public List<ItemStruct> Items;

      public int PartnerID;
      public double Sum;
      public double RefundSum;
      public List<int> refundRows;

      public Receipt()
      {
        Items = new List<ItemStruct>();
        refundRows = new List<int>();
      }

      /// <summary>
      /// Merges returns into earlier lines and records the uncovered part as a refund.
      /// </summary>
      public void Add(ItemStruct item)
      {
        // Code goes through an int, so "007" becomes "7", and a non-numeric code throws here.
        item.Code = Convert.ToInt32(item.Code).ToString();
        if (item.Qtty < 0)
        {
          // A return matches an earlier line only with the same code and exactly equal price.
          ItemStruct same = Items.Find(myItem => myItem.Code == item.Code && myItem.Price == item.Price);
          // An earlier negative line counts as no cover, so -2 then -1 at the same price gives
          // refund -1 and one merged line of -3. Sold 3 then -1 gives min(3 - 1, 0) = 0, so no
          // refund and the line becomes 2.
          double refund = Math.Min((same == null ? 0 : Math.Max(same.Qtty, 0)) + item.Qtty, 0);
          if (same != null)
          {
            // The matched line is removed and appended again with the combined quantity, so it
            // moves to the end; if the total is 0 it is dropped below.
            Items.Remove(same);
            same.Qtty = same.Qtty + item.Qtty;
            item = same;
          }
          if (refund < 0)
          {
            // The part that no earlier sale covers counts as a refund: its 1-based row is recorded
            // and its absolute amount is added to RefundSum, e.g. -2 at 4.50 with no sale before
            // it, or 1 sold then -3, adds 9.00.
            refundRows.Add(Items.Count + 1);
            RefundSum += Math.Abs(refund * item.Price);
          }
        }
        // Sales are appended without merging, so two sales of one code make two lines, and a line
        // of zero quantity is never kept.
        if (item.Qtty != 0)
          Items.Add(item);
      }
    }

    #endregion

    #region private

    #region Внутренние методы

    #region Encoding

    /// <summary>
    /// Set from ServerEncoding in StartWorking; used for both outgoing item lines and the text of
    /// incoming packets.
    /// </summary>
    static Encoding defString;
    static Arabic arabic;

    /// <summary>
    /// For a UTF-8 or windows-1256 server encoding the text goes through the Arabic mapper instead
    /// of the encoding, so each character becomes one byte or is merged with its lam pair.
    /// </summary>
    static byte[] GetEncodedString(string text)
    {
      string encodingName = defString.BodyName;
      switch (encodingName)
      {
        case "utf-8":
        case "windows-1256":
          return arabic.GetBytes(text);
      }

      return defString.GetBytes(text);
    }

    #endregion

    /// <summary>
    /// Writes the scaled integer in hexadecimal, low byte first: 1.5 with power 2 and 2 bytes gives
    /// 150, "0096", then {0x96, 0x00}. The value must fit in qbytes bytes, and the cast to Int64
    /// drops any fraction, so 1.999 at power 2 gives 199.
    /// </summary>
    private byte[] ToBCDFormatA(double value, Int16 power, Int16 qbytes)
    {
      byte[] bytes = new byte[qbytes];
      string strFormat = "{0:X" + (qbytes * 2).ToString() + "}";
      string str = string.Format(strFormat, (Int64)(value * Math.Pow(10, power)));
      for (int j = 0; j < qbytes; j++)
      {
        bytes[j] = Convert.ToByte(str.Substring((qbytes - 1 - j) * 2, 2), 16);

      }
      return bytes;
    }

    private byte[] ToBCDFormatA(double value, Int16 qbytes)
    {
      return ToBCDFormatA(value, 0, qbytes);
    }

    /// <summary>
    /// Reverse of ToBCDFormatA: each later byte is put in front, so {0x96, 0x00} reads "0096",
    /// which is 150.
    /// </summary>
    private static Int64 FromBCDFormatA(System.Collections.IEnumerable data)
    {
      System.Collections.IEnumerator iEnum = data.GetEnumerator();
      string res = "";
      while (iEnum.MoveNext())
      {
        res = string.Format("{0:X2}", iEnum.Current) + res;
      }
      return Convert.ToInt64(res.Trim(), 16);
    }

    private byte[] ToBCD(double value, Int16 qbytes)
    {
      return ToBCD(value, 0, qbytes);
    }

    /// <summary>
    /// Same hexadecimal form as ToBCDFormatA but high byte first: 150 in 2 bytes gives {0x00,
    /// 0x96}.
    /// </summary>
    private byte[] ToBCD(double value, Int16 power, Int16 qbytes)
    {
      byte[] bytes = new byte[qbytes];
      string strFormat = "{0:X" + (qbytes * 2).ToString() + "}";
      string str = string.Format(strFormat, (Int64)(value * Math.Pow(10, power)));
      for (int j = 0; j < qbytes; j++)
      {
        bytes[j] = Convert.ToByte(str.Substring(j * 2, 2), 16);
      }
      return bytes;
    }

    /// <summary>
    /// Packed decimal: the decimal digits are zero-padded to two per byte and each pair is read as
    /// hex, so 150 in 2 bytes gives "0150", then {0x01, 0x50}.
    /// </summary>
    private byte[] ToBCDX(double value, Int16 power, Int16 qbytes)
    {
      byte[] bytes = new byte[qbytes];
      string strFormat = "".PadLeft(qbytes * 2, '0');
      string str = ((Int64)(value * Math.Pow(10, power))).ToString(strFormat);
      for (int j = 0; j < qbytes; j++)
      {
        bytes[j] = Convert.ToByte(str.Substring(j * 2, 2), 16);
      }
      return bytes;
    }

    /// <summary>
    /// One decimal digit per byte, keeping the last qbytes digits: 150 with 3 bytes pads to
    /// "000150", spreads to "000000010500", keeps "010500" and gives {0x01, 0x05, 0x00}.
    /// </summary>
    private byte[] ToBCDXDoubles(double value, Int16 power, Int16 qbytes)
    {
      byte[] bytes = new byte[qbytes];
      string strFormat = "".PadLeft(qbytes * 2, '0');
      string str = ((Int64)(value * Math.Pow(10, power))).ToString(strFormat);
      string newResult = "";
      for (int j = 0; j < str.Length; j++)
      {
        newResult += "0" + str.Substring(j, 1);
      }
      newResult = newResult.Substring(newResult.Length - qbytes * 2);
      for (int j = 0; j < qbytes; j++)
      {
        bytes[j] = Convert.ToByte(newResult.Substring(j * 2, 2), 16);
      }
      return bytes;
    }

    /// <summary>
    /// Keeps only ASCII digits in their order, so "AB-0012" gives "0012"; a string with none gives
    /// "0", which keeps later int conversions from seeing an empty string.
    /// </summary>
    private static string GetDigits(string argString)
    {
      string result = "";
      for (int i = 0; i < argString.Length; i++)
      {
        if (argString[i] >= '0' && argString[i] <= '9')
        {
          result += argString[i];
        }
      }
      if (result == "") result = "0";

      return result;
    }

    /// <summary>
    /// With fromRightSide the rightmost digits are kept and zeros padded on the left, otherwise the
    /// leftmost kept and zeros added on the right: "123456" to 4 gives "3456" or "1234", and "12"
    /// to 4 gives "0012" or "1200".
    /// </summary>
    private static string GetDigits(string argString, int length, bool fromRightSide)
    {
      argString = GetDigits(argString);
      if (argString.Length > length)
      {
        int toRemove = argString.Length - length;
        argString = argString.Remove(fromRightSide ? 0 : length, toRemove);
      }
      else if (argString.Length < length)
      {
        argString = fromRightSide ? argString.PadLeft(length, '0') : argString.PadRight(length, '0');
      }
      return argString;
    }

    /// <summary>
    /// Same cut and pad rule as GetDigits but on any text and padding with spaces, so a 6-letter
    /// name to 22 gets 16 spaces on the right.
    /// </summary>
    private static string GetString(string argString, int length, bool fromRightSide)
    {
      if (argString.Length > length)
      {
        int toRemove = argString.Length - length;
        argString = argString.Remove(fromRightSide ? 0 : length, toRemove);
      }
      else if (argString.Length < length)
      {
        argString = fromRightSide ? argString.PadLeft(length, ' ') : argString.PadRight(length, ' ');
      }
      return argString;
    }

    /// <summary>
    /// Reads the bytes high first as hex; the leading "0" makes empty input give 0, and {0x00,
    /// 0x96} reads "00096", which is 150.
    /// </summary>
    private static Int64 FromBCD(System.Collections.IEnumerable data)
    {
      System.Collections.IEnumerator iEnum = data.GetEnumerator();
      string res = "0";
      while (iEnum.MoveNext())
      {
        res += string.Format("{0:X2}", iEnum.Current);
      }
      return Convert.ToInt64(res.Trim(), 16);
    }

    #region CRC

    /// <summary>
    /// Adds every byte from index 2 on and returns byte 0 of BitConverter's result, which on a
    /// little-endian machine is the low byte of the sum: 0x80 + 0x90 = 0x110 gives 0x10.
    /// </summary>
    private byte CRC(byte[] sequence)
    {
      long sumBytes = 0;
      for (int i = 2; i < sequence.Length; i++)
        sumBytes = sumBytes + sequence[i];
      byte[] crc = BitConverter.GetBytes(sumBytes);
      if (crc.Length > 2)
      {
        crc = new byte[] { crc[0], crc[1] };
      }
      else
      {
        if (crc.Length < 2)
          crc = new byte[] { crc[0], 0 };
      }
      return crc[0];
    }

    #endregion

    #endregion

    //========================================================
    #region Внутренние классы

    internal class Arabic
    {
      /// <summary>
      /// Four tables, one per glyph form (final, medial, initial, isolated), each mapping a letter,
      /// an Arabic-Indic digit, the Arabic comma, hamza or the lam-alef marker "|" to one register
      /// byte. GetSymbol picks the table by the current position.
      /// </summary>
      Dictionary<string, byte> last;
      Dictionary<string, byte> middle;
      Dictionary<string, byte> first;
      Dictionary<string, byte> indep;

      private enum Position { Last, Middle, First, Indep }
      /// <summary>
      /// Instance state: GetWordBytes sets it for each character just before calling GetSymbol.
      /// </summary>
      private Position position;

      /// <summary>
      /// needReverse becomes true when any character of the current word was found in a table;
      /// needGlobalReverse stays true for the rest of a GetBytes call once one word needed it.
      /// </summary>
      private bool needReverse = false;
      private bool needGlobalReverse = false;

      public Arabic()
      {
        last = new Dictionary<string, byte>();
        middle = new Dictionary<string, byte>();
        first = new Dictionary<string, byte>();
        indep = new Dictionary<string, byte>();

        last.Add("آ", 0xCA);
        last.Add("أ", 0xC2);
        last.Add("ؤ", 0xDC);
        last.Add("إ", 0xC9);
        last.Add("ئ", 0xFD);
        last.Add("ا", 0xDE);
        last.Add("ب", 0xDF);
        last.Add("ة", 0xCB);
        last.Add("ت", 0xE0);
        last.Add("ث", 0xE1);
        last.Add("ج", 0xE2);
        last.Add("ح", 0xE3);
        last.Add("خ", 0xE4);
        last.Add("د", 0xE5);
        last.Add("ذ", 0xE6);
        last.Add("ر", 0xE7);
        last.Add("ز", 0xE8);
        last.Add("س", 0xE9);
        last.Add("ش", 0xEA);
        last.Add("ص", 0xEB);
        last.Add("ض", 0xEC);
        last.Add("ط", 0xED);
        last.Add("ظ", 0xEE);
        last.Add("ع", 0xEF);
        last.Add("غ", 0xF0);
        last.Add("ف", 0xF1);
        last.Add("ق", 0xF2);
        last.Add("ك", 0xF3);
        last.Add("ل", 0xF4);
        last.Add("م", 0xF5);
        last.Add("ن", 0xF6);
        last.Add("ه", 0xF7);
        last.Add("و", 0xF8);
        last.Add("ى", 0xCC);
        last.Add("ي", 0xF9);
        last.Add("٠", 0x80);
        last.Add("١", 0x81);
        last.Add("٢", 0x82);
        last.Add("٣", 0x83);
        last.Add("٤", 0x84);
        last.Add("٥", 0x85);
        last.Add("٦", 0x86);
        last.Add("٧", 0x87);
        last.Add("٨", 0x88);
        last.Add("٩", 0x89);
        last.Add("،", 0xFF);
        last.Add("ء", 0xFE);
        last.Add("لا", 0x7E);
        last.Add("لإ", 0x7E);
        last.Add("لأ", 0x7E);
        last.Add("لآ", 0x7E);
        last.Add("|", 0x7E);
        middle.Add("آ", 0xCA);
        middle.Add("أ", 0xC2);
        middle.Add("ؤ", 0xDC);
        middle.Add("إ", 0xC9);
        middle.Add("ئ", 0xFC);
        middle.Add("ا", 0xDE);
        middle.Add("ب", 0xC3);
        middle.Add("ة", 0xCB);
        middle.Add("ت", 0xC4);
        middle.Add("ث", 0xC5);
        middle.Add("ج", 0xC6);
        middle.Add("ح", 0xC7);
        middle.Add("خ", 0xC8);
        middle.Add("د", 0xE5);
        middle.Add("ذ", 0xE6);
        middle.Add("ر", 0xE7);
        middle.Add("ز", 0xE8);
        middle.Add("س", 0xCD);
        middle.Add("ش", 0xCE);
        middle.Add("ص", 0xCF);
        middle.Add("ض", 0xD0);
        middle.Add("ط", 0xD1);
        middle.Add("ظ", 0xD2);
        middle.Add("ع", 0xD3);
        middle.Add("غ", 0xD4);
        middle.Add("ف", 0xD5);
        middle.Add("ق", 0xD6);
        middle.Add("ك", 0xD7);
        middle.Add("ل", 0xD8);
        middle.Add("م", 0xD9);
        middle.Add("ن", 0xDA);
        middle.Add("ه", 0xDB);
        middle.Add("و", 0xF8);
        middle.Add("ى", 0xCC);
        middle.Add("ي", 0xDD);
        middle.Add("٠", 0x80);
        middle.Add("١", 0x81);
        middle.Add("٢", 0x82);
        middle.Add("٣", 0x83);
        middle.Add("٤", 0x84);
        middle.Add("٥", 0x85);
        middle.Add("٦", 0x86);
        middle.Add("٧", 0x87);
        middle.Add("٨", 0x88);
        middle.Add("٩", 0x89);
        middle.Add("،", 0xFF);
        middle.Add("ء", 0xFE);
        middle.Add("لا", 0x7E);
        middle.Add("لإ", 0x7E);
        middle.Add("لأ", 0x7E);
        middle.Add("لآ", 0x7E);
        middle.Add("|", 0x7E);
        first.Add("آ", 0xAE);
        first.Add("أ", 0xA6);
        first.Add("ؤ", 0xC0);
        first.Add("إ", 0xAD);
        first.Add("ئ", 0xFB);
        first.Add("ا", 0x8A);
        first.Add("ب", 0xA7);
        first.Add("ة", 0xAF);
        first.Add("ت", 0xA8);
        first.Add("ث", 0xA9);
        first.Add("ج", 0xAA);
        first.Add("ح", 0xAB);
        first.Add("خ", 0xAC);
        first.Add("د", 0x91);
        first.Add("ذ", 0x92);
        first.Add("ر", 0x93);
        first.Add("ز", 0x94);
        first.Add("س", 0xB1);
        first.Add("ش", 0xB2);
        first.Add("ص", 0xB3);
        first.Add("ض", 0xB4);
        first.Add("ط", 0xB5);
        first.Add("ظ", 0xB6);
        first.Add("ع", 0xB7);
        first.Add("غ", 0xB8);
        first.Add("ف", 0xB9);
        first.Add("ق", 0xBA);
        first.Add("ك", 0xBB);
        first.Add("ل", 0xBC);
        first.Add("م", 0xBD);
        first.Add("ن", 0xBE);
        first.Add("ه", 0xBF);
        first.Add("و", 0xA4);
        first.Add("ى", 0xB0);
        first.Add("ي", 0xC1);
        first.Add("٠", 0x80);
        first.Add("١", 0x81);
        first.Add("٢", 0x82);
        first.Add("٣", 0x83);
        first.Add("٤", 0x84);
        first.Add("٥", 0x85);
        first.Add("٦", 0x86);
        first.Add("٧", 0x87);
        first.Add("٨", 0x88);
        first.Add("٩", 0x89);
        first.Add("،", 0xFF);
        first.Add("ء", 0xFE);
        first.Add("لا", 0x7F);
        first.Add("لإ", 0x7F);
        first.Add("لأ", 0x7F);
        first.Add("لآ", 0x7F);
        first.Add("|", 0x7F);
        indep.Add("آ", 0xAE);
        indep.Add("أ", 0xA6);
        indep.Add("ؤ", 0xC0);
        indep.Add("إ", 0xAD);
        indep.Add("ئ", 0xFA);
        indep.Add("ا", 0x8A);
        indep.Add("ب", 0x8B);
        indep.Add("ة", 0xAF);
        indep.Add("ت", 0x8C);
        indep.Add("ث", 0x8D);
        indep.Add("ج", 0x8E);
        indep.Add("ح", 0x8F);
        indep.Add("خ", 0x90);
        indep.Add("د", 0x91);
        indep.Add("ذ", 0x92);
        indep.Add("ر", 0x93);
        indep.Add("ز", 0x94);
        indep.Add("س", 0x95);
        indep.Add("ش", 0x96);
        indep.Add("ص", 0x97);
        indep.Add("ض", 0x98);
        indep.Add("ط", 0x99);
        indep.Add("ظ", 0x9A);
        indep.Add("ع", 0x9B);
        indep.Add("غ", 0x9C);
        indep.Add("ف", 0x9D);
        indep.Add("ق", 0x9E);
        indep.Add("ك", 0x9F);
        indep.Add("ل", 0xA0);
        indep.Add("م", 0xA1);
        indep.Add("ن", 0xA2);
        indep.Add("ه", 0xA3);
        indep.Add("و", 0xA4);
        indep.Add("ى", 0xB0);
        indep.Add("ي", 0xA5);
        indep.Add("٠", 0x80);
        indep.Add("١", 0x81);
        indep.Add("٢", 0x82);
        indep.Add("٣", 0x83);
        indep.Add("٤", 0x84);
        indep.Add("٥", 0x85);
        indep.Add("٦", 0x86);
        indep.Add("٧", 0x87);
        indep.Add("٨", 0x88);
        indep.Add("٩", 0x89);
        indep.Add("،", 0xFF);
        indep.Add("ء", 0xFE);
        indep.Add("لا", 0x7F);
        indep.Add("لإ", 0x7F);
        indep.Add("لأ", 0x7F);
        indep.Add("لآ", 0x7F);
        indep.Add("|", 0x7F);
      }

      /// <summary>
      /// Words before the first Arabic word keep their order; that word and every later one are put
      /// at the front. "AB X CD" with Arabic X builds [A B sp], then [X sp A B sp], then [C D sp X
      /// sp A B sp], and the trailing space is removed.
      /// </summary>
      public byte[] GetBytes(string text)
      {
        // The space after the last word is dropped, and the output is padded with zero bytes back
        // to the untrimmed input length (a lam-alef pair takes one byte).
        int len = text.Length;
        text = text.Trim();

        // Splitting on single spaces keeps empty words for runs of spaces, and each still adds one
        // space byte, so the output never exceeds the input length and the padding below is never
        // negative.
        string[] words = text.Split(' ');
        List<byte> resultData = new List<byte>();

        needGlobalReverse = false;
        byte[] word;
        foreach (string s in words)
        {
          needReverse = false;
          word = GetWordBytes(s);
          if (needReverse) needGlobalReverse = true;

          if (needGlobalReverse)
          {
            resultData.Insert(0, 0x20);
            resultData.InsertRange(0, GetWordBytes(s));
          }
          else
          {
            resultData.AddRange(GetWordBytes(s));
            resultData.Add(0x20);
          }
        }

        resultData.RemoveAt(resultData.Count - 1);
        // Empty or all-space text leaves no bytes after the removal and gives len zero bytes.
        resultData.AddRange(new byte[len - resultData.Count]);

        return resultData.ToArray();
      }

      public byte[] GetWordBytes(string text)
      {
        // Each lam-alef pair becomes "|" first, so it takes one byte; GetSymbol is given one
        // character at a time.
        text = text.Replace("لا", "|");
        text = text.Replace("لإ", "|");
        text = text.Replace("لأ", "|");
        text = text.Replace("لآ", "|");

        List<byte> resultData = new List<byte>();

        // In a word from GetBytes there are no spaces, so the space checks below only matter for
        // text with spaces passed directly.
        int lastIndex = text.Length - 1;
        int firstIndex = 0;

        byte b;
        for (int i = firstIndex; i <= lastIndex; i++)
        {
          if (i == firstIndex)
          {
            // The glyph form depends on the neighbours. After a letter that does not join forward
            // (IsGhost), the next letter takes its first form. A word of one character stands alone.
            if (i == lastIndex || text[i + 1] == ' ') position = Position.Indep;
            else position = Position.First;
          }
          else
          {
            // The last character never checks IsGhost, so it takes its final form even after a
            // non-joining letter; for a three-letter word whose middle letter does not join, the
            // forms are initial, medial, final.
            if (i == lastIndex)
            {
              if (text[i - 1] == ' ') position = Position.Indep;
              else position = Position.Last;
            }
            else
            {
              if (text[i + 1] == ' ' && text[i - 1] == ' ') position = Position.Indep;
              if (text[i - 1] != ' ' && text[i + 1] == ' ')
              {
                if (IsGhost(text[i - 1]))
                  position = Position.First;
                else
                  position = Position.Last;
              }
              if (text[i - 1] == ' ' && text[i + 1] != ' ') position = Position.First;
              if (text[i - 1] != ' ' && text[i + 1] != ' ')
              {
                if (IsGhost(text[i - 1]))
                  position = Position.First;
                else
                  position = Position.Middle;
              }
            }
          }

          // A character in no table, such as a Latin letter or ASCII digit, is written as the low
          // byte of its code.
          b = GetSymbol(text[i].ToString());
          if (b != 0)
          {
            resultData.Add(b);
          }
          else
          {
            resultData.Add((byte)text[i]);
          }
        }

        // The word is reversed only when at least one character matched a table, so a word with
        // only Latin characters keeps its order.
        if (needReverse) resultData.Reverse();
        return resultData.ToArray();
      }

      /// <summary>
      /// Looks the character up in the table for the current position only; a hit sets needReverse,
      /// a miss returns 0.
      /// </summary>
      private byte GetSymbol(string s)
      {
        byte item;
        switch (position)
        {
          case Position.Last:
            if (last.TryGetValue(s, out item))
            {
              needReverse = true;
              return item;
            }
            break;


          case Position.Middle:
            if (middle.TryGetValue(s, out item))
            {
              needReverse = true;
              return item;
            }
            break;

          case Position.First:
            if (first.TryGetValue(s, out item))
            {
              needReverse = true;
              return item;
            }
            break;

          case Position.Indep:
            if (indep.TryGetValue(s, out item))
            {
              needReverse = true;
              return item;
            }
            break;
        }

        return 0;
      }

      /// <summary>
      /// True for letters that do not join to the following letter, which makes the next character
      /// take its initial form.
      /// </summary>
      private bool IsGhost(char c)
      {
        return "د ذ ر ز و ؤ آ أ إ ا".Contains(c.ToString());
      }
    }

    #endregion

    #endregion
    //========================================================

    #region Поля и свойства

    public const string SERVER_TYPE_NAME = "Datecs DP 500+ Online";

    /// <summary>
    /// Set while a tick is working, so a tick entered through DoEvents during a reconnect returns
    /// at once.
    /// </summary>
    private bool startCollect;
    /// <summary>
    /// A WinForms timer raises Tick on the thread that runs its message loop, so ticks never run in
    /// parallel and overlap only through DoEvents.
    /// </summary>
    private System.Windows.Forms.Timer _scanPacket;
    private bool dataCollected;

    #endregion

    /// <summary>
    /// socketSale carries both the sale and the program sets: ECRConnected opens the program set on
    /// it, and ClearECRItems sends program packets through it.
    /// </summary>
    private Socket socketSale;
    private Socket socketPay;
    private Socket socketInfo;
    private Socket socketProgram;
    /// <summary>
    /// Written into the LogN byte of every outgoing packet.
    /// </summary>
    private int ECRLogicNumber = 1;
    /// <summary>
    /// The receipt being collected; it lives across packets and is null after a close until the
    /// next sold line.
    /// </summary>
    private Receipt receipt;
    /// <summary>
    /// The operation being saved by CreateReceipt; InsertReceiptData reads its DocNumber.
    /// </summary>
    private WarehouseProOperation operation;
    #region Перечисления и методы, работающие с числами

    /// <summary>
    /// Command codes, the byte at index 2 of each packet.
    /// </summary>
    internal enum Cop : byte
    {
      //Client
      OpenSet = 0x01,
      CloseSet = 0x02,
      GetItemInfoByCode = 0x81,
      GetItemInfoByBarcode = 0x84,
      RefuseItemInfo = 0x05,
      ItemInfo = 0x04,

      ItemSold = 0x80,
      ItemSoldToDepartment = 0x93,
      ItemDiscount = 0x86,
      Payment = 0x88,
      CloseReceipt = 0x92,
      PayInPayOut = 0x8F,

      //Client Cards
      PaymentCardFromKeyboard = 0x80,
      PaymentCardFromReader = 0x81,
      DiscountCardFromKeyboard = 0x82,
      DiscountCardFromReader = 0x83,
      ClientCardFromKeyboard = 0x84,
      ClientCardFromReader = 0x85,

      //Reset
      DeleteAll = 0x0C,
    }

    /// <summary>
    /// The set byte at index 1 of each packet; an OpenSet or CloseSet packet opens or closes the
    /// set it names.
    /// </summary>
    internal enum Set : byte
    {
      Sale = 0x01,
      Pay = 0x09,
      Program = 0x05,
      Info = 0xFF
    }

    public enum ErrorCodes : int
    {
      NoError = 0x00,
      ItemInfoAbsent = 0x01,
      NotEnoughQtty = 0x02,
      SaleRestricted = 0x03,
      ReceiptInvalid = 0x04,
      ECRBlocked = 0x05,
      CardInfoAbsent = 0x06
    }

    /// <summary>
    /// Packet layout: byte 0 holds the count of the bytes after it, then set, command, extra data,
    /// logic number and error, with the payload from byte 6.
    /// </summary>
    internal class PacketObject
    {
      public byte Len;
      public byte Set;
      public byte Cop;
      public byte ExtraData;
      public byte LogN;
      public byte Error;
      public byte[] Data;

      public byte[] ToECR;
      public byte[] FromECR;

      public string ECRID;
      public string ItemCode;
      public string ItemBarcode;
      public double ItemPrice;
      public double ItemQtty;
      public int ItemVAT;

      public string CardNumber;

      public int ReceiptNumber;
      public int ReceiptOperationNumber;
      public double ReceiptSum;
      public double ReceiptMoney;
      public double Discount;

      public PacketObject(Set set, Cop cop, int logN, byte[] data)
      {
        Set = (byte)set;
        Cop = (byte)cop;
        LogN = (byte)logN;
        Data = data;
        // ToECR is built once here; GetBytes can be called again and gives the same bytes while
        // the fields are unchanged.
        ToECR = GetBytes();
      }

      public PacketObject(Set set, Cop cop, int logN)
      {
        Set = (byte)set;
        Cop = (byte)cop;
        LogN = (byte)logN;
        Data = new byte[0];
        ToECR = GetBytes();
      }

      /// <summary>
      /// Reads a received buffer. The payload array is sized from the whole buffer (250 bytes for
      /// the 256-byte buffer of ReceiveFromECR) but only Len - 5 bytes are copied, so zero bytes
      /// follow the real payload. The buffer must hold at least 6 bytes.
      /// </summary>
      public PacketObject(byte[] data)
      {
        Len = data[0];
        Set = data[1];
        Cop = data[2];
        ExtraData = data[3];
        Error = data[4];
        FromECR = new byte[data.Length - 6];
        if (data.Length > 6)
          Array.ConstrainedCopy(data, 6, FromECR, 0, Len - 5);
      }

      /// <summary>
      /// Same as the buffer constructor but copies everything after byte 5.
      /// </summary>
      public void SetFromECR(byte[] data)
      {
        Len = data[0];
        Set = data[1];
        Cop = data[2];
        ExtraData = data[3];
        Error = data[4];
        FromECR = new byte[data.Length - 6];
        if (data.Length > 6)
          Array.ConstrainedCopy(data, 6, FromECR, 0, data.Length - 6);
      }

      /// <summary>
      /// Builds the outgoing bytes and stores the length in Len and byte 0: an OpenSet with no data
      /// gives 6 bytes starting with 5.
      /// </summary>
      public byte[] GetBytes()
      {
        List<byte> result = new List<byte>();
        result.Add(0x00);
        result.Add(Set);
        result.Add(Cop);
        result.Add(ExtraData);
        result.Add(LogN);
        result.Add(Error);
        result.AddRange(Data);
        Len = (byte)(result.Count - 1);
        result[0] = (byte)(result.Count - 1);
        return result.ToArray();
      }

      /// <summary>
      /// The payload is text decoded with defString and split on ";": field 0 is the register ID, 2
      /// the code or barcode, 3 the price and 4 the quantity. Numbers are parsed in the current
      /// culture, and a bad field throws, which the tick catches and logs.
      /// </summary>
      public void ParseItemInfo()
      {
        string toParse = defString.GetString(FromECR);
        string[] item = toParse.Split(';');
        ECRID = item[0];
        ItemCode = item[2];
        ItemPrice = Convert.ToDouble(item[3]);
        ItemQtty = Convert.ToDouble(item[4]);
      }

      /// <summary>
      /// Adds the discount from field 5 (empty gives 0), the receipt number from field 7 and the
      /// line's position in the receipt from field 8.
      /// </summary>
      public void ParseItemSoldInfo()
      {
        string toParse = defString.GetString(FromECR);
        string[] item = toParse.Split(';');
        ECRID = item[0];
        ItemCode = item[2];
        ItemPrice = Convert.ToDouble(item[3]);
        ItemQtty = Convert.ToDouble(item[4]);
        Discount = string.IsNullOrEmpty(item[5]) ? 0 : Convert.ToDouble(item[5]);
        ReceiptNumber = Convert.ToInt32(item[7]);
        ReceiptOperationNumber = Convert.ToInt32(item[8]);
      }

      /// <summary>
      /// Field 10 is the receipt total and field 11 the money paid.
      /// </summary>
      public void ParsePaymentInfo()
      {
        string toParse = defString.GetString(FromECR);
        string[] item = toParse.Split(';');
        ECRID = item[0];
        ReceiptNumber = Convert.ToInt32(item[7]);
        ReceiptSum = Convert.ToDouble(item[10]);
        ReceiptMoney = Convert.ToDouble(item[11]);
      }

      public void ParseCloseReceiptInfo()
      {
        string toParse = defString.GetString(FromECR);
        string[] item = toParse.Split(';');
        ECRID = item[0];
        ReceiptNumber = Convert.ToInt32(item[7]);
      }

      /// <summary>
      /// Marks the line with code "-1", which Populate treats as a sale to a section, and takes the
      /// section from field 2.
      /// </summary>
      public void ParseFreeSumInfo()
      {
        string toParse = defString.GetString(FromECR);
        string[] item = toParse.Split(';');
        ECRID = item[0];
        ItemCode = "-1";
        ReceiptNumber = Convert.ToInt32(item[7]);
        ItemVAT = Convert.ToInt32(item[2]);
        ItemPrice = Convert.ToDouble(item[3]);
        ItemQtty = Convert.ToDouble(item[4]);
      }
    }
    #endregion

    #region Переопределенные методы

    /// <summary>
    /// Order matters: the warehouse link is opened first, and nothing else runs when it fails;
    /// defString is set before the timer can start reading packets.
    /// </summary>
    public override void StartWorking()
    {
      base.StartWorking();
      GlobalData.WHProInit(true);
      if (GlobalData.WHPro == null)
        return;
      _scanPacket = new System.Windows.Forms.Timer();
      // ServerEncoding is a key into GlobalData.EncodingDictionary, whose value names the .NET
      // encoding.
      defString = Encoding.GetEncoding(GlobalData.EncodingDictionary[ServerEncoding]);
      try
      {
        if (!Started)
        {
          // The tick handler is attached only on a first start, so a started server does not get a
          // second handler.
          _scanPacket.Interval = 10;
          _scanPacket.Tick += ScanPacketTick;
          Started = true;
          Logger.RegisterMessage(this, "Started");
          if (ECRConnected())
            _scanPacket.Start();
          else
          {
            // If the register is not reachable or does not open the sale set, the server stops
            // right away after reporting Started.
            StopWorking();
          }
        }
      }
      catch (Exception ex)
      {
        Logger.RegisterMessage(this, ex);
      }
    }

    public override void StopWorking()
    {
      try
      {
        if (Started)
        {
          // The timer is stopped before the sockets are closed, so no tick reads a socket that
          // DisconnectECR is closing.
          _scanPacket.Stop();
          _scanPacket.Dispose();
          DisconnectECR();
          Started = false;
          _scanPacket = null;
          GC.Collect();
          base.StopWorking();
          Logger.RegisterMessage(this, "Stopped");
          ServerActiveState = ServerActiveState.Stop;
        }
      }
      catch (Exception ex)
      {
        Logger.RegisterMessage(this, ex);
      }
      GC.Collect();
    }

    #endregion

    #region Collecting block
    private void ScanPacketTick(object sender, EventArgs e)
    {
      // The timer fires every 10 ms and a reconnect pumps messages, so startCollect is set while a
      // tick works, and this guard makes the ticks in between skip their work.
      if (startCollect || dataCollected)
        return;

      try
      {
        startCollect = true;
        // A lost or missing sale socket is reopened from the tick, which blocks the message loop
        // up to the connect attempts of InitSocket.
        if (socketSale == null || !socketSale.Connected)
          ECRConnected();

        // Available > 0 means bytes are waiting, so the first Receive does not block; one packet
        // is handled per tick.
        if (socketSale != null && socketSale.Available > 0)
          ReceiveFromECR(socketSale);
      }
      catch (Exception ex)
      {
        // Only the message is logged, and the next tick tries again.
        Logger.RegisterMessage(this, ex.Message);
      }
      finally
      {
        startCollect = false;
      }
    }
    #endregion

    public override string ToString()
    {
      return SERVER_TYPE_NAME;
    }

    /// <summary>
    /// Opens the info set as a check that the register answers; ECRConnected closes it again.
    /// </summary>
    private bool ConnectECR()
    {
      socketInfo = OpenSocket(Set.Info);

      return socketInfo != null && socketInfo.Connected;
    }

    /// <summary>
    /// Returns a socket that may not be connected; ServerActiveState shows InitConnection during
    /// the attempts and Init after them. IPAddress.Parse and int.Parse throw on text they cannot
    /// read.
    /// </summary>
    private Socket InitSocket()
    {
      ServerActiveState = ServerActiveState.InitConnection;
      Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      socket.ExclusiveAddressUse = false;
      System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(IPAddress);
      int port = int.Parse(IPPort);
      

      if (ipAddress == null)
        return null;

      IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, port);
      int sentCounter = 0;
      // Up to three connect attempts are made, with a one-second pause between them, and the form
      // keeps pumping messages before each. A failed connect is ignored, and the caller checks
      // Connected.
      while (((!socket.Connected) && (sentCounter < 3)))
      {
        sentCounter = sentCounter + 1;
        Application.DoEvents();
        if (sentCounter > 1)
          Thread.Sleep(1000);
        try
        {
          socket.Connect(ipEndPoint);
        }
        catch
        {
        }
      }

      ServerActiveState = ServerActiveState.Init;
      return socket;
    }

    /// <summary>
    /// Sends OpenSet for the set and waits for one reply. It is accepted only when that read
    /// returned exactly one whole packet, e.g. 6 bytes starting with 5; otherwise the socket is
    /// closed and null returned.
    /// </summary>
    private Socket OpenSocket(Set set)
    {
      Socket socket = InitSocket();

      if (!socket.Connected)
      {
        socket.Close();
        return null;
      }

      socket.Send(new PacketObject(set, Cop.OpenSet, ECRLogicNumber).GetBytes());
      byte[] inBuffer = new byte[255];
      // Receive blocks until the register sends something.
      int j = socket.Receive(inBuffer);
      if (j == inBuffer[0] + 1)
      {
        return socket;
      }
      socket.Close();
      return null;
    }

    /// <summary>
    /// Checks the link with the info set, closes every open set through DisconnectECR, then opens
    /// the sale set and the program set on one socket and reads the program set's reply before
    /// returning true.
    /// </summary>
    private bool ECRConnected()
    {
      if (!ConnectECR())
        return false;

      DisconnectECR();

      socketSale = OpenSocket(Set.Sale);
      if (socketSale == null)
        return false;
      socketSale.Send(new PacketObject(Set.Program, Cop.OpenSet, ECRLogicNumber).GetBytes());
      ReceiveFromECR(socketSale);
      return true;
    }

    private void ReceiveFromECR(Socket socket)
    {
      int j = 0;
      bool received = false;
      byte[] inBuffer = new byte[256];
      // The first byte holds the length of the rest of the packet: it is read alone, then reading
      // waits for the rest, so the bytes of a next packet stay for the next read. A closed
      // connection gives no packet.
      while ((!received) && (j < inBuffer.Length))
      {
        // For a first byte of 5: the first read takes 1 byte, the next asks for 5 + 1 - 1 = 5, and
        // then j = 6 > 5 ends the loop; a first byte of 255 fills the 256-byte buffer exactly.
        int count = j == 0 ? 1 : inBuffer[0] + 1 - j;
        int read = socket.Receive(inBuffer, j, count, SocketFlags.None);
        if (read == 0)
          return;
        j = j + read;
        received = j > inBuffer[0];
      }

      // The packet is handled at once on this thread, and any reply is sent on socketSale before
      // the next read.
      ProcessPacket(new PacketObject(inBuffer));
    }

    /// <summary>
    /// Look-ups are answered at once, sold lines build the receipt, a payment sets its sum and a
    /// close saves it. An unknown command throws, and the callers' handlers in the tick,
    /// StartWorking and StopWorking log it.
    /// </summary>
    private void ProcessPacket(PacketObject _packet)
    {
      switch (_packet.Cop)
      {
        //Service
        case (byte)Cop.OpenSet:
          break;

        case (byte)Cop.CloseSet:
          break;

        // The code is searched as a barcode first, then as a good code; an unknown code is refused
        // rather than replaced by good 1.
        case (byte)Cop.GetItemInfoByCode:
          _packet.ParseItemInfo();
          ItemStruct item = new ItemStruct();
          item.Populate(_packet.ItemCode);
          item.Qtty = _packet.ItemQtty;
          if (item.ErrorCode == ErrorCodes.NoError)
            socketSale.Send(new PacketObject(Set.Sale, Cop.ItemInfo, ECRLogicNumber, item.GetBytes()).GetBytes());
          else
            socketSale.Send(new PacketObject(Set.Sale, Cop.RefuseItemInfo, ECRLogicNumber).GetBytes());
          break;

        case (byte)Cop.GetItemInfoByBarcode:
          _packet.ParseItemInfo();
          item = new ItemStruct();
          item.Populate(_packet.ItemCode);
          // The reply carries the barcode as the register sent it, not the one stored on the good.
          item.Barcode = _packet.ItemCode;
          item.Qtty = _packet.ItemQtty;

          if (item.ErrorCode == ErrorCodes.NoError)
            socketSale.Send(new PacketObject(Set.Sale, Cop.ItemInfo, ECRLogicNumber, item.GetBytes()).GetBytes());
          else
            socketSale.Send(new PacketObject(Set.Sale, Cop.RefuseItemInfo, ECRLogicNumber).GetBytes());
          break;

        //ECR payment
        case (byte)Cop.RefuseItemInfo:
          break;

        case (byte)Cop.ItemInfo:
          break;

        case (byte)Cop.ItemSold:
          _packet.ParseItemSoldInfo();
          // The constructor maps an unknown code to good 1, so a sold line is never refused; the
          // register's price and quantity replace the database price.
          item = new ItemStruct(_packet.ItemCode);
          item.Price = _packet.ItemPrice;
          item.Qtty = _packet.ItemQtty;

          // Operation number 1 starts a fresh receipt, dropping any lines of one that was never
          // closed.
          if (_packet.ReceiptOperationNumber == 1 || receipt == null)
          {
            receipt = new Receipt();
          }

          receipt.Number = _packet.ReceiptNumber;
          receipt.POSNumber = _packet.ECRID;
          receipt.Date = DateTime.Now;

          receipt.Add(item);
          break;

        case (byte)Cop.ItemSoldToDepartment:
          _packet.ParseFreeSumInfo();
          // The section is set before the look-up, which finds the good by it.
          item = new ItemStruct();
          item.Section = (byte)_packet.ItemVAT;
          item.Populate("-1");
          item.Price = _packet.ItemPrice;
          item.Qtty = _packet.ItemQtty;

          if (_packet.ReceiptOperationNumber == 1 || receipt == null)
          {
            receipt = new Receipt();
          }

          receipt.Number = _packet.ReceiptNumber;
          receipt.POSNumber = _packet.ECRID;
          receipt.Date = DateTime.Now;

          receipt.Add(item);
          break;

        case (byte)Cop.ItemDiscount:
          break;

        case (byte)Cop.Payment:
          _packet.ParsePaymentInfo();
          if (receipt != null)
            receipt.Sum = _packet.ReceiptSum;
          break;

        case (byte)Cop.CloseReceipt:
          _packet.ParseCloseReceiptInfo();
          // The receipt is saved only when one was collected and its number and register ID match
          // the close packet; either way the register's items are cleared and the collected receipt
          // is dropped, so a mismatch loses that receipt's lines.
          if (receipt != null && receipt.Number == _packet.ReceiptNumber
            && receipt.POSNumber == _packet.ECRID)
            CreateReceipt(receipt);
          ClearECRItems();
          receipt = null;

          break;

        case (byte)Cop.PayInPayOut:
          break;

        //Cards
        case (byte)Cop.DiscountCardFromKeyboard:
          break;

        case (byte)Cop.DiscountCardFromReader:
          break;

        case (byte)Cop.ClientCardFromReader:
          break;

        case (byte)Cop.DeleteAll:
          break;


        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private void ClearECRItems()
    {
      // No reply is read here; the next packet on the socket is read by a later tick.
      socketSale.Send(new PacketObject(Set.Program, Cop.DeleteAll, ECRLogicNumber).GetBytes());
    }

    /// <summary>
    /// Saves one sale operation with the positive lines and, when Add recorded any refund, one
    /// refund operation with the negative lines. Lines +2 of A and -1 of B give a sale of 2 A and a
    /// refund of 1 B.
    /// </summary>
    private void CreateReceipt(Receipt _receipt)
    {

      // The server's partner and object are used when found, otherwise record 1 of each.
      if (GlobalData.WHPro.partners.Find(ServerPartner) != INomenclature.SearchResultsType.Found)
        GlobalData.WHPro.partners.Find(1);

      if (GlobalData.WHPro.objects.Find(ServerObject) != INomenclature.SearchResultsType.Found)
        GlobalData.WHPro.objects.Find(1);
      operation = new SaleOperation(GlobalData.WHPro);
      ((SaleOperation)operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
      for (int i = 0; i < _receipt.Items.Count; i++)
      {
        ItemStruct item = _receipt.Items[i];
        if (item.Qtty > 0)
        {
          // Goods with ID above 1 are added by code; ID 0 and good 1, the fallback for unknown
          // codes, are added by ID.
          if (item.ID > 1)
            operation.AddByCode(item.Code, item.Qtty, item.Price, item.Discount);
          else
            operation.AddByID(item.ID, item.Qtty, item.Price, item.Discount);
        }
      }
      // Empty operations are not saved, and the ecrreceipts row is written only after a successful
      // save.
      if (operation.RowCount != 0 && operation.Save())
        InsertReceiptData(_receipt, MIOperation.SaleInvoice);

      // The field is cleared before the refund step so InsertReceiptData for the refund reads the
      // refund operation's document number.
      operation.Clear();
      operation = null;

      if (_receipt.refundRows.Count > 0)
      {
        operation = new RefundOperation(GlobalData.WHPro);
        ((RefundOperation)operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
        for (int i = 0; i < _receipt.Items.Count; i++)
        {
          ItemStruct item = _receipt.Items[i];
          if (item.Qtty > 0)
          {
            continue;
          }
          // Zero lines are never in Items, so every line reaching here is negative and is added
          // with its absolute quantity.
          if (item.ID > 1)
            operation.AddByCode(item.Code, Math.Abs(item.Qtty), item.Price, item.Discount);
          else
            operation.AddByID(item.ID, Math.Abs(item.Qtty), item.Price, item.Discount);
        }

        if (operation.RowCount != 0 && operation.Save())
          InsertReceiptData(_receipt, MIOperation.SaleOperationInvoice);

        operation.Clear();
        operation = null;
      }
    }

    /// <summary>
    /// The sale row has type 1 and total Sum + RefundSum; the refund row has type 3 and total
    /// RefundSum. Sum 20.00 and RefundSum 4.50 give 24.50 and 4.50.
    /// </summary>
    private void InsertReceiptData(Receipt _receipt, MIOperation miOperation)
    {
      // Only the sale row is checked for an existing row with the same receipt number, date and
      // register ID.
      if (miOperation == MIOperation.SaleInvoice) if (OperationExists(_receipt)) return;

      GlobalData.WHPro.dbApp.ExecuteScalar("INSERT INTO ecrreceipts(OperType, Acct, ReceiptID, ReceiptDate, ReceiptType, ECRID, [Description] , Total, UserID, UserRealTime) VALUES(?,?,?,?,?,?,?,?,?,?)",
                                               (int)miOperation,
                                               operation == null ? 0 : operation.DocNumber,
                                               _receipt.Number,
                                               _receipt.Date,
                                               miOperation == MIOperation.SaleInvoice ? 1 : 3,
                                               _receipt.POSNumber,
                                               "Description",
                                               miOperation == MIOperation.SaleInvoice ? _receipt.Sum + _receipt.RefundSum : _receipt.RefundSum,
                                               GlobalData.WHPro.activeUser.ID,
                                               DateTime.Now
                                               );
    }

    /// <summary>
    /// Any ID returned by the query means the receipt is already stored.
    /// </summary>
    private static bool OperationExists(Receipt _receipt)
    {
      return GlobalData.WHPro.dbApp.ExecuteScalar(@"SELECT ID FROM ecrreceipts WHERE ReceiptID = ? AND ReceiptDate = ? AND ECRID = ? ",
                                                   _receipt.Number,
                                                   _receipt.Date,
                                                   _receipt.POSNumber) != null;
    }

    /// <summary>
    /// Each connected socket gets CloseSet for its own set before it is closed and cleared; a
    /// socket that is no longer connected is left as it is.
    /// </summary>
    private void DisconnectECR()
    {
      if (socketInfo != null && socketInfo.Connected)
      {
        socketInfo.Send(new PacketObject(Set.Info, Cop.CloseSet, ECRLogicNumber).GetBytes());
        socketInfo.Close();
        socketInfo = null;
      }

      if (socketSale != null && socketSale.Connected)
      {
        // Each close on the sale socket waits for its reply before the next request, and the
        // socket is closed only after that.
        socketSale.Send(new PacketObject(Set.Sale, Cop.CloseSet, ECRLogicNumber).GetBytes());
        ReceiveFromECR(socketSale);
        socketSale.Send(new PacketObject(Set.Program, Cop.CloseSet, ECRLogicNumber).GetBytes());
        ReceiveFromECR(socketSale);
        socketSale.Close();
        socketSale = null;
      }

      if (socketPay != null && socketPay.Connected)
      {
        socketPay.Send(new PacketObject(Set.Pay, Cop.CloseSet, ECRLogicNumber).GetBytes());
        socketPay.Close();
        socketPay = null;
      }

      if (socketProgram != null && socketProgram.Connected)
      {
        socketProgram.Send(new PacketObject(Set.Program, Cop.CloseSet, ECRLogicNumber).GetBytes());
        socketProgram.Close();
        socketProgram = null;
      }
    }
  }
}

/*
 * Drives a cash register over a serial port: on timers it uploads goods from GlobalData.WHPro to
 * each configured client register and downloads the register's operation journal, turning receipts
 * into sale and refund documents. Every exchange is a packet of STX, length, BCD register number,
 * command, payload and a one-byte sum. SendMessage writes the packet and then blocks in WaitForECR
 * until PortDataReceived, running on the port's event thread, has assembled a whole reply and set
 * receivedData. The fields receivedData, _canSend, originalPacket and bufferDataByte are shared by
 * these two sides, and receivedData must be null before each send. Two Windows Forms timers run
 * the upload and the download, deviceBusy keeps them from overlapping, and a third timer stops the
 * server once both jobs are finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Linq;
using System.Runtime;
using JalreTia;
using Managers = JalreTia.Managers;
using JalreTia.Operations;
using Telbebex.Common;
using Telbebex.Nomenclatures;

namespace KASBI_03M_Offline
{
  /// <summary>
  /// Settings such as PortNumber, BaudRate, Clients, DecimalPlaces and the start types are read
  /// from members that this class uses but does not declare.
  /// </summary>
  public class Kasbi_03M_Offline : DeviceServer
  {
    #region Константы и перечисления

    public const string SERVER_TYPE_NAME = "Касби-03М Offline";

    /// <summary>
    /// Only NoError is ever assigned in this class, when PopulateItem fills _item.
    /// </summary>
    public enum ErrorCodes
    {
      NoError = 0, //Ошибок нет
      ItemInfoAbsent = 1, //Графа «Информация о товаре» отсутствует
      NotEnoughQtty = 2, //Графа «Количество товару» меньше необходимого
      SaleRestricted = 3, //Графа «Ограничения по продаже» - запрет продажи
      ReceiptInvalid = 4, //Графа «Код чека» содержит неверные данные
      ECRBlocked = 5, //Графа «Торговля» содержит требование блокировки кассового терминала
      CardInfoAbsent = 6, //Графа «Информация об электронной карточке немає
    }

    /// <summary>
    /// STX opens every outgoing packet, and PortDataReceived looks for the same byte to find where
    /// a reply begins.
    /// </summary>
    private const byte STX = 0x02;
    private const byte ETX = 0x03;

    #endregion

    #region Переменные

    /// <summary>
    /// A new port is created in each StartWorking() call before the overload configures it.
    /// </summary>
    private SerialPort _port;

    /// <summary>
    /// These fields are the reply assembler's state; ResetParms clears all of them but leaves
    /// receivedData and bufferDataByte unchanged.
    /// </summary>
    private string bufferData = "";
    /// <summary>
    /// Holds the bytes of completed replies and survives ResetParms, so ReadJournal clears it
    /// before each request and reads the payload from index 4.
    /// </summary>
    private List<byte> bufferDataByte = new List<byte>(); 
    /// <summary>
    /// A non-null value means a full reply has arrived; WaitForECR polls it, so callers must set it
    /// to null before each send.
    /// </summary>
    private char[] receivedData;
    private bool startCollect = false;
    /// <summary>
    /// The length byte plus 5, to cover STX, the length byte, the register number, the command code
    /// and the trailing checksum around the payload.
    /// </summary>
    private int packetSize = 0;
    private int commandCode = 0;
    private int packetStartIndex = 0;
    private int packetFinishIndex = 0;
    private bool dataCollected = false;

    /// <summary>
    /// Список объектов Client (ККМ)
    /// </summary>
    private List<Client> ECR = new List<Client>();

    /// <summary>
    /// Количество ККМ, на которые выгружаются данные
    /// </summary>
    private int ECREnumCount = 0;

    /// <summary>
    /// Индекс элемента массива объектов Client для выгрузки на ККМ
    /// </summary>
    private int ECRCurrentIndex = 0;

    /// <summary>
    /// Пакет данных
    /// </summary>
    private List<byte> dataPacket;

    private byte factorySign = 10;
    /// <summary>
    /// Replaced from each client before that client is served; ToBCDFormatX writes it as one BCD
    /// byte, so "000012" becomes 0x12.
    /// </summary>
    private string ECRSerial = "000012";
    /// <summary>
    /// Set in StartWorking(); GetEncodedString needs it before any item is packed.
    /// </summary>
    private Encoding defString;

    /// <summary>
    /// Наименование лог-файла
    /// </summary>
    private string _logFileName = "log.txt";

    private WarehouseProOperation Operation;
    public override string ToString()
    {
      return SERVER_TYPE_NAME;
    }

    /// <summary>
    /// Rebuilt by PopulateItem or GetStockInfo and read by PackItemData or PackCommandData.
    /// </summary>
    private ItemStruct _item;
    /// <summary>
    /// These are Windows Forms timers, so their ticks run on the UI thread, and the Thread.Sleep
    /// calls inside the ticks block that thread.
    /// </summary>
    private Timer ThreadTimer;
    private Timer SendDataTimer;
    private Timer GetDataTimer;

    /// <summary>
    /// Set for the whole of a tick's work; because WaitForECR and GetOperations call
    /// Application.DoEvents, another timer tick can run inside that work and must return at once.
    /// </summary>
    private bool deviceBusy = false;
    /// <summary>
    /// False from a write until ResetParms runs, which happens on a reply, after WaitForECR, or in
    /// the callers' catch blocks; SendMessage waits on it.
    /// </summary>
    private bool _canSend = true;

    /// <summary>
    /// Raw bytes gathered across DataReceived events until a whole packet is present.
    /// </summary>
    List<byte> originalPacket = new List<byte>();

    /// <summary>
    /// Built once in the constructor; GetBytes resets its per-call state at entry.
    /// </summary>
    private Arabic arabic;

    private string _adminPassword = "0";

    #endregion

    #region Методы

    /// <summary>
    /// Reads the good currently selected in GlobalData.WHPro.goods, so the caller must Find it
    /// first. PLU is the last four digits of the code: "AB-012345" gives the digits "012345", which
    /// are cut on the left to "2345", so the PLU is 2345. Unless code is given, the barcode is the
    /// digits of the first barcode, right-aligned to 13 with leading zeros. The name is cut or
    /// padded with spaces to 15 characters.
    /// </summary>
    private void PopulateItem(string code)
    {
      _item = new ItemStruct()
      {
        PLU = Convert.ToInt32(GetDigits(GlobalData.WHPro.goods.Good.Code,4,true)),
        Barcode = code == "" ? GetDigits(GlobalData.WHPro.goods.Good.BarCode1, 13,true) : code,
        Name = GetString(GlobalData.WHPro.goods.Good.Name, 15, false),
        Price = GlobalData.WHPro.goods.Good.PriceOut,
        Stock = 1000,
        Section = (byte) Math.Abs(GlobalData.WHPro.goods.Good.VATGroupID),
        Group = (byte) Math.Abs(GlobalData.WHPro.goods.Good.GroupID),
        Measure = 0,
        VAT = (byte) GlobalData.WHPro.goods.Good.VATGroupID,
        Discount = 0,
        Code = GetDigits(GlobalData.WHPro.goods.Good.Code, 4, true),
        ErrorCode = ErrorCodes.NoError
      };
      // Replaces dataPacket with the item-write packet; the caller then sends it with SendMessage.
      PackItemData();
    }

    /// <summary>
    /// Упаковка команд с данными для отправки в ККМ
    /// </summary>
    private void PackItemData()
    {
      dataPacket = new List<byte>();
      dataPacket.Add(STX); //Префикс
      dataPacket.Add(0x00); //Длина пакета данных
      dataPacket.Add(ToBCDFormatX(Convert.ToInt32(ECRSerial),0,1)[0]); //Номер кассы в BCD формате
      dataPacket.Add(0x0B); //Код команды (записать информацию о товаре)
      // The Arabic path returns exactly as many bytes as the string has characters, which is 13
      // here.
      dataPacket.AddRange(GetEncodedString(_item.Barcode)); //Штрихкод
      dataPacket.AddRange(ToBCDFormat(_item.Price, (short) DecimalPlaces,4)); //Цена за единицу товара
      // Substring(0, 15) relies on GetString having made the name exactly 15 characters; a shorter
      // name would throw.
      dataPacket.AddRange(GetEncodedString(_item.Name.Substring(0,15))); //Наименование товара
      // A stock of 1000 becomes 00 03 E8.
      dataPacket.AddRange(ToBCDFormat(_item.Stock,0,3)); //Количество товара на складе (макс - 6 символов)
      dataPacket.Add(0x00); //Единица измерения
      dataPacket.Add(_item.VAT); //Группа налогообложения
      // PLU 2345 becomes 09 29; Journal.Parse reads the code back from the same two bytes.
      dataPacket.AddRange(ToBCDFormat(_item.PLU, 2)); //PLU-код товара

      // The length counts only the bytes after the command code, so the four header bytes are
      // subtracted; with one byte per character the item payload is 13+4+15+3+1+1+2 = 39.
      dataPacket[1] = (byte) (dataPacket.Count - 4); //Определяем длину пакета
      // The checksum covers every byte before it, including the length byte, so the length must be
      // set first.
      dataPacket.Add(CRC(dataPacket.ToArray())); //Подсчитываем контрольную сумма
    }

    /// <summary>
    /// Sends command 0x13 with no payload to the current ECRSerial and waits for the reply;
    /// SendItems calls it once per client before the goods. For register 12 the packet is 02 00 12
    /// 13 27, where the last byte is 0x02+0x00+0x12+0x13.
    /// </summary>
    private void ClearPacket()
    {
      dataPacket = new List<byte>();
      dataPacket.Add(STX); //Префикс
      dataPacket.Add(0x00); //Длина пакета данных
      dataPacket.Add(ToBCDFormatX(Convert.ToInt32(ECRSerial), 0, 1)[0]); //Номер кассы в BCD формате
      dataPacket.Add(0x13); //Код команды
      dataPacket[1] = (byte)(dataPacket.Count - 4); //Определяем длину пакета
      dataPacket.Add(CRC(dataPacket.ToArray())); //Подсчитываем контрольную сумма
      SendMessage();
    }

    /// <summary>
    /// Вычисление контрольной суммы (младший байт суммы байтов)
    /// </summary>
    /// <param name="sequence"></param>
    /// <returns></returns>
    private byte CRC(byte[] sequence)
    {
      long sumBytes = 0;
      for (int i = 0; i < sequence.Length; i++) sumBytes += sequence[i];
      byte[] sumBytesTwo = BitConverter.GetBytes(sumBytes);
      if (sumBytesTwo.Length > 2)
      {
        byte[] outPutBytes = new byte[2];
        outPutBytes[0] = sumBytesTwo[0];
        outPutBytes[1] = sumBytesTwo[1];
        sumBytesTwo = outPutBytes;
      }
      else
      if (sumBytesTwo.Length < 2)
      {
        byte[] outPutBytes = new byte[2];
        outPutBytes[0] = sumBytesTwo[0];
        sumBytesTwo = outPutBytes;
      }
      return sumBytesTwo[0];
    }

    /// <summary>
    /// Chooses by defString.BodyName. For utf-8 and windows-1256 the Arabic table gives one byte
    /// per character; any other encoding uses its own GetBytes, which can give more bytes than
    /// characters for a multi-byte encoding.
    /// </summary>
    private byte[] GetEncodedString(string text)
    {
      switch (defString.BodyName)
      {
        case "utf-8":
        case "windows-1256":
        return arabic.GetBytes(text);
        default:
        return defString.GetBytes(text);
      }
      
    }

    /// <summary>
    /// Clears the reply assembler and allows the next send. It leaves receivedData and
    /// bufferDataByte unchanged, so a finished reply can still be read after PortDataReceived and
    /// WaitForECR call this method.
    /// </summary>
    public void ResetParms()
    {
      bufferData = "";
      startCollect = false;
      packetSize = 0;
      commandCode = 0;
      packetStartIndex = 0;
      packetFinishIndex = 0;
      dataCollected = false;
      _canSend = true;
      originalPacket.Clear();
    }

    public override string ReportLog()
    {
      return "";
    }

    /// <summary>
    /// Keeps only the ASCII digits, in order, so "A-12b3" gives "123". With no digits it returns
    /// "0", so Convert.ToInt32 on the result never sees an empty string.
    /// </summary>
    private string GetDigits(string argString)
    {
      string digitsChars = "";
      for (int i = 0; i < argString.Length; i++)
      {
        if (argString[i] >= '0' && argString[i] <= '9')
        {
          digitsChars += argString[i];
        }
      }
      if (digitsChars == "") digitsChars = "0";
      return digitsChars;
    }

    /// <summary>
    /// With fromRightSide true it keeps the rightmost digits and pads with zeros on the left, so
    /// "12345678" at length 4 gives "5678" and "12" gives "0012". With false it keeps the leftmost
    /// digits and pads on the right, giving "1234" and "1200".
    /// </summary>
    private string GetDigits(string argString,int length, bool fromRightSide)
    {
      argString = GetDigits(argString);
      if (argString.Length > length)
      {
        int lenDiff = argString.Length - length;
        argString = argString.Remove(fromRightSide ? 0 : length, lenDiff);
      }
      else
        if (argString.Length < length)
        {
          argString = fromRightSide ? argString.PadLeft(length, '0') : argString.PadRight(length, '0');
        }

      return argString;
    }

    /// <summary>
    /// Uses the same cut-and-pad rule as GetDigits, but with spaces and without filtering digits;
    /// "Tea" at length 15 with fromRightSide false becomes "Tea" followed by 12 spaces.
    /// </summary>
    private string GetString(string argString, int length, bool fromRightSide)
    {
      if (argString.Length > length)
      {
        int lenDiff = argString.Length - length;
        argString = argString.Remove(fromRightSide ? 0 : length, lenDiff);
      }
      else
        if (argString.Length < length)
        {
          argString = fromRightSide ? argString.PadLeft(length, ' ') : argString.PadRight(length, ' ');
        }

      return argString;
    }

    /// <summary>
    /// Подготовка запроса информации об остатках товара
    /// </summary>
    private void GetStockInfo(string code)
    {

      _item = new ItemStruct();

      _item.PLU = Convert.ToInt32(GetDigits(GlobalData.WHPro.goods.Good.Code));
      _item.Code = GlobalData.WHPro.goods.Good.Code;

      PackCommandData();
    }

    /// <summary>
    /// Объединение двух неполных байт в один полный
    /// </summary>
    /// <param name="oldHalfByte"></param>
    /// <param name="youngHalfByte"></param>
    /// <returns></returns>
    private byte CombineHalfBytes(byte oldHalfByte, byte youngHalfByte)
    {
        int lowOld = 0;
        // Only the low nibble of each argument is kept: DivRem returns the remainder through lowOld
        // and lowYoung. For example, 0x1A and 0x2B give 0xAB.
        Math.DivRem(oldHalfByte, 16, out lowOld);
        int lowYoung = 0;
        Math.DivRem(youngHalfByte, 16, out lowYoung);
        string str = string.Format("{0:X}{1:X}", lowOld, lowYoung);
        return Convert.ToByte(str, 16);
    }

    /// <summary>
    /// Получение байта флагов
    /// </summary>
    /// <returns></returns>
    private byte GetFlags()
    {
      BitArray ba = new BitArray(8);
      ba[7] = false; //Единица измерения
      ba[6] = false; //Единица измерения
      ba[5] = false; //Единица измерения
      ba[4] = false; //Единица измерения
      ba[3] = false; //Используется при работе с ЭКЛЗ
      ba[2] = false; //Используется при работе с ЭКЛЗ
      ba[1] = true; //Разрешение изменения цены товара. 1. Да. 0. Нет
      ba[0] = false; //Не используется.

      return ToByteArray(ba)[0];
    }

    /// <summary>
    /// Bits fill each byte from the most significant end. A count that is not a multiple of 8 adds
    /// one more byte whose low bits stay zero, so 10 bits give 2 bytes.
    /// </summary>
    public static byte[] ToByteArray(BitArray bits)
    {
        int byteCount = bits.Count / 8;
        if (bits.Count % 8 != 0) byteCount++;
        byte[] bytes = new byte[byteCount];

        int byteIndex = 0;
        int bitIndex = 0;
        for (int i = 0; i < bits.Count; i++)
        {
            if (bits[i]) bytes[byteIndex] |= (byte)(1 << (7 - bitIndex));
            bitIndex++;

            if (bitIndex == 8)
            {
                bitIndex = 0;
                byteIndex++;
            }
        }
        return bytes;
    }
        
    /// <summary>
    /// Функция для перевода десятичного числа в BCD число с размерностью qbytes
    /// </summary>
    /// <param name="value"></param>
    /// <param name="power"></param>
    /// <param name="qbytes"></param>
    /// <returns></returns>
    private byte[] ToBCDFormatX(double value, short power, short qbytes)
    {
      byte[] bytes = new byte[qbytes];


      string format = "".PadLeft(qbytes * 2, '0');
      string sValue = ((Int64)(value * Math.Pow(10, power))).ToString(format);

      for (int i = 0; i < qbytes; i++)
      {
        bytes[i] = Convert.ToByte(sValue.Substring(i * 2, 2), 16);
      }
      return bytes;
    }

    /// <summary>
    /// Перевод числа в BCD формат
    /// </summary>
    /// <param name="value"></param>
    /// <param name="qbytes"></param>
    /// <returns></returns>
    private byte[] ToBCDFormat(double value, short qbytes)
    {
      return ToBCDFormat(value, 0, qbytes);
    }
    /// <summary>
    /// Функция для перевода десятичного числа в BCD число с размерностью qbytes
    /// </summary>
    /// <param name="value"></param>
    /// <param name="power"></param>
    /// <param name="qbytes"></param>
    /// <returns></returns>
    private byte[] ToBCDFormat(double value, short power, short qbytes)
    {
      byte[] bytes = new byte[qbytes];


      string format = "{0:X" + (qbytes * 2).ToString() + "}";
      string sValue = string.Format(format, (Int64) (value * Math.Pow(10, power)));

      for (int i = 0; i < qbytes; i++)
      {
        bytes[i] = Convert.ToByte(sValue.Substring(i * 2, 2), 16);
      }
      return bytes;
    }

    /// <summary>
    /// Uses the same hex digits as ToBCDFormat but takes the pairs from the end, so the bytes come
    /// out least significant first: 1234 in 2 bytes gives D2 04. FromBCDFormatA reverses this.
    /// </summary>
    private byte[] ToBCDFormatA(double value, short power, short qbytes)
    {
      byte[] bytes = new byte[qbytes];


      string format = "{0:X" + (qbytes * 2).ToString() + "}";
      string sValue = string.Format(format, (Int64)(value * Math.Pow(10, power)));

      for (int i = 0; i < qbytes; i++)
      {
        bytes[i] = Convert.ToByte(sValue.Substring((qbytes - i - 1) * 2, 2), 16);
      }
      return bytes;
    }

    /// <summary>
    /// Packs a string of hex digits two per byte and fills the remaining bytes with 0xFF. An odd
    /// length gets an 'f' appended and the text is cut to 14 digits, so at most 7 bytes are
    /// written: "12345" in 4 bytes gives 12 34 5F FF. qbytes must be at least half the padded
    /// length, or the indexer throws.
    /// </summary>
    private byte[] ToBCDFormatB(string data, short qbytes)
    {
      byte[] bytes = new byte[qbytes];
      int remainder = 0;
      Math.DivRem(data.Length, 2, out remainder);
      if (remainder == 1) data += "f";
      if (data.Length > 14) data = data.Substring(0, 14);
      for (int i = 0; i < qbytes; i++)
      {
        bytes[i] = 0xFF;
      }
      for (int i = 0; i < data.Length / 2; i++)
      {
        bytes[i] = Convert.ToByte(data.Substring(i * 2, 2), 16);
      }
      return bytes;
    }

    private byte[] ToBCDFormatA(double value, short qbytes)
    {
      return ToBCDFormatA(value, 0, qbytes);
    }

    /// <summary>
    /// Ожидание ответа от ККМ
    /// </summary>
    private void WaitForECR()
    {
      int i = 0;
      ServerActiveState = ServerActiveState.WaitingForAnswer;
      while (receivedData == null)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
        i++;
        if (i == 500)
        {
          throw new TimeoutException(GlobalData.TranslateManager.Localize("TimeOut"));
        }
      }
      ResetParms();
      ServerActiveState = ServerActiveState.RespondReceived;
    }

    /// <summary>
    /// Builds a hex string by putting each later byte in front, so the first byte is the least
    /// significant: D2 04 becomes "04D2", which is 1234.
    /// </summary>
    private static long FromBCDFormatA(IEnumerable data)
    {
      IEnumerator e = data.GetEnumerator();
      string text = "";
      while (e.MoveNext())
      {

        text = String.Format("{0:X2}", e.Current) + text;
      }
      return Convert.ToInt64(text.Trim(), 16);
    }

    #endregion

    #region Конструктор

    /// <summary>
    /// The Arabic tables are built here once; the port, the client list and the encoding are set up
    /// in StartWorking().
    /// </summary>
    public Kasbi_03M_Offline()
    {
        bufferData = "";
        _AutoStart = true;
        _BaudRate = true;
        _Clients = true;
        _DataBits = true;
        _Enabled = true;
        _Interface = true;
        _MultiDevice = true;
        _Parity = true;
        _PortNumber = true;
        _RequestInterval = true;
        _ServerId = true;
        _ServerName = true;
        _ServerType = true;
        _Started = true;
        _StopBit = true;
        _SupportedInterfaces = true;
        _ECRSerialNumber = true;
        _Partner = true;
        _Object = true;
        _RecordId = true;
        _GoodsGroupList = true;
        _StartTypeSendData = true;
        _StartTypeGetData = true;
        _TimeToGetData = true;
        _TimeToSendData = true;
        _SendDataInterval = true;
        _GetDataInterval = true;
        _DecimalPlaces = true;
        _OnlyTimeToGetData = true;
        _OnlyTimeToSendData = true;
      _ServerEncoding = true;
        // возможность подключения множества устройств данного типа друг за другом
        MultiDevice = true;
        // скорость работы устройства по умолчанию
        DefaultBaudRate = BaudRates.bps19200;
        // интерфейсы, поддерживаемые устройством
        SupportedInterfaces = new List<Interfaces> { Interfaces.Serial };
        AssemblyVersion = Assembly.GetExecutingAssembly().GetName().ToString();

      arabic = new Arabic();

      bufferDataByte = new List<byte>();
    }
    #endregion

    #region Запуск и остановка сервера

    /// <summary>
    /// Returns early, before any port is created, if GlobalData.WHPro is still null after
    /// WHProInit. Otherwise it makes a fresh port, client list and packet buffer, takes defString
    /// from the configured ServerEncoding, and passes "COM" plus the port number to the overload.
    /// </summary>
    public override void StartWorking()
    {
      base.StartWorking();
      GlobalData.WHProInit(true);
      if (GlobalData.WHPro == null) return;
      _port = new SerialPort();
      ECR = new List<Client>();
      originalPacket = new List<byte>();
      defString = Encoding.GetEncoding(GlobalData.EncodingDictionary[ServerEncoding]);
      StartWorking("COM" + PortNumber, BaudRate, Parity, DataBits, StopBit, RequestInterval);
    }

    /// <summary>
    /// Sets up only when the server is not yet Started; in every case it ends by checking the port
    /// and calling StopWorking if the port is not open.
    /// </summary>
    public void StartWorking(string portName, int baudRate,Parity parity,int dataBits,StopBits stopBits,int requestInterval)
    {
      GC.Collect();
      try
      {
        if (!Started)
        {
          ResetParms();
          dataPacket = new List<byte>();

          _port.PortName = portName;
          _port.BaudRate = baudRate;
          _port.Parity = parity;
          _port.DataBits = dataBits;
          _port.StopBits = stopBits;
          _port.DataReceived += PortDataReceived;
          _port.ErrorReceived += _port_ErrorReceived;
          _port.ReadTimeout = 500;
          _port.WriteTimeout = 10000;
          

          foreach (Client cl in Clients)
          {
            ECR.Add(cl);
          }

          ECREnumCount = ECR.Count;

          GlobalData.WHProInit(true);
          if (GlobalData.WHPro == null) return;

          // Checks once a second whether both jobs have finished.
          ThreadTimer = new Timer() { Interval = 1000 };
          ThreadTimer.Tick += ThreadTimerTick;
          ThreadTimer.Start();
          InitializeConnection();
          // The get timer is started before the send timer. When both use WithServerStart, both
          // fire after one second; if one ticks while the other's work is pumping messages, it
          // returns on deviceBusy and tries again on its next tick.
          InitializeGetTimer();
          System.Threading.Thread.Sleep(100);
          InitializeSendTimer();
          
          

          // Started is set before Open so that, if Open throws, StopWorking below still sees
          // Started and stops the timers that are already running.
          Started = true;
          _port.Open();
          Started = true;
          Managers.Logger.RegisterMessage(this, "Started");
         
        }
      }
      catch (Exception ex)
      {
        Managers.Logger.RegisterMessage(this, ex);
      }
      // Also reached after a caught exception; a closed port shows a localized message and stops
      // the server.
      if (!_port.IsOpen)
      {
        MessageBox.Show(String.Format(GlobalData.TranslateManager.Localize("Port {0} is busy or not exists!"), _port.PortName));
        StopWorking();
      }
    }

    /// <summary>
    /// Shows the SerialError type name in a message box; like DataReceived, this event is raised on
    /// the port's event thread.
    /// </summary>
    void _port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
      MessageBox.Show(e.EventType.ToString());
    }

    /// <summary>
    /// Остановка сервера
    /// </summary>
    public override void StopWorking()
    {
      try
      {
        if (Started)
        {
          Started = false;
          base.StopWorking();
          // A port that failed to open has no buffer to discard.
          if (_port.IsOpen) _port.DiscardInBuffer();
          _port.Close();
          ECR.Clear();
          dataPacket = null;
          ThreadTimer.Stop();
          SendDataTimer.Stop();
          GetDataTimer.Stop();
          // уборка мусора
          GC.Collect();
          Managers.Logger.RegisterMessage(this, "Stopped");
        }
      }
      catch (Exception e)
      {
        Managers.Logger.RegisterMessage(this, e);
      }
      // уборка мусора
      GC.Collect();
    }
    #endregion

    #region Методы выгрузки и загрузки данных
    /// <summary>
    /// Инициализация подключения
    /// </summary>
    private void InitializeConnection()
    {

      GlobalData.WHProInit(true);
    }

    /// <summary>
    /// Запуск таймера выгрузки данных
    /// </summary>
    private void InitializeSendTimer()
    {
      SendDataTimer = new Timer()
      {
        Interval = (StartTypeSendData == StartTypes.Cycle)
        ? SendDataInterval * 60000
        : 60000,
        Tag = false
      };

      // WithServerStart fires after 1 second. DoNotStart never starts the timer, and its Tag is set to
      // true at once.
      if (StartTypeSendData == StartTypes.WithServerStart) SendDataTimer.Interval = 1000;

      SendDataTimer.Tick += SendDataTimerTick;
      System.Threading.Thread.Sleep(100);

      if (StartTypeSendData != StartTypes.DoNotStart) SendDataTimer.Start(); else SendDataTimer.Tag = true;
    }

    /// <summary>
    /// Запуск таймера загрузки данных
    /// </summary>
    private void InitializeGetTimer()
    {
      GetDataTimer = new Timer()
      {
        Interval = (StartTypeGetData == StartTypes.Cycle)
        ? GetDataInterval * 60000
        : 60000,
        Tag = false
      };
      if (StartTypeGetData == StartTypes.WithServerStart) GetDataTimer.Interval = 1000;

      GetDataTimer.Tick += GetDataTimerTick;

      if (StartTypeGetData != StartTypes.DoNotStart) GetDataTimer.Start(); else GetDataTimer.Tag = true;
    }

    /// <summary>
    /// Вызывается каждый раз при активации таймера выгрузки данных
    /// </summary>
    private void SendDataTimerTick(object sender, EventArgs e)
    {
      // Returning here leaves the timer running, so a skipped tick is retried one interval later.
      if (deviceBusy) return;
      ServerActiveState = ServerActiveState.ReadyToWork;
      deviceBusy = true;
      SendDataTimer.Stop();
      ResetParms();
      // Clearing receivedData is required before the first SendMessage, because WaitForECR returns
      // as soon as it is non-null.
      receivedData = null;
      System.Threading.Thread.Sleep(1000);
      switch (StartTypeSendData)
      {
        case StartTypes.WithServerStart:

          SendItems();
          SendDataTimer.Tag = true;
          break;
        case StartTypes.Cycle:
          SendItems();
          SendDataTimer.Start();
          break;
        case StartTypes.EveryDayAtExactTime:
          // The times are compared as text to the minute, and in this mode the timer fires about
          // once a minute.
          if (DateTime.Now.ToString("HH:mm") == TimeToSendData.ToString("HH:mm")) SendItems();
          SendDataTimer.Start();
          break;
        case StartTypes.ExactDateTime:
          // The full date and time must match to the minute; until they do, the timer keeps
          // restarting.
          if (DateTime.Now.ToString("dd/MM/yyyy HH:mm") == TimeToSendData.ToString("dd/MM/yyyy HH:mm"))
          {
            SendItems();
            SendDataTimer.Tag = true;
          }
          else SendDataTimer.Start();
          break;

      }
      deviceBusy = false;
    }

    /// <summary>
    /// Вызывается каждый раз при активации таймера загрузки данных
    /// </summary>
    private void GetDataTimerTick(object sender, EventArgs e)
    {
      if (deviceBusy) return;
      deviceBusy = true;
      ServerActiveState = ServerActiveState.ReadyToWork;
      GetDataTimer.Stop();
      ResetParms();
      receivedData = null;
      System.Threading.Thread.Sleep(1000);

      switch (StartTypeGetData)
      {
        case StartTypes.WithServerStart:
          GetOperations();
          GetDataTimer.Tag = true;
          break;
        case StartTypes.Cycle:
          GetOperations();
          GetDataTimer.Start();
          break;
        case StartTypes.EveryDayAtExactTime:
          if (DateTime.Now.ToString("HH:mm") == TimeToGetData.ToString("HH:mm")) GetOperations();
          GetDataTimer.Start();
          break;
        case StartTypes.ExactDateTime:
          if (DateTime.Now.ToString("dd/MM/yyyy HH:mm") == TimeToGetData.ToString("dd/MM/yyyy HH:mm"))
          {
            GetOperations();
            GetDataTimer.Tag = true;
          }
          else GetDataTimer.Start();
          break;
      }
      deviceBusy = false;
    }
    /// <summary>
    /// Stops its own timer while checking and restarts it unless both jobs are done, in which case
    /// StopWorking ends the server.
    /// </summary>
    private void ThreadTimerTick(object sender, EventArgs e)
    {
      ThreadTimer.Stop();
      // The non-short-circuit & evaluates both tags. Either timer with DoNotStart counts as finished
      // from the start.
      if ((bool)SendDataTimer.Tag & (bool)GetDataTimer.Tag)
      {
        StopWorking();
      }
      else
      {
        ThreadTimer.Start();
      }
    }
    // Функция выгружает данные в ККМ
    private void SendItems()
    {
      string goodGroupsIDList = GoodsGroupsIDList; ConfigServer();
      if (ServerActiveState == ServerActiveState.LicenceDied) return;
      ServerActiveState = ServerActiveState.SendingData;
      if (GlobalData.WHPro == null) return;
      try
      {

        foreach (Client cl in Clients)
        {
          // An empty serial number is replaced by "0", which ToBCDFormatX sends as register 0x00.
          ECRSerial = cl.ECRSerialNumber != "" ? cl.ECRSerialNumber : "0";
          if (GlobalData.WHPro.objects.Find(cl.Object) != INomenclature.SearchResultsType.Exact) continue;

          if (GlobalData.WHPro.partners.Find(cl.Partner) != INomenclature.SearchResultsType.Exact) continue;
          ClearPacket();
          receivedData = null;

          foreach (DataRow tovarRow in GlobalData.WHPro.goods.NomenclatureDataSet.Tables["goods"].Rows)
          {

            GlobalData.WHPro.goods.Find((long)(Int32)tovarRow["ID"]);
            if (String.IsNullOrEmpty(GlobalData.WHPro.goods.Good.Code)) continue;
            // Goods whose digit code is over 2730 are skipped, because PLU only uses the last 4
            // digits. Read as a double, a code of any length is compared without overflow.
            if (Convert.ToDouble(GetDigits(GlobalData.WHPro.goods.Good.Code)) > 2730) continue;
            // The list must wrap each ID in commas: with ",3,7," group 3 matches ",3," and group
            // 37 does not.
            if (!goodGroupsIDList.Contains("," + GlobalData.WHPro.goods.Good.GroupID + ",")) continue;

            PopulateItem("");
            SendMessage();
            receivedData = null;
          }

        }
      }
      catch (Exception ex)
      {
        ResetParms();
        ServerActiveState = ServerActiveState.AnswerTimeOut;
        Managers.Logger.RegisterMessage(this, ex);
      }
      ServerActiveState = ServerActiveState.ReadyToWork;
    }

    /// <summary>
    /// Отправка сообщений
    /// </summary>
    private void SendMessage()
    {
      while (!_canSend)
      {
        System.Threading.Thread.Sleep(10);
        Application.DoEvents();
      }
      _port.Write(dataPacket.ToArray(),0, dataPacket.Count);
      _canSend = false;
      WaitForECR();
    }

    /// <summary>
    /// Функция загружает операции из ККМ
    /// </summary>
    private void GetOperations()
    {
      ConfigServer();
      if (ServerActiveState == ServerActiveState.LicenceDied) return;
      ServerActiveState = ServerActiveState.ReceivingData;
      if (GlobalData.WHPro == null) return;
      try
      {

        foreach (Client cl in Clients)
        {
          ECRSerial = cl.ECRSerialNumber != "" ? cl.ECRSerialNumber : "0";
          if (GlobalData.WHPro.objects.Find(cl.Object) != INomenclature.SearchResultsType.Exact) continue;

          if (GlobalData.WHPro.partners.Find(cl.Partner) != INomenclature.SearchResultsType.Exact) continue;

          // ReadJournal sends many requests, and a timeout in any of them ends the run for all
          // remaining clients.
          Journal journal = ReadJournal();

          MIOperation currentOperationType = MIOperation.Income;
          int currentDocumentNumber = 0;
          WarehouseProOperation operation = null;

          for (int i = 0; i < journal.decodedJournal.Count; i++)
          {
            Journal.JournalItem item = journal.decodedJournal[i];

            MIOperation operType = MIOperation.Income;
            
            // Pumps messages between records; deviceBusy keeps a timer tick fired here from
            // starting another job.
            Application.DoEvents();
            
            // Journal types 0 to 5 become Sale, SaleBack, Restitution and Income; any other value
            // keeps the Income default.
            switch (item.OperType)
            {
              case 0: 
                operType = MIOperation.Sale;
                break;
              case 1: 
                operType = MIOperation.SaleBack;
                break;
              case 2: 
                operType = MIOperation.Restitution;
                break;
              case 3: 
                operType = MIOperation.Income;
                break;
              case 4: 
                operType = MIOperation.Income;
                break;
              case 5: 
                operType = MIOperation.Income;
                break;
            }
            int goodID = 1;
            // The journal's code is the PLU that PopulateItem made of the digits of the good's code,
            // so the good is the one whose code's digits give that number. An unknown code falls
            // back to good ID 1.
            foreach (DataRow goodRow in GlobalData.WHPro.goods.NomenclatureDataSet.Tables["goods"].Rows)
              if (GetDigits(goodRow["Code"].ToString()).TrimStart('0') == item.Code.TrimStart('0')) { goodID = (Int32)goodRow["ID"]; break; }
            double docPrice = item.Price;

            double docQtty = item.Qtty;

            double docSum = item.Value;

            // The note is the register serial, the two-digit operation type, the time to the
            // minute and the receipt's number in the journal. OperationExist looks for it so a
            // receipt already imported is skipped.
            if (item.NewReceipt) currentDocumentNumber++;
            string docNote = cl.ECRSerialNumber + "/" + ((int) operType).ToString("00") + item.DateTime.ToString("_ddMMyyyy_HHmm") + "_" + currentDocumentNumber;
            
            if (item.NewReceipt)
            {
              // A new receipt first saves the document built from the previous receipt.
              if (operation != null)
              {
                operation.Save();
                operation.Clear();
                operation = null;
              }
              // Skipping here leaves operation null, so the lines of an already imported receipt
              // are dropped too.
              if (OperationExist(docNote)) continue;
              // Only Sale, SaleBack (a return, booked as a refund) and the listed Delivery and
              // Writeoff types create a document. Other mapped types, such as Restitution and
              // Income, leave operation null, and their lines are ignored.
              switch (operType)
              {
                case MIOperation.Income:
                  break;
                case MIOperation.Delivery:
                  operation = new DeliveryOperation(GlobalData.WHPro);
                  ((DeliveryOperation)operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
                  break;
                case MIOperation.Sale:
                  operation = new SaleOperation(GlobalData.WHPro);
                  ((SaleOperation)operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
                  break;
                case MIOperation.Writeoff:
                  operation = new WasteOperation(GlobalData.WHPro);
                  ((WasteOperation)operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
                  break;
                case MIOperation.Move:
                  break;
                case MIOperation.Assembling:
                  break;
                case MIOperation.Dismantling:
                  break;
                case MIOperation.ActualQttyRevision:
                  break;
                case MIOperation.PriceChange:
                  break;
                case MIOperation.Preorder:
                  break;
                case MIOperation.Reservation:
                  break;
                case MIOperation.Order:
                  break;
                case MIOperation.Restitution:
                  break;
                case MIOperation.PreorderDelivery:
                  break;
                case MIOperation.ReestrDocument:
                  break;
                case MIOperation.AccountingDocument:
                  break;
                case MIOperation.ReconciliationAct:
                  break;
                case MIOperation.Acceptance:
                  break;
                case MIOperation.Invoice:
                  break;
                case MIOperation.Waybill:
                  break;
                case MIOperation.WaybillCar:
                  break;
                case MIOperation.Bid:
                  break;
                case MIOperation.Contract:
                  break;
                case MIOperation.ProductionTask:
                  break;
                case MIOperation.SupplyPlan:
                  break;
                case MIOperation.SaleBack:
                  operation = new RefundOperation(GlobalData.WHPro);
                  ((RefundOperation)operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
                  break;
                case MIOperation.InvoicePI:
                  break;
                case MIOperation.Assistant:
                  break;
                case MIOperation.PharmacyDeliveryInternal:
                  break;
                case MIOperation.ServiceRevision:
                  break;
                case MIOperation.ClientOrder:
                  break;
                case MIOperation.CashInflow:
                  break;
                case MIOperation.CashOutflow:
                  break;
                case MIOperation.GeneralLedger:
                  break;
                case MIOperation.Prihodnaya:
                  break;
                case MIOperation.Rashodnaya:
                  break;
                case MIOperation.ErrorCorrection:
                  break;
                case MIOperation.ErrorCorrectionStatement:
                  break;
                default:
                  throw new ArgumentOutOfRangeException();
              }

              if (operation != null)
              {
                operation.DocDate = item.DateTime;
                operation.Note = docNote;
                // The receipt's own record becomes the document's first line.
                operation.AddByID(goodID, docQtty, docPrice, 0);
              }
              //Операция добавлена
            }
            else //Строки операции​
            {
              if (operation != null)
              {
                // Every listed type falls through to the code below; only a value outside the
                // listed ones throws.
                switch (operType)
                {
                  case MIOperation.Income:
                    break;
                  case MIOperation.Delivery:
                    break;
                  case MIOperation.Sale:
                    break;
                  case MIOperation.Writeoff:
                    break;
                  case MIOperation.Move:
                    break;
                  case MIOperation.Assembling:
                    break;
                  case MIOperation.Dismantling:
                    break;
                  case MIOperation.ActualQttyRevision:
                    break;
                  case MIOperation.PriceChange:
                    break;
                  case MIOperation.Preorder:
                    break;
                  case MIOperation.Reservation:
                    break;
                  case MIOperation.Order:
                    break;
                  case MIOperation.Restitution:
                    break;
                  case MIOperation.PreorderDelivery:
                    break;
                  case MIOperation.ReestrDocument:
                    break;
                  case MIOperation.AccountingDocument:
                    break;
                  case MIOperation.ReconciliationAct:
                    break;
                  case MIOperation.Acceptance:
                    break;
                  case MIOperation.Invoice:
                    break;
                  case MIOperation.Waybill:
                    break;
                  case MIOperation.WaybillCar:
                    break;
                  case MIOperation.Bid:
                    break;
                  case MIOperation.Contract:
                    break;
                  case MIOperation.ProductionTask:
                    break;
                  case MIOperation.SupplyPlan:
                    break;
                  case MIOperation.SaleBack:
                    break;
                  case MIOperation.InvoicePI:
                    break;
                  case MIOperation.Assistant:
                    break;
                  case MIOperation.PharmacyDeliveryInternal:
                    break;
                  case MIOperation.ServiceRevision:
                    break;
                  case MIOperation.ClientOrder:
                    break;
                  case MIOperation.CashInflow:
                    break;
                  case MIOperation.CashOutflow:
                    break;
                  case MIOperation.GeneralLedger:
                    break;
                  case MIOperation.Prihodnaya:
                    break;
                  case MIOperation.Rashodnaya:
                    break;
                  case MIOperation.ErrorCorrection:
                    break;
                  case MIOperation.ErrorCorrectionStatement:
                    break;
                  default:
                    throw new ArgumentOutOfRangeException();
                }
                // Each line sets DocDate and Note again from its own record, so the saved document
                // carries the last line's time and note.
                operation.DocDate = item.DateTime;
                operation.Note = docNote;
               operation.AddByID(goodID, docQtty, docPrice, 0);
              }
            }


            // Завершение транзакции по добавлению документа
            if (i == journal.decodedJournal.Count - 1)
              {
                if (operation != null)
                {
                    operation.Save();
                    operation.Clear();
                    operation = null;
                }
              }
            
          }
         
        }

      }
      catch (Exception ex)
      {
        ResetParms();
        ServerActiveState = ServerActiveState.AnswerTimeOut;
        Managers.Logger.RegisterMessage(this, ex);
      }
      ServerActiveState = ServerActiveState.ReadyToWork;
    }

    /// <summary>
    /// Queries the register in three steps. Command 0x0E gets the journal state and 0x0D gets its
    /// number and date. Command 0x01 with sub-code 0x0F then reads 15-byte records at successive
    /// addresses until a record starts with 0xFF or 3297 records have been read. Each step clears
    /// receivedData and bufferDataByte first, so the reply payload always starts at
    /// bufferDataByte[4], after STX, length, register number and command.
    /// </summary>
    private Journal ReadJournal()
    {
      Journal journal = new Journal();

      dataPacket = new List<byte>();
      dataPacket.Add(STX); //Префикс
      dataPacket.Add(0x00); //Длина пакета данных
      dataPacket.Add(ToBCDFormatX(Convert.ToInt32(ECRSerial), 0, 1)[0]); //Номер кассы в BCD формате
      dataPacket.Add(0x0E); //Код команды (прочитать состояние дневного журнала)
      dataPacket[1] = (byte)(dataPacket.Count - 4); //Определяем длину пакета
      dataPacket.Add(CRC(dataPacket.ToArray())); //Подсчитываем контрольную сумма
      receivedData = null;
      bufferDataByte.Clear();
      SendMessage();
      byte[] journalStateData = new byte[15];
      // Once WaitForECR returns, receivedData is set, so this copies payload bytes 4 to 6; a
      // shorter reply makes the list indexer throw, and GetOperations logs the exception.
      if (receivedData != null)
      {
        for (int i = 4; i < 4+3; i++)
        {
          journalStateData[i-4] = bufferDataByte[i];
        }
        receivedData = null;
      }
      // Index 7 of the padded binary string is the lowest bit, so IsClosed is true when bit 0 of
      // the first payload byte is clear. Bytes 1 and 2 form Number big-endian, so 0x01 0x2C gives
      // 300.
      string binaryJournalState = Convert.ToString(journalStateData[0], 2).PadLeft(8, '0');
      journal.IsClosed = binaryJournalState[7] == '0';
      journal.Number = Convert.ToInt32(String.Format("{0:X2}{1:X2}", journalStateData[1], journalStateData[2]), 16);


      dataPacket = new List<byte>();
      dataPacket.Add(STX); //Префикс
      dataPacket.Add(0x00); //Длина пакета данных
      dataPacket.Add(ToBCDFormatX(Convert.ToInt32(ECRSerial), 0, 1)[0]); //Номер кассы в BCD формате
      dataPacket.Add(0x0D); //Код команды (прочитать состояние ядра журнала)
      dataPacket[1] = (byte)(dataPacket.Count - 4); //Определяем длину пакета
      dataPacket.Add(CRC(dataPacket.ToArray())); //Подсчитываем контрольную сумма
      receivedData = null;
      bufferDataByte.Clear();

      SendMessage();
      journalStateData = new byte[12];
      if (receivedData != null)
      {
        for (int i = 4; i < 4+12; i++)
        {
          journalStateData[i-4] = bufferDataByte[i];
        }
        receivedData = null;
      }
      // Replaces the number read by command 0x0E with the first two bytes of this reply.
      journal.Number = Convert.ToInt32(String.Format("{0:X2}{1:X2}", journalStateData[0], journalStateData[1]), 16);
      // The date bytes are BCD day, month and two-digit year, and "20" is put in front of the
      // year. DateTime.Parse reads the result with the current culture's date order, which
      // WarehousePro.Init (GlobalData.WHProInit at each start, on this thread) sets to day first.
      journal.Date = DateTime.Parse(String.Format("{0:X2}-{1:X2}-20{2:X2}", journalStateData[4], journalStateData[5], journalStateData[6]));


      for (int offset = 0; offset < 3297; offset++)
      {
        dataPacket = new List<byte>();
        dataPacket.Add(STX); //Префикс
        dataPacket.Add(0x00); //Длина пакета данных
        dataPacket.Add(ToBCDFormatX(Convert.ToInt32(ECRSerial), 0, 1)[0]); //Номер кассы в BCD формате
        dataPacket.Add(0x01); //Код команды (прочитать запись в указанной ячейке)
        dataPacket.Add(0x0F); //номер действия 15 = чтение операций за выбранный период
        // Addresses step by 15, the record size read below: offset 2 gives 98334, sent as 00 01 80
        // 1E.
        dataPacket.AddRange(ToBCDFormat(98304 + offset*15, 0, 4)); //смещение
        dataPacket[1] = (byte)(dataPacket.Count - 4); //Определяем длину пакета
        dataPacket.Add(CRC(dataPacket.ToArray())); //Подсчитываем контрольную сумма
        receivedData = null;
        bufferDataByte.Clear();
        SendMessage();
        // A fresh array is needed on each pass because binaryJournal keeps a reference to it.
        journalStateData = new byte[15];
        if (receivedData != null)
        {
          for (int i = 4; i < 4 + 15; i++)
          {
            journalStateData[i-4] = bufferDataByte[i];
          }
          receivedData = null;
        }
        // A first byte of 0xFF ends the loop before the record is stored.
        if (journalStateData[0] == 0xFF) break;
        journal.binaryJournal.Add(journalStateData); 
      }
      journal.Parse();
      return journal;
    }

    /// <summary>
    /// Получаем информацию о товаре
    /// </summary>
    private void PackCommandData()
    {
      dataPacket = new List<byte>();
      dataPacket.Add(STX); //Префикс
      dataPacket.Add(0x00); //Длина пакета данных
      dataPacket.Add(ToBCDFormatX(Convert.ToInt32(ECRSerial), 0, 1)[0]); //Номер кассы в BCD формате
      dataPacket.Add(0x0A); //Код команды (чтение состояния товара)
      dataPacket.AddRange(ToBCDFormat(_item.PLU, 2)); //PLU-код товара
      dataPacket[1] = (byte)(dataPacket.Count - 4); //Определяем длину пакета
      dataPacket.Add(CRC(dataPacket.ToArray())); //Подсчитываем контрольную сумма
    }

    #endregion

    #region Обработка пришедших данных
    /// <summary>
    /// Runs on the port's event thread whenever bytes arrive and gathers them in originalPacket
    /// until the length byte shows that a whole packet is present. It then copies that packet into
    /// bufferData and bufferDataByte, publishes it through receivedData and resets the assembler.
    /// Any bytes that arrived after the packet in the same batch are discarded together with
    /// originalPacket.
    /// </summary>
    private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
    {

      _port.DiscardOutBuffer();
      int dataLen = _port.BytesToRead;
      if (dataLen == 0) return;

      byte[] data = new byte[dataLen];

      int count = _port.Read(data,0,data.Length);

      originalPacket.AddRange(data);

      // The first 0x02 anywhere in the gathered bytes is taken as the start; later events reuse
      // packetStartIndex until the packet is complete.
      if (originalPacket.Contains(STX) && !startCollect)
      {
        startCollect = true;
        packetStartIndex = originalPacket.FindIndex(0, (myByte) => myByte == STX);
      }

      if (startCollect)
      {
        // A length byte of 3 gives 8 bytes: STX, length, register number, command, three payload
        // bytes and the checksum.
        if (originalPacket.Count > packetStartIndex + 1) packetSize = originalPacket[packetStartIndex + 1] + 5;
        if (originalPacket.Count > packetStartIndex + 3) commandCode = originalPacket[packetStartIndex + 3];
        // Checking packetSize > 0 makes the code wait until the length byte itself has arrived.
        if (originalPacket.Count >= packetStartIndex + packetSize && packetSize > 0)
        {
          // The copy runs from packetStartIndex over packetSize bytes, so bytes before STX are
          // left out.
          for (int i = packetStartIndex; i < packetStartIndex + packetSize; i++)
          {
            bufferData += ((char)originalPacket[i]);
            bufferDataByte.Add(originalPacket[i]);
          }
          dataCollected = true;
          startCollect = false;
        }
      }
      if (!dataCollected) return;
      _port.DiscardOutBuffer();
      // receivedData is set before ResetParms allows the next send, so WaitForECR sees this reply.
      receivedData = bufferData.ToCharArray();
      ResetParms();
    }

    #endregion

    #region Дополнительные методы

    /// <summary>
    /// Returns true when any operation already has this note; a null note is searched for as an
    /// empty string, and the note is passed as a query parameter.
    /// </summary>
    private bool OperationExist(string Value)
    {
      DataTable table = GlobalData.WHPro.dbApp.ExecuteDataset("SELECT ID FROM " + "operations" + " WHERE Note = ?", new object[] { Value ?? "" }).Tables[0];
      return table.Rows.Count > 0;
    }
    /// <summary>
    /// Places Field, Table, IDField and IDValue into the SQL text as given, so IDValue must already
    /// be valid SQL; a null result comes back as the string "null".
    /// </summary>
    private object GetValue(string Field, string IDField, string IDValue, string Table)
    {
      object value = GlobalData.WHPro.dbApp.ExecuteScalar("SELECT " + "TOP 1" + " " + Field + " FROM " + Table + " WHERE " + IDField + " = " + IDValue);
      return value ?? "null";
    }

    #endregion

    #region Внутренние классы

    /// <summary>
    /// Turns text into one byte per character using four tables, one for each letter form, chosen
    /// by the letter's place in its word. A word that contains mapped letters has its bytes
    /// reversed, and from the first such word on, each following word is put in front of the output
    /// instead of behind it.
    /// </summary>
    internal class Arabic
    {
      private enum Position
      {
        Last,
        Middle,
        First,
        Indep
      }

      /// <summary>
      /// The keys are single letters, Arabic digits and marks, plus the lam-alef pairs and "|",
      /// which GetWordBytes puts in place of those pairs before lookup.
      /// </summary>
      Dictionary<string, byte> last = new Dictionary<string, byte>();
      Dictionary<string, byte> middle = new Dictionary<string, byte>();
      Dictionary<string, byte> first = new Dictionary<string, byte>();
      Dictionary<string, byte> indep = new Dictionary<string, byte>();
      /// <summary>
      /// needReverse is set by GetSymbol and read by GetWordBytes and GetBytes; position is set for
      /// each character just before GetSymbol reads it. Both are instance fields shared across
      /// calls.
      /// </summary>
      bool needReverse = false;
      bool needGlobalReverse = false;
      Position position;

      public Arabic()
      {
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
      /// The result always has as many bytes as the untrimmed input has characters: words are
      /// joined with 0x20, cut to the trimmed length and padded with zero bytes. Each word is
      /// encoded twice, first to learn whether it needs reversing and then to place it.
      /// </summary>
      public byte[] GetBytes(string text)
      {
        int textLen = text.Length;
        text = text.Trim();
        string[] words = text.Split(' ');
        List<byte> outBytes = new List<byte>();
        needGlobalReverse = false;
        foreach (string word in words)
        {
          needReverse = false;
          byte[] bytes = GetWordBytes(word);
          if (needReverse) needGlobalReverse = true;
          if (needGlobalReverse)
          {
            // In reversed mode each word goes to the front, followed by a space, so the word read
            // last ends up first.
            outBytes.Insert(0, 0x20);
            outBytes.InsertRange(0, GetWordBytes(word));
          }
          else
          {
            outBytes.AddRange(GetWordBytes(word));
            outBytes.Add(0x20);
          }

        }
        // Cutting to text.Length removes the space left after the final group, and output
        // shortened by ligatures is then padded with zeros.
        if (outBytes.Count > text.Length) outBytes.RemoveRange(text.Length, outBytes.Count - text.Length);
        outBytes.AddRange(new byte[textLen - outBytes.Count]);
        return outBytes.ToArray();
      }

      /// <summary>
      /// Lam-alef pairs are first replaced by "|", so each ligature becomes one character and one
      /// byte. Each character's position is set from its neighbours before GetSymbol looks it up. A
      /// character missing from the tables is sent as the low byte of its UTF-16 code, which leaves
      /// ASCII unchanged. The word's bytes are reversed if any character was found.
      /// </summary>
      public byte[] GetWordBytes(string text)
      {
        text = text.Replace("لا", "|");
        text = text.Replace("لإ", "|");
        text = text.Replace("لأ", "|");
        text = text.Replace("لآ", "|");

        List<byte> newBytes = new List<byte>();
        int lastIndex = text.Length - 1;
        int firstIndex = 0;
        byte outNew = 0;
        for (int i = firstIndex; i <= lastIndex; i++)
        {
          if (i == firstIndex)
          {
            // A one-character word takes the standalone form; otherwise the first character takes
            // the First form.
            position = (i == lastIndex || text[i + 1] == ' ') ? Position.Indep : Position.First;
          }
          else
          if (i == lastIndex)
          {
            // A letter after one in IsGhost does not join it, so it stands alone.
            position = text[i - 1] == ' ' || IsGhost(text[i - 1]) ? Position.Indep : Position.Last;
          }
          else
          {
            // одни пробелы
            if (text[i + 1] == ' ' && text[i - 1] == ' ')
            //Изолированная
            {
              position = Position.Indep;
            }

            // соединяются с последующей буквой
            if (text[i - 1] != ' ' && text[i + 1] == ' ')
            {
             position = IsGhost(text[i-1]) ? Position.First: Position.Last;
            }

            // присоединяются к предыдущей букве
            if (text[i - 1] == ' ' && text[i + 1] != ' ')
            {
              position = Position.First;
            }

            // соединяются как с предыдущей, так и с последующей буквой
            if (text[i - 1] != ' ' && text[i + 1] != ' ')
            {
              position = IsGhost(text[i-1]) ? Position.First : Position.Middle;
            }
          }

          outNew = GetSymbol(text[i].ToString());
          if (outNew != 0) { newBytes.Add(outNew); } else { newBytes.Add((byte)text[i]); }
        }
        if (needReverse)
          newBytes.Reverse();
        return newBytes.ToArray();
      }

      /// <summary>
      /// Looks s up only in the table for the current position; a hit marks the word for reversal,
      /// and a miss returns 0, which GetWordBytes treats as not found.
      /// </summary>
      private byte GetSymbol(string s)
      {
        byte result;
        switch (position)
        {
          case Position.Last:
            if (last.TryGetValue(s, out result))
            {
              needReverse = true;
              return result;
            }
            break;
          case Position.Middle:
            if (middle.TryGetValue(s, out result))
            {
              needReverse = true;
              return result;
            }
            break;
          case Position.First:
            if (first.TryGetValue(s, out result))
            {
              needReverse = true;
              return result;
            }
            break;
          case Position.Indep:
            if (indep.TryGetValue(s, out result))
            {
              needReverse = true;
              return result;
            }
            break;
        }
        return 0;
      }

      /// <summary>
      /// The letters in the string are separated by spaces, so a space also counts.
      /// </summary>
      private bool IsGhost(char c)
      {
        return "د ذ ر ز و ؤ آ أ إ ا".Contains(c);
      }
    }

    /// <summary>
    /// Журнал операций пользователя
    /// </summary>
    internal class Journal
    {
        /// <summary>
        /// ReadJournal sets Number and Date from its state replies. Parse adds each record's hours
        /// and minutes to Date, so Date must be set before Parse runs.
        /// </summary>
        public int Number;
        public DateTime Date;
        public bool IsClosed;

        /// <summary>
        /// Holds the raw 15-byte records in the order read; Parse decodes only the first 14 bytes
        /// of each.
        /// </summary>
        public List<byte[]> binaryJournal;

        public List<JournalItem> decodedJournal;

        public Journal()
        {
            binaryJournal = new List<byte[]>();
            decodedJournal = new List<JournalItem>();
        }

        /// <summary>
        /// Decodes each record into a JournalItem, in order. Bytes 0-1 give the code big-endian as
        /// a decimal string, from the same two bytes that PackItemData wrote for the PLU, so 09 29
        /// gives "2345". Bytes 2-3 give the quantity and bytes 4-7 the price in hundredths. Bit
        /// fields are read from an 8-character binary string whose index 0 is the top bit.
        /// </summary>
        public void Parse()
        {
            for (int i = 0; i < binaryJournal.Count; i++)
            {
                byte[] journalItem = binaryJournal[i];
                string binaryField = "";
                JournalItem dji = new JournalItem();
                dji.Code = Convert.ToInt32(String.Format("{0:X2}{1:X2}", journalItem[0], journalItem[1]), 16).ToString();
                dji.Qtty = Convert.ToInt32(String.Format("{0:X2}{1:X2}", journalItem[2], journalItem[3]), 16);
                // Bytes 00 00 04 E2 give 1250, so 12.5, before the division by the quantity below.
                dji.Price = Convert.ToInt32(String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", journalItem[4], journalItem[5], journalItem[6], journalItem[7]), 16) / 100.0;

                //Байт 8-й
                binaryField = Convert.ToString(journalItem[8], 2).PadLeft(8, '0');
                // In byte 8, bit 7 starts a receipt, bits 6-4 give the cashier and bits 3-1 the
                // department; bit 0 is not read.
                dji.NewReceipt = binaryField[0] == '1';
                dji.CashierNumber = Convert.ToByte(binaryField.Substring(1, 3), 2);
                dji.DepartmentNumber = Convert.ToByte(binaryField.Substring(4, 3), 2);

                //Байт 9-й
                binaryField = Convert.ToString(journalItem[9], 2).PadLeft(8, '0');
                // In byte 9, bits 7-5 give the operation type that GetOperations maps, bit 4 gives
                // Empty1 and bits 3-1 the VAT group.
                dji.OperType = Convert.ToByte(binaryField.Substring(0, 3), 2);
                dji.Empty1 = binaryField[3] == '1';
                dji.VATNumber = Convert.ToByte(binaryField.Substring(4, 3), 2);

                //Байт 10-й
                binaryField = Convert.ToString(journalItem[10], 2).PadLeft(8, '0');
                dji.DateChange = binaryField[0] == '1';
                // IsWeight is true when bit 6 is clear, and the quantity is then in thousandths,
                // so 1500 becomes 1.5.
                dji.IsWeight = binaryField[1] == '0';
                if (dji.IsWeight) dji.Qtty = dji.Qtty/1000;
                // The price is divided by the quantity, so 12.5 over a quantity of 2 gives 6.25; a
                // zero quantity gives infinity or NaN rather than an exception.
                dji.Price = dji.Price/dji.Qtty;
                dji.Hours = Convert.ToInt32(binaryField.Substring(2), 2);

                //Байт 11-й
                binaryField = Convert.ToString(journalItem[11], 2).PadLeft(8, '0');
                dji.ExternalGood = binaryField[0] == '1';
                dji.Minutes = Convert.ToInt32(binaryField.Substring(1), 2);

                // Hours and minutes are read as BCD by printing them in hex and parsing the result
                // as decimal, so 0x15 gives 15; a nibble above 9 makes Convert.ToInt32 throw
                // FormatException.
                dji.DateTime = Date.AddHours(Convert.ToInt32(String.Format("{0:X2}",dji.Hours))).AddMinutes(Convert.ToInt32(String.Format("{0:X2}", dji.Minutes)));

                //Байты 12-й и 13-й
                binaryField = Convert.ToString((Convert.ToInt32(String.Format("{0:X2}{1:X2}", journalItem[13],journalItem[12]), 16)), 2).PadLeft(16, '0');
                dji.IsSurcharge = binaryField[0] == '1';
                dji.Value = Convert.ToInt32(binaryField.Substring(1), 2);

                decodedJournal.Add(dji);
            }
        }

        public struct JournalItem
        {
            public string Code;                 //Код товара
            public double Qtty;                 //Количество
            public double Price;                //Цена
            
            public bool NewReceipt;             //1 - новый чек, 0 - строка чека
            public byte CashierNumber;          //код продавца
            public byte DepartmentNumber;       //код отдела

            public byte OperType;               //тип операции: 0 - продажа, 1 - коммерческий возврат, 2 - служебное аннулирование, 3 - служебное внесение, 4 - отмена денежного выплаты, 5 - добавление денег в кассу
            public bool Empty1;                 //пустое поле
            public byte VATNumber;              //группа налогообложения

            public bool DateChange;             //1 - изменена дата, 0 - не изменена дата
            public bool IsWeight;               //1 - весовой товар, 0 - нет
            public int Hours;                   //Часы
            public bool ExternalGood;           //1 - товар из другой базы, 0 - нет
            public int Minutes;                 //Минуты
            public bool IsSurcharge;            //1 - сумма надбавки (операция), 0 - сумма скидки
            public double Value;                //Сумма скидки (операции)
            /// <summary>
            /// Date plus the record's hours and minutes, as set by Parse.
            /// </summary>
            public DateTime DateTime;

        }

    }

    /// <summary>
    /// Данные товара для выгрузки в ККМ
    /// </summary>
    public struct ItemStruct
    {
      /// <summary>
      /// PackItemData sends Barcode, Price, Name, Stock, VAT and PLU; PackCommandData sends only
      /// PLU.
      /// </summary>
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
    }

    #endregion
  }
}

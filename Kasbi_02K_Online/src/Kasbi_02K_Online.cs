/*
 * Runs a serial-port server that polls each configured cash register in turn, decodes its request
 * packets, looks items up in the shared warehouse data and books sales and refunds. A Windows
 * Forms timer sends a Scan packet to the next register; the port's DataReceived handler gathers
 * bytes, cuts one packet by its length byte and passes it to DecodeRequest, which answers
 * according to the command code. Sale rows gather in a per-register operation in ECRLastOperation
 * until a close-receipt request saves it and adds a row to ecrreceipts. StartWorking must run
 * first: it creates the port, timer, register list and dictionaries the other methods use.
 */
using Kasbi_02K_Online;
using JalreTia;
using JalreTia.Managers;
using JalreTia.Operations;
using System.Text;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using Telbebex.Nomenclatures;
using Telbebex.Data;
using Telbebex.CommonLibrary;
using Telbebex.Operations;
using System.Reflection;

namespace Kasbi_02K_Online
{
    /// <summary>
    /// Device server whose ToString gives SERVER_TYPE_NAME. Sending and receiving share one
    /// outgoing packet field and one set of receive fields, and ECRCurrentIndex decides both which
    /// register's settings go into the next packet and which register's receipt a decoded request
    /// is booked against.
    /// </summary>
    public class Kasbi_02K_Online : DeviceServer
    {
        #region Constants

        /// <summary>
        /// Returned by ToString.
        /// </summary>
        public const string SERVER_TYPE_NAME = "Касби-02К Online";

        /// <summary>
        /// Written as the first byte of every packet CreatePacket builds, and searched for in
        /// incoming data: PortDataReceived takes the first zero byte it has gathered as the start
        /// of a packet.
        /// </summary>
        private const byte STX = 0x00; //start of transmission

        #endregion

        #region Fields

        /// <summary>
        /// Created in StartWorking and set up and opened in the StartWorking overload; StopWorking
        /// closes it, disposes it and sets it to null.
        /// </summary>
        private SerialPort _port;
        /// <summary>
        /// The current packet as a string with one char per byte, built by PortDataReceived; the
        /// AddItemByBarcode case takes the barcode characters from it by offset. ResetParms empties
        /// it.
        /// </summary>
        private string bufferData = "";
        /// <summary>
        /// True from the moment a start byte has been seen until the packet is complete; while set,
        /// ScanPacketTick sends no poll and PortDataReceived does not look for a new start.
        /// </summary>
        private bool startCollect = false;
        /// <summary>
        /// Total bytes of the packet being gathered, start and length bytes included; zero means
        /// the length byte has not arrived yet, and the copy step waits for a positive size.
        /// </summary>
        private int packetSize = 0;
        /// <summary>
        /// Command byte of the packet being gathered, read at offset 3 from the start byte;
        /// DecodeRequest switches on it.
        /// </summary>
        private int commandCode = 0;
        /// <summary>
        /// Index in originalPacket of the first start byte; bytes before it are ignored.
        /// </summary>
        private int packetStartIndex = 0;
        private int packetFinishIndex = 0;
        /// <summary>
        /// Poll timer. Its Interval is the configured request interval, which a Windows Forms timer
        /// counts in milliseconds, so the default of 30 ticks about every 30 ms; ticks that find a
        /// reply pending return without sending.
        /// </summary>
        private System.Windows.Forms.Timer _scanPacket;
        /// <summary>
        /// Set once a whole packet has been copied out; the reset at the end of SendMessage clears
        /// it again, which is how PortDataReceived tells whether DecodeRequest already replied.
        /// </summary>
        private bool dataCollected = false;
        /// <summary>
        /// The outgoing packet. CreatePacket replaces it and SendMessage writes it, so each reply
        /// must be sent before the next CreatePacket call overwrites it.
        /// </summary>
        private List<byte> dataPacket;
        /// <summary>
        /// Registers copied from Clients when the port starts; ECRCurrentIndex indexes this list
        /// and _op, and the register objects key ECRLastOperation.
        /// </summary>
        private List<Client> ECR;
        /// <summary>
        /// Register count fixed at start; with zero registers ScanPacketTick sends nothing.
        /// </summary>
        private int ECREnumCount;
        /// <summary>
        /// Register currently addressed. It starts at 0 and each tick increments it before use, so
        /// with three registers the polls go to indexes 1, 2, 0, 1 and so on. Decoded requests are
        /// booked against the register at this index; the address byte of an incoming packet is not
        /// read.
        /// </summary>
        private int ECRCurrentIndex;
        /// <summary>
        /// Set each tick from the polled register's Liter value.
        /// </summary>
        private byte factorySign = 0x0A;
        /// <summary>
        /// Serial number of the register being polled, set each tick. CreatePacket turns its
        /// numeric value modulo 100 into the address byte, so "000012" gives 12 and then the byte
        /// 0x12; a value that is not a number makes Convert.ToInt32 throw.
        /// </summary>
        private string ECRSerial = "000012";
        /// <summary>
        /// Encoding picked in StartWorking from the ServerEncoding setting through
        /// GlobalData.EncodingDictionary; GetEncodedString reads its BodyName to choose between it
        /// and the Arabic encoder.
        /// </summary>
        private Encoding defString;
        private string _logFileName = "log.txt";
        /// <summary>
        /// Out target of every TryGetValue in OperationRegistration, so it holds the result of the
        /// most recent lookup, or the operation just created for a register that had none.
        /// </summary>
        private WarehouseProOperation Operation;
        /// <summary>
        /// Open receipt of each register, keyed by the register object. An entry is added when
        /// OperationRegistration first runs for a register and removed when the receipt is cleared,
        /// cancelled, emptied by deleting its only row, closed empty, saved, or fails to save.
        /// </summary>
        private Dictionary<Client, WarehouseProOperation> ECRLastOperation;

        #region Properties for operation with 'OpenSale'

        /// <summary>
        /// One entry per configured client, in the same order as ECR and sized in StartWorking; it
        /// holds the type and totals written into ecrreceipts when that register's receipt is
        /// closed.
        /// </summary>
        private OperationProperties[] _op;

        #endregion

        private bool _annulment = false;

        private RequestStruct emptyStruct;

        /// <summary>
        /// Raw bytes gathered over several DataReceived events until one packet can be cut from
        /// them; ResetParms clears it, dropping any bytes that followed the packet.
        /// </summary>
        private List<byte> originalPacket;
        private byte matchByte = 0x00; //packet start

        /// <summary>
        /// Encoder used by GetEncodedString when the server encoding's BodyName is utf-8 or
        /// windows-1256.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder")]
        private Arabic arabic;

        /// <summary>
        /// Null from each send until a packet arrives that DecodeRequest does not answer;
        /// ScanPacketTick treats null as a reply still awaited. It starts null, but with sentTime
        /// at its default the first tick still polls.
        /// </summary>
        private char[] receivedData;

        /// <summary>
        /// Time of the last write. Its default value lies far in the past, so the very first tick
        /// is not held back.
        /// </summary>
        private DateTime sentTime;

        /// <summary>
        /// Bytes of the current packet, read by DecodeRequest at fixed offsets counted from the
        /// start byte. Only SendMessage empties it; ResetParms leaves it as it is.
        /// </summary>
        private List<byte> bufferDataByte;

        private bool _canSend = true;

        #endregion

        #region Decoded messages

        /// <summary>
        /// Request being handled. DecodeRequest replaces it for each packet, and PopulateItem and
        /// OperationRegistration read its command code, section, quantity, sum and refund flag, so
        /// it must be filled before either is called.
        /// </summary>
        private RequestStruct _decodedRequest;

        /// <summary>
        /// Reply fields; OperationRegistration sets its ErrorCode when saving a closing receipt
        /// fails.
        /// </summary>
        private AnswerStruct _decodedAnswer;

        /// <summary>
        /// Item chosen by the latest PopulateItem call; PackItemData sends it and
        /// OperationRegistration books its ID.
        /// </summary>
        private ItemStruct _item;

        #endregion

        #region EnumsAndStructs

        /// <summary>
        /// Command byte values. The same enum covers requests the register sends, which
        /// DecodeRequest switches on, and commands this server sends through CreatePacket, such as
        /// Scan and ClearRequest.
        /// </summary>
        private enum OperationCode : byte
        {
            /// <summary>
            /// Scan item.
            /// </summary>
            Scan = 0x20,

            /// <summary>
            /// Bell, no operation code.
            /// </summary>
            NoOperation = 0x0A,

            /// <summary>
            /// Clear all data request.
            /// </summary>
            ClearRequest = 0x7F,

            /// <summary>
            /// Answer to clear all data request.
            /// </summary>
            AnswerClearRequest = 0x90,

            /// <summary>
            /// Clear all data request with information.
            /// </summary>
            ClearRequestWithInfo = 0x7E,

            /// <summary>
            /// Answer to clear all data request with information.
            /// </summary>
            AnswerClearRequestWithInfo = 0x91,

            /// <summary>
            /// Waiting for clear all data request.
            /// </summary>
            WaitingForClearRequest = 0xC0,

            /// <summary>
            /// Get item by code request.
            /// </summary>
            GetItemByCodeRequest = 0xA1,

            /// <summary>
            /// Set Item (OPOS).
            /// </summary>
            SetItem = 0x21,

            /// <summary>
            /// Add item with free section by code request.
            /// </summary>
            AddItemRequest = 0xA2,

            /// <summary>
            /// Requests item by barcode.
            /// </summary>
            AddItemByBarcode = 0xA3,

            /// <summary>
            /// Item can not be added because of info aggreement.
            /// </summary>
            ItemCantBeAdded = 0xA7,

            /// <summary>
            /// Item delete request.
            /// </summary>
            ItemDeleteRequest = 0xC4,

            /// <summary>
            /// Clear receipt request without cancelation.
            /// </summary>
            ClearReceiptRequest = 0xC5,

            /// <summary>
            /// Free sale request.
            /// </summary>
            FreeSaleRequest = 0xC6,

            /// <summary>
            /// Close receipt request.
            /// </summary>
            CloseReceiptRequest = 0xC8,

            /// <summary>
            /// Answer to close receipt request.
            /// </summary>
            AnswerCloseReceiptRequest = 0x25,

            /// <summary>
            /// Confirm receipt close after printing.
            /// </summary>
            ConfirmCloseReceiptRequest = 0xE4,

            /// <summary>
            /// An command sent to ECR for reciept annulation.
            /// </summary>
            CancelReceipt = 0x2A,

            /// <summary>
            /// Answer to cancel receipt request...?
            /// </summary>
            ConfirmCancelReceipt = 0xAA,

            /// <summary>
            /// Answer to close receipt with change.
            /// </summary>
            AnswerCloseReceiptRequestWithChange = 0x28,

            /// <summary>
            /// Cancel and clear all...?
            /// </summary>
            CancelAllAndClear = 0x03,

            /// <summary>
            /// Confirm cancel and clear all.
            /// </summary>
            ConfirmCancelAllAndClear = 0x83,

            /// <summary>
            /// Discount request, item specific.
            /// </summary>
            DiscountRequest = 0xC9,

            /// <summary>
            /// Answer to discount request.
            /// </summary>
            AnswerDiscountRequest = 0x23,

            /// <summary>
            /// Confirm discount.
            /// </summary>
            ConfirmDiscount = 0xB4,

            /// <summary>
            /// Discount card request.
            /// </summary>
            DiscountCardRequest = 0xCA,

            /// <summary>
            /// Answer to discount card request.
            /// </summary>
            AnswerDiscountCardRequest = 0x24,

            /// <summary>
            /// Confirm discount card.
            /// </summary>
            ConfirmDiscountCard = 0xB5,

            /// <summary>
            /// Set cash mode.
            /// </summary>
            CashModeOnRequest = 0xCB,

            /// <summary>
            /// Weight request.
            /// </summary>
            WeightRequest = 0xCD,

            /// <summary>
            /// Answer to weight request.
            /// </summary>
            AnswerWeightRequest = 0x26,

            /// <summary>
            /// Confirm weight.
            /// </summary>
            ConfirmWeight = 0xB6,

            /// <summary>
            /// Close day.
            /// </summary>
            CloseDayRequest = 0xCC,

            /// <summary>
            /// Lock keyboard request...?
            /// </summary>
            LockKeyboardRequest = 0xCE
        }

        private enum PacketType
        {
            /// <summary>
            /// Request packet.
            /// </summary>
            Request,

            /// <summary>
            /// Answer packet.
            /// </summary>
            Answer
        }

        /// <summary>
        /// Item data as sent to the register. PopulateItem fills Name to exactly 15 characters and
        /// Barcode to 13 on every path, which PackItemData relies on when it cuts the name with
        /// Substring(0, 15).
        /// </summary>
        public struct ItemStruct
        {
            /// <summary>
            /// Plu1 number 2 bytes
            /// </summary>
            public int PLU;

            /// <summary>
            /// Item barcode 13 bytes.
            /// </summary>
            public string Barcode;

            /// <summary>
            /// Itemname 15 bytes
            /// </summary>
            public string Name;

            /// <summary>
            /// Price after price coefficient.
            /// 3 bytes, 7 digits 0 decimals
            /// </summary>
            public double Price;

            /// <summary>
            /// Stock of current item.
            /// 3 bytes, 7 digits 3 decimals
            /// </summary>
            public double Stock;

            /// <summary>
            /// Section number (max 10)
            /// 1 byte 0 decimals
            /// </summary>
            public byte Section;

            /// <summary>
            /// Group number (max 10)
            /// 1 byte 0 decimals
            /// </summary>
            public byte Group;

            /// <summary>
            /// (0..10)  measure
            /// 1 byte 0 decimals
            /// </summary>
            public byte Measure;

            /// <summary>
            /// 1 byte 0 decimals
            /// </summary>
            public byte VAT;

            /// <summary>
            /// 1 byte 0 decimal
            /// </summary>
            public byte Discount;

            /// <summary>
            /// unused 1 byte
            /// </summary>
            public byte Flags;

           /// <summary>
            /// New POS properties - item code.
           /// </summary>
            public string Code;
            /// <summary>
            /// Database ID of the goods record, used by OperationRegistration to add the row; it
            /// stays 0 in the error placeholders, which do not set it.
            /// </summary>
            public int ID;

            /// <summary>
            /// Error code 
            /// 1 byte
            /// </summary>
            public ErrorCodes ErrorCode;
  
        }

        public struct AnswerStruct
        {
            /// <summary>
            /// Packet start byte.
            /// 1 byte equal 0
            /// </summary>
            public byte PacketStart;

            /// <summary>
            /// Logical number of ECR (must be in base...)
            /// 5 bytes
            /// </summary>
            public List<byte> ECRLogicNumber;

            /// <summary>
            /// Command (CommandCode + 0x20)
            /// 1 byte
            /// </summary>
            public byte CommandCode;

            /// <summary>
            /// Errors
            /// 1 bytes
            /// </summary>
            public byte ErrorCode;

            /// <summary>
            /// Item name.
            /// 40 bytes
            /// </summary>
            public byte[] ItemName;

            /// <summary>
            /// Selected item price.
            /// 3 bytes, 7 digits 0 decimals
            /// </summary>
            public double ItemPrice;

            /// <summary>
            /// Item section.
            /// 1 byte
            /// </summary>
            public int ItemSection;

            /// <summary>
            /// Item tax group
            /// 1 byte
            /// </summary>
            public int ItemVAT;

            /// <summary>
            /// Item measurement id.
            /// 1 byte
            /// </summary>
            public int ItemMeasure;

            /// <summary>
            /// Ответ на запрос остатков товара. Количество сообщает ККМ в содержимом пакета, по умолчанию 1000.
            /// 3 байта
            /// 7 десятичных цифр, 3 дробных цифр
            /// </summary>
            public double ItemStock;

            /// <summary>
            /// Размер скидки, предоставляемый для свежего чека при тестировании регулярной карты.
            /// 2 байта
            /// 4 десятичных цифр, 2 дробных цифр
            /// </summary>
            public double CardDiscountValue;

            /// <summary>
            /// Текущая дата в формате MM/dd/yy\0. {0:MM/dd/yy}
            /// 9 байт
            /// </summary>
            public string ServerDate;

            /// <summary>
            /// Текущее время в формате hh:mm:ss\0. {0:hh:mm:ss}
            /// 9 байта
            /// </summary>
            public string ServerTime;

            /// <summary>
            /// Конечный байт пакета.
            /// 1 байт
            /// </summary>
            public byte PacketFinish;

            /// <summary>
            /// CRC пакета.
            /// 1 байт
            /// </summary>
            public long CRC;
        }

        /// <summary>
        /// Item result codes, stored in ItemStruct.ErrorCode and cast to a byte for the reply's
        /// error field.
        /// </summary>
        public enum ErrorCodes
        {
            NoError = 0x0,
            /// <summary>
            /// Set by PopulateItem when neither the barcode nor the goods-code lookup finds a good.
            /// </summary>
            ItemInfoAbsent = 0x01,
            NotEnoughQtty = 0x02,
            /// <summary>
            /// Set in OperationRegistration when saving a closing receipt fails.
            /// </summary>
            SaleRestricted = 0x03,
            /// <summary>
            /// Set by PopulateItem when it is called with a null code.
            /// </summary>
            ReceiptInvalid = 0x04,
            ECRBlocked = 0x05,
            CardInfoAbsent = 0x06
        }

        /// <summary>
        /// Fields decoded from one request. DecodeRequest sets only those its command carries, so
        /// the rest keep their default values; for example Section stays 0 for anything but a free
        /// sale.
        /// </summary>
        public struct RequestStruct
        {
            public byte PacketStart;
            public byte CommandCode;
            public byte RequestId;
            public byte RertriesCount;
            public bool FirstPosition;
            public string ItemCode;
            /// <summary>
            /// Quantity, divided by 1000 when the flag byte just before it in the packet equals 1,
            /// so the raw value 1500 with that flag gives 1.5.
            /// </summary>
            public double Multiplier;
            /// <summary>
            /// Sum sent with the request, read from three bytes and divided by 100, so a raw value
            /// of 1250 gives 12.5.
            /// </summary>
            public double FreeSum;
            /// <summary>
            /// Section byte of a free sale; PopulateItem tries it as a goods code and as a VAT
            /// group ID.
            /// </summary>
            public long Section;
            public bool BySum;
            public byte CardType;
            public string CardId;
            public byte PaymentType;
            /// <summary>
            /// Payment sum read from five bytes and divided by 100; it is stored as the receipt
            /// total.
            /// </summary>
            public double PaymentSum;
            /// <summary>
            /// Receipt number read from the packet plus one; it becomes receiptID in ecrreceipts.
            /// </summary>
            public long ReceiptNumber;
            public byte PacketFinish;
            public long CRC;
            public string OperationName;
            public string Barcode; // Штриходод
            /// <summary>
            /// Read for item and free-sale requests; it decides between a refund and a sale only
            /// when the register has no open operation yet.
            /// </summary>
            public bool IsRefund; // Чи повернення?
        }

        #endregion

        #region ByteConvertMethods

        /// <summary>
        /// Encodes text for the register. For the utf-8 and windows-1256 body names the Arabic
        /// encoder is used, whose output is padded with zero bytes to the input length; any other
        /// encoding gives whatever byte count that encoding produces.
        /// </summary>
        private byte[] GetEncodedString(string text)
        {
            switch (defString.BodyName)
            {
                case "utf-8":
                case "windows-1256":
                    return arabic.GetBytes(text);
            }
            return defString.GetBytes(text);
        }

        /// <summary>
        /// Convert double to hexadecimal bytes, lowest byte first, using defined exponent.
        /// </summary>
        /// <param name="value">Double value.</param>
        /// <param name="power">Exponent.</param>
        /// <param name="qbytes">Qantity of bytes in string.</param>
        /// <returns>Bytes, lowest byte first.</returns>
        private byte[] ToBCDFormatA(double value, short power, short qbytes)
        {
            // The digits are hexadecimal: the scaled value is formatted with the X format to 2 *
            // qbytes hex digits and the pairs are read from the end, so 1234 with qbytes 4 gives
            // "000004D2" and the bytes D2 04 00 00, lowest first.
            byte[] retVal = new byte[qbytes];
            string format = "{0:X" + (qbytes * 2).ToString() + "}";
            // Multiplying by 10^power and casting to long drops any remaining fraction, so 12.345
            // with power 2 becomes 1234.
            string result = String.Format(format, (long)(value * Math.Pow(10, power)));

            for (int i = 0; i < qbytes; i++)
            {
                // Pair i is taken counting from the right end of the string. A value wider than
                // qbytes bytes makes the string longer, and the offsets then land on its leading
                // digits instead.
                retVal[i] = Convert.ToByte(result.Substring(((qbytes - (i)-1) * 2), 2), 16);
            }

            return retVal;
        }

        /// <summary>
        /// Same conversion with power 0, so the value is only truncated.
        /// </summary>
        private byte[] ToBCDFormatA(double value, short qbytes)
        {
            return ToBCDFormatA(value, 0, qbytes);
        }

        /// <summary>
        /// Reverse of ToBCDFormatA: each byte is prepended as two hex digits and the string is
        /// parsed as hex, so the bytes D2 04 give "04D2" and 1234.
        /// </summary>
        private static long FromBCDFormatA(IEnumerable<byte> data)
        {
            System.Collections.IEnumerator enumer = data.GetEnumerator();
            string result = "";
            while (enumer.MoveNext())
            {
                result = String.Format("{0:X2}", enumer.Current) + result;
            }

            return Convert.ToInt64(result.Trim(), 16);
        }

        /// <summary>
        /// Convert double to binary coded decimals string using full exponent.
        /// </summary>
        /// <param name="value">Double value.</param>
        /// <param name="qbytes">Quanitity of bytes in string.</param>
        /// <returns>Binary coded decimals string.</returns>
        private byte[] ToBCD(double value, short qbytes)
        {
            // Big-endian conversion with no decimal scaling.
            return ToBCD(value, 0, qbytes);
        }

        /// <summary>
        /// Convert double to binary coded decimals string using defined exponent decrease.
        /// </summary>
        /// <param name="value">Double value.</param>
        /// <param name="power">Exponent.</param>
        /// <param name="qbytes">Qantity of bytes in string.</param>
        /// <returns>Binary coded decimals string.</returns>
        private byte[] ToBCD(double value, short power, short qbytes)
        {
            // Also hexadecimal: the scaled value becomes 2 * qbytes hex digits read left to right,
            // so a PLU of 1234 in two bytes becomes "04D2" and the bytes 04 D2, and a PLU of 12
            // becomes 00 0C.
            byte[] retVal = new byte[qbytes];
            string format = "{0:X" + (qbytes * 2).ToString() + "}";
            string result = String.Format(format, (long)(value * Math.Pow(10, power)));

            for (int i = 0; i < qbytes; i++)
            {
                retVal[i] = Convert.ToByte(result.Substring(i * 2, 2), 16);
            }

            return retVal;
        }

        /// <summary>
        /// Packed decimal: the value is written in decimal, zero-padded to 2 * qbytes digits, and
        /// each pair of decimal digits is parsed as hex, so 12 in one byte gives "12" and the byte
        /// 0x12. A longer number keeps only its leading pairs, so 123 in one byte gives 0x12;
        /// CreatePacket applies modulo 100 first so the address fits.
        /// </summary>
        private byte[] ToBCDX(double value, short power, short qbytes)
        {
            byte[] retVal = new byte[qbytes];
            // A custom format of zeros sets the minimum digit count, for example "00" for one
            // byte.
            string format = "".PadLeft(qbytes * 2, '0');
            string result = ((long)(value * Math.Pow(10, power))).ToString(format);

            for (int i = 0; i < qbytes; i++)
            {
                retVal[i] = Convert.ToByte(result.Substring(i * 2, 2), 16);
            }

            return retVal;
        }

        /// <summary>
        /// Unpacked decimal: every decimal digit of the scaled value takes a byte of its own, most
        /// significant first, keeping only the lowest qbytes digits. With price 12.5, power 2 and 7
        /// bytes, 1250 gives the bytes 00 00 00 01 02 05 00.
        /// </summary>
        private byte[] ToBCDXDoubles(double value, short power, short qbytes)
        {
            byte[] retVal = new byte[qbytes];
            string format = "".PadLeft(qbytes * 2, '0');
            string result = ((long)(value * Math.Pow(10, power))).ToString(format);

            string newResult = "";

            for (int i = 0; i < result.Length; i++)
            {
                // Prefixing each digit with 0 makes every digit one hex pair, so "1250" becomes
                // "01020500".
                newResult = newResult + "0" + result.Substring(i, 1);
            }

            // Keeps the last qbytes pairs, that is the lowest qbytes digits; higher digits are
            // dropped.
            newResult = newResult.Substring(newResult.Length - (qbytes * 2));

            for (int i = 0; i < qbytes; i++)
            {
                retVal[i] = Convert.ToByte(newResult.Substring(i * 2, 2), 16);
            }
            return retVal;
        }

        /// <summary>
        /// Keeps only the ASCII digits, so "A-12b3" gives "123"; with none left the result is "0",
        /// so the Convert.ToInt32 call in PopulateItem always gets a number.
        /// </summary>
        private string GetDigits(string argString)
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
        /// Fits the digits to an exact width. With fromRightSide the rightmost digits are kept and
        /// short values get leading zeros, so "123456" at width 4 gives "3456" and "12" gives
        /// "0012"; otherwise the leftmost are kept and zeros go on the right.
        /// </summary>
        private string GetDigits(string argString, int length, bool fromRightSide)
        {
            argString = GetDigits(argString);
            if (argString.Length > length)
            {
                int excess = argString.Length - length;
                argString = argString.Remove(fromRightSide ? 0 : length, excess);
            }
            else if (argString.Length < length)
            {
                argString = fromRightSide ? argString.PadLeft(length, '0') : argString.PadRight(length, '0');
            }

            return argString;
        }

        /// <summary>
        /// Same fitting as GetDigits, with spaces and no digit filter; PopulateItem uses it to make
        /// names exactly 15 characters, so "Milk" gets 11 trailing spaces.
        /// </summary>
        private string GetString(string argString, int length, bool fromRightSide)
        {
            if (argString.Length > length)
            {
                int excess = argString.Length - length;
                argString = argString.Remove(fromRightSide ? 0 : length, excess);
            }
            else if (argString.Length < length)
            {
                argString = fromRightSide ? argString.PadLeft(length, ' ') : argString.PadRight(length, ' ');
            }

            return argString;
        }

        /// <summary>
        /// Convert IEnumerable with bcd data to long value.
        /// </summary>
        /// <param name="data">IEnumerable with bcd data.</param>
        /// <returns>Long value.</returns>
        private static long FromBCD(IEnumerable<byte> data)
        {
            // Reads the bytes as one big-endian hex number: each byte adds two hex digits after a
            // leading "0", so the bytes 01 23 give "00123" and 291, not 123. The leading zero also
            // makes an empty sequence parse as 0.
            System.Collections.IEnumerator enumer = data.GetEnumerator();
            string result = "0";
            while (enumer.MoveNext())
            {
                result += String.Format("{0:X2}", enumer.Current);
            }

            return Convert.ToInt64(result.Trim(), 16);
        }

        /// <summary>
        /// Расчет контрольной суммы путем однопроходного побайтного суммирования пакета, начиная с третьего байта, с отбрасыванием переполнения
        /// </summary>
        private byte CRC(byte[] sequence)
        {
            // Sums every byte from index 2 on, so the start and length bytes are left out. For a
            // Scan packet with address 0x12 and command 0x20 the sum is 0x32.
            long sumBytes = 0;
            for (int i = 2; i < sequence.Length; i++) sumBytes += sequence[i];
            // BitConverter.GetBytes on a long always gives eight bytes, so only the first is
            // returned; on a little-endian machine that is the sum modulo 256, so 0x1F4 gives
            // 0xF4.
            byte[] arr = BitConverter.GetBytes(sumBytes);
            if (arr.Length > 2) arr = new byte[] { arr[0], arr[1] };
            else if (arr.Length == 1) arr = new byte[] { arr[0] };
            return arr[0];
        }

        #endregion

        #region Data

        ///<summary>
        /// In controller at open sale mode we need to
        /// remember such properties
        ///</summary>
        public struct OperationProperties
        {
            /// <summary>
            /// Set when the register's operation opens: 2 for a sale, 34 for a refund. At close it
            /// also picks whether the document number comes from the refund or the sale record.
            /// </summary>
            public int operType;

            public int receiptType;

            /// <summary>
            /// Document number of the saved sale or refund, taken right after a successful Save.
            /// </summary>
            public int acct;
            /// <summary>
            /// Register receipt number plus one, as decoded from the close request.
            /// </summary>
            public int receiptID;

            public DateTime receiptDate;

            public string description;
            /// <summary>
            /// Payment sum of the close request.
            /// </summary>
            public double total;

            /// <summary>
            /// ID of the active warehouse user when the receipt was saved.
            /// </summary>
            public int userID;

            public DateTime userRealTime;
        };
        #endregion

        #region Writing Data
        /// <summary>
        /// Builds a packet with no data bytes, as used for Scan, ClearRequest and
        /// CancelAllAndClear.
        /// </summary>
        private void CreatePacket(byte cmd)
        {
            CreatePacket(cmd, new byte[0]);
        }

        /// <summary>
        /// Builds the packet into dataPacket as start byte, length, address, command, data and
        /// checksum. The length byte counts everything after the start byte except the checksum, so
        /// a Scan packet for address 0x12 is 00 03 12 20 32: three bytes counted, and 0x12 + 0x20 =
        /// 0x32 as checksum.
        /// </summary>
        private void CreatePacket(byte cmd, byte[] data)
        {
            dataPacket = new List<byte>();

            dataPacket.Add(STX);//PacketStart
            // Placeholder, filled in once the data is appended and the size is known.
            dataPacket.Add(0x00);//BytesToFollow
            dataPacket.Add(ToBCDX(Convert.ToInt32(ECRSerial) % 100, 0, 1)[0]);//CELK 
            dataPacket.Add(cmd);//CommandCode
            if (data.Length > 0) dataPacket.AddRange(data);
            // Set before the checksum is appended, so the checksum is not counted in it.
            dataPacket[1] = (byte)(dataPacket.Count - 1);
            dataPacket.Add(CRC(dataPacket.ToArray()));
        }

        /// <summary>
        /// Finds the good for a code and fills _item from it, or fills a placeholder with an error
        /// code. A null code gives ReceiptInvalid, a code found neither as barcode nor as goods
        /// code gives ItemInfoAbsent, and "-1" selects the free-sale goods record. On success it
        /// also selects the current register's object and partner in the shared warehouse data.
        /// </summary>
        private void PopulateItem(string code)
        {
            var itemFound = false;
            if (code == null)
            {
                _item = new ItemStruct
                            {
                                ErrorCode = ErrorCodes.ReceiptInvalid,
                                Name = "".PadLeft(15, ' '),
                                Code = "0",
                                Barcode = "".PadLeft(13, ' '),
                                PLU = 0,
                                Price = 0,
                                VAT = 0
                            };

                return;
            }

            // Reloads the goods list on every call, so changes made elsewhere are seen by the
            // lookup that follows.
            GlobalData.WHPro.LoadGoods();
            // Normalises numeric codes, for example "0012" becomes "12". A barcode is looked up as
            // the register sent it, leading zeros and any other characters kept.
            if (_decodedRequest.CommandCode != (byte)OperationCode.AddItemByBarcode) code = Convert.ToDecimal(code).ToString();

            // "-1" marks a free sale, booked on the good whose code is the section number sent by
            // the register, else on the fixed goods record with ID 1, the section as its VAT group.
            if (code == "-1")
            {
                // A good whose code equals the section number is used as it is, without the
                // tax-group adjustment below.
                if (GlobalData.WHPro.goods.Find(_decodedRequest.Section.ToString()) != Telbebex.Nomenclatures.INomenclature.SearchResultsType.Exact)
                {

                    // Makes the record with ID 1 current; the tax-group checks below act on it.
                    GlobalData.WHPro.goods.Find(1L);
                    // If the section number is an existing VAT group, record 1 is moved into that
                    // group in the database when it is not already there, and the goods are
                    // reloaded and record 1 selected again so goods.Good shows the new group.
                    if (GlobalData.WHPro.vatgroups.Find(_decodedRequest.Section) == Telbebex.Nomenclatures.INomenclature.SearchResultsType.Exact)
                    {
                        if (GlobalData.WHPro.vatgroups.VATGroup.ID != GlobalData.WHPro.goods.Good.VATGroupID)
                        {
                            GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET TaxGroup = ? WHERE ID = ?", GlobalData.WHPro.vatgroups.VATGroup.ID, GlobalData.WHPro.goods.Good.ID);
                            GlobalData.WHPro.LoadGoods();
                            GlobalData.WHPro.goods.Find(1L);
                        }
                    }
                    else
                    {
                        // Otherwise record 1 is put into tax group 1 when it is in another group.
                        if (GlobalData.WHPro.goods.Good.VATGroupID != 1)
                        {
                            GlobalData.WHPro.dbApp.ExecuteNonQuery("UPDATE goods SET TaxGroup = 1 WHERE ID = ?", GlobalData.WHPro.goods.Good.ID);
                            GlobalData.WHPro.LoadGoods();
                            GlobalData.WHPro.goods.Find(1L);
                        }
                    }
                }
            }
            else
            {
                // Barcode first, then an exact goods-code match, so a code that matches both finds
                // the barcode's owner.
                if (GlobalData.WHPro.goods.FindByBarcode(code))
                {
                    itemFound = true;
                }
                else
                {
                    if (GlobalData.WHPro.goods.Find(code)
                        == Telbebex.Nomenclatures.INomenclature.SearchResultsType.Exact)
                    {
                        itemFound = true;
                    }
                }

                if (!itemFound)
                {
                    _item = new ItemStruct
                    {
                        ErrorCode = ErrorCodes.ItemInfoAbsent,
                        Name = "".PadLeft(15, ' '),
                        Code = "0",
                        Barcode = "".PadLeft(13, ' '),
                        PLU = 0,
                        Price = 0,
                        VAT = 0
                    };

                    return;
                }

            }

            // Selects the current register's object and partner in the shared warehouse state
            // before the item is built.
            GlobalData.WHPro.objects.Find(ECR[ECRCurrentIndex].Object);
            GlobalData.WHPro.partners.Find(ECR[ECRCurrentIndex].Partner);
            // Item fields from the selected good. For code "A10025", Code keeps the last four
            // digits "0025" and PLU is 25; the barcode is fitted right-aligned to 13 digits; stock
            // is fixed at 1000; Section and VAT both come from the VAT group ID; and Measure is 1
            // when the first barcode contains a "w" in either case.
            _item = new ItemStruct
                {
                    PLU = Convert.ToInt32(GetDigits(GlobalData.WHPro.goods.Good.Code, 4, true)),
                    Barcode = GetDigits(GlobalData.WHPro.goods.Good.BarCode1, 13, true),
                    Name = GetString(GlobalData.WHPro.goods.Good.Name, 15, false),
                    Price = GlobalData.WHPro.goods.Good.PriceOut,
                    Stock = 1000,
                    Section = (byte)Math.Abs(GlobalData.WHPro.goods.Good.VATGroupID),
                    Group = (byte)Math.Abs(GlobalData.WHPro.goods.Good.GroupID),
                    Measure = GlobalData.WHPro.goods.Good.BarCode1.ToLower().Contains("w") ? (byte)1 : (byte)0,
                    VAT = (byte)GlobalData.WHPro.goods.Good.VATGroupID,
                    Discount = 0,
                    Code = GetDigits(GlobalData.WHPro.goods.Good.Code, 4, true),
                    ErrorCode = ErrorCodes.NoError,
                    ID = GlobalData.WHPro.goods.Good.ID
                };

        }

        /// <summary>
        /// Serializes _item for the SetItem packet: 15 name bytes, 13 barcode bytes, 7 price bytes
        /// with one decimal digit each scaled by DecimalPlaces, then the VAT and measure bytes, the
        /// PLU as two hex bytes and two zero bytes. With a one-byte-per-character encoding that is
        /// 41 bytes.
        /// </summary>
        private List<byte> PackItemData()
        {
            List<byte> result = new List<byte>();
            // Substring(0, 15) needs at least 15 characters, which PopulateItem's padding provides
            // on every path.
            result.AddRange(GetEncodedString(_item.Name.Substring(0, 15)));//ItemName
            result.AddRange(GetEncodedString(_item.Barcode));//ItemBarcode
            // With DecimalPlaces 2, a price of 12.5 becomes 1250 and is sent as 00 00 00 01 02 05
            // 00.
            result.AddRange(ToBCDXDoubles(_item.Price, (short)this.DecimalPlaces, 7));//ItemPrice 
            result.Add(_item.VAT);//ItemTaxGroup
            result.Add(_item.Measure);//ItemMeasure
            result.AddRange(ToBCD(_item.PLU, 2));//Plu
            result.AddRange(new byte[2]);
            return result;
        }

        #endregion

        #region ServerInitialization

        /// <summary>
        /// Sets the base DeviceServer flags that this server type turns on or off, then its
        /// defaults: several devices, 9600 baud, request interval 30 and the serial interface only.
        /// The Arabic encoder and the received-byte list are created here, while the port and the
        /// rest of the state are created in StartWorking.
        /// </summary>
        public Kasbi_02K_Online()
        {
            this._AutoStart = true;
            this._BaudRate = true;
            this._Clients = true;
            this._DatabasePath = false;
            this._DataBits = true;
            this._Enabled = true;
            this._ExchangeFileIn = false;
            this._ExchangeFileOut = false;
            this._ExchangeFolderInbox = false;
            this._ExchangeFolderOutbox = false;
            this._Interface = true;
            this._IPAddress = false;
            this._IPPort = false;
            this._MACAddress = false;
            this._MultiDevice = true;
            this._Parity = true;
            this._Permission = false;
            this._PortNumber = true;
            this._Prefix = false;
            this._RequestInterval = true;
            this._ServerId = true;
            this._ServerName = true;
            this._ServerType = true;
            this._Started = true;
            this._StartTime = false;
            this._StopBit = true;
            this._Suffix = false;
            this._SupportedInterfaces = true;
            this._TerminatorKey = false;
            this._UseEnter = false;
            this._UseExtraSymbols = false;
            this._UsePrefixes = false;
            this._UseSuffixes = false;
            this._UseTerminatorKey = false;
            this._ECRSerialNumber = true;
            this._Liter = true;
            this._Partner = true;
            this._Object = true;
            this._RecordId = true;
            this._DecimalPlaces = true;
            this._ServerEncoding = true;

            this.MultiDevice = true;
            this.DefaultBaudRate = BaudRates.bps9600;
            this.DefaultRequestInterval = 30;
            this.SupportedInterfaces = new List<Interfaces> { Interfaces.Serial };
            this.SetCulture();
            // Records the full name of the assembly that declares this class, version included.
            this.AssemblyVersion = MethodBase.GetCurrentMethod().DeclaringType.Assembly.GetName().ToString();
            arabic = new Arabic();
            bufferDataByte = new List<byte>();
        }

        /// <summary>
        /// StartWorking method. Main thread for server work.
        /// </summary>
        public override void StartWorking()
        {
            // Starts the base server, then the warehouse data; with no warehouse data it returns
            // before any port or timer exists.
            base.StartWorking();
            GlobalData.WHProInit(true);
            if (GlobalData.WHPro == null) return;
            _port = new SerialPort();
            _scanPacket = new System.Windows.Forms.Timer();
            ECR = new List<Client>();
            // The ServerEncoding setting is mapped through GlobalData.EncodingDictionary to a
            // value Encoding.GetEncoding accepts; a setting missing from the dictionary makes the
            // indexer throw.
            defString = System.Text.Encoding.GetEncoding(GlobalData.EncodingDictionary[this.ServerEncoding]);
            ECRLastOperation = new Dictionary<Client, WarehouseProOperation>();

            // One slot per configured client, in the same order as the ECR list built later from
            // Clients.
            _op = new OperationProperties[this.Clients.Count];

            // Must exist before ResetParms, which clears it.
            originalPacket = new List<byte>();

            this.ResetParms();

            // Opens the port named COM plus the configured port number, for example COM3 for port
            // 3.
            this.StartWorking("COM" + this.PortNumber, this.BaudRate, this.Parity, this.DataBits, this.StopBit,
                              this.RequestInterval);
        }

        /// <summary>
        /// Configures and opens the port and starts polling, only when the server is not already
        /// started. The port is opened before the timer starts, so no tick writes to a closed port,
        /// and if opening throws, the exception is logged and Started stays false.
        /// </summary>
        public void StartWorking(
            string portName,
            int baudRate,
            Parity parity,
            int dataBits,
            StopBits stopBits,
            int requestInterval)
        {
            GC.Collect();

            #region Work

            try
            {
                if (!this.Started)
                {
                    dataPacket = new List<byte>();
                    emptyStruct = new RequestStruct();
                    _port.PortName = portName;
                    _port.BaudRate = baudRate;
                    _port.Parity = parity;
                    _port.DataBits = dataBits;
                    _port.StopBits = stopBits;
                    // Code page 866 only affects the port's string methods; packets are written
                    // and read as byte arrays.
                    _port.Encoding = System.Text.Encoding.GetEncoding(866);

                    // StartWorking creates a new port and timer on each start, so each handler is
                    // attached once per port and timer.
                    _port.DataReceived += this.PortDataReceived;
                    // Reads and writes give up after 10 s; a Write that times out throws out of
                    // SendMessage.
                    _port.ReadTimeout = 10000;
                    _port.WriteTimeout = 10000;
                    _scanPacket.Interval = requestInterval;
                    // The Windows Forms timer raises Tick on the UI thread, so polling runs on
                    // that thread.
                    _scanPacket.Tick += this.ScanPacketTick;

                    // The register list is copied once, so registers added to Clients after the
                    // start are not polled until the next start.
                    foreach (Client ecr in Clients)
                    {
                        ECR.Add(ecr);
                    }
                    ECREnumCount = ECR.Count;

                    _port.Open();
                    _scanPacket.Start();
                    this.Started = true;
                    Logger.RegisterMessage(this, "Started");
                }
            }
            catch (Exception e)
            {
                Logger.RegisterMessage(this, e);
            }

            #endregion

            #region PortRelease

            // Runs whether or not the start above happened; a port that did not open gets a
            // localized message box naming it.
            if (!_port.IsOpen)
            {
                MessageBox.Show(string.Format(GlobalData.TranslateManager.Localize("Port {0} is busy or not exists!"), _port.PortName));
                StopWorking();
            }

            #endregion
        }

        private void PortErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            Logger.RegisterMessage(this, e.EventType.ToString());
        }

        /// <summary>
        /// StopWorking method. Signals for stop working thread.
        /// </summary>
        public override void StopWorking()
        {
            // Only a started server is stopped. The timer is stopped before the port is closed, so
            // no tick can write to the port while it is torn down, and the base StopWorking and
            // the NO_RESPONSE state follow only after the port is released.
            try
            {
                if (this.Started)
                {
                    _scanPacket.Stop();
                    _port.DiscardInBuffer();
                    _port.DiscardOutBuffer();
                    _port.Close();
                    _port.Dispose();
                    _port = null;
                    _scanPacket.Dispose();

                    // The register list is emptied and dropped; the next StartWorking builds a new
                    // one.
                    ECR.Clear();
                    this.Started = false;

                    _port = null;
                    _scanPacket = null;
                    ECR = null;
                    ECRLastOperation = null;
                    dataPacket = null;

                    GC.Collect();
                    base.StopWorking();

                    Logger.RegisterMessage(this, "Stopped");
                    this.ServerActiveState = ServerActiveState.NO_RESPONSE;
                }
            }
            catch (Exception e)
            {
                Logger.RegisterMessage(this, e);
            }
            GC.Collect();
        }
        #endregion

        #region Work
        /// <summary>
        /// Send packets
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void ScanPacketTick(object sender, EventArgs e)
        {
            // No new poll is sent while a reply is half collected or waiting for decoding, nor
            // while the reply to the last packet sent is awaited, at most about 2.5 s.
            if (startCollect || dataCollected || receivedData == null && DateTime.Now < sentTime.AddSeconds(2.5)) return;

            // MethodImplOptions.Synchronized on an instance method locks the object itself, which
            // is what keeps this tick and PortDataReceived apart.
            try
            {
                if (ECREnumCount == 0) return;
                // Round robin: the index moves on before use and wraps to 0 at the register count.
                ECRCurrentIndex++;
                if (ECRCurrentIndex >= ECREnumCount) ECRCurrentIndex = 0;
                // The register's settings are loaded before CreatePacket, which reads ECRSerial
                // for the address byte.
                factorySign = Convert.ToByte(ECR[ECRCurrentIndex].Liter);
                ECRSerial = ECR[ECRCurrentIndex].ECRSerialNumber;
                CreatePacket((byte)OperationCode.Scan);
                SendMessage();
            }
            catch (Exception e1)
            {
                // A failure, such as a non-numeric serial or a write timeout, is logged and the
                // receive state cleared; the next tick moves on to the next register.
                Logger.RegisterMessage(this, e1.Message);
                ResetParms();
            }
        }

        /// <summary>
        /// Guard for DecodeRequest's fixed offsets: a packet shorter than the highest offset read
        /// plus one gets no reply at all.
        /// </summary>
        private bool PacketHasBytes(int count)
        {
            return bufferDataByte.Count >= count;
        }

        /// <summary>
        /// Decodes the packet in bufferDataByte by commandCode and sends the reply. Offsets count
        /// from the start byte, so offset 3 is the command. Each case reads its fields before
        /// calling SendMessage, which empties bufferDataByte. Command codes with no case, and cases
        /// with an empty body, send nothing, and PortDataReceived then lets polling resume.
        /// </summary>
        private void DecodeRequest(string encodedstring)
        {
            _decodedRequest = new RequestStruct();
            _decodedRequest.CommandCode = (byte)commandCode;

            OperationCode type = (OperationCode)commandCode;
            switch (type)
            {
                case OperationCode.Scan: //0x20
                    {
                        break;
                    }

                case OperationCode.NoOperation: //0x0A
                    {
                        break;
                    }

                case OperationCode.ClearRequest: //0x7F
                    {
                        break;
                    }

                case OperationCode.AnswerClearRequest: //0x90
                    {
                        // The register's answer to a clear request is followed at once by a Scan,
                        // without waiting for the next tick.
                        CreatePacket((byte)OperationCode.Scan);
                        SendMessage();
                        break;
                    }

                case OperationCode.ClearRequestWithInfo: //0x7E
                    {
                        break;
                    }

                case OperationCode.AnswerClearRequestWithInfo: //0x91
                    {
                        break;
                    }

                case OperationCode.WaitingForClearRequest: //0xC0
                    {
                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.GetItemByCodeRequest: //0xA1
                    {
                        // Layout: code in bytes 4-5, quantity flag at 7, quantity in 8-9, refund
                        // flag at 10. FromBCD reads the code bytes as hex, so 00 12 gives the code
                        // "18".
                        if (!PacketHasBytes(11)) break;
                        //Получение кода товара
                        _decodedRequest.ItemCode = FromBCD(bufferDataByte.GetRange(4, 2)).ToString();
                        // Quantity bytes 03 E8 give 1000, or 1 when byte 7 equals 1.
                        _decodedRequest.Multiplier = FromBCD(bufferDataByte.GetRange(8, 2));
                        if (bufferDataByte[7] == 1) _decodedRequest.Multiplier = _decodedRequest.Multiplier / 1000;
                        _decodedRequest.IsRefund = bufferDataByte[10] == 1;
                        // The item is looked up and sent back to the register; nothing is booked
                        // in this case.
                        PopulateItem(_decodedRequest.ItemCode);

                        //отправка инфо о товаре
                        CreatePacket((byte)OperationCode.SetItem, PackItemData().ToArray());
                        SendMessage();
                        break;
                    }

                case OperationCode.SetItem: //0x21
                    {
                        break;
                    }

                case OperationCode.AddItemRequest: //0xA2
                    {
                        // Layout: code in 12-13, quantity flag at 14, quantity in 15-16, refund
                        // flag at 17 and sum in 18-20 in hundredths, so 00 04 B0 gives 1200 and
                        // 12.00.
                        if (!PacketHasBytes(21)) break;
                        _decodedRequest.ItemCode = FromBCD(bufferDataByte.GetRange(12, 2)).ToString();
                        _decodedRequest.Multiplier = FromBCD(bufferDataByte.GetRange(15, 2));
                        if (bufferDataByte[14] == 1) _decodedRequest.Multiplier = _decodedRequest.Multiplier / 1000;
                        _decodedRequest.IsRefund = bufferDataByte[17] == 1;
                        _decodedRequest.FreeSum = FromBCD(bufferDataByte.GetRange(18, 3)) / 100.00;
                        // The lookup sets _item.ID, which OperationRegistration then adds to the
                        // receipt with the decoded quantity and sum; the reply is a ClearRequest
                        // whether or not the row was added.
                        PopulateItem(_decodedRequest.ItemCode);

                        OperationRegistration();

                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.AddItemByBarcode: //0xA3
                    {
                        // Byte 9 holds the barcode length and the barcode characters follow from
                        // offset 10, so the string must hold 10 plus that many characters; for a
                        // 13-digit barcode at least 23.
                        if (!PacketHasBytes(10) || bufferData.Length < 10 + bufferDataByte[9]) break;
                        //Получение штрихкода товара
                        _decodedRequest.ItemCode = bufferData.Substring(10, bufferDataByte[9]);
                        // Quantity in 6-7 with its flag at 5; the refund flag is at 8.
                        _decodedRequest.Multiplier = FromBCD(bufferDataByte.GetRange(6, 2));
                        if (bufferDataByte[5] == 1) _decodedRequest.Multiplier = _decodedRequest.Multiplier / 1000;
                        _decodedRequest.IsRefund = bufferDataByte[8] == 1;
                        PopulateItem(_decodedRequest.ItemCode);

                        //отправка инфо о товаре
                        CreatePacket((byte)OperationCode.SetItem, PackItemData().ToArray());
                        SendMessage();
                        break;
                    }

                case OperationCode.ItemCantBeAdded: //0xA7
                    {
                        // An item the register refused leads to a new Scan.
                        CreatePacket((byte)OperationCode.Scan);
                        SendMessage();
                        break;
                    }

                case OperationCode.ItemDeleteRequest: //0xC4
                    {
                        // Removes the last row of the open receipt, or drops the receipt if that
                        // was its only row, then asks the register to clear.
                        OperationRegistration();

                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.ClearReceiptRequest: //0xC5
                    {
                        // Drops the whole open receipt without saving it.
                        OperationRegistration();

                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.FreeSaleRequest: //0xC6
                    {
                        // Layout: refund flag at 9, section at 10, quantity flag at 13, quantity
                        // in 14-15 and sum in 16-18 in hundredths.
                        if (!PacketHasBytes(19)) break;
                        // Free sales carry no item code; the section byte read next picks the good
                        // instead.
                        _decodedRequest.ItemCode = "-1";
                        _decodedRequest.Section = bufferDataByte[10];
                        _decodedRequest.Multiplier = FromBCD(bufferDataByte.GetRange(14, 2));
                        if (bufferDataByte[13] == 1) _decodedRequest.Multiplier = _decodedRequest.Multiplier / 1000;
                        _decodedRequest.IsRefund = bufferDataByte[9] == 1;
                        _decodedRequest.FreeSum = FromBCD(bufferDataByte.GetRange(16, 3)) / 100.00;
                        PopulateItem("-1");

                        OperationRegistration();

                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.CloseReceiptRequest: //0xC8
                    {
                        // Layout: receipt number in 6-7 and payment sum in 11-15 in hundredths;
                        // the receipt number is stored one higher than sent, so 00 09 is stored as
                        // 10.
                        if (!PacketHasBytes(16)) break;
                        _decodedRequest.PaymentSum = FromBCD(bufferDataByte.GetRange(11, 5)) / 100.00;
                        _decodedRequest.ReceiptNumber = FromBCD(bufferDataByte.GetRange(6, 2)) + 1;

                        // OperationRegistration runs before the reply is built. On an empty
                        // receipt or a failed save it also sends CancelAllAndClear, ahead of the
                        // ClearRequest below.
                        OperationRegistration();

                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.ConfirmCloseReceiptRequest: // 0xE4
                    {
                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.CancelReceipt: //0x2A
                    {
                        // Cancelling drops the open receipt without saving it.
                        OperationRegistration();

                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.ConfirmCancelReceipt:
                    {
                        // Same booking as CancelReceipt, but with no reply.
                        OperationRegistration();
                        break;
                    }

                case OperationCode.DiscountRequest: //0xC9
                    {
                        // The discount answer carries a single zero byte.
                        CreatePacket((byte)OperationCode.AnswerDiscountRequest, new byte[1]);
                        SendMessage();
                        break;
                    }

                case OperationCode.ConfirmDiscount: //0xB4
                    {
                        break;
                    }

                case OperationCode.DiscountCardRequest: //0xCA
                    {
                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.ConfirmDiscountCard: //0xB5
                    {
                        break;
                    }

                case OperationCode.CashModeOnRequest: //0xCB
                    {
                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.WeightRequest: //0xCD
                    {
                        // The weight answer carries six zero bytes.
                        CreatePacket((byte)OperationCode.AnswerWeightRequest, new byte[6]);
                        SendMessage();
                        break;
                    }

                case OperationCode.ConfirmWeight:
                    {
                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.CloseDayRequest: //0xCC
                    {
                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }

                case OperationCode.LockKeyboardRequest:
                    {
                        CreatePacket((byte)OperationCode.ClearRequest);
                        SendMessage();
                        break;
                    }
      
            }
        }

        #region Data

        private void RegisterEvent(IEnumerable<byte> dataBytes, PacketType packetType)
        {
            string textbyte = "";
            foreach (byte b in dataBytes)
            {
                textbyte += (char)b;
            }
            RegisterEvent(textbyte, packetType);
            GC.Collect();
        }

        private void RegisterEvent(IEnumerable<char> dataString, PacketType packetType)
        {
            string textbyte = "";
            foreach (char b in dataString)
            {
                textbyte += String.Format("{0:x2} ", FromBCDFormatA(new[] { (byte)b }));
            }

            string content = "";
            content += String.Format("\r\n{0} {1} \r\n{2}: {3}\r\n",
                                     DateTime.Now.ToShortDateString(),
                                     DateTime.Now.ToString("HH:mm:ss.ffffff"),
                                     packetType, _decodedRequest.OperationName);
            content += String.Format("{0}\r\n", textbyte);

            if (packetType == PacketType.Answer)
            {
                content += String.Format("PacketStart: 0x{0:X}\r\n", _decodedAnswer.PacketStart);
                content += String.Format("ECRLogicNumber: {0} {1}\r\n", factorySign, this.ECRSerial);
                content += String.Format("CommandCode: {0}\r\n", (char)_decodedAnswer.CommandCode);
                content += String.Format("ErrorCode: {0}\r\n", _decodedAnswer.ErrorCode);
                content += String.Format("ItemName: {0}\r\n", _decodedAnswer.ItemName);
                content += String.Format("ItemPrice: {0}\r\n", _decodedAnswer.ItemPrice);
                content += String.Format("ItemSection: {0}\r\n", _decodedAnswer.ItemSection);
                content += String.Format("ItemVAT: {0}\r\n", _decodedAnswer.ItemVAT);
                content += String.Format("ItemMeasure: {0}\r\n", _decodedAnswer.ItemMeasure);
                content += String.Format("ItemStock: {0}\r\n", _decodedAnswer.ItemStock);
                content += String.Format("CardDiscountValue: {0}\r\n", _decodedAnswer.CardDiscountValue);
                content += String.Format("ServerDate: {0}\r\n", _decodedAnswer.ServerDate);
                content += String.Format("ServerTime: {0}\r\n", _decodedAnswer.ServerTime);
                content += String.Format("PacketFinish: 0x{0:X}\r\n", _decodedAnswer.PacketFinish);
                content += String.Format("CRC: {0}\r\n", _decodedAnswer.CRC);
            }
            else
            {
                content += String.Format("PacketStart: 0x{0:X}\r\n", _decodedRequest.PacketStart);
                content += String.Format("CommandCode: {0}\r\n", (char)_decodedRequest.CommandCode);
                content += String.Format("RequestId: {0}\r\n", _decodedRequest.RequestId);
                content += String.Format("RertriesCount: {0}\r\n", _decodedRequest.RertriesCount);
                content += String.Format("FirstPosition: {0}\r\n", _decodedRequest.FirstPosition);
                content += String.Format("ItemCode: {0}\r\n", _decodedRequest.ItemCode);
                content += String.Format("Multiplier: {0}\r\n", _decodedRequest.Multiplier);
                content += String.Format("FreeSum: {0}\r\n", _decodedRequest.FreeSum);
                content += String.Format("Section: {0}\r\n", _decodedRequest.Section);
                content += String.Format("BySum: {0}\r\n", _decodedRequest.BySum);
                content += String.Format("CardType: {0}\r\n", _decodedRequest.CardType);
                content += String.Format("CardId: {0}\r\n", _decodedRequest.CardId);
                content += String.Format("PaymentType: {0}\r\n", _decodedRequest.PaymentType);
                content += String.Format("PaymentSum: {0}\r\n", _decodedRequest.PaymentSum);
                content += String.Format("ReceiptNumber: {0}\r\n", _decodedRequest.ReceiptNumber);
                content += String.Format("PacketFinish: 0x{0:X}\r\n", _decodedRequest.PacketFinish);
                content += String.Format("CRC: {0:}\r\n", _decodedRequest.CRC);
            }

            Logger.RegisterMessage(this, content);
        }

        #endregion

        /// <summary>
        /// Applies the decoded request to the current register's open receipt. It returns at once
        /// when the register's object or partner is not found, and otherwise opens a sale or refund
        /// operation for the register if none is open, even for delete, cancel or close requests.
        /// So a close request with no prior items finds an empty operation, drops it and sends
        /// CancelAllAndClear.
        /// </summary>
        private void OperationRegistration()
        {
            if (GlobalData.WHPro.objects.Find(ECR[ECRCurrentIndex].Object) != Telbebex.Nomenclatures.INomenclature.SearchResultsType.Exact) return;
            if (GlobalData.WHPro.partners.Find(ECR[ECRCurrentIndex].Partner) != Telbebex.Nomenclatures.INomenclature.SearchResultsType.Exact) return;

            if (!ECRLastOperation.TryGetValue(ECR[ECRCurrentIndex], out Operation))
            {
                // The refund flag of the request that opens the operation sets its kind for the
                // whole receipt; later flags are not checked.
                if (_decodedRequest.IsRefund)
                {
                    Operation = new RefundOperation(GlobalData.WHPro);
                    ((RefundOperation)Operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
                    ECRLastOperation.Add(ECR[ECRCurrentIndex], Operation);
                    _op[ECRCurrentIndex].operType = 34;
                    _op[ECRCurrentIndex].receiptType = 3; //3 - fiscal receipt replaced
                }
                else
                {
                    Operation = new SaleOperation(GlobalData.WHPro);
                    ((SaleOperation)Operation).Init(GlobalData.WHPro.partners.Partner, GlobalData.WHPro.objects.Object);
                    ECRLastOperation.Add(ECR[ECRCurrentIndex], Operation);
                    _op[ECRCurrentIndex].operType = 2;
                    _op[ECRCurrentIndex].receiptType = 1; //1 - Fiscal receipt
                }
            }

            switch (_decodedRequest.CommandCode)
            {
                case (byte)OperationCode.FreeSaleRequest:
                    {
                        // On a successful add the item's price is set to the sum the register
                        // sent.
                        if (Operation.AddByID(_item.ID, _decodedRequest.Multiplier, _decodedRequest.FreeSum))
                        {
                            _item.Price = _decodedRequest.FreeSum;
                        }
                        break;
                    }

                // Handled exactly as a free sale.
                case (byte)OperationCode.AddItemRequest:
                    {
                        if (Operation.AddByID(_item.ID, _decodedRequest.Multiplier, _decodedRequest.FreeSum))
                        {
                            _item.Price = _decodedRequest.FreeSum;
                        }
                        break;
                    }

                case (byte)OperationCode.ClearReceiptRequest:
                    {
                        if (ECRLastOperation.TryGetValue(ECR[ECRCurrentIndex], out Operation))
                        {
                            Operation.Clear();
                            ECRLastOperation.Remove(ECR[ECRCurrentIndex]);
                        }

                        break;
                    }

                case (byte)OperationCode.ItemDeleteRequest:
                    {
                        if (ECRLastOperation.TryGetValue(ECR[ECRCurrentIndex], out Operation))
                        {
                            // With two or more rows only the last is deleted; deleting the only
                            // row clears the receipt and drops it, as a clear request would.
                            if (Operation.RowCount > 1)
                            {
                                Operation.DeleteRow(Operation.RowCount - 1);
                            }
                            else
                            {
                                Operation.Clear();
                                ECRLastOperation.Remove(ECR[ECRCurrentIndex]);
                            }
                        }

                        break;
                    }

                case (byte)OperationCode.CancelReceipt:
                case (byte)OperationCode.ConfirmCancelReceipt:
                    {
                        if (ECRLastOperation.TryGetValue(ECR[ECRCurrentIndex], out Operation))
                        {
                            Operation.Clear();
                            ECRLastOperation.Remove(ECR[ECRCurrentIndex]);
                        }

                        break;
                    }

                case (byte)OperationCode.CloseReceiptRequest:
                    {
                        // Total and receipt number are stored before the receipt is checked, so
                        // they are set even when nothing is saved.
                        _op[ECRCurrentIndex].total = _decodedRequest.PaymentSum;
                        _op[ECRCurrentIndex].receiptID = (int)_decodedRequest.ReceiptNumber;

                        if (ECRLastOperation.TryGetValue(ECR[ECRCurrentIndex], out Operation))
                        {
                            // An empty receipt is not saved; the register is told to cancel and
                            // clear instead.
                            if (Operation.RowCount == 0)
                            {
                                Operation.Clear();
                                ECRLastOperation.Remove(ECR[ECRCurrentIndex]);
                                CreatePacket((byte)OperationCode.CancelAllAndClear);
                                SendMessage();
                            }
                            else
                            {
                                if (Operation.Save())
                                {
                                    // Refunds take the refund document number and sales the sale
                                    // document number, chosen by operType.
                                    _op[ECRCurrentIndex].acct = _op[ECRCurrentIndex].operType == 34 ? Operation.whPro.refund.DocNumber : Operation.whPro.sale.DocNumber;
                                    _op[ECRCurrentIndex].receiptDate = DateTime.Now;
                                    _op[ECRCurrentIndex].userRealTime = DateTime.Now;
                                    _op[ECRCurrentIndex].userID = GlobalData.WHPro.activeUser.ID;
                                    _op[ECRCurrentIndex].description = "";

                                    // Adds one ecrreceipts row per saved receipt, with the
                                    // register serial number as ECRID; the positional ? parameters
                                    // follow the column list in order.
                                    GlobalData.WHPro.dbApp.ExecuteScalar(
                                        "INSERT INTO ecrreceipts(OperType, Acct, ReceiptID, ReceiptDate, ReceiptType, ECRID, [Description] , Total, UserID, UserRealTime) VALUES(?,?,?,?,?,?,?,?,?,?)",
                                        _op[ECRCurrentIndex].operType,
                                        _op[ECRCurrentIndex].acct,
                                        _op[ECRCurrentIndex].receiptID,
                                        _op[ECRCurrentIndex].receiptDate,
                                        _op[ECRCurrentIndex].receiptType,
                                        ECR[ECRCurrentIndex].ECRSerialNumber,
                                        _op[ECRCurrentIndex].description,
                                        _op[ECRCurrentIndex].total,
                                        _op[ECRCurrentIndex].userID,
                                        _op[ECRCurrentIndex].userRealTime);

                                    Operation.Clear();
                                    ECRLastOperation.Remove(ECR[ECRCurrentIndex]);
                                }
                                else
                                {
                                    // On a failed save the sale is not booked: the operation is
                                    // dropped and the register is told to cancel and clear
                                    // everything, as for an empty receipt.
                                    PopulateItem(null);
                                    _decodedAnswer.ErrorCode = (byte)ErrorCodes.SaleRestricted;
                                    if (Operation.InvalidData.HasValue)
                                        Logger.RegisterMessage(this, Operation.InvalidData.Value.Message);
                                    Operation.Clear();
                                    ECRLastOperation.Remove(ECR[ECRCurrentIndex]);
                                    CreatePacket((byte)OperationCode.CancelAllAndClear);
                                    SendMessage();
                                }
                            }
                        }
                        else
                        {
                            CreatePacket((byte)OperationCode.CancelAllAndClear);
                            SendMessage();
                        }

                        break;
                    }
            }
        }

        private void GetErrorCode()
        {
            _decodedAnswer.ErrorCode = (byte)ErrorCodes.NoError;
            OperationRegistration();
        }

        private void GetItemInfo()
        {
            PopulateItem(_decodedRequest.ItemCode);
            OperationRegistration();
            if (_decodedRequest.ItemCode != null)
            {
                _decodedAnswer.ItemName = GetEncodedString(_item.Name.PadRight(40, ' ').Substring(0, 40));
                _decodedAnswer.ItemPrice = _item.Price;
                _decodedAnswer.ItemSection = _item.Section;
                _decodedAnswer.ItemVAT = _item.VAT;
                _decodedAnswer.ItemMeasure = _item.Measure;
                _decodedAnswer.ItemStock = _item.Stock;

                _decodedAnswer.ErrorCode = (byte)_item.ErrorCode;
            }
        }

        private void GetCardInfo()
        {
            _decodedAnswer.CardDiscountValue = 10;
        }

        private void GetDateTime()
        {
            _decodedAnswer.ServerDate = string.Format("{0:MM/dd/yy}\0", DateTime.Today);
            _decodedAnswer.ServerTime = string.Format("{0:hh:mm:ss}\0", DateTime.Now);
        }

        /// <summary>
        /// Создание заголовка ответа
        /// </summary>
        private void GetPacketHeader()
        {
            _decodedAnswer.PacketStart = STX;
            _decodedAnswer.ECRLogicNumber = new List<byte>() { factorySign };
            _decodedAnswer.ECRLogicNumber.AddRange(ToBCDFormatA(Convert.ToInt32(this.ECRSerial), 4));
            _decodedAnswer.CommandCode = (byte)(_decodedRequest.CommandCode + 0x20);
        }

        /// <summary>
        /// Создание конечной части ответа
        /// </summary>
        private void GetPacketFooter()
        {

        }

        #endregion

        // The poll on the UI thread and this handler on the port's thread share the receive
        // state and dataPacket, so they run one at a time.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Reads every byte available, appends it to originalPacket and, once a full packet is
            // there, copies it out and decodes it; with no bytes available it returns at once.
            _port.DiscardOutBuffer();
            int inputBytesLength = _port.BytesToRead;
            if (inputBytesLength == 0) return;
            byte[] myByteArr = new byte[inputBytesLength];
            int countread = _port.Read(myByteArr, 0, myByteArr.Length);

            // Bytes accumulate across events, so a packet split over several reads is still cut
            // whole.
            originalPacket.AddRange(myByteArr);

            #region RecivePacket

            if (originalPacket.Contains(STX) && !startCollect)
            {
                startCollect = true;
                // A packet starts at the first STX byte (0x00) in the accumulated data.
                packetStartIndex = originalPacket.FindIndex(0, myByte => myByte == STX);
            }
            if (startCollect)
            {
                // The size is read from the byte after the start byte. It counts the length byte's
                // value plus the start byte and the length byte itself.
                if (originalPacket.Count > packetStartIndex + 1) packetSize = originalPacket[packetStartIndex + 1] + 2;
                // The command is the fourth byte from the start, after the length and address
                // bytes.
                if (originalPacket.Count > packetStartIndex + 3) commandCode = originalPacket[packetStartIndex + 3];
                // Copies the packet only once all its bytes are present. With FF 00 03 12 20 32
                // gathered, the start is index 1, the size 3 + 2 = 5, and indexes 1 to 5 are
                // copied.
                if (originalPacket.Count >= packetStartIndex + packetSize && packetSize > 0)
                {
                    for (int index = packetStartIndex; index < packetStartIndex + packetSize; index++)
                    {
                        bufferData += (char)originalPacket[index];
                        bufferDataByte.Add(originalPacket[index]);
                    }
                    dataCollected = true;
                    startCollect = false;
                    if (bufferDataByte.Count == 0)
                    {
                        ResetParms();
                    }
                    else
                    {
                        DecodeRequest(bufferData);
                    }
                }
            }

            #endregion

            #region Parsing
            // If DecodeRequest sent a reply, the reset inside SendMessage has cleared
            // dataCollected and this returns; so does an incomplete packet, whose bytes stay in
            // originalPacket for the next event.
            if (!dataCollected) return;

            _port.DiscardOutBuffer();

            // Reached only for a packet that got no reply: receivedData becomes non-null, so the
            // next tick may poll at once.
            receivedData = bufferData.ToCharArray();

            // Clears the receive state, dropping any bytes gathered after this packet.
            ResetParms();

            #endregion
        }

        /// <summary>
        /// Сброс состояний о получении, отправке данных
        /// </summary>
        public void ResetParms()
        {
            // Clears all receive state so the next packet is looked for from scratch;
            // bufferDataByte is left for SendMessage to empty.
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

        public override string ToString()
        {
            return SERVER_TYPE_NAME;
        }

        /// <summary>
        /// Writes dataPacket and marks a reply as awaited. bufferDataByte is emptied first, so the
        /// packet just decoded can no longer be read after this call; the write blocks until done
        /// or until the 10 s write timeout throws.
        /// </summary>
        private void SendMessage()
        {
            bufferDataByte.Clear();
            _canSend = true;
            _port.Write(dataPacket.ToArray(), 0, dataPacket.Count);
            _canSend = false;
            receivedData = null;
            sentTime = DateTime.Now;
            WaitForECR();
        }

        private void WaitForECR()
        {
            // The wait for the reply blocks no thread: receivedData stays null until the next packet
            // comes, and ScanPacketTick sends no poll until then, or about 2.5 s after the send.
            // The receive state is cleared after the send, and any partial reply already gathered
            // is dropped.
            ResetParms();
        }

        /// <summary>
        /// Encodes text into single bytes for the register: characters found in its four tables get
        /// the byte for their position in the word, words containing such characters are written
        /// reversed, and from the first such word on, words are placed in front of the previous
        /// ones. Other characters keep the low byte of their code.
        /// </summary>
        class Arabic
        {
            /// <summary>
            /// Selects the table GetSymbol reads; GetWordBytes sets it for each character.
            /// </summary>
            private enum Position
            {
                Last,
                Middle,
                First,
                Indep
            }

            /// <summary>
            /// Fills the four lookup tables, one per Position, all with the same keys. GetWordBytes
            /// turns the listed two-character pairs into "|" before lookup, and "|" has its own
            /// entry in each table.
            /// </summary>
            public Arabic()
            {
                #region ArabicSymbols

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
                #endregion
            }

            Dictionary<string, byte> last;
            Dictionary<string, byte> middle;
            Dictionary<string, byte> first;
            Dictionary<string, byte> indep;

            /// <summary>
            /// Set by GetWordBytes for each character and read by GetSymbol, so the position must
            /// be set before each lookup.
            /// </summary>
            Position position;
            /// <summary>
            /// Set by GetSymbol on any table hit; GetWordBytes reverses the word's bytes when it is
            /// set.
            /// </summary>
            bool needReverse = false;
            /// <summary>
            /// Stays set for the rest of a GetBytes call once any word had a table hit.
            /// </summary>
            bool needGlobalReverse = false;

            /// <summary>
            /// Encodes a whole text. From the first word with a table hit on, each word goes to the
            /// front with a space byte after it, so "Tea X 5", where X is a word with a hit, comes
            /// out as 5, X reversed, Tea, separated by 0x20. The result is padded with zero bytes
            /// to the original length.
            /// </summary>
            public byte[] GetBytes(string text)
            {
                int textLen = text.Length;
                // The length is measured before trimming. Trimmed spaces come back as zero bytes at
                // the end, so the output length matches the input.
                text = text.Trim();
                // Splitting on single spaces turns each extra space into an empty word, which adds
                // one more 0x20.
                string[] words = text.Split(' ');
                List<byte> retValByte = new List<byte>();
                needGlobalReverse = false;

                foreach (string word in words)
                {
                    needReverse = false;
                    // This call only sets needReverse for the word; the bytes added come from a
                    // second call below.
                    byte[] wordArr = GetWordBytes(word);
                    if (needReverse)
                        needGlobalReverse = true;

                    if (needGlobalReverse)
                    {
                        retValByte.Insert(0, 0x20);
                        retValByte.InsertRange(0, GetWordBytes(word));
                    }
                    else
                    {
                        retValByte.AddRange(GetWordBytes(word));
                        retValByte.Add(0x20);
                    }
                }

                // The last byte is always a 0x20, since the first word processed adds one after
                // itself whichever way it goes; for empty text it is the only byte.
                retValByte.RemoveAt(retValByte.Count - 1);
                // Text of three spaces, for example, trims to nothing and comes back as three zero
                // bytes.
                retValByte.AddRange(new byte[textLen - retValByte.Count]);
                return retValByte.ToArray();
            }

            /// <summary>
            /// Encodes one word character by character. The first character takes the Indep form
            /// when it stands alone and First otherwise; the last takes Last, or Indep after a
            /// character IsGhost accepts; inner characters take Middle, or First after such a
            /// character. Words from GetBytes hold no spaces, so there only these rules apply.
            /// </summary>
            public byte[] GetWordBytes(string text)
            {
                // Each listed two-character pair becomes "|" first, so it is encoded as one byte
                // and the word gets shorter.
                text = text.Replace("لا", "|");
                text = text.Replace("لإ", "|");
                text = text.Replace("لأ", "|");
                text = text.Replace("لآ", "|");

                List<byte> retListByte = new List<byte>();

                int lastIndex = text.Length - 1;
                int firstIndex = 0;
                byte b;

                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    if (i == firstIndex)
                    {
                        position = (i == lastIndex || text[i + 1] == ' ') ? Position.Indep : Position.First;
                    }
                    else if (i == lastIndex)
                    {
                        position = text[i - 1] == ' ' || IsGhost(text[i - 1]) ? Position.Indep : Position.Last;
                    }
                    else
                    {
                        if (text[i + 1] == ' ' && text[i - 1] == ' ')
                        {
                            position = Position.Indep;
                        }

                        if (text[i - 1] != ' ' && text[i + 1] == ' ')
                        {
                            if (IsGhost(text[i - 1])) position = Position.First; else position = Position.Last;
                        }

                        if (text[i - 1] == ' ' && text[i + 1] != ' ')
                        {
                            position = Position.First;
                        }

                        if (text[i - 1] != ' ' && text[i + 1] != ' ')
                        {
                            if (IsGhost(text[i - 1])) position = Position.First; else position = Position.Middle;
                        }
                    }

                    // GetSymbol returns 0 for a character with no entry for the current position;
                    // such a character is written as the low 8 bits of its code, so "A" stays
                    // 0x41.
                    b = GetSymbol(text[i].ToString());
                    if (b != 0)
                    {
                        retListByte.Add(b);
                    }
                    else
                    {
                        retListByte.Add((byte)(text[i]));
                    }
                }

                // Any hit in the word reverses all its bytes, Latin letters and digits included.
                if (needReverse)
                    retListByte.Reverse();

                return retListByte.ToArray();
            }

            /// <summary>
            /// Looks the character up in the table for the current position; a hit also sets
            /// needReverse, and 0 means no entry.
            /// </summary>
            private byte GetSymbol(string s)
            {
                byte b;
                switch (position)
                {
                    case Position.Last:
                        if (last.TryGetValue(s, out b))
                        {
                            needReverse = true;
                            return b;
                        }
                        break;

                    case Position.Middle:
                        if (middle.TryGetValue(s, out b))
                        {
                            needReverse = true;
                            return b;
                        }
                        break;

                    case Position.First:
                        if (first.TryGetValue(s, out b))
                        {
                            needReverse = true;
                            return b;
                        }
                        break;

                    case Position.Indep:
                        if (indep.TryGetValue(s, out b))
                        {
                            needReverse = true;
                            return b;
                        }
                        break;

                }
                return 0;
            }

            /// <summary>
            /// True for the characters listed, and also for a space, since the list is separated by
            /// spaces; the character after one of them takes the First or Indep form.
            /// </summary>
            private bool IsGhost(char c)
            {
                return "د ذ ر ز و ؤ آ أ إ ا".Contains(c.ToString());
            }

        }
    }
}

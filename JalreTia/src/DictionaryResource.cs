/*
 * Keeps UI texts in Russian, English and Bulgarian, and returns the one that matches the calling
 * thread's current UI culture. The constructor fills one string table per language and a small
 * table of culture codes. Localize reads the thread's UI culture on every call and switches on the
 * parent culture name. It then looks the text up first as a key and then as a translated value; in
 * the second case it returns the key, so translated text converts back to its key. Text found in
 * neither direction comes back unchanged, and any culture outside the three handled cases uses the
 * English table.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;

namespace JalreTia
{
  /// <summary>
  /// Each instance carries its own copy of every table, filled in the constructor. Building an
  /// instance is the expensive step: several hundred Add calls. After that, a Localize call that
  /// hits a key costs one hash lookup, while a miss scans a whole table.
  /// </summary>
  public class DictionaryResource
  {
    #region Objects
    // Per thread: Localize writes and then reads these, and threads call it at the same time.
    [ThreadStatic]
    static System.Globalization.CultureInfo _currentCulture;

    /// <summary>
    /// Used as the out target of TryGetValue in Localize and returned straight afterwards. Being
    /// thread-static, one thread's lookup does not overwrite the value another thread is about to
    /// return.
    /// </summary>
    [ThreadStatic]
    static string _localized;

    /// <summary>
    /// Russian table. The key is the text the program asks for: mostly an identifier such as
    /// "Stop", sometimes a whole English sentence or format template. The value is the text to
    /// show. The default comparer is ordinal and case-sensitive, so "Stop" and "stop" are different
    /// keys.
    /// </summary>
    Dictionary<string, string> ru = new Dictionary<string, string>();
    Dictionary<string, string> en = new Dictionary<string, string>();
    Dictionary<string, string> ro = new Dictionary<string, string>();
    Dictionary<string, string> bg = new Dictionary<string, string>();

    /// <summary>
    /// Maps two-letter codes to specific cultures, for example "ru" to ru-RU, whose Parent is the
    /// neutral culture named "ru". These codes are the same names the switch in Localize tests. The
    /// field is public and mutable, so entries other code adds or removes are not checked against
    /// the tables.
    /// </summary>
    public Dictionary<string, CultureInfo> supportedCultures = new Dictionary<string, CultureInfo>();
    #endregion

    /// <summary>
    /// Fills every table in one pass. Dictionary.Add throws ArgumentException on a repeated key, so
    /// a duplicate anywhere below makes the constructor throw and no instance is created.
    /// </summary>
    public DictionaryResource()
    {
      // Sets only the constructing thread's copy of the thread-static field. Localize assigns it
      // again on each call, so what is stored here has no effect on later lookups.
      _currentCulture = Thread.CurrentThread.CurrentUICulture;

      // Three codes are registered, each once; a second Add with the same code would throw.
      supportedCultures.Add("ru", new CultureInfo("ru-RU"));
      supportedCultures.Add("en", new CultureInfo("en-US"));
      supportedCultures.Add("bg", new CultureInfo("bg-BG"));

      #region [ ru ]
      // Russian entries. Each key may appear only once in this table, but the same value may
      // appear under several keys.
      ru.Add("Logs", "Лог");
      ru.Add("StringStartIndex", "Стартовый индекс");
      ru.Add("StringLengthOut", "Длина строки");
      // This key and the next share one value. A reverse lookup of that text returns whichever of
      // the two keys the enumeration reaches first, so the result does not identify which one was
      // meant.
      ru.Add("OnlyTimeToSendData", "Время запуска");
      ru.Add("OnlyTimeToGetData", "Время запуска");

      ru.Add("licHeader", "Уважаемые пользователи,");
      ru.Add("licNumber", "Лицензионный номер:");
      ru.Add("licPrompt", "Пожалуйста, введите данные, необходимые для лицензирования");
      ru.Add("licSNumber", "Серийный номер:");
      ru.Add("licCancel", "Отмена");

      ru.Add("KIDField", "Коэффициент");
      ru.Add("Keyboard", "Клавиатура");
      ru.Add("MeasureUnit", "Тип единицы измерения");
      ru.Add("PartnerIDField", "Ключевое поле партнера");
      ru.Add("PartnersGroupsList", "Группы партнеров");

      ru.Add("CDR", "ОКС");
      ru.Add("Production", "Производство");
      ru.Add("Security", "Безопасность");
      ru.Add("Purchase", "Приход");
      ru.Add("Sale", "Продажа");
      ru.Add("Waste", "Брак");
      ru.Add("StockTaking", "Переучет");
      ru.Add("Transfer", "Перемещение");
      ru.Add("WriteOff", "Списание");
      ru.Add("Refund", "Возврат от покупателя");
      ru.Add("RefundToSupplier", "Возврат поставщику");
      ru.Add("CashRegister", "Кассовый журнал");
      ru.Add("POS", "Розничные продажи");

      ru.Add("DecimalPlaces", "Положение десятичного разделителя");
      ru.Add("HTTPAddress", "Адрес HTTP");
      ru.Add("HTTPPort", "Порт HTTP");
      ru.Add("DocumentTypesList", "Типы документов");

      ru.Add("General", "Общие");
      ru.Add("Network", "Сетевой");
      ru.Add("Serial", "Последовательный");
      ru.Add("Parallel", "Параллельный");
      ru.Add("USB", "USB");
      ru.Add("File", "Файл");

      ru.Add("Devices", "Устройства");
      // "AutoStart" and "Autostart" differ only in letter case. The ordinal comparer treats them
      // as two keys, so both Adds succeed, and each caller must use the exact spelling it needs.
      ru.Add("AutoStart", "Автостарт");
      ru.Add("Autostart", "Автостарт");
      ru.Add("Started", "Активен");
      ru.Add("Yes", "Да");
      ru.Add("No", "Нет");
      ru.Add("Interface", "Интерфейс");
      ru.Add("ServerType", "Тип сервера");
      ru.Add("ServerId", "Идентификатор сервера");
      ru.Add("RecordId", "Индентификатор записи");
      ru.Add("ServerName", "Наименование сервера");
      ru.Add("PortNumber", "Номер порта");
      ru.Add("BaudRate", "Скорость обмена");
      ru.Add("DataBits", "Биты данных");
      ru.Add("Parity", "Четность");
      ru.Add("StopBit", "Стоповые биты");
      ru.Add("IPAddress", "IP адрес");
      ru.Add("IPPort", "Порт");
      ru.Add("MACAddress", "МАС адрес");
      // The value ends in a carriage return and line feed. The reverse lookup compares whole
      // strings, so the same text without the trailing line break will not map back to this key.
      ru.Add("DeviceDriverIsAbsent", "Отсутствует файл драйвера устройства!\r\n");

      ru.Add("New", "Новый");
      ru.Add("Edit", "Правка");
      ru.Add("Delete", "Удалить");
      ru.Add("GetInfo", "Свойства");
      ru.Add("Start", "Старт");
      ru.Add("Stop", "Стоп");
      ru.Add("Collection", "Список");
      ru.Add("DeviceCollection", "Список устройств");
      ru.Add("DeviceProperties", "Параметры устройства");
      ru.Add("DevicePropertiesEditor", "Изменение параметров устройств");
      ru.Add("DeviceInfo", "Информация об устройстве");
      ru.Add("DeviceSerialNumber", "Серийный/Сетевой номер");
      ru.Add("ProductorSign", "Литера производителя");
      ru.Add("Name", "Наименование");
      ru.Add("Description", "Описание");
      ru.Add("RequestInterval", "Интервал опроса");

      ru.Add("WrongIPFormat", "Неверный формат IP адреса!");
      ru.Add("WrongFormat", "Неверный формат!");

      ru.Add("SerialReader", "Считыватель данных RS232");
      ru.Add("ExtraSymbols", "Специальные настройки");
      ru.Add("UseExtraSymbols", "Специальные настройки");
      ru.Add("UsePrefixes", "Включить префикс");
      ru.Add("UseSuffixes", "Включить суффикс");
      ru.Add("Prefix", "Префикс");
      ru.Add("Suffix", "Суффикс");
      ru.Add("UseTerminatorKey", "Включить терминатор");
      ru.Add("TerminatorKey", "Терминатор");
      ru.Add("UseEnter", "Нажимать Enter после ввода");
      // The key is the unformatted English template. Localize has to receive the template before
      // string.Format fills {0}, because text such as "Port COM3 is busy..." no longer equals any
      // key and would come back unchanged.
      ru.Add("Port {0} is busy or not exists!", "Порт {0} занят или не существует!");

      ru.Add("Partner", "Партнер");
      ru.Add("Object", "Объект");

      ru.Add("Actions", "Действия");
      ru.Add("Settings", "Настройки");
      ru.Add("Language", "Язык");
      ru.Add("Help", "Справка");
      ru.Add("Contents", "Содержание");
      ru.Add("About", "О программе");
      // Keys are plain strings, so characters such as "/" and spaces need no escaping.
      ru.Add("Show/Hide", "Показать/Спрятать");
      ru.Add("StartAll", "Запустить все");
      ru.Add("StopAll", "Остановить все");
      ru.Add("RestartAll", "Перезапустить все");
      ru.Add("Exit", "Выход");
      ru.Add("Site", "Сайт");
      ru.Add("Forum", "Форум");
      ru.Add("Manage", "Управление");
      ru.Add("Hide", "Скрыть");

      ru.Add("Driver", "Драйвер");
      ru.Add("ExchangeFolderInbox", "Папка входящих файлов");
      ru.Add("ExchangeFolderOutbox", "Папка исходящих файлов");
      ru.Add("SelectFolderLocation", "Выберите местоположение папки");
      ru.Add("WHProNotInstalled", "Weldavel Склад Про не установлен на этом компьютере!");

      ru.Add("Error", "Ошибка");
      ru.Add("InfoExchangeRules", "Правила обмена");
      ru.Add("StartTypeSendData", "Обработка исходящих");
      ru.Add("StartTypeGetData", "Обработка входящих");
      ru.Add("TimeToSendData", "Дата/время запуска");
      ru.Add("TimeToGetData", "Дата/время запуска");
      // This key and the next share one Russian value, so reverse lookup is ambiguous here as
      // well.
      ru.Add("SendDataInterval", "Интервал, мин");
      ru.Add("GetDataInterval", "Интервал, мин");

      ru.Add("SymbolFilterType", "Фильтр символов");
      ru.Add("None", "Отсутствует");
      ru.Add("Numeric", "Цифровой");
      ru.Add("AlphaNumeric", "Буквенно-цифровой");
      ru.Add("Alpha", "Буквенный");
      ru.Add("PrintableCharacters", "Печатные символы");

      ru.Add("WithServerStart", "При запуске сервера");
      ru.Add("EveryDayAtExactTime", "Ежедневно в указанное время");
      ru.Add("Cycle", "Периодично");
      ru.Add("ExactDateTime", "В указанные дату/время");

      ru.Add("DoNotStart", "Не запускать");
      ru.Add("Idle", "Ожидание");
      ru.Add("Working", "Рабочий режим");
      ru.Add("DataExchange", "Обмен данными");
      ru.Add("DataCollection", "Сбор данных");
      ru.Add("DataProcessing", "Обработка данных");
      ru.Add("DeviceConnecting", "Подключение устройства");
      ru.Add("DeviceDisconnecting", "Отключение устройства");
      ru.Add("LoadDataToDevice", "Загрузка данных");
      ru.Add("UnloadDataFromDevice", "Выгрузка данных");
      ru.Add("ServerError", "Ошибка сервера");
      ru.Add("Stopped", "Остановлено");

      ru.Add("DeviceConnectingError", "Ошибка подключения устройства!");
      ru.Add("IncompatibleDatabaseSettings", "Настройки базы данных не позволяют выполнить операцию!");
      ru.Add("GlobalExchangeFolder", "Директория обмена");

      ru.Add("TimeOut", "Истекло время ожидания устройства!");

      ru.Add("Add", "Добавить");
      ru.Add("Remove", "Удалить");
      ru.Add("Ok", "Принять");
      ru.Add("Cancel", "Отменить");

      ru.Add("FTPServerAddress", "Адрес");
      ru.Add("FTPServerPort", "Порт");
      ru.Add("UserLogin", "Имя пользователя");
      ru.Add("UserPassword", "Пароль");

      ru.Add("GoodsIDField", "Ключевое поле товара");
      ru.Add("GoodsGroup", "Группа товаров");
      ru.Add("StartDate", "Начало периода");
      ru.Add("EndDate", "Конец периода");
      ru.Add("GoodsGroupList", "Группы товаров");

      ru.Add("MB_TRIALVERSION", "Вы используете пробный вариант продукта. Хотите ли зарегистрировать Вашу копию сейчас?");
      ru.Add("MBC_INFORMATION", "Информация");
      ru.Add("TranslateNotFound", "Перевод не найден");
      ru.Add("MB_INVALID_REG_NUMBER", "Вы ввели недействительный регистрационный номер! Пожалуйста, заполните правильно все поля!");
      ru.Add("MBC_ATTENTION", "Внимание");
      ru.Add("MB_REG_SUCCESSFUL", "Лицензирование Вашей копии продукта выполнено успешно!");
      ru.Add("MB_NOHK", "Внимание! Эта копия программы НЕЛЕГАЛЬНА! Для продолжения работы продукт должен быть лицензирован! Хотите зарегистировать Вашу копию?");
      ru.Add("MBC_ERROR", "Ошибка");
      ru.Add("Licensing", "Лицензия");
      ru.Add("COPY_LICENSED_TO", "Эта копия лицензирована под номером:");
      ru.Add("TRANSFER_REGISTRATION", "Вы хотите перебросить (удалить) лицензию (регистрацию) продукта?");
      ru.Add("TRANSFER_REGISTRATION_WARNING", "Внимание! Лицензия будет удалена! Это действие необратимо! Продолжить?");
      ru.Add("TRANSFER_NO", "Пожалуйста, запишите внимательно этот код! Код переброса лицензии:");
      ru.Add("RemoveLicense", "Удалить лицензию");
      ru.Add("QuestionToRemoveLicense", "Удалить лицензию с этого компьютера?");
      ru.Add("TitleQuestionToRemoveLicense", "Удаление лицензии");
      // This key embeds a line break and two placeholders. A caller must pass this exact string,
      // including \r\n, and format the result afterwards.
      ru.Add("RegisterNumber: {0}\r\nSerialNumber: {1}", "Регистрационный номер: {0}\r\nСерийный номер: {1}");
      ru.Add("InfoForLicense", "Данные для лицензии");

      #endregion
      #region [ en ]
      // English entries. Many values equal their keys, for example "Stop" to "Stop", so the
      // forward lookup returns the input unchanged. Others differ: with an English UI culture,
      // Localize("Logs") returns "Log" and Localize("Log") maps back to "Logs".
      en.Add("Logs", "Log");
      en.Add("StringStartIndex", "Start index");
      en.Add("StringLengthOut", "Length");
      en.Add("OnlyTimeToSendData", "Time");
      en.Add("OnlyTimeToGetData", "Time");

      en.Add("licHeader", "License");
      en.Add("licNumber", "License number:");
      en.Add("licPrompt", "Please enter the license number corresponding to your serial number!");
      en.Add("licSNumber", "Serial number:");
      en.Add("licCancel", "Cancel");

      en.Add("KIDField", "Coefficient");
      en.Add("Keyboard", "Keyboard");
      en.Add("MeasureUnit", "Measure unit type");
      en.Add("PartnerIDField", "Partner ID field");
      en.Add("PartnersGroupsList", "Partners groups");

      // Here a short key expands into a full English phrase, so reverse lookup of that phrase
      // under an English culture yields "CDR".
      en.Add("CDR", "Cashier Dayly Report");
      en.Add("Production", "Production");
      en.Add("Security", "Security");
      en.Add("Purchase", "Purchase");
      en.Add("Sale", "Sale");
      en.Add("Waste", "Waste");
      en.Add("StockTaking", "Stock-taking");
      en.Add("Transfer", "Transfer");
      en.Add("WriteOff", "Write-off");
      en.Add("Refund", "Refund");
      en.Add("RefundToSupplier", "Refund to supplier");
      en.Add("CashRegister", "Cash register");
      en.Add("POS", "Point of sale");

      en.Add("DecimalPlaces", "Decimal separator's place");
      en.Add("HTTPAddress", "HTTP Address");
      en.Add("HTTPPort", "HTTP Port");
      en.Add("DocumentTypesList", "Document types");

      en.Add("General", "General");
      en.Add("Network", "Network");
      en.Add("Serial", "Serial");
      en.Add("Parallel", "Parallel");
      en.Add("USB", "USB");
      en.Add("File", "File");

      en.Add("Devices", "Devices");
      en.Add("AutoStart", "AutoStart");
      en.Add("Autostart", "AutoStart");
      en.Add("Started", "Started");
      en.Add("Yes", "Yes");
      en.Add("No", "No");
      en.Add("Interface", "Interface");
      en.Add("ServerType", "Server Type");
      en.Add("ServerId", "Server ID");
      en.Add("RecordId", "Record ID");
      en.Add("ServerName", "Server Name");
      en.Add("PortNumber", "Port Number");
      en.Add("BaudRate", "BaudRate");
      en.Add("DataBits", "Data Bits");
      en.Add("Parity", "Parity");
      en.Add("StopBit", "Stop Bits");
      en.Add("IPAddress", "IP Address");
      en.Add("IPPort", "IP Port");
      en.Add("MACAddress", "МАС Address");
      en.Add("DeviceDriverIsAbsent", "Device driver is absent!\r\n");

      en.Add("New", "New");
      en.Add("Edit", "Edit");
      en.Add("Delete", "Delete");
      en.Add("GetInfo", "Get Info");
      en.Add("Start", "Start");
      en.Add("Stop", "Stop");
      en.Add("Collection", "Collection");
      en.Add("DeviceCollection", "Device list");
      en.Add("DeviceProperties", "Device properties");
      en.Add("DevicePropertiesEditor", "Edit device properties");
      en.Add("DeviceInfo", "Device information");
      en.Add("DeviceSerialNumber", "Serial/Network number");
      en.Add("ProductorSign", "Productor sign");
      en.Add("Name", "Name");
      en.Add("Description", "Description");
      en.Add("RequestInterval", "Request Interval");

      en.Add("WrongIPFormat", "Wrong IP-address format!");
      en.Add("WrongFormat", "Wrong format!");

      en.Add("SerialReader", "RS232 Reader");
      en.Add("ExtraSymbols", "Special Extra Symbols");
      en.Add("UseExtraSymbols", "Use Extra Symbols");
      en.Add("UsePrefixes", "Use Prefixes");
      en.Add("UseSuffixes", "Use Suffixes");
      en.Add("Prefix", "Prefix");
      en.Add("Suffix", "Suffix");
      en.Add("UseTerminatorKey", "Use Terminator Key");
      en.Add("TerminatorKey", "TerminatorKey");
      en.Add("UseEnter", "Press Enter after input");
      // Key and value are identical, so under English the template passes through unchanged and
      // can then be formatted.
      en.Add("Port {0} is busy or not exists!", "Port {0} is busy or not exists!");

      en.Add("Partner", "Partner");
      en.Add("Object", "Object");

      en.Add("Actions", "Actions");
      en.Add("Settings", "Settings");
      en.Add("Language", "Language");
      en.Add("Help", "Help");
      en.Add("Contents", "Contents");
      en.Add("About", "About");
      en.Add("Show/Hide", "Show/Hide");
      en.Add("StartAll", "Start all");
      en.Add("StopAll", "Stop all");
      en.Add("RestartAll", "Restart all");
      en.Add("Exit", "Exit");
      en.Add("Site", "Site");
      en.Add("Forum", "Forum");
      en.Add("Manage", "Manage");
      en.Add("Hide", "Hide");

      en.Add("Driver", "Driver");
      en.Add("ExchangeFolderInbox", "Inbox folder");
      en.Add("ExchangeFolderOutbox", "Outbox folder");
      en.Add("SelectFolderLocation", "Select folder location");
      en.Add("WHProNotInstalled", "Telbebex Warehouse Pro is not installed!");

      en.Add("Error", "Error");
      en.Add("InfoExchangeRules", "Information exchange rules");
      en.Add("StartTypeSendData", "Send data");
      en.Add("StartTypeGetData", "Collect data");
      en.Add("TimeToSendData", "Time to send data");
      en.Add("TimeToGetData", "Time to collect data");
      // This key and the next share one value, so reverse lookup of "Period, min" may return
      // either key.
      en.Add("SendDataInterval", "Period, min");
      en.Add("GetDataInterval", "Period, min");

      en.Add("SymbolFilterType", "Symbol filter");
      en.Add("None", "None");
      en.Add("Numeric", "Numeric");
      en.Add("AlphaNumeric", "AlphaNumeric");
      en.Add("Alpha", "Alpha");
      en.Add("PrintableCharacters", "Printable сharacters");

      en.Add("WithServerStart", "When server starts");
      en.Add("EveryDayAtExactTime", "Every day at exact time");
      en.Add("Cycle", "Interval");
      en.Add("ExactDateTime", "Exact date/time");

      en.Add("DoNotStart", "Do not start");
      en.Add("Idle", "Idle");
      en.Add("Working", "Working");
      en.Add("DataExchange", "Data exchange");
      en.Add("DataCollection", "Data collecting");
      en.Add("DataProcessing", "Data processing");
      en.Add("DeviceConnecting", "Device connecting");
      en.Add("DeviceDisconnecting", "Device disconnecting");
      en.Add("LoadDataToDevice", "Load data to device");
      en.Add("UnloadDataFromDevice", "Unload data from device");
      en.Add("ServerError", "Server error");
      en.Add("Stopped", "Stopped");

      en.Add("DeviceConnectingError", "Device connection error!");
      en.Add("IncompatibleDatabaseSettings", "Wrong database settings for this operation!");
      en.Add("GlobalExchangeFolder", "Exchange Folder");

      en.Add("TimeOut", "Device timeout!");

      en.Add("Add", "Add");
      en.Add("Remove", "Remove");
      en.Add("Ok", "Ok");
      en.Add("Cancel", "Cancel");

      // These values are short words also found under other keys, for example "Port" and
      // "Address". When several keys share a value, the reverse lookup returns whichever matching
      // key it finds first.
      en.Add("FTPServerAddress", "Address");
      en.Add("FTPServerPort", "Port");
      en.Add("UserLogin", "User Login");
      en.Add("UserPassword", "User Password");

      en.Add("GoodsIDField", "Goods ID field");
      en.Add("GoodsGroup", "Goods group");
      en.Add("StartDate", "Start date");
      en.Add("EndDate", "End date");
      en.Add("GoodsGroupList", "Goods groups");

      en.Add("MB_TRIALVERSION", "You are using a trial version of this product. Would you like to license your copy now?");
      en.Add("MBC_INFORMATION", "Information");
      en.Add("MB_INVALID_REG_NUMBER", "The Licence number you have entered is invalid! Please, fill in the required fields carefully!");
      en.Add("MBC_ATTENTION", "Attention");
      en.Add("MB_REG_SUCCESSFUL", "The licensing of your copy of the product is successfully completed!");
      en.Add("MB_NOHK", "Attention! This copy of the program IS ILLEGAL! You will not be able to start the program again! Do you want to register the product?");
      en.Add("MBC_ERROR", "Error");
      en.Add("TranslateNotFound", "Translate Not Found");
      en.Add("Licensing", "Licensing");
      en.Add("COPY_LICENSED_TO", "This copy is licenced by number:");
      en.Add("TRANSFER_REGISTRATION", "Do you want to transfer (delete) product's license (registration)?");
      en.Add("TRANSFER_REGISTRATION_WARNING", "Attention!!! The licence for this computer will be deleted! The action is irreversible! Do you want to continue?");
      en.Add("TRANSFER_NO", "Please write down this number carefully! Code for license transferring:");
      en.Add("RemoveLicense", "Remove license");
      en.Add("QuestionToRemoveLicense", "Remove the license from this computer?");
      en.Add("TitleQuestionToRemoveLicense", "License removal");
      en.Add("RegisterNumber: {0}\r\nSerialNumber: {1}", "Registration number: {0}\r\nSerial number: {1}");
      en.Add("InfoForLicense", "License data");
      #endregion
      #region [ bg ]
      // Bulgarian entries, stored with the same kinds of keys as the other two tables. A key
      // missing here, when the UI culture is Bulgarian, is handled by the reverse scan and,
      // failing that, returned unchanged; it is never taken from another table.
      bg.Add("Logs", "Лог");
      bg.Add("StringStartIndex", "Стартов индекс");
      bg.Add("StringLengthOut", "Дължина");
      bg.Add("OnlyTimeToSendData", "Време за стартиране");
      bg.Add("OnlyTimeToGetData", "Време за стартиране");

      bg.Add("licHeader", "Лицензиране");
      bg.Add("licNumber", "Лицензионен номер:");
      bg.Add("licPrompt", "Моля въведете лицензионен номер отговарящ на вашия сериен номер");
      bg.Add("licSNumber", "Сериен номер:");
      bg.Add("licCancel", "Отказ");

      bg.Add("KIDField", "Коефициент");
      bg.Add("Keyboard", "Клавиатура");
      bg.Add("MeasureUnit", "Тип на мярната единица");
      bg.Add("PartnerIDField", "Ключово поле на партньори");
      bg.Add("PartnersGroupsList", "Групи от партньори");

      bg.Add("CDR", "Дневен касов отчет");
      bg.Add("Production", "Производство");
      bg.Add("Security", "Сигурност");
      bg.Add("Purchase", "Доставка");
      bg.Add("Sale", "Продажба");
      bg.Add("Waste", "Брак");
      bg.Add("StockTaking", "Ревизия");
      bg.Add("Transfer", "Трансфер");
      bg.Add("WriteOff", "Изписване");
      bg.Add("Refund", "Рекламация");
      bg.Add("RefundToSupplier", "Рекламация към доставчик");
      bg.Add("CashRegister", "Кассова книга");
      bg.Add("POS", "Търговския обект");

      bg.Add("DecimalPlaces", "Място на десетична запетая");
      bg.Add("HTTPAddress", "Адрес HTTP");
      bg.Add("HTTPPort", "Порт HTTP");
      bg.Add("DocumentTypesList", "Видове документи");

      bg.Add("General", "Общо");
      bg.Add("Network", "Мрежа");
      bg.Add("Serial", "Сериен");
      bg.Add("Parallel", "Паралелно");
      bg.Add("USB", "USB");
      bg.Add("File", "Файл");

      bg.Add("Devices", "Устройство");
      bg.Add("AutoStart", "Автостарт");
      bg.Add("Autostart", "Автоcтарт");
      bg.Add("Started", "Стартиран");
      bg.Add("Yes", "Да");
      bg.Add("No", "Не");
      bg.Add("Interface", "Интерфейс");
      bg.Add("ServerType", "Тип на сървъра");
      bg.Add("ServerId", "ID на сървъра");
      bg.Add("RecordId", "ID на реда");
      bg.Add("ServerName", "Име на сървъра");
      bg.Add("PortNumber", "Номер на порт");
      bg.Add("BaudRate", "Скорост");
      bg.Add("DataBits", "Бита данни");
      bg.Add("Parity", "Паритет");
      bg.Add("StopBit", "Стоп-бита");
      bg.Add("IPAddress", "IP адрес");
      bg.Add("IPPort", "IP порт");
      bg.Add("MACAddress", "МАС адрес");
      bg.Add("DeviceDriverIsAbsent", "Драйвера на устройството липсва!\r\n");

      bg.Add("New", "Нов");
      bg.Add("Edit", "Редакция");
      bg.Add("Delete", "Изтриване");
      bg.Add("GetInfo", "Получаване информация");
      bg.Add("Start", "Старт");
      bg.Add("Stop", "Стоп");
      bg.Add("Collection", "Списък");
      bg.Add("DeviceCollection", "Списък на устройства");
      bg.Add("DeviceProperties", "Настройки на устройството");
      bg.Add("DevicePropertiesEditor", "Редактиране на настройките");
      bg.Add("DeviceInfo", "Информация на устройството");
      bg.Add("DeviceSerialNumber", "Сериен/Мрежов номер");
      bg.Add("ProductorSign", "Подпис на производител");
      bg.Add("Name", "Име");
      bg.Add("Description", "Описание");
      bg.Add("RequestInterval", "Интервал на заявка");

      bg.Add("WrongIPFormat", "Грешка на формата на IP-address!");
      bg.Add("WrongFormat", "Грешка на формата!");

      bg.Add("SerialReader", "RS232 Четец");
      bg.Add("ExtraSymbols", "Специални символи");
      bg.Add("UseExtraSymbols", "Исползване на допълнителни символи");
      bg.Add("UsePrefixes", "Исползване на префикс");
      bg.Add("UseSuffixes", "Исползване на суфикс");
      bg.Add("Prefix", "Префикс");
      bg.Add("Suffix", "Суфикс");
      bg.Add("UseTerminatorKey", "Исползване на терминатор");
      bg.Add("TerminatorKey", "Терминатор");
      bg.Add("UseEnter", "Натискането на Enter след въвеждане");
      bg.Add("Port {0} is busy or not exists!", "Порт {0} е зает или не съществува!");

      bg.Add("Partner", "Партньор");
      bg.Add("Object", "Обект");

      bg.Add("Actions", "Действия");
      bg.Add("Settings", "Настройки");
      bg.Add("Language", "Език");
      bg.Add("Help", "Помощ");
      bg.Add("Contents", "Съдържание");
      bg.Add("About", "За програмата");
      bg.Add("Show/Hide", "Покажи/Скрий");
      bg.Add("StartAll", "Стартирай всички");
      bg.Add("StopAll", "Спри всички");
      bg.Add("RestartAll", "Рестартирай всички");
      bg.Add("Exit", "Излизане");
      bg.Add("Site", "Уебсайт");
      bg.Add("Forum", "Форум");
      bg.Add("Manage", "Управление");
      bg.Add("Hide", "Скриване");

      bg.Add("Driver", "Драйвер");
      bg.Add("ExchangeFolderInbox", "Папка входящи");
      bg.Add("ExchangeFolderOutbox", "Папка изходящи");
      bg.Add("SelectFolderLocation", "Изберете място на папка");
      bg.Add("WHProNotInstalled", "Telbebex Warehouse Pro не е инсталиран!");

      bg.Add("Error", "Грешка");
      bg.Add("InfoExchangeRules", "Правила за обмен");
      bg.Add("StartTypeSendData", "Изпращане на данни");
      bg.Add("StartTypeGetData", "Събиране на данни");
      bg.Add("TimeToSendData", "Време за изпращане");
      bg.Add("TimeToGetData", "Време за събиране");
      // This key and the next share one value, so reverse lookup of it is ambiguous.
      bg.Add("SendDataInterval", "Интервал, мин");
      bg.Add("GetDataInterval", "Интервал, мин");

      bg.Add("SymbolFilterType", "Филтър на символи");
      bg.Add("None", "Нищо");
      bg.Add("Numeric", "Цифров");
      bg.Add("AlphaNumeric", "Буквено-цифров");
      bg.Add("Alpha", "Буквен");
      bg.Add("PrintableCharacters", "Символи за принтиране");

      bg.Add("WithServerStart", "При стартиране на сървъра");
      bg.Add("EveryDayAtExactTime", "Ежедневно в точното време");
      bg.Add("Cycle", "Интервал");
      bg.Add("ExactDateTime", "Точна дата/час");

      bg.Add("DoNotStart", "Не стартирай");
      bg.Add("Idle", "Очакване");
      bg.Add("Working", "Работя");
      bg.Add("DataExchange", "Обмен на данни");
      bg.Add("DataCollection", "Събиране на дани");
      bg.Add("DataProcessing", "Обработка на данни");
      bg.Add("DeviceConnecting", "Свързване с устройството");
      bg.Add("DeviceDisconnecting", "Изключване от устройството");
      bg.Add("LoadDataToDevice", "Пращане на данни");
      bg.Add("UnloadDataFromDevice", "Получване на данни");
      bg.Add("ServerError", "Грешка на сървъра");
      bg.Add("Stopped", "Спрян");

      bg.Add("DeviceConnectingError", "Грешка при свързване към устройството!");
      bg.Add("IncompatibleDatabaseSettings", "Невалидни настройки за работа с база данни!");
      bg.Add("GlobalExchangeFolder", "Папка за обмен на данни");

      bg.Add("TimeOut", "Изчакването изтече!");

      bg.Add("Add", "Добави");
      bg.Add("Remove", "Премахни");
      bg.Add("Ok", "Потвърди");
      bg.Add("Cancel", "Отказ");

      bg.Add("FTPServerAddress", "Адрес");
      bg.Add("FTPServerPort", "Порт");
      bg.Add("UserLogin", "Потребител");
      bg.Add("UserPassword", "Парола");

      bg.Add("GoodsIDField", "Ключово поле на стоки");
      bg.Add("GoodsGroup", "Група на стоки");
      bg.Add("StartDate", "Начало на периода");
      bg.Add("EndDate", "Край на периода");
      bg.Add("GoodsGroupList", "Групи от стоки");

      bg.Add("MB_TRIALVERSION", "Вие използвате пробна версия на продукта. Желаете ли да лицензирате Вашето копие сега?");
      bg.Add("MBC_INFORMATION", "Информация");
      bg.Add("MB_INVALID_REG_NUMBER", "Въвели сте невалиден регистрационен номер! Моля, попълнете правилно всички полета!");
      bg.Add("MBC_ATTENTION", "Внимание");
      bg.Add("TranslateNotFound", "Не е намерен превод!");
      bg.Add("MB_REG_SUCCESSFUL", "Лицензирането на Вашето копие на продукта е извършено успешно!");
      bg.Add("MB_NOHK", "Внимание! Това копие от програмата НЕ Е ЛЕГАЛНО! Нямате право на повече стартирания! Желаете ли лицензиране?");
      bg.Add("MBC_ERROR", "Грешка");
      bg.Add("Licensing", "Регистрация");
      bg.Add("COPY_LICENSED_TO", "Това копие е лицензирано под номер:");
      bg.Add("TRANSFER_REGISTRATION", "Желаете ли прехвърляне (изтриване) на лиценза (регистрацията) на програмата?");
      bg.Add("TRANSFER_REGISTRATION_WARNING", "Внимание! Ще бъде извършено изтриване на лиценза за този компютър! Действието е необратимо! Желаете ли продължение?");
      bg.Add("TRANSFER_NO", "Моля запишете внимателно този код! Код за прехвърляне на лиценз:");
      bg.Add("RemoveLicense", "Премахване на лиценза");
      bg.Add("QuestionToRemoveLicense", "Да се премахне ли лицензът от този компютър?");
      bg.Add("TitleQuestionToRemoveLicense", "Премахване на лиценз");
      // This key also needs exact matching, line break included, before any formatting.
      bg.Add("RegisterNumber: {0}\r\nSerialNumber: {1}", "Регистрационен номер: {0}\r\nСериен номер: {1}");
      bg.Add("InfoForLicense", "Данни за лиценза");
      #endregion
    }

    /// <summary>
    /// Переводит с одного языка на другой
    /// </summary>
    public string Localize(string stringToLocalize)
    {
      // The UI culture is read again on every call, so a change to Thread.CurrentUICulture takes
      // effect on the next call without creating a new instance. The result is kept in the
      // thread-static field, so concurrent calls on other threads each see their own culture.
      _currentCulture = Thread.CurrentThread.CurrentUICulture;

      // For a specific culture, Parent is its neutral culture: en-US gives "en", bg-BG gives "bg".
      // A neutral culture such as "ru" has the invariant culture as parent, whose name is the
      // empty string. That matches no case and lands in the English code after the switch, as does
      // any other parent such as "ro" for ro-RO.
      switch (_currentCulture.Parent.ToString())
      {
        case "ru":
          // Forward lookup: the input is treated as a key. Dictionary.TryGetValue throws
          // ArgumentNullException when the key is null, so a null input throws here rather than
          // coming back unchanged.
          if (ru.TryGetValue(stringToLocalize, out _localized))
          {
            return _localized;
          }
          else
          {
            // Reverse lookup: a linear scan comparing every value ordinally to the input. A match
            // returns its key, so with a Russian UI culture "Стоп" becomes "Stop". Its cost grows
            // with the table size.
            foreach (KeyValuePair<string, string> kvp in ru)
            {
              if (kvp.Value == stringToLocalize)
              {
                return kvp.Key;
              }
            }
          }
          // Found neither as key nor as value: the caller gets its own text back, so unknown
          // strings show up untranslated instead of raising an error.
          return stringToLocalize;

        // Same forward-then-reverse steps, run against the Bulgarian table.
        case "bg":
          if (bg.TryGetValue(stringToLocalize, out _localized))
          {
            return _localized;
          }
          else
          {
            foreach (KeyValuePair<string, string> kvp in bg)
            {
              if (kvp.Value == stringToLocalize)
              {
                return kvp.Key;
              }
            }
          }
          // An unmatched string is returned as passed in, the same as in the Russian case.
          return stringToLocalize;

        // Same steps against the English table, reached when the parent culture is exactly "en".
        case "en":
          if (en.TryGetValue(stringToLocalize, out _localized))
          {
            return _localized;
          }
          else
          {
            foreach (KeyValuePair<string, string> kvp in en)
            {
              if (kvp.Value == stringToLocalize)
              {
                return kvp.Key;
              }
            }
          }
          return stringToLocalize;
      }

      // Reached for every parent culture name the switch does not list. For example, with a ro-RO
      // UI culture the parent is "ro", and Localize("Logs") returns the English "Log".
      if (en.TryGetValue(stringToLocalize, out _localized))
      {
        return _localized;
      }
      else
      {
        // Reverse scan of the English table, so under a fallback culture English text such as
        // "Device list" maps back to "DeviceCollection".
        foreach (KeyValuePair<string, string> kvp in en)
        {
          if (kvp.Value == stringToLocalize)
          {
            return kvp.Key;
          }
        }
      }

      // Neither lookup matched, so the input is returned unchanged for every culture that reaches
      // the fallback.
      return stringToLocalize;
    }
  }
}

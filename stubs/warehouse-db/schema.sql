-- The warehouse database of the Telbebex stand-in (stubs/Telbebex), in SQLite: the tables and columns that
-- the built programs and the stand-in read and write. The column types are the ones Mono.Data.Sqlite reads
-- as the callers' types: INT int, FLOAT double, TEXT string, BIT bool, DATETIME DateTime (the INTEGER
-- keys it reads as long, which the stand-in gives as int). Blank codes hold one space, since the callers
-- test them with <> ' ' (SQL Server ignores trailing spaces there, SQLite doesn't).

CREATE TABLE VATGroups (ID INTEGER PRIMARY KEY, Code TEXT NOT NULL DEFAULT '', Name TEXT NOT NULL DEFAULT '',
  VATValue FLOAT NOT NULL DEFAULT 0);

-- Code: three characters for each level, 001 > 001001.
CREATE TABLE GoodsGroups (ID INTEGER PRIMARY KEY, Code TEXT NOT NULL, Name TEXT NOT NULL DEFAULT '');

-- Catalog1 is the manufacturer, Catalog2 the product class; TaxGroup is the VAT group.
CREATE TABLE Goods (ID INTEGER PRIMARY KEY, Code TEXT NOT NULL DEFAULT '', Name TEXT NOT NULL DEFAULT '',
  BarCode1 TEXT NOT NULL DEFAULT ' ', BarCode2 TEXT NOT NULL DEFAULT ' ', BarCode3 TEXT NOT NULL DEFAULT ' ',
  Catalog1 TEXT NOT NULL DEFAULT ' ', Catalog2 TEXT NOT NULL DEFAULT ' ', Catalog3 TEXT NOT NULL DEFAULT ' ',
  Description TEXT NOT NULL DEFAULT '', Measure1 TEXT NOT NULL DEFAULT '', PriceIn FLOAT NOT NULL DEFAULT 0,
  PriceOut1 FLOAT NOT NULL DEFAULT 0, PriceOut2 FLOAT NOT NULL DEFAULT 0, PriceOut3 FLOAT NOT NULL DEFAULT 0,
  PriceOut4 FLOAT NOT NULL DEFAULT 0, PriceOut5 FLOAT NOT NULL DEFAULT 0, PriceOut6 FLOAT NOT NULL DEFAULT 0,
  PriceOut7 FLOAT NOT NULL DEFAULT 0, PriceOut8 FLOAT NOT NULL DEFAULT 0, PriceOut9 FLOAT NOT NULL DEFAULT 0,
  PriceOut10 FLOAT NOT NULL DEFAULT 0, Type INT NOT NULL DEFAULT 0, IsRecipe BIT NOT NULL DEFAULT 0,
  TaxGroup INT NOT NULL DEFAULT 1, GroupID INT NOT NULL DEFAULT 1, Deleted BIT NOT NULL DEFAULT 0);

-- PriceGroup 1-10: which PriceOut column the partner or object buys at.
CREATE TABLE Partners (ID INTEGER PRIMARY KEY, Code TEXT NOT NULL DEFAULT '', Company TEXT NOT NULL DEFAULT '',
  Discount FLOAT NOT NULL DEFAULT 0, PriceGroup INT NOT NULL DEFAULT 2, Deleted BIT NOT NULL DEFAULT 0);

CREATE TABLE Objects (ID INTEGER PRIMARY KEY, Code TEXT NOT NULL DEFAULT '', Name TEXT NOT NULL DEFAULT '',
  PriceGroup INT NOT NULL DEFAULT 2, Deleted BIT NOT NULL DEFAULT 0);

CREATE TABLE Users (ID INTEGER PRIMARY KEY, Code TEXT NOT NULL DEFAULT '', Name TEXT NOT NULL DEFAULT '');

-- The quantity of each good in each object.
CREATE TABLE Store (GoodID INT NOT NULL, ObjectID INT NOT NULL, Qtty FLOAT NOT NULL DEFAULT 0,
  PRIMARY KEY (GoodID, ObjectID));

-- One row per document row; a document is (OperType, Acct). Sign is the direction of Qtty in Store.
CREATE TABLE Operations (ID INTEGER PRIMARY KEY, OperType INT NOT NULL, Acct INT NOT NULL, GoodID INT NOT NULL,
  PartnerID INT NOT NULL, ObjectID INT NOT NULL, OperatorID INT NOT NULL, Qtty FLOAT NOT NULL, Sign INT NOT NULL,
  PriceIn FLOAT NOT NULL DEFAULT 0, PriceOut FLOAT NOT NULL DEFAULT 0, VATIn FLOAT NOT NULL DEFAULT 0,
  VATOut FLOAT NOT NULL DEFAULT 0, Discount FLOAT NOT NULL DEFAULT 0, CurrencyID INT NOT NULL DEFAULT 1,
  CurrencyRate FLOAT NOT NULL DEFAULT 1, Date DATETIME, Note TEXT NOT NULL DEFAULT '', UserID INT NOT NULL DEFAULT 0,
  UserRealTime DATETIME);

CREATE TABLE Payments (ID INTEGER PRIMARY KEY, Acct INT NOT NULL, OperType INT NOT NULL, PartnerID INT NOT NULL,
  ObjectID INT NOT NULL, Qtty FLOAT NOT NULL, Mode INT NOT NULL, Sign INT NOT NULL, Type INT NOT NULL, Date DATETIME,
  UserID INT NOT NULL DEFAULT 0, UserRealTime DATETIME);

-- The next document number of each kind: a prefix of three letters and the number, e.g. SAL1001.
CREATE TABLE nextacct (NextAcct TEXT NOT NULL PRIMARY KEY);

-- The cash registers' receipts (001, 004).
CREATE TABLE ecrreceipts (ID INTEGER PRIMARY KEY, OperType INT, Acct INT, ReceiptID INT, ReceiptDate DATETIME,
  ReceiptType INT, ECRID TEXT, Description TEXT, Total FLOAT, UserID INT, UserRealTime DATETIME);

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ImportExportMirotra.CSVHelper;
using Telbebex.Common.CommonModule;
using Telbebex.Data;
using Telbebex.Nomenclatures;
using JalreTia;
using JalreTia.Managers;
using JalreTia.Operations;
using System.Data;
using JalreTia.Helpers;

namespace WarehouseDataExchange
{
    /// <summary>
    /// Each instance is set up for a single MITables kind and one file format and is then either
    /// exported or imported; most of its working state is static, so it is shared with ExImStruct
    /// and with any other WhObject in the process.
    /// </summary>
    class WhObject
    {
        #region Constants and Fields

        /// <summary>
        /// Target folder for exports; ExImStruct joins it with the kind name, so Goods gives
        /// Goods.xml or Goods.csv there.
        /// </summary>
        public static string FolderToWrite = string.Empty;
        /// <summary>
        /// Folder the import readers look in; when the file for the kind is missing, the reader
        /// returns without touching DataTableLoad.
        /// </summary>
        public static string FolderToWatch = string.Empty;
        /// <summary>
        /// Captured from GlobalData.WHPro when the type is first initialised, so it keeps the
        /// instance that existed at that moment.
        /// </summary>
        public static WarehousePro whpro = GlobalData.WHPro;

        /// <summary>
        /// Appended verbatim right after the OperationItems join inside Initialize, so it is read
        /// only then; it has to be set before Initialize and start with a space, e.g. " WHERE
        /// x.Acct = 5", or it runs into "a.ID".
        /// </summary>
        public string SQLGeneralCondition = string.Empty;
        /// <summary>
        /// Result of the last CreateDataTable; ExportCSV and ExportDBF remove columns from this
        /// very object.
        /// </summary>
        public DataTable DataTable;
        /// <summary>
        /// Static table that the whole import path shares: CreateDataTable points it at the
        /// exported table, the file readers replace it, and Assign, BuildDatatable and the
        /// ExImStruct processors all read or change it.
        /// </summary>
        public static DataTable DataTableLoad;
        /// <summary>
        /// Selects the XML, CSV or DBF branch in Export and Import; any other value makes both
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public FileTypes fileType = FileTypes.XML;
        /// <summary>
        /// Built by Initialize; for the kinds that filter by date, its two ? placeholders are bound
        /// by position to the start and end date in CreateDataTable.
        /// </summary>
        public string SQLString;

        /// <summary>
        /// Kind chosen in Initialize; it names the files and picks the ExImStruct processing
        /// branch.
        /// </summary>
        MITables ObjectType;
        /// <summary>
        /// The date range and the document list are static so that ExImStruct.FillStruct can rerun
        /// its own header query for XML operations and productions with exactly the same filter.
        /// </summary>
        static DateTime startDate;
        static DateTime endDate;
        static string docList;
        #endregion

        public WhObject() { }

        /// <summary>
        /// Builds SQLString for one kind. DocList is pasted verbatim into IN (...), so it has to
        /// hold a comma-separated list of numeric type codes; the Goods, Objects and Productions
        /// queries append further fixed codes after it. Set SQLGeneralCondition first if the
        /// OperationItems kind is used.
        /// </summary>
        public void Initialize(MITables objectType, string DocList)
        {
            // Kept statically because FillStruct reuses it later for its XML header query.
            docList = DocList;
            ObjectType = objectType;
            
            SQLString = "SELECT ";
            string strTable = string.Empty;
            // Two-letter upper-case culture code, e.g. "bg-BG" gives "BG"; it is used as the name
            // of the OperationType column that supplies the description, and a culture name
            // shorter than two characters makes Substring throw.
            string lang = GlobalData.GetApplicationProperty("Culture", Thread.CurrentThread.CurrentCulture.Name).Substring(0, 2).ToUpper();
            switch (ObjectType)
            {
                case MITables.Goods:
                    {
                        strTable = "Goods";
                        // Goods joined with their VAT group and goods group; the group join
                        // compares ABS(GroupID), so negative group IDs still find their group.
                        // Only goods used by an operation of the DocList types or of the fixed
                        // codes after it within the date range are returned, and the two ? are the
                        // start and end dates.
                        SQLString = "SELECT x.ID,x.Code,BarCode1,BarCode2,BarCode3,Catalog1,Catalog2,Catalog3,x.Name,Name2,Measure1,Measure2,Ratio,PriceIn,"
                         + "PriceOut1,PriceOut2,PriceOut3,PriceOut4,PriceOut5,PriceOut6,PriceOut7,PriceOut8,PriceOut9,PriceOut10,MinQtty,NormalQtty,Description,"
                         + "Type,IsRecipe,TaxGroup,IsVeryUsed,GroupID,Deleted,"
                         + "a.Name AS VAT_Name, a.Code AS VAT_Code, a.VATValue AS VAT_Value, "
                         + "b.Code AS Group_Code, b.Name AS Group_Name "
                         + "FROM Goods x, GoodsGroups b, VatGroups a WHERE x.TaxGroup = a.ID " + "AND ABS(x.GroupID) = b.ID "
                         + " AND x.ID IN (SELECT DISTINCT GoodID FROM Operations WHERE Operations.OperType IN (" + docList + ",5,6,20,21,22,23,24,25) AND Operations.Date BETWEEN ? AND ?)";
                        break;
                    }

                case MITables.Partners:
                    {
                        strTable = "Partners";
                        // Partners joined with their group by ABS(GroupID) and limited to partners
                        // used by an operation of the DocList types within the date range; unlike
                        // goods and objects, no fixed type codes are added here.
                        SQLString = "SELECT x.ID,x.Code,Company,Company2,MOL,MOL2,City,City2,Address,Address2,Phone,Phone2,Fax,eMail,TaxNo,Bulstat,"
                         + "BankName,BankCode,BankAcct,BankVATName,BankVATCode,BankVATAcct,PriceGroup,Discount,Type,IsVeryUsed,UserID,GroupID,UserRealTime,Deleted,CardNumber,Note1,Note2,PaymentDays, "
                         + "a.Code AS Group_Code, a.Name As Group_Name "
                         + "FROM Partners x, PartnersGroups a WHERE ABS(x.GroupID) = a.ID "
                         + "AND x.ID IN (SELECT DISTINCT PartnerID FROM Operations WHERE Operations.OperType IN (" + docList + ") AND Operations.Date BETWEEN ? AND ?)";
                        break;
                    }

                case MITables.Objects:
                    {
                        strTable = "Objects";
                        // Objects joined with their group by ABS(GroupID), limited like goods to
                        // those used by an operation of DocList or the fixed codes in the date
                        // range.
                        SQLString = "SELECT x.ID, x.Code, x.Name, Name2, IsVeryUsed, GroupID, Deleted, PriceGroup, "
                         + "a.Code AS Group_Code, a.Name AS Group_Name "
                         + "FROM Objects x, ObjectsGroups a WHERE ABS(x.GroupID) = a.ID "
                            + "AND x.ID IN (SELECT DISTINCT ObjectID FROM Operations WHERE Operations.OperType IN (" + docList + ",5,6,20,21,22,23,24,25) AND Operations.Date BETWEEN ? AND ?)";
                        break;
                    }
                case MITables.Operations:
                    {
                        strTable = "Operations";
                        // One row per operation line with the codes of its partner, object,
                        // operator, user and good. VATIn and VATOut are multiplied by Qtty, so a
                        // unit VAT of 0.20 on 5 units comes out as 1.00. The inner joins drop any
                        // line whose partner, object, users or good has no matching row.
                        SQLString = "SELECT DISTINCT x.ID,x.OperType,x.Acct,PartnerID,ObjectID,OperatorID,Date,x.GoodID,Qtty,Sign,x.PriceIn,x.PriceOut,x.VATIn*Qtty AS VATIn,x.VATOut*Qtty AS VATOut,x.Discount,x.CurrencyID,x.CurrencyRate,x.Lot,x.LotID, e.Code AS Good_Code, " 
                            + "Note,SrcDocID,x.UserID,x.UserRealTime, a.Code AS Partner_Code, b.Code AS Object_Code, c.Code AS Operator_Code, c.Name AS Operator_Name, d.Code AS User_Code, d.Name AS User_Name, "
                            + "(SELECT " + lang + " FROM OperationType WHERE OperationType.ID = x.OperType) AS OperTypeDescription "
                            + "FROM (((((Operations x INNER JOIN Partners a ON x.PartnerID = a.ID) " 
                            + "INNER JOIN Objects b ON x.ObjectID = b.ID) INNER JOIN Users c ON x.OperatorID = c.ID) INNER JOIN Users d ON x.UserID = d.ID) INNER JOIN Goods e ON x.GoodID = e.ID) "
                            + "WHERE x.OperType IN (" + docList + ") " 
                            + "AND x.Date BETWEEN ? AND ?";
                        break;
                    }
                case MITables.OperationItems:
                    {
                        strTable = "Operations";
                        // This query has no ? placeholders; its only filter is SQLGeneralCondition
                        // as it stands when Initialize runs.
                        SQLString = "SELECT x.GoodID,Qtty,Sign,x.PriceIn,PriceOut,x.VATIn*Qtty AS VATIn,x.VATOut*Qtty AS VATOut,Discount,CurrencyID,CurrencyRate,Lot,LotID " 
                         + "FROM Operations x INNER JOIN Goods a ON x.GoodID = a.ID"
                         + SQLGeneralCondition;
                        break;
                    }
                case MITables.VATGroups:
                    {
                        strTable = "VATGroups";
                        break;
                    }
                case MITables.Users:
                    {
                        strTable = "Users";
                        break;
                    }
                case MITables.Currencies:
                    {
                        strTable = "Currencies";
                        break;
                    }
                case MITables.Documents:
                    {
                        strTable = "Documents";
                        // Documents are filtered by InvoiceDate, not by an operation date, and the
                        // two external-invoice columns are returned under short aliases.
                        SQLString = "SELECT ID,Acct,InvoiceNumber,OperType,InvoiceDate,DocumentType,ExternalInvoiceDate AS ExtInvDate,ExternalInvoiceNumber AS ExtInvNumb,PaymentType,Recipient,EGN,Provider,TaxDate,Reason,Description,Place " 
                          + "FROM Documents x WHERE x.InvoiceDate BETWEEN ? AND ?";
                        break;
                    }
                case MITables.Payments:
                    {
                        strTable = "Payments";
                        // Only payments whose Mode equals 1 are exported, filtered by the payment
                        // date.
                        SQLString = "SELECT ID,Acct,OperType,PartnerID,Qtty,Mode,Sign,Payments.Date,UserID,ObjectID,UserRealTime,[Type],TransactionNumber,EndDate "
                        + "FROM Payments WHERE Mode = 1 AND Payments.Date BETWEEN ? AND ?";
                        break;
                    }
                case MITables.Productions:
                    {
                        strTable = "Production";
                        // Same line query as Operations, but with its own fixed codes added to
                        // DocList and ordered by type and Acct, so all lines of one document come
                        // out together.
                        SQLString = "SELECT DISTINCT x.ID,x.OperType,x.Acct,PartnerID,ObjectID,OperatorID,Date,x.GoodID,Qtty,Sign,x.PriceIn,x.PriceOut,x.VATIn*Qtty AS VATIn,x.VATOut*Qtty AS VATOut,x.Discount,x.CurrencyID,x.CurrencyRate,x.Lot,x.LotID, e.Code AS Good_Code, " 
                            + "Note,SrcDocID,x.UserID,x.UserRealTime, a.Code AS Partner_Code, b.Code AS Object_Code, c.Code AS Operator_Code, c.Name AS Operator_Name, d.Code AS User_Code, d.Name AS User_Name, "
                            + "(SELECT " + lang + " FROM OperationType WHERE OperationType.ID = x.OperType) AS OperTypeDescription "
                            + "FROM (((((Operations x INNER JOIN Partners a ON x.PartnerID = a.ID) "
                            + "INNER JOIN Objects b ON x.ObjectID = b.ID) INNER JOIN Users c ON x.OperatorID = c.ID) INNER JOIN Users d ON x.UserID = d.ID) INNER JOIN Goods e ON x.GoodID = e.ID) "
                            + "WHERE x.OperType IN (" + docList + ",6,20,22,25) "
                            + "AND x.Date BETWEEN ? AND ? "
                            + "ORDER BY x.OperType, x.Acct";
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs SQLString with the two dates and stores both dates statically, because FillStruct
        /// reads them again for XML operations and productions. Initialize has to run first; before
        /// it SQLString is null.
        /// </summary>
        public void CreateDataTable(DateTime StartDate, DateTime EndDate)
        {            
            startDate = StartDate;
            endDate = EndDate;
            // Tables[0] is the single result set; the start date binds to the first ? and the end
            // date to the second.
            DataTable = whpro.dbApp.ExecuteDataset(SQLString, StartDate, EndDate).Tables[0];
            // DataTableLoad now refers to the same table object, so later column changes made
            // through either field are seen by both.
            DataTableLoad = DataTable;
        }

        /// <summary>
        /// Dispatches by fileType; CreateDataTable must already have filled DataTable.
        /// </summary>
        public void Export()
        {
            switch (fileType)
            {
                case FileTypes.XML:
                    {
                        ExportXML();
                        break;
                    }
                case FileTypes.CSV:
                    {
                        ExportCSV();
                        break;
                    }
                case FileTypes.DBF:
                    {                       
                        ExportDBF();
                        break;
                    }
                // Any fileType outside the three formats ends here with an exception.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// FillStruct runs while the ID columns still exist, because the items' Fill methods
        /// resolve groups and VAT from GroupID and TaxGroup; the columns are removed only
        /// afterwards. ExImStruct keeps a reference to this same table, so the trimmed table is
        /// what Write saves.
        /// </summary>
        void ExportDBF()
        {
            // A fresh ExImStruct per export; its constructor also resets the static whpro that all
            // nested classes use.
            ExImStruct exImStruct = new ExImStruct(fileType, ObjectType);
            exImStruct.FillStruct(DataTable);

            //Изчистване на излишни колони
            if (DataTable.Columns.Contains("ID")) DataTable.Columns.Remove("ID");
            if (DataTable.Columns.Contains("GroupID")) DataTable.Columns.Remove("GroupID");
            if (DataTable.Columns.Contains("TaxGroup")) DataTable.Columns.Remove("TaxGroup");
            if (DataTable.Columns.Contains("GoodID")) DataTable.Columns.Remove("GoodID");
            if (DataTable.Columns.Contains("PartnerID")) DataTable.Columns.Remove("PartnerID");
            if (DataTable.Columns.Contains("ObjectID")) DataTable.Columns.Remove("ObjectID");
            if (DataTable.Columns.Contains("OperatorID")) DataTable.Columns.Remove("OperatorID");
            if (DataTable.Columns.Contains("UserID")) DataTable.Columns.Remove("UserID");
            if (DataTable.Columns.Contains("CurrencyID")) DataTable.Columns.Remove("CurrencyID");
            if (DataTable.Columns.Contains("Lot")) DataTable.Columns.Remove("Lot");
            if (DataTable.Columns.Contains("LotID")) DataTable.Columns.Remove("LotID");
            if (DataTable.Columns.Contains("SrcDocID")) DataTable.Columns.Remove("SrcDocID");
            if (DataTable.Columns.Contains("Sign")) DataTable.Columns.Remove("Sign");

            //Запис във файл
            exImStruct.Write();
        }

        /// <summary>
        /// Same sequence as ExportDBF: the object structure is built while the ID columns exist,
        /// then they are dropped, and the CSV writer outputs the remaining columns of the shared
        /// table.
        /// </summary>
        void ExportCSV()
        {
            ExImStruct exImStruct = new ExImStruct(fileType, ObjectType);
            exImStruct.FillStruct(DataTable);

            //Изчистване на излишни колони
            if (DataTable.Columns.Contains("ID")) DataTable.Columns.Remove("ID");
            if (DataTable.Columns.Contains("GroupID")) DataTable.Columns.Remove("GroupID");
            if (DataTable.Columns.Contains("TaxGroup")) DataTable.Columns.Remove("TaxGroup");
            if (DataTable.Columns.Contains("GoodID")) DataTable.Columns.Remove("GoodID");
            if (DataTable.Columns.Contains("PartnerID")) DataTable.Columns.Remove("PartnerID");
            if (DataTable.Columns.Contains("ObjectID")) DataTable.Columns.Remove("ObjectID");
            if (DataTable.Columns.Contains("OperatorID")) DataTable.Columns.Remove("OperatorID");
            if (DataTable.Columns.Contains("UserID")) DataTable.Columns.Remove("UserID");
            if (DataTable.Columns.Contains("CurrencyID")) DataTable.Columns.Remove("CurrencyID");
            if (DataTable.Columns.Contains("Lot")) DataTable.Columns.Remove("Lot");
            if (DataTable.Columns.Contains("LotID")) DataTable.Columns.Remove("LotID");
            if (DataTable.Columns.Contains("SrcDocID")) DataTable.Columns.Remove("SrcDocID");
            if (DataTable.Columns.Contains("Sign")) DataTable.Columns.Remove("Sign");

            //Запис във файл
            exImStruct.Write();
        }

        /// <summary>
        /// Keeps every column, since the XML writer filters by field Category instead; for
        /// operations and productions FillStruct swaps in one header row per document.
        /// </summary>
        void ExportXML()
        {
            ExImStruct exImStruct = new ExImStruct(fileType, ObjectType);
            exImStruct.FillStruct(DataTable);
            exImStruct.Write();
        }


        #region Import

        /// <summary>
        /// Dispatches by fileType; ObjectType has to be set through Initialize beforehand, since
        /// the readers name the file after it.
        /// </summary>
        public void Import()
        {
            switch (this.fileType)
            {
                case FileTypes.XML:
                    {
                        ImportXML();
                        break;
                    }
                case FileTypes.CSV:
                    {
                        ImportCSV();
                        break;
                    }
                case FileTypes.DBF:
                    {
                        ImportDBF();
                        break;
                    }
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// DBF field names are limited to ten characters, so Load yields cut-off names such as
        /// DESCRIPTIO; the Assign calls restore the full names before ProcessDataTable reads
        /// columns by them.
        /// </summary>
        void ImportDBF()
        {
            ExImStruct exImStruct = new ExImStruct(fileType, ObjectType);
            exImStruct.Load();

            Assign("DESCRIPTIO", "Description");
            Assign("INVOICENUM", "InvoiceNumber");
            Assign("INVOICEDAT", "InvoiceDate");
            Assign("DOCUMENTTY", "DocumentType");
            Assign("EXTINVDATE", "ExternalInvoiceDate");
            Assign("EXTINVNUM", "ExternalInvoiceNumber");
            Assign("PAYMENTTYP", "PaymentType");
            Assign("CURRENCYRA", "CurrencyRate");
            Assign("USERREALTI", "UserRealTime");
            // Cut-off joined-code columns map back to the underscore names the processors read,
            // e.g. PARTNER_CO becomes Partner_Code.
            Assign("PARTNER_CO", "Partner_Code");
            Assign("OBJECT_COD", "Object_Code");
            Assign("OPERATOR_C", "Operator_Code");
            Assign("OPERATOR_N", "Operator_Name");
            Assign("OPERTYPEDE", "OperTypeDescription");
            Assign("BANKVATNAM", "BankVATName");
            Assign("BANKVATCOD", "BankVATCode");
            Assign("BANKVATACC", "BankVATAcct");
            Assign("PAYMENTDAY", "PaymentDays");
            // Names that the loaded table lacks are skipped by Assign, so one list serves every
            // kind.
            Assign("TRANSACTIO", "TransactionNumber");

            // Has to follow the renaming, because the processors index rows by the full names.
            exImStruct.ProcessDataTable();
        }

        /// <summary>
        /// Renames a column of DataTableLoad in place and ignores source names that are absent;
        /// DataTableLoad must be non-null here.
        /// </summary>
        void Assign(string Source, string Dest)
        {
            if (DataTableLoad.Columns.Contains(Source))
            {
                DataTableLoad.Columns[Source].ColumnName = Dest;
            }
        }

        /// <summary>
        /// CSV headers are used as they stand, so the file's header row must already carry the full
        /// names the processors read.
        /// </summary>
        void ImportCSV()
        {
            ExImStruct exImStruct = new ExImStruct(fileType, ObjectType);
            exImStruct.Load();

            exImStruct.ProcessDataTable();
        }

        /// <summary>
        /// Load parses the XML into the object lists and rewrites the rows of DataTableLoad, whose
        /// columns must already exist for any value to be stored.
        /// </summary>
        void ImportXML()
        {
            ExImStruct exImStruct = new ExImStruct(fileType, ObjectType);
            exImStruct.Load();

            exImStruct.ProcessDataTable();
        }

        /// <summary>
        /// Writes every row of recipeTable as one Operations record under a single new document
        /// number from NextReceipt. Only OperType, GoodID, Qtty and Note come from the row; partner
        /// and object are fixed at 1, prices, VAT and discount at 0, and date and user time come
        /// from the clock. An empty table still uses up a number, because NextReceipt runs before
        /// the loop.
        /// </summary>
        static void SaveRecipe(DataTable recipeTable)
        {
            // Taken once before the loop so that every line of the recipe shares this Acct.
            int RCI_DocNumber = NextReceipt();
            double priceIn = 0;
            double priceOut = 0;
            string valuesClause = " ";
			
			// Column list in the exact order of the VALUES clause built below; the four ?
			// placeholders are OperType, GoodID, Qtty and Note, in that order.
			string query = "INSERT INTO operations (OperType, Acct, GoodID, PartnerID, ObjectID, OperatorID, Qtty, Sign, PriceIn, PriceOut, VATIn, VATOut, Discount, CurrencyID, CurrencyRate, [Date], Lot, LotID, [Note], SrcDocID, UserID, UserRealTime) ";
            
            foreach (DataRow item in recipeTable.Rows)
            {
                // Rebuilt for every row; the date is quoted as yyyy-MM-dd and UserRealTime as
                // yyyy-MM-dd HH:mm:ss, both from DateTime.Now at the moment of that row.
                valuesClause = "VALUES ("
                              + "?, "
                              + RCI_DocNumber.ToString() + ", "
                              + "?, "
                              + "1" + ", "
                              + "1" + ", "
                              + whpro.config.ActiveUserID.ToString() + ", "
                              + "?, "
                              + "0" + ", "
                              + priceIn.ToString() + ", "
                              + priceOut.ToString() + ", "
                              + "0" + ", "
                              + "0" + ", "
                              + "0" + ", "
                              + "1" + ", "
                              + "1" + ", " 
                              + "'" + DateTime.Now.ToString("yyyy-MM-dd") + "', "
                              + "' '" + ", "
                              + "1" + ", "
                              + "?, "
                              + "0" + ", "
                              + whpro.config.ActiveUserID.ToString() + ", "
                              + "'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'" + ")";
			
				// Parameters bind by position, so this argument order has to follow the ? order in
				// VALUES; an OperType, GoodID or Qtty that does not convert throws and stops the
				// remaining rows.
				whpro.dbApp.ExecuteNonQuery(query + valuesClause,
				    Convert.ToInt32(item["OperType"]),
				    Convert.ToInt32(item["GoodID"]),
				    Convert.ToDouble(item["Qtty"]),
				    item["Note"].ToString());
            }
        }

        /// <summary>
        /// Returns the next Acct for type-23 operations as MAX(Acct)+1 and records "RCI" plus that
        /// number in nextacct. For example a current maximum of 41 gives 42 and the row RCI42.
        /// </summary>
        static private int NextReceipt()
        {
            var count = 0;
            // Only type-23 rows count for this numbering; other types never move it.
            var selectSql = "SELECT MAX(Acct)+1 FROM operations WHERE OperType = " + 23.ToString();
            // When the scalar result does not parse as an integer, numbering restarts at 1.
            if (!Int32.TryParse(whpro.dbApp.ExecuteScalar(selectSql).ToString(), out count))
                count = 1;

            string prefix = "RCI";

            // Deleting first means the insert below leaves exactly one row with this value.
            var deleteSql = "DELETE FROM nextacct WHERE NextAcct = '" + prefix + count.ToString() + "'";
            whpro.dbApp.ExecuteNonQuery(deleteSql);

            var insertSql = "INSERT INTO nextacct (NextAcct) VALUES ('" + prefix + count.ToString() + "')";
            whpro.dbApp.ExecuteNonQuery(insertSql);

            return count;
        }

        #endregion

        /// <summary>
        /// Does the format work for one kind and one file type: FillStruct and Write produce export
        /// files, Load and ProcessDataTable consume import files. The list fields are found by
        /// reflection from the MITables name, so their names have to equal those names, with
        /// Documents held in Invoices.
        /// </summary>
        internal class ExImStruct
        {
            #region fields
            /// <summary>
            /// Only the list that matches objectType is filled on export; LoadXML recreates all
            /// seven before parsing.
            /// </summary>
            public __Goods Goods;
            public __Partners Partners;
            public __Objects Objects;
            public __Operations Operations;
            public __Invoices Invoices;
            public __Payments Payments;
            public __Productions Productions;

            /// <summary>
            /// Table being exported: the WhObject.DataTable handed to FillStruct, or the
            /// header-only table FillStruct queries for XML operations and productions.
            /// </summary>
            DataTable DataTable;
            FileTypes filetype;
            /// <summary>
            /// Opened by WriteToXML and used by the recursive WriteObjToXML; it is closed when
            /// WriteToXML ends.
            /// </summary>
            XmlWriter xmlWriter;
            MITables objectType;
            /// <summary>
            /// Static so that the nested item classes and the static helpers reach the database; it
            /// is assigned in the constructor, so an ExImStruct has to exist before any item Fill
            /// runs.
            /// </summary>
            static WarehousePro whpro;
            #endregion
            #region Constructors

            /// <summary>
            /// Stores format and kind and refreshes the static whpro from GlobalData for all nested
            /// classes.
            /// </summary>
            public ExImStruct(FileTypes FileTypes, MITables ObjectType)
            {
                filetype = FileTypes;
                objectType = ObjectType;
                whpro = GlobalData.WHPro;
            }

            #endregion

            #region DataTable Functions

            /// <summary>
            /// Builds the typed list for objectType from the table. For XML operations and
            /// productions it swaps in a DISTINCT header query without line columns, giving one
            /// object per document whose lines _Operation.Fill or _Production.Fill load afterwards;
            /// that query uses WhObject's static docList and dates, so CreateDataTable must have
            /// run.
            /// </summary>
            public void FillStruct(DataTable dataTable)
            {
                DataTable = dataTable;
                // CSV and DBF keep the line table as it is, one row per line.
                if (filetype == FileTypes.XML && objectType == MITables.Operations)
                {
                    DataTable = whpro.dbApp.ExecuteDataset("SELECT DISTINCT x.OperType,x.Acct,PartnerID,ObjectID,OperatorID,Date,Note,SrcDocID,x.UserID,x.UserRealTime, a.Code AS Partner_Code, b.Code AS Object_Code, c.Code AS Operator_Code, c.Name AS Operator_Name, d.Code AS User_Code, d.Name AS User_Name " +
                                            "FROM ((((Operations x INNER JOIN Partners a ON x.PartnerID = a.ID) INNER JOIN Objects b ON x.ObjectID = b.ID) INNER JOIN Users c ON x.OperatorID = c.ID) INNER JOIN Users d ON x.UserID = d.ID) WHERE x.OperType IN (" + docList + ") " + "AND x.Date BETWEEN ? AND ?", startDate, endDate).Tables[0];
                }
                if (filetype == FileTypes.XML && objectType == MITables.Productions)
                {
                    // Uses DocList alone, without the fixed codes that the Productions line query
                    // in Initialize adds.
                    DataTable = whpro.dbApp.ExecuteDataset("SELECT DISTINCT x.OperType,x.Acct,PartnerID,ObjectID,OperatorID,Date,Note,SrcDocID,x.UserID,x.UserRealTime, a.Code AS Partner_Code, b.Code AS Object_Code, c.Code AS Operator_Code, c.Name AS Operator_Name, d.Code AS User_Code, d.Name AS User_Name " +
                                            "FROM ((((Operations x INNER JOIN Partners a ON x.PartnerID = a.ID) INNER JOIN Objects b ON x.ObjectID = b.ID) INNER JOIN Users c ON x.OperatorID = c.ID) INNER JOIN Users d ON x.UserID = d.ID) WHERE x.OperType IN (" + docList + ") " + "AND x.Date BETWEEN ? AND ?", startDate, endDate).Tables[0];
                }
                // Documents are held in the Invoices list; every other kind uses the field with
                // its own name, and a kind without such a field ends in the logged catch of
                // FillObjStruct.
                FillObjStruct(objectType == MITables.Documents ? "Invoices" : objectType.ToString());
            }

            /// <summary>
            /// Adds the integer ID columns an imported file may lack, for example after an export
            /// dropped them, so code that writes GoodID into rows finds the column; columns that
            /// exist are left unchanged.
            /// </summary>
            public void BuildDatatable()
            {
                //Check if exists all Column for TableImport
                //Add to DataTable if not Exists a Column
                if (!DataTableLoad.Columns.Contains("GroupID")) DataTableLoad.Columns.Add("GroupID", typeof(int));
                if (!DataTableLoad.Columns.Contains("TaxGroup")) DataTableLoad.Columns.Add("TaxGroup", typeof(int));
                if (!DataTableLoad.Columns.Contains("GoodID")) DataTableLoad.Columns.Add("GoodID", typeof(int));
                if (!DataTableLoad.Columns.Contains("PartnerID")) DataTableLoad.Columns.Add("PartnerID", typeof(int));
                if (!DataTableLoad.Columns.Contains("ObjectID")) DataTableLoad.Columns.Add("ObjectID", typeof(int));
                if (!DataTableLoad.Columns.Contains("OperatorID")) DataTableLoad.Columns.Add("OperatorID", typeof(int));
                if (!DataTableLoad.Columns.Contains("UserID")) DataTableLoad.Columns.Add("UserID", typeof(int));
                if (!DataTableLoad.Columns.Contains("CurrencyID")) DataTableLoad.Columns.Add("CurrencyID", typeof(int));
            }

            /// <summary>
            /// Filling of Structure ExImStruct with data from DataTable
            /// </summary>
            /// <param name="listObject"></param>
            private void FillObjStruct(object listObject)
            {
                // Fills the list field named by listObject with one item per table row. The list
                // type comes from the field and the item type from List<T>'s indexer property
                // Item, both built through their parameterless constructors. Each column sets the
                // item field with the same name; after the columns, IItem.Fill derives codes and
                // names from the IDs before the item joins the list, and the finished list is then
                // assigned to the field.
                string listObjectType = listObject.ToString();
                try
                {
                    Type type;
                    ConstructorInfo ctr;
                    Type[] types = new Type[] { };
                    //		Get info about property that holds a list of objects
                    type = this.GetType().GetField(listObjectType).FieldType;
                    // A type without a parameterless constructor gives null here, and the Invoke
                    // below throws into the logged catch.
                    ctr = type.GetConstructor(types);
                    //		instantiate an empty list oject				
                    listObject = ctr.Invoke(null);
                    //		get the type of the object onj list
                    type = listObject.GetType().GetProperty("Item").PropertyType;
                    // List<T> exposes its indexer as the property Item, whose type is the element
                    // type T.
                    ctr = type.GetConstructor(types);
                    foreach (DataRow row in DataTable.Rows)
                    {
                        // Yields to the Windows Forms message loop so the UI keeps responding over
                        // long tables.
                        Application.DoEvents();
                        object o = ctr.Invoke(null);
                        foreach (DataColumn column in DataTable.Columns)
                        {
                            Application.DoEvents();
                            //	Try to fill prop with column value
                            try
                            {
                                // Columns with an underscore are joined aliases such as Group_Code
                                // or VAT_Name; they are skipped here and rebuilt by Fill from the
                                // IDs.
                                if (!column.ColumnName.Contains("_"))
                                {
                                    FormatData(column, o, row);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure in one column is logged and the next column is still
                                // tried.
                                Logger.RegisterMessage(this, ex.Message);
                            }
                        }

                        //	fill the LIST Object with a good obj.
                        ((IItem)o).Fill();
                        ((IList)listObject).Add(o);
                    }
                    //	set this.goods with the correct list 
                    GetType().GetField(listObjectType).SetValue(this, listObject);
                }
                catch (Exception ex)
                {
                    // Any failure outside the per-column try lands here, and the field keeps its
                    // previous value instead of a partial list.
                    Logger.RegisterMessage(this, ex);
                }
                
            }

            /// <summary>
            /// Set data with correct type from column
            /// </summary>
            /// <param name="column"></param>
            /// <param name="obj"></param>
            /// <param name="row"></param>
            static void FormatData(DataColumn column, object obj, DataRow row)
            {
                // Copies one cell into the item field of the column's name, always as a string.
                // Doubles get six decimals in the current culture, e.g. 12.5 as 12.500000,
                // DateTime becomes yyyy-MM-dd HH:mm:ss, and anything else is trimmed. A missing
                // field, or DBNull in a double or date column, throws and is swallowed, so the
                // field stays null.
                try
                {
                    if (column.DataType == typeof(double))
                        obj.GetType().GetField(column.ColumnName).SetValue(obj, ((double)row[column.ColumnName]).ToString("0.000000"));
                    else if (column.DataType == typeof(DateTime))
                        obj.GetType().GetField(column.ColumnName).SetValue(obj, ((DateTime)row[column.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss"));
                    else
                        obj.GetType().GetField(column.ColumnName).SetValue(obj, row[column.ColumnName].ToString().Trim());
                }
                catch { }
            }

            /// <summary>
            /// Reads one column from the row of Table whose ID equals the given value; ID, Field
            /// and Table are pasted into the SQL text, so ID has to be the numeric text the items
            /// hold.
            /// </summary>
            static string GetDataByID(string ID, string Field, string Table)
            {
                return whpro.dbApp.ExecuteScalar("SELECT " + Field + " FROM " + Table + " WHERE ID = " + ID).ToString();
            }
            #endregion

            #region Write Methods

            /// <summary>
            /// Dispatches by filetype; FillStruct has to run first so that the list or table
            /// exists.
            /// </summary>
            public void Write()
            {
                switch (filetype)
                {
                    case FileTypes.XML:
                        {
                            WriteToXML();
                            break;
                        }
                    case FileTypes.CSV:
                        {
                            WriteToCSV();
                            break;
                        }
                    case FileTypes.DBF:
                        {
                            WriteToDBF();
                            break;
                        }
                    default: throw new ArgumentOutOfRangeException();
                }
            }

            /// <summary>
            /// Writes objectType's list to FolderToWrite as &lt;kind&gt;.xml, e.g. Goods.xml; for
            /// Documents the data comes from Invoices while the file is still named Documents.xml.
            /// The writer is closed in finally even when writing throws.
            /// </summary>
            public void WriteToXML()
            {
                //	XML Writer settings
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = System.Text.Encoding.UTF8;

                //	File to write
                string fileName = Path.Combine(WhObject.FolderToWrite, objectType.ToString() + ".xml");
                xmlWriter = XmlWriter.Create(fileName);

                // GetMember returns an array; element 0 is the list's FieldInfo, which
                // WriteObjToXML resolves against this object to reach the list.
                try
                {
                    //	write the File contents (the Documents are held in Invoices)
                    WriteObjToXML(GetType().GetMember(objectType == MITables.Documents ? "Invoices" : objectType.ToString()).GetValue(0), this);

                    //	write the file
                    xmlWriter.Flush();
                }
                finally
                {
                    // Closing here also runs when WriteObjToXML throws, so the file handle is
                    // released in every case.
                    xmlWriter.Close();
                }
            }

            /// <summary>
            /// Saves the table through DBFParser with FolderToWrite as the target path.
            /// </summary>
            public void WriteToDBF()
            {                                                        
                string fileName = Path.Combine(WhObject.FolderToWrite, "");
                // The table is named after objectType before DBFParser.Save receives it.
                DataTable.TableName = objectType.ToString();
                DBFParser.Save(DataTable, fileName);
            }

            /// <summary>
            /// Writes the whole table as &lt;kind&gt;.csv in FolderToWrite; the writer is disposed
            /// when done.
            /// </summary>
            public void WriteToCSV()
            {
                string fileName = Path.Combine(WhObject.FolderToWrite, objectType.ToString() + ".csv");

                using (CsvWriter writer = new CsvWriter())
                {
                    writer.WriteCsv(DataTable, fileName);
                }
            }

            /// <summary>
            /// Recursively writes a FieldInfo or an item instance. Types whose names start with
            /// "__" become an element wrapping each list item, "_" types an element wrapping their
            /// public fields, and the element name is the type name with underscores trimmed, e.g.
            /// __Goods gives Goods and _Good gives Good. Leaf fields are written only with Category
            /// "ExportValue"; nested objects and lists are written whatever their Category.
            /// </summary>
            private void WriteObjToXML(object baseObject, object parentObject)
            {
                Type type;
                try
                {
                    // baseObject is a FieldInfo while walking fields and an item instance while
                    // walking a list; for items the cast throws and the runtime type is used
                    // instead.
                    type = ((FieldInfo)baseObject).FieldType;
                }
                catch (Exception)
                {
                    type = baseObject.GetType();
                }

                // Names starting with an underscore are the nested types; anything else is treated
                // as a leaf value.
                if (IsMyType(type))
                {
                    try
                    {
                        //	got a inner object with fileds (___XXX_) or an Array with multiple objects inside (__XXX_)
                        if (IsMyTypeList(type))
                        {   //	got a list 
                            // The list element opens before its items, e.g. <Goods>, with one
                            // child element per item inside.
                            xmlWriter.WriteStartElement(type.Name.Trim('_'));
                            // Turns the FieldInfo into the actual list held by the parent; when
                            // baseObject is already an instance the cast throws and it is kept as
                            // it is.
                            try { baseObject = parentObject.GetType().GetField(((FieldInfo)baseObject).Name).GetValue(parentObject); }
                            catch (Exception) { }
                            foreach (var obj in (IList)baseObject)
                            {
                                Application.DoEvents();
                                // Each item goes in with the list as its parent; inside, the
                                // failed FieldInfo cast leaves the item itself as the object whose
                                // fields are read.
                                WriteObjToXML(obj, baseObject);
                            }
                            xmlWriter.WriteEndElement();
                        }
                        else
                        {   //	got a single object 
                            // Single nested objects such as _Good.VAT open an element like <VAT>
                            // holding their own exported fields.
                            xmlWriter.WriteStartElement(type.Name.Trim('_'));
                            try { baseObject = parentObject.GetType().GetField(((FieldInfo)baseObject).Name).GetValue(parentObject); }
                            catch (Exception) { }
                            // GetFields() returns public fields only, so private members such as
                            // _Group.GroupTableName never reach the file.
                            foreach (FieldInfo obj in type.GetFields())
                            {
                                Application.DoEvents();
                                WriteObjToXML(obj, baseObject);
                            }
                            xmlWriter.WriteEndElement();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.RegisterMessage(this, ex);
                    }
                }
                else
                {
                    try
                    {
                        string name = ((FieldInfo)baseObject).Name;
                        // A null field value throws here and is logged, so that element is left
                        // out rather than written empty.
                        string value = ((FieldInfo)baseObject).GetValue(parentObject).ToString();
                        // The Category attribute decides which leaves are exported; General fields
                        // and fields without the attribute are skipped.
                        Attribute attrib = Attribute.GetCustomAttribute((FieldInfo)baseObject, typeof(CategoryAttribute));
                        if (attrib != null && ((CategoryAttribute)attrib).Category == "ExportValue")
                        {
                            xmlWriter.WriteElementString(name, value.Trim());
                            xmlWriter.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.RegisterMessage(this, ex);
                    }
                }
            }
            #endregion

            #region Load Methods

            /// <summary>
            /// Reads the file for objectType into DataTableLoad through the reader for filetype; an
            /// unknown file type reads nothing. BuildDatatable runs in every case, so DataTableLoad
            /// has to be non-null by then.
            /// </summary>
            public void Load()
            {
                switch (filetype)
                {
                    case FileTypes.XML:
                        {
                            LoadXML();
                            break;
                        }
                    case FileTypes.CSV:
                        {
                            LoadCSV();
                            break;
                        }
                    case FileTypes.DBF:
                        {
                            LoadDBF();
                            break;
                        }
                }
                BuildDatatable();
            }

            /// <summary>
            /// Applies DataTableLoad to the database for the kinds that have a processor; Payments
            /// and every kind not listed leave the database untouched.
            /// </summary>
            public void ProcessDataTable()
            {
                switch (objectType)
                {
                    case MITables.Goods:
                        {
                            LoadGoods();
                            break;
                        }
                    case MITables.Partners:
                        {
                            LoadPartners();
                            break;
                        }
                    case MITables.Objects:
                        {
                            LoadObjects();
                            break;
                        }
                    case MITables.Operations:
                        {
                            LoadOperations();
                            break;
                        }
                    case MITables.Payments:
                        {
                            break;
                        }
                    case MITables.Productions:
                        {
                            LoadProductions();
                            break;
                        }
                }
            }

            /// <summary>
            /// Upserts one good per row keyed by Code. An existing good is loaded, only non-empty
            /// cells overwrite its values, and one UPDATE writes the fields back; a new good takes
            /// defaults for empty cells and is added. Every column read here has to exist in the
            /// table, or the indexer throws and stops the loop.
            /// </summary>
            private void LoadGoods()
            {
                // Yields once before the loop; unlike partners and objects, the rows themselves do
                // not yield here.
                Application.DoEvents();
                // Import Stocks 
                DataTable GoodTable = DataTableLoad;

                // Rows are processed in file order; each one is matched or inserted on its own, so
                // a later row with the same Code updates the good an earlier row created.
                for (int i = 0; i < GoodTable.Rows.Count; i++)
                {
                    DataRow row = GoodTable.Rows[i];
                    TGood good = new TGood();
                    int id = 0;
                    // Code is quoted with apostrophes doubled, e.g. O'Neil becomes 'O''Neil'; an
                    // ID of 0 or a result that does not parse sends the row to the insert branch.
                    if (int.TryParse(GetValue("ID", "Code", "'" + row["Code"].ToString().Replace("'", "''") + "'", "goods").ToString(), out id) && id != 0)
                    {
                        // The good held by whpro.goods.Good after Find(id) is the base that the
                        // non-empty cells overwrite.
                        whpro.goods.Find(id);
                        good = whpro.goods.Good;

                        // The group ID is whatever AddGroupPath returns for the group name in the
                        // row.
                        if (!string.IsNullOrEmpty(row["Group_Name"].ToString())) good.GroupID = GlobalData.WHPro.groups.AddGroupPath(row["Group_Name"].ToString());
                        if (!string.IsNullOrEmpty(row["IsRecipe"].ToString())) good.IsRecipe = (row["IsRecipe"].ToString() == "1");
                        if (!string.IsNullOrEmpty(row["IsVeryUsed"].ToString())) good.IsVeryUsed = (row["IsVeryUsed"].ToString() == "1");
                        if (!string.IsNullOrEmpty(row["Measure1"].ToString())) good.Measure1 = row["Measure1"].ToString();
                        if (!string.IsNullOrEmpty(row["Measure2"].ToString())) good.Measure2 = row["Measure2"].ToString();
                        if (!string.IsNullOrEmpty(row["MinQtty"].ToString())) good.MinQtty = Convert.ToDouble(row["MinQtty"].ToString());
                        if (!string.IsNullOrEmpty(row["NormalQtty"].ToString())) good.NominalQtty = Convert.ToDouble(row["NormalQtty"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceIn"].ToString())) good.PriceIn = Convert.ToDouble(row["PriceIn"]);
                        // PriceOut1 feeds both PriceOut and PriceOut1.
                        if (!string.IsNullOrEmpty(row["PriceOut1"].ToString())) good.PriceOut = Convert.ToDouble(row["PriceOut1"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut1"].ToString())) good.PriceOut1 = Convert.ToDouble(row["PriceOut1"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut2"].ToString())) good.PriceOut2 = Convert.ToDouble(row["PriceOut2"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut3"].ToString())) good.PriceOut3 = Convert.ToDouble(row["PriceOut3"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut4"].ToString())) good.PriceOut4 = Convert.ToDouble(row["PriceOut4"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut5"].ToString())) good.PriceOut5 = Convert.ToDouble(row["PriceOut5"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut6"].ToString())) good.PriceOut6 = Convert.ToDouble(row["PriceOut6"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut7"].ToString())) good.PriceOut7 = Convert.ToDouble(row["PriceOut7"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut8"].ToString())) good.PriceOut8 = Convert.ToDouble(row["PriceOut8"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut9"].ToString())) good.PriceOut9 = Convert.ToDouble(row["PriceOut9"].ToString());
                        if (!string.IsNullOrEmpty(row["PriceOut10"].ToString())) good.PriceOut10 = Convert.ToDouble(row["PriceOut10"].ToString());
                        if (!string.IsNullOrEmpty(row["Ratio"].ToString())) good.Ratio = Convert.ToDouble(row["Ratio"].ToString());
                        if (!string.IsNullOrEmpty(row["Type"].ToString())) good.Type = (GoodType)Convert.ToInt32(row["Type"].ToString());
                        // The VAT rate is normalised to two decimals in the invariant culture,
                        // e.g. "20" becomes "20.00", and matched against VATGroups.VATValue; a
                        // result that does not parse gives group 1, while an empty cell keeps the
                        // good's current group.
                        if (!string.IsNullOrEmpty(row["VAT_Value"].ToString()) && !int.TryParse(GetValue("ID", "VATValue", Convert.ToDouble(row["VAT_Value"].ToString()).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), "VATGroups").ToString(), out good.VATGroupID)) good.VATGroupID = 1;
                        if (!string.IsNullOrEmpty(row["Name"].ToString())) good.Name = row["Name"].ToString();
                        if (!string.IsNullOrEmpty(row["Name2"].ToString())) good.DisplayName = row["Name2"].ToString();
                        if (!string.IsNullOrEmpty(row["Description"].ToString())) good.Description = row["Description"].ToString();
                        // The cells are looked up as Barcode1 while the fields are BarCode1;
                        // DataRow name lookup ignores case, so a column spelled either way
                        // matches.
                        if (!string.IsNullOrEmpty(row["Barcode1"].ToString())) good.BarCode1 = row["Barcode1"].ToString();
                        if (!string.IsNullOrEmpty(row["Barcode2"].ToString())) good.BarCode2 = row["Barcode2"].ToString();
                        if (!string.IsNullOrEmpty(row["Barcode3"].ToString())) good.BarCode3 = row["Barcode3"].ToString();
                        if (!string.IsNullOrEmpty(row["Catalog1"].ToString())) good.Catalog1 = row["Catalog1"].ToString();
                        if (!string.IsNullOrEmpty(row["Catalog2"].ToString())) good.Catalog2 = row["Catalog2"].ToString();
                        if (!string.IsNullOrEmpty(row["Catalog3"].ToString())) good.Catalog3 = row["Catalog3"].ToString();

                        // The edited good is put back on the goods manager before the direct
                        // UPDATE.
                        whpro.goods.Good = good;

                        // Parameters bind by position: the 30 arguments follow the ? order of the
                        // SET list, with flags stored as 1 or 0, Type as its integer value,
                        // VATGroupID in TaxGroup and id last for the WHERE.
                        whpro.dbApp.ExecuteNonQuery
                            (
                            "UPDATE Goods SET BarCode1 = ?, BarCode2 = ?,  BarCode3 = ?,  Catalog1 = ?,  Catalog2 = ?,  Catalog3 = ?,  Name = ?,  Name2 = ?,       " +
                            " Measure1 = ?,  Measure2 = ?,  Ratio = ?,  PriceOut1 = ?,  PriceOut2 = ?,  PriceOut3 = ?,  PriceOut4 = ?,  PriceOut5 = ?,  PriceOut6 = ?, " +
                            " PriceOut7 = ?,  PriceOut8 = ?,  PriceOut9 = ?,  PriceOut10 = ?,  MinQtty = ?,  NormalQtty = ?,   Description = ?,   Type = ?,      " +
                            "IsRecipe = ?,          TaxGroup = ?,    IsVeryUsed = ?,          GroupID = ? WHERE ID = ?",
                            good.BarCode1, good.BarCode2, good.BarCode3, good.Catalog1, good.Catalog2, good.Catalog3, good.Name, good.DisplayName, 
                            good.Measure1, good.Measure2, good.Ratio, good.PriceOut1, good.PriceOut2, good.PriceOut3, good.PriceOut4, good.PriceOut5, good.PriceOut6,
                            good.PriceOut7, good.PriceOut8, good.PriceOut9, good.PriceOut10, good.MinQtty, good.NominalQtty, good.Description, (int)good.Type, 
                            (good.IsRecipe) ? 1 : 0, good.VATGroupID, (good.IsVeryUsed ? 1 : 0), good.GroupID, id
                            );

                        // Deleted is applied by its own statement and only ever set to 1 here; a 0
                        // in the file does not undo a deletion.
                        if (!string.IsNullOrEmpty(row["Deleted"].ToString()) && row["Deleted"].ToString() == "1")
                        {
                            whpro.dbApp.ExecuteNonQuery("UPDATE Goods SET Deleted = 1 WHERE ID = " + id);
                        }
                    }
                    else
                    {
                        // Defaults for a new good: one space for empty texts, pcs for measures,
                        // Ratio 1, group -1, VAT group 1, type 0 and IsVeryUsed true.
                        if (!string.IsNullOrEmpty(row["Code"].ToString())) good.Code = row["Code"].ToString(); else { good.Code = " "; }
                        if (!string.IsNullOrEmpty(row["Group_Name"].ToString())) good.GroupID = GlobalData.WHPro.groups.AddGroupPath(row["Group_Name"].ToString()); else { good.GroupID = -1; }
                        if (!string.IsNullOrEmpty(row["IsRecipe"].ToString())) good.IsRecipe = (row["IsRecipe"].ToString() == "1"); else { good.IsRecipe = false; }
                        if (!string.IsNullOrEmpty(row["IsVeryUsed"].ToString())) good.IsVeryUsed = (row["IsVeryUsed"].ToString() == "1"); else { good.IsVeryUsed = true; }
                        if (!string.IsNullOrEmpty(row["Measure1"].ToString())) good.Measure1 = row["Measure1"].ToString(); else { good.Measure1 = "pcs"; }
                        if (!string.IsNullOrEmpty(row["Measure2"].ToString())) good.Measure2 = row["Measure2"].ToString(); else { good.Measure2 = "pcs"; }
                        if (!string.IsNullOrEmpty(row["MinQtty"].ToString())) good.MinQtty = Convert.ToDouble(row["MinQtty"].ToString()); else { good.MinQtty = 0; }
                        if (!string.IsNullOrEmpty(row["NormalQtty"].ToString())) good.NominalQtty = Convert.ToDouble(row["NormalQtty"].ToString()); else { good.NominalQtty = 0; }
                        if (!string.IsNullOrEmpty(row["PriceIn"].ToString())) good.PriceIn = Convert.ToDouble(row["PriceIn"].ToString()); else { good.PriceIn = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut1"].ToString())) good.PriceOut = Convert.ToDouble(row["PriceOut1"].ToString()); else { good.PriceOut = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut1"].ToString())) good.PriceOut1 = Convert.ToDouble(row["PriceOut1"].ToString()); else { good.PriceOut1 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut2"].ToString())) good.PriceOut2 = Convert.ToDouble(row["PriceOut2"].ToString()); else { good.PriceOut2 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut3"].ToString())) good.PriceOut3 = Convert.ToDouble(row["PriceOut3"].ToString()); else { good.PriceOut3 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut4"].ToString())) good.PriceOut4 = Convert.ToDouble(row["PriceOut4"].ToString()); else { good.PriceOut4 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut5"].ToString())) good.PriceOut5 = Convert.ToDouble(row["PriceOut5"].ToString()); else { good.PriceOut5 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut6"].ToString())) good.PriceOut6 = Convert.ToDouble(row["PriceOut6"].ToString()); else { good.PriceOut6 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut7"].ToString())) good.PriceOut7 = Convert.ToDouble(row["PriceOut7"].ToString()); else { good.PriceOut7 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut8"].ToString())) good.PriceOut8 = Convert.ToDouble(row["PriceOut8"].ToString()); else { good.PriceOut8 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut9"].ToString())) good.PriceOut9 = Convert.ToDouble(row["PriceOut9"].ToString()); else { good.PriceOut9 = 0; }
                        if (!string.IsNullOrEmpty(row["PriceOut10"].ToString())) good.PriceOut10 = Convert.ToDouble(row["PriceOut10"].ToString()); else { good.PriceOut10 = 0; }
                        if (!string.IsNullOrEmpty(row["Ratio"].ToString())) good.Ratio = Convert.ToDouble(row["Ratio"].ToString()); else { good.Ratio = 1; }
                        if (!string.IsNullOrEmpty(row["Type"].ToString())) good.Type = (GoodType)Convert.ToInt32(row["Type"].ToString()); else { good.Type = 0; }
                        // Here an empty VAT_Value also falls back to group 1, unlike the update
                        // branch, which keeps the current group.
                        if (string.IsNullOrEmpty(row["VAT_Value"].ToString()) || !int.TryParse(GetValue("ID", "VATValue", Convert.ToDouble(row["VAT_Value"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), "VATGroups").ToString(), out good.VATGroupID)) good.VATGroupID = 1;
                        if (!string.IsNullOrEmpty(row["Name"].ToString())) good.Name = row["Name"].ToString(); else { good.Name = " "; }
                        if (!string.IsNullOrEmpty(row["Name2"].ToString())) good.DisplayName = row["Name2"].ToString(); else { good.DisplayName = " "; }
                        if (!string.IsNullOrEmpty(row["Description"].ToString())) good.Description = row["Description"].ToString(); else { good.Description = " "; }
                        if (!string.IsNullOrEmpty(row["Barcode1"].ToString())) good.BarCode1 = row["Barcode1"].ToString(); else { good.BarCode1 = " "; }
                        if (!string.IsNullOrEmpty(row["Barcode2"].ToString())) good.BarCode2 = row["Barcode2"].ToString(); else { good.BarCode2 = " "; }
                        if (!string.IsNullOrEmpty(row["Barcode3"].ToString())) good.BarCode3 = row["Barcode3"].ToString(); else { good.BarCode3 = " "; }
                        if (!string.IsNullOrEmpty(row["Catalog1"].ToString())) good.Catalog1 = row["Catalog1"].ToString(); else { good.Catalog1 = " "; }
                        if (!string.IsNullOrEmpty(row["Catalog2"].ToString())) good.Catalog2 = row["Catalog2"].ToString(); else { good.Catalog2 = " "; }
                        if (!string.IsNullOrEmpty(row["Catalog3"].ToString())) good.Catalog3 = row["Catalog3"].ToString(); else { good.Catalog3 = " "; }

                        whpro.goods.Good = good;

                        // Add takes no argument, which is why the good is placed on whpro.goods
                        // first.
                        whpro.goods.Add();
                    }
                }
            }

            /// <summary>
            /// Same upsert by Code as LoadGoods, saved through partners.Edit or partners.Add, whose
            /// results are not acted on. Columns are read by upper-case names, which DataRow
            /// matches regardless of case; a missing column throws. New partners get price group
            /// Pg1, type Provider and IsVeryUsed true when the cells are empty.
            /// </summary>
            private void LoadPartners()
            {
                DataTable PartnerList = DataTableLoad;
                for (int i = 0; i < PartnerList.Rows.Count; i++)
                {
                    Application.DoEvents();
                    DataRow row = PartnerList.Rows[i];
                    TPartner partner = new TPartner();
                    int id = 0;
                    // An ID of 0 or a result that does not parse means no partner with this Code,
                    // so the row is inserted.
                    if (int.TryParse(GetValue("ID", "Code", "'" + row["Code"].ToString().Replace("'", "''") + "'", "partners").ToString(), out id) && id != 0)
                    {
                        whpro.partners.Find(id);
                        partner = whpro.partners.Partner;

                        if (!string.IsNullOrEmpty(row["CODE"].ToString())) partner.Code = row["CODE"].ToString();
                        if (!string.IsNullOrEmpty(row["COMPANY"].ToString())) partner.Company = row["COMPANY"].ToString();
                        if (!string.IsNullOrEmpty(row["BULSTAT"].ToString())) partner.Bulstat = row["BULSTAT"].ToString();
                        if (!string.IsNullOrEmpty(row["ADDRESS"].ToString())) partner.Address = row["ADDRESS"].ToString();
                        if (!string.IsNullOrEmpty(row["PHONE"].ToString())) partner.Phone = row["PHONE"].ToString();
                        if (!string.IsNullOrEmpty(row["FAX"].ToString())) partner.Fax = row["FAX"].ToString();
                        if (!string.IsNullOrEmpty(row["EMAIL"].ToString())) partner.email = row["EMAIL"].ToString();
                        if (!string.IsNullOrEmpty(row["TAXNO"].ToString())) partner.TaxNo = row["TAXNO"].ToString();
                        if (!string.IsNullOrEmpty(row["MOL"].ToString())) partner.MOL = row["MOL"].ToString();
                        if (!string.IsNullOrEmpty(row["CITY"].ToString())) partner.City = row["CITY"].ToString();
                        if (!string.IsNullOrEmpty(row["ADDRESS2"].ToString())) partner.DisplayAddress = row["ADDRESS2"].ToString();
                        if (!string.IsNullOrEmpty(row["COMPANY2"].ToString())) partner.DisplayCompany = row["COMPANY2"].ToString();
                        if (!string.IsNullOrEmpty(row["CITY2"].ToString())) partner.DisplayCity = row["CITY2"].ToString();
                        if (!string.IsNullOrEmpty(row["PHONE2"].ToString())) partner.DisplayPhone = row["PHONE2"].ToString();
                        if (!string.IsNullOrEmpty(row["MOL2"].ToString())) partner.DisplayMOL = row["MOL2"].ToString();
                        if (!string.IsNullOrEmpty(row["PRICEGROUP"].ToString())) partner.PriceGroup = (GoodPriceGroup)Convert.ToInt32(row["PRICEGROUP"]);
                        if (!string.IsNullOrEmpty(row["DISCOUNT"].ToString())) partner.Discount = Convert.ToDouble(row["DISCOUNT"]);
                        if (!string.IsNullOrEmpty(row["BANKACCT"].ToString())) partner.BankAcct = row["BANKACCT"].ToString();
                        if (!string.IsNullOrEmpty(row["BANKCODE"].ToString())) partner.BankCode = row["BANKCODE"].ToString();
                        if (!string.IsNullOrEmpty(row["BANKNAME"].ToString())) partner.BankName = row["BANKNAME"].ToString();
                        if (!string.IsNullOrEmpty(row["BANKVATACCT"].ToString())) partner.BankVATAcct = row["BANKVATACCT"].ToString();
                        if (!string.IsNullOrEmpty(row["TYPE"].ToString())) partner.Type = (PartnerType)Convert.ToInt32(row["TYPE"]);
                        if (!string.IsNullOrEmpty(row["NOTE1"].ToString())) partner.Note1 = row["NOTE1"].ToString();
                        if (!string.IsNullOrEmpty(row["NOTE2"].ToString())) partner.Note2 = row["NOTE2"].ToString();
                        if (!string.IsNullOrEmpty(row["ISVERYUSED"].ToString())) partner.IsVeryUsed = row["ISVERYUSED"].ToString() == "1";
                        // DELETED maps onto Disabled, which becomes true only when the cell is
                        // exactly 1.
                        if (!string.IsNullOrEmpty(row["DELETED"].ToString())) partner.Disabled = row["DELETED"].ToString() == "1";
                        if (!string.IsNullOrEmpty(row["CARDNUMBER"].ToString())) partner.CardNumber = row["CARDNUMBER"].ToString();
                        if (!string.IsNullOrEmpty(row["PAYMENTDAYS"].ToString())) partner.PaymentDays = Convert.ToInt32(row["PAYMENTDAYS"]);

                        // Edit and Add take no argument, so the partner is placed on the manager
                        // beforehand.
                        GlobalData.WHPro.partners.Partner = partner;

                        if (!GlobalData.WHPro.partners.Edit())
                        {
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(row["CODE"].ToString())) partner.Code = row["CODE"].ToString(); else { partner.Code = " "; }
                        if (!string.IsNullOrEmpty(row["COMPANY"].ToString())) partner.Company = row["COMPANY"].ToString(); else { partner.Company = " "; }
                        if (!string.IsNullOrEmpty(row["BULSTAT"].ToString())) partner.Bulstat = row["BULSTAT"].ToString(); else { partner.Bulstat = " "; }
                        if (!string.IsNullOrEmpty(row["ADDRESS"].ToString())) partner.Address = row["ADDRESS"].ToString(); else { partner.Address = " "; }
                        if (!string.IsNullOrEmpty(row["PHONE"].ToString())) partner.Phone = row["PHONE"].ToString(); else { partner.Phone = " "; }
                        if (!string.IsNullOrEmpty(row["FAX"].ToString())) partner.Fax = row["FAX"].ToString(); else { partner.Fax = " "; }
                        if (!string.IsNullOrEmpty(row["EMAIL"].ToString())) partner.email = row["EMAIL"].ToString(); else { partner.email = " "; }
                        if (!string.IsNullOrEmpty(row["TAXNO"].ToString())) partner.TaxNo = row["TAXNO"].ToString(); else { partner.TaxNo = " "; }
                        if (!string.IsNullOrEmpty(row["MOL"].ToString())) partner.MOL = row["MOL"].ToString(); else { partner.MOL = " "; }
                        if (!string.IsNullOrEmpty(row["CITY"].ToString())) partner.City = row["CITY"].ToString(); else { partner.City = " "; }
                        if (!string.IsNullOrEmpty(row["ADDRESS2"].ToString())) partner.DisplayAddress = row["ADDRESS2"].ToString(); else { partner.DisplayAddress = " "; }
                        if (!string.IsNullOrEmpty(row["COMPANY2"].ToString())) partner.DisplayCompany = row["COMPANY2"].ToString(); else { partner.DisplayCompany = " "; }
                        if (!string.IsNullOrEmpty(row["CITY2"].ToString())) partner.DisplayCity = row["CITY2"].ToString(); else { partner.DisplayCity = " "; }
                        if (!string.IsNullOrEmpty(row["PHONE2"].ToString())) partner.DisplayPhone = row["PHONE2"].ToString(); else { partner.DisplayPhone = " "; }
                        if (!string.IsNullOrEmpty(row["MOL2"].ToString())) partner.DisplayMOL = row["MOL2"].ToString(); else { partner.DisplayMOL = " "; }
                        // Both branches set -1, so new partners get group -1 whatever GROUP_CODE
                        // holds.
                        if (!string.IsNullOrEmpty(row["GROUP_CODE"].ToString())) partner.GroupID = -1; else { partner.GroupID = -1; }
                        if (!string.IsNullOrEmpty(row["PRICEGROUP"].ToString())) partner.PriceGroup = (GoodPriceGroup)Convert.ToInt32(row["PRICEGROUP"]); else { partner.PriceGroup = GoodPriceGroup.Pg1; }
                        if (!string.IsNullOrEmpty(row["DISCOUNT"].ToString())) partner.Discount = Convert.ToDouble(row["DISCOUNT"]); else { partner.Discount = 0; }
                        if (!string.IsNullOrEmpty(row["BANKACCT"].ToString())) partner.BankAcct = row["BANKACCT"].ToString(); else { partner.BankAcct = " "; }
                        if (!string.IsNullOrEmpty(row["BANKCODE"].ToString())) partner.BankCode = row["BANKCODE"].ToString(); else { partner.BankCode = " "; }
                        if (!string.IsNullOrEmpty(row["BANKNAME"].ToString())) partner.BankName = row["BANKNAME"].ToString(); else { partner.BankName = " "; }
                        if (!string.IsNullOrEmpty(row["BANKVATACCT"].ToString())) partner.BankVATAcct = row["BANKVATACCT"].ToString(); else { partner.BankVATAcct = " "; }
                        if (!string.IsNullOrEmpty(row["TYPE"].ToString())) partner.Type = (PartnerType)Convert.ToInt32(row["TYPE"]); else { partner.Type = PartnerType.Provider; }
                        if (!string.IsNullOrEmpty(row["NOTE1"].ToString())) partner.Note1 = row["NOTE1"].ToString(); else { partner.Note1 = " "; }
                        if (!string.IsNullOrEmpty(row["NOTE2"].ToString())) partner.Note2 = row["NOTE2"].ToString(); else { partner.Note2 = " "; }
                        if (!string.IsNullOrEmpty(row["ISVERYUSED"].ToString())) partner.IsVeryUsed = row["ISVERYUSED"].ToString() == "1"; else { partner.IsVeryUsed = true; }
                        if (!string.IsNullOrEmpty(row["DELETED"].ToString())) partner.Disabled = row["DELETED"].ToString() == "1"; else { partner.Disabled = false; }
                        if (!string.IsNullOrEmpty(row["CARDNUMBER"].ToString())) partner.CardNumber = row["CARDNUMBER"].ToString(); else { partner.CardNumber = " "; }
                        if (!string.IsNullOrEmpty(row["PAYMENTDAYS"].ToString())) partner.PaymentDays = Convert.ToInt32(row["PAYMENTDAYS"]); else { partner.PaymentDays = 0; }

                        GlobalData.WHPro.partners.Partner = partner;

                        if (!GlobalData.WHPro.partners.Add())
                        {
                        }
                    }
                }
            }

            /// <summary>
            /// Same upsert by Code for objects: existing ones are edited with the non-empty cells,
            /// new ones are added with defaults of one space, price group Pg1, group -1, IsVeryUsed
            /// true and not disabled.
            /// </summary>
            private void LoadObjects()
            {
                DataTable ObjectList = DataTableLoad;

                for (int i = 0; i < ObjectList.Rows.Count; i++)
                {
                    Application.DoEvents();
                    DataRow row = ObjectList.Rows[i];
                    TObject obj = new TObject();
                    int id = 0;
                    // Same Code lookup as goods and partners: apostrophes are doubled, and 0 means
                    // not found.
                    if (int.TryParse(GetValue("ID", "Code", "'" + row["Code"].ToString().Replace("'", "''") + "'", "objects").ToString(), out id) && id != 0)
                    {
                        whpro.objects.Find(id);
                        obj = whpro.objects.Object;

                        if (!string.IsNullOrEmpty(row["CODE"].ToString())) obj.Code = row["CODE"].ToString();
                        if (!string.IsNullOrEmpty(row["NAME"].ToString())) obj.Name = row["NAME"].ToString();
                        if (!string.IsNullOrEmpty(row["NAME2"].ToString())) obj.DisplayName = row["NAME2"].ToString();
                        if (!string.IsNullOrEmpty(row["PRICEGROUP"].ToString())) obj.PriceGroup = (GoodPriceGroup)Convert.ToInt32(row["PRICEGROUP"]);
                        if (!string.IsNullOrEmpty(row["ISVERYUSED"].ToString())) obj.IsVeryUsed = row["ISVERYUSED"].ToString() == "1";
                        if (!string.IsNullOrEmpty(row["DELETED"].ToString())) obj.Disabled = row["DELETED"].ToString() == "1";

                        // The object is placed on the manager because Edit and Add work without an
                        // argument.
                        GlobalData.WHPro.objects.Object = obj;

                        if (!GlobalData.WHPro.objects.Edit())
                        {
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(row["CODE"].ToString())) obj.Code = row["CODE"].ToString(); else { obj.Code = " "; }
                        if (!string.IsNullOrEmpty(row["NAME"].ToString())) obj.Name = row["NAME"].ToString(); else { obj.Name = " "; }
                        if (!string.IsNullOrEmpty(row["NAME2"].ToString())) obj.DisplayName = row["NAME2"].ToString(); else { obj.DisplayName = " "; }
                        if (!string.IsNullOrEmpty(row["GROUP_CODE"].ToString())) obj.GroupID = -1; else { obj.GroupID = -1; }
                        if (!string.IsNullOrEmpty(row["PRICEGROUP"].ToString())) obj.PriceGroup = (GoodPriceGroup)Convert.ToInt32(row["PRICEGROUP"]); else { obj.PriceGroup = GoodPriceGroup.Pg1; }
                        if (!string.IsNullOrEmpty(row["ISVERYUSED"].ToString())) obj.IsVeryUsed = row["ISVERYUSED"].ToString() == "1"; else { obj.IsVeryUsed = true; }
                        if (!string.IsNullOrEmpty(row["DELETED"].ToString())) obj.Disabled = row["DELETED"].ToString() == "1"; else { obj.Disabled = false; }

                        GlobalData.WHPro.objects.Object = obj;

                        if (!GlobalData.WHPro.objects.Add())
                        {
                        }

                    }
                }
            }

            /// <summary>
            /// Rebuilds documents from operation lines. Rows are copied, filtered and sorted so all
            /// lines of one OperType and Acct pair are adjacent; a change of pair saves the open
            /// document and starts the next. Only Delivery, Sale and Waste create a document
            /// object, so lines of other types are read but not stored, and a document whose marker
            /// already appears in an operation Note is skipped as a whole.
            /// </summary>
            private void LoadOperations()
            {
                Application.DoEvents();
                JalreTia.Operations.WarehouseProOperation operation = null;

                JalreTia.MIOperation lastOper = 0;
                int lastAcct = 0;
                // Works on a copy so that sorting and filtering leave DataTableLoad as it is.
                DataTable operTable = DataTableLoad.Copy();
                operTable.DefaultView.Sort = "OperType, Acct";
                // Keeps lines with Acct and OperType above zero and a non-empty Good_Code; ToTable
                // then materialises them in sort order.
                operTable.DefaultView.RowFilter = "Acct > '0' AND OperType > '0' And Len(Good_Code) > 0";
                operTable = operTable.DefaultView.ToTable();
                // Called once before any line is added by ID.
                GlobalData.WHPro.LoadGoods();

                for (int i = 0; i < operTable.Rows.Count; i++)
                {
                    Application.DoEvents();
                    DataRow row = operTable.Rows[i];
                    // OperType and Acct have to convert to integers; a non-numeric value throws
                    // and ends the import.
                    JalreTia.MIOperation oper = (MIOperation)Convert.ToInt32(row["OperType"].ToString());
                    int acct = Convert.ToInt32(row["Acct"].ToString());
                    string partner_code = row["Partner_Code"].ToString();
                    // Partner and object are looked up by code; without an exact match the record
                    // with ID 1 is used, so every line has a partner and an object.
                    if (whpro.partners.Find(Convert.ToInt32(GetValue("ID", "Code", "'" + row["Partner_Code"].ToString().Replace("'", "''") + "'", "partners"))) != INomenclature.SearchResultsType.Exact)
                        whpro.partners.Find(1);
                    if (whpro.objects.Find(Convert.ToInt32(GetValue("ID", "Code", "'" + row["Object_Code"].ToString().Replace("'", "''") + "'", "objects"))) != INomenclature.SearchResultsType.Exact) whpro.objects.Find(1);
                    int id = 1;
                    // A result that does not parse falls back to good 1.
                    if (!int.TryParse(GetValue("ID", "Code", "'" + row["Good_Code"].ToString().Replace("'", "''") + "'", "goods").ToString(), out id))
                        id = 1;
                    // price and priceOut both start from PriceOut; for deliveries the switch below
                    // replaces price with PriceIn.
                    double price = Convert.ToDouble(row["PriceOut"].ToString());
                    double priceOut = Convert.ToDouble(row["PriceOut"].ToString());
                    double qtty = Convert.ToDouble(row["Qtty"].ToString());
                    double discount = Convert.ToDouble(row["Discount"].ToString());
                     
                    // Start of a new document; the initial lastAcct of 0 makes the first row
                    // always take this branch, because the filter removes Acct 0.
                    if (lastAcct != acct || lastOper != oper)
                    {
                        if (operation != null)
                        {
                            // The previous document is saved before the existence check, so
                            // skipping the new one cannot lose it.
                            operation.Save();
                            operation.Clear();
                            operation = null;
                        }
                        lastAcct = acct;
                        lastOper = oper;
                        // lastAcct and lastOper are already updated, so the further lines of a
                        // skipped document go to the else branch with a null operation and are
                        // dropped too.
                        if (OperationExist((int)oper, acct)) continue;
                        // A type outside the listed MIOperation cases throws and stops the import;
                        // listed types other than Delivery, Sale and Waste leave operation null.
                        switch (oper)
                        {
                            case MIOperation.CatalogueOfPrices:
                                {
                                    // CatalogueOfPrices and Inventory only choose a price and
                                    // create no operation, so their lines are not stored.
                                    price = Convert.ToDouble(row["PriceOut"]);
                                    break;
                                }
                            case MIOperation.Delivery:
                                {
                                    price = Convert.ToDouble(row["PriceIn"]);
                                    // Delivery, Sale and Waste bind the document to the partner
                                    // and object found for its first line; later lines of the same
                                    // document do not change them.
                                    operation = new DeliveryOperation(whpro);
                                    ((DeliveryOperation)operation).Init(whpro.partners.Partner, whpro.objects.Object);
                                    break;
                                }
                            case MIOperation.Sale:
                                {
                                    price = Convert.ToDouble(row["PriceOut"]);
                                    operation = new SaleOperation(whpro);
                                    ((SaleOperation)operation).Init(whpro.partners.Partner, whpro.objects.Object);
                                    break;
                                }
                            case MIOperation.Waste:
                                {
                                    price = Convert.ToDouble(row["PriceOut"]);
                                    operation = new WasteOperation(whpro);
                                    ((WasteOperation)operation).Init(whpro.partners.Partner, whpro.objects.Object);
                                    break;
                                }
                            case MIOperation.Inventory:
                                {
                                    price = Convert.ToDouble(row["PriceOut"]);
                                    break;
                                }
                            case MIOperation.ProcessConsumption: { break; }
                            case MIOperation.ReceiptConsumption: { break; }
                            case MIOperation.WasteConsumption: { break; }
                            case MIOperation.ProcessProduction: { break; }
                            case MIOperation.ReceiptProduction: { break; }
                            case MIOperation.WasteProduction: { break; }
                            case MIOperation.ClientOrder: { break; }
                            case MIOperation.DocStornoExtern: { break; }
                            case MIOperation.Movement:
                                {
                                    break;
                                }
                            case MIOperation.MoveDelivery: { break; }
                            case MIOperation.MoveSale: { break; }
                            case MIOperation.MoveWaste: { break; }
                            case MIOperation.MoveProcess: { break; }
                            case MIOperation.MoveReceipt: { break; }
                            case MIOperation.ProformInvoice: { break; }
                            case MIOperation.OutDocument: { break; }
                            case MIOperation.DocStornoReceipt: { break; }
                            case MIOperation.DocStornoInventory: { break; }
                            case MIOperation.DocStornoWaste: { break; }
                            case MIOperation.DocStornoSale: { break; }
                            case MIOperation.DocStornoDelivery: { break; }
                            case MIOperation.DocStornoProcess: { break; }
                            case MIOperation.DocDisposal: { break; }
                            case MIOperation.DocSale: { break; }
                            case MIOperation.DocRestock: { break; }
                            case MIOperation.DoDemand: { break; }
                            case MIOperation.Decomplectation: { break; }
                            case MIOperation.DocStornoDecomplectation: { break; }
                            case MIOperation.DocStornoMovement: { break; }
                            case MIOperation.DocStornoMoveDelivery: { break; }
                            case MIOperation.DocStornoMoveReceipt: { break; }
                            case MIOperation.DocStornoMoveSale: { break; }
                            case MIOperation.DocStornoMoveProcess: { break; }
                            case MIOperation.DocStornoMoveWaste: { break; }
                            case MIOperation.DocStornoDemand: { break; }
                            case MIOperation.DocStornoOrder: { break; }
                            case MIOperation.DocReturn: { break; }
                            default: throw new ArgumentOutOfRangeException();
                        }
                        // Only documents that got an operation object take their first line; for
                        // other types the line is dropped.
                        if (operation != null)
                        {
                            operation.DocDate = DateTime.Parse(row["Date"].ToString());
                            // Marker that OperationExist searches for: the type as two digits
                            // followed by Acct as ten, e.g. type 2 with Acct 145 gives
                            // 020000000145.
                            operation.Note = ((int)oper).ToString("00") + acct.ToString("0000000000");
                            // The price is grossed up from the discounted value: 90 with a 10 %
                            // discount becomes 90 / 0.9 = 100. With a non-zero PriceOut, PriceOut
                            // is passed as the price and the grossed value as the extra argument.
                            if (priceOut == 0) operation.AddByID(id, qtty, price / (1 - discount / 100), discount);
                            else operation.AddByID(id, qtty, priceOut, discount, price / (1 - discount / 100));
                        }
                    }
                    else
                    {
                        if (operation != null)
                        {
                            // Repeats the per-type price choice for the further lines of the open
                            // document, then adds the line with the same arithmetic as the first.
                            switch (oper)
                            {
                                case MIOperation.CatalogueOfPrices:
                                    {
                                        price = Convert.ToDouble(row["PriceOut"]);
                                        break;
                                    }
                                case MIOperation.Delivery:
                                    {
                                        price = Convert.ToDouble(row["PriceIn"]);
                                        break;
                                    }
                                case MIOperation.Sale:
                                    {
                                        price = Convert.ToDouble(row["PriceOut"]);
                                        break;
                                    }
                                case MIOperation.Waste:
                                    {
                                        price = Convert.ToDouble(row["PriceOut"]);
                                        break;
                                    }
                                case MIOperation.Inventory:
                                    {
                                        price = Convert.ToDouble(row["PriceOut"]);
                                        break;
                                    }
                                case MIOperation.ProcessConsumption: { break; }
                                case MIOperation.ReceiptConsumption: { break; }
                                case MIOperation.WasteConsumption: { break; }
                                case MIOperation.ProcessProduction: { break; }
                                case MIOperation.ReceiptProduction: { break; }
                                case MIOperation.WasteProduction: { price = Convert.ToDouble(row["PriceOut"]); break; }
                                case MIOperation.ClientOrder: { break; }
                                case MIOperation.DocStornoExtern: { break; }
                                case MIOperation.Movement:
                                    {
                                        break;
                                    }
                                case MIOperation.MoveDelivery: { break; }
                                case MIOperation.MoveSale: { break; }
                                case MIOperation.MoveWaste: { break; }
                                case MIOperation.MoveProcess: { break; }
                                case MIOperation.MoveReceipt: { break; }
                                case MIOperation.ProformInvoice: { break; }
                                case MIOperation.OutDocument: { break; }
                                case MIOperation.DocStornoReceipt: { break; }
                                case MIOperation.DocStornoInventory: { break; }
                                case MIOperation.DocStornoWaste: { break; }
                                case MIOperation.DocStornoSale: { break; }
                                case MIOperation.DocStornoDelivery: { break; }
                                case MIOperation.DocStornoProcess: { break; }
                                case MIOperation.DocDisposal: { break; }
                                case MIOperation.DocSale: { break; }
                                case MIOperation.DocRestock: { break; }
                                case MIOperation.DoDemand: { break; }
                                case MIOperation.Decomplectation: { break; }
                                case MIOperation.DocStornoDecomplectation: { break; }
                                case MIOperation.DocStornoMovement: { break; }
                                case MIOperation.DocStornoMoveDelivery: { break; }
                                case MIOperation.DocStornoMoveReceipt: { break; }
                                case MIOperation.DocStornoMoveSale: { break; }
                                case MIOperation.DocStornoMoveProcess: { break; }
                                case MIOperation.DocStornoMoveWaste: { break; }
                                case MIOperation.DocStornoDemand: { break; }
                                case MIOperation.DocStornoOrder: { break; }
                                case MIOperation.DocReturn: { break; }
                                default: throw new ArgumentOutOfRangeException();
                            }

                            // Date and marker are set again for every line of the document, with
                            // the same values as its first line.
                            operation.DocDate = DateTime.Parse(row["Date"].ToString());
                            operation.Note = ((int)oper).ToString("00") + acct.ToString("0000000000");
                            if (priceOut == 0) operation.AddByID(id, qtty, price / (1 - discount / 100), discount);
                            else operation.AddByID(id, qtty, priceOut, discount, price / (1 - discount / 100));

                        }
                    }
                    // The last row flushes the open document, since no later change of pair will
                    // trigger the save.
                    if (i == operTable.Rows.Count - 1)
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

            /// <summary>
            /// Groups production lines by Acct and Note and writes each group through SaveRecipe,
            /// which gives it a new document number. Only DocDisposal, Decomplectation,
            /// ProcessConsumption and ReceiptConsumption documents are collected; the
            /// WasteOperation created for them is never saved and only marks that the current group
            /// is being buffered in productsTb. When the marker of such a document already exists,
            /// its type 22 and 23 lines with the same Acct are deleted first.
            /// </summary>
            private void LoadProductions()
            {
                Application.DoEvents();
                JalreTia.Operations.WarehouseProOperation operation = null;

                JalreTia.MIOperation lastOper = 0;
                int lastAcct = 0;
                string lastNote = "";

                DataTable operTable = DataTableLoad.Copy();
                // Within each Acct and type, Note DESC puts non-empty notes before empty ones, so
                // the note carried forward below comes from the document's own first rows.
                operTable.DefaultView.Sort = "Acct, OperType, Note DESC";
                // Lines with Qtty of zero or below are dropped along with those failing the other
                // filters.
                operTable.DefaultView.RowFilter = "Acct > '0' AND OperType > '0' And Len(Good_Code) > 0 AND Qtty > 0";
                operTable = operTable.DefaultView.ToTable();

                // Empty table with the same columns, used as the buffer of the current group.
                DataTable productsTb = operTable.Copy();
                productsTb.Clear();

                string currentNote = "";

                for (int i = 0; i < operTable.Rows.Count; i++)
                {
                    Application.DoEvents();
                    DataRow row = operTable.Rows[i];
                    JalreTia.MIOperation oper = (MIOperation)Convert.ToInt32(row["OperType"].ToString());
                    int acct = Convert.ToInt32(row["Acct"].ToString());
                    // Partner and object are reset to ID 1 for every line, regardless of the file.
                    whpro.partners.Find(1);
                    whpro.objects.Find(1);
                    int id = 1;

                    double qtty = 0;
                    double price = 0;
                    double parsedQtty = 0;
                    // A Qtty that does not parse skips the line entirely.
                    if (!double.TryParse(row["Qtty"].ToString(), out parsedQtty))
                    {
                        continue;
                    }

                    double discount = 0;

                    // A line without a Note inherits the current note, or the previous group's
                    // note when currentNote was cleared at the last boundary.
                    if (!string.IsNullOrEmpty(row["Note"].ToString())) currentNote = row["Note"].ToString();
                    if (string.IsNullOrEmpty(currentNote)) currentNote = lastNote;
                    if (!int.TryParse(GetValue("ID", "Code", "'" + row["Good_Code"].ToString().Replace("'", "''") + "'", "goods").ToString(), out id) || id == 0) id = 1;
                    // The resolved ID and note are written into the copied row, so the buffered
                    // copy that SaveRecipe receives carries them; GoodID exists because
                    // BuildDatatable added it.
                    row["GoodID"] = id;
                    row["Note"] = currentNote;

                    // The stored OperType becomes the code SaveRecipe inserts: DocDisposal and
                    // ProcessConsumption become 22, Decomplectation and ReceiptConsumption 23;
                    // oper keeps the original value for the checks below.
                    switch (oper)
                    {
                        case JalreTia.MIOperation.DocDisposal: { row["OperType"] = 22; break; }
                        case JalreTia.MIOperation.Decomplectation: { row["OperType"] = 23; break; }
                        case JalreTia.MIOperation.ProcessConsumption: { row["OperType"] = 22; break; }
                        case JalreTia.MIOperation.ReceiptConsumption: { row["OperType"] = 23; break; }
                    }

                    // A new group starts when Acct or the note changes.
                    if (lastAcct != acct || lastNote != currentNote)
                    {
                        if (operation != null)
                        {
                            operation = null;
                            // The finished group is written before the buffer is emptied.
                            WhObject.SaveRecipe(productsTb);
                            productsTb.Clear();
                            // Cleared so that the next line without a Note takes lastNote, which
                            // is set from this row just below.
                            currentNote = "";
                        }
                        lastAcct = acct;
                        lastOper = oper;
                        // The row holds this document's note; currentNote was just cleared.
                        lastNote = row["Note"].ToString();

                        // OperationExist looks for the marker built from oper and acct in any
                        // operation's Note.
                        if (OperationExist((int)oper, acct))
                        {
                            // Removes every type 22 and 23 line with this Acct, not only those of
                            // the current note.
                            whpro.dbApp.ExecuteNonQuery("DELETE FROM Operations WHERE OperType IN (22,23) AND Acct = " + acct.ToString());
                        }
                        // All four handled types use a WasteOperation purely as an in-progress
                        // marker.
                        switch (oper)
                        {
                            case MIOperation.DocDisposal:
                                {
                                    operation = new WasteOperation(whpro);
                                    break;
                                }
                            case MIOperation.Decomplectation:
                                {
                                    operation = new WasteOperation(whpro);
                                    break;
                                }
                            case MIOperation.ProcessConsumption:
                                {
                                    operation = new WasteOperation(whpro);
                                    break;
                                }
                            case MIOperation.ReceiptConsumption:
                                {
                                    operation = new WasteOperation(whpro);
                                    break;
                                }
                        }
                        // The group's first line is buffered only when its type is one of the four
                        // handled above.
                        if (operation != null)
                        {
                            productsTb.Rows.Add(row.ItemArray);
                        }
                    }
                    else
                    {
                        // Further lines join the buffer only while a handled group is open.
                        if (operation != null)
                        {
                            productsTb.Rows.Add(row.ItemArray);
                        }
                    }
                    // Flushes the last group, since no later boundary will.
                    if (i == operTable.Rows.Count - 1)
                    {
                        if (operation != null)
                        {
                            WhObject.SaveRecipe(productsTb);
                            productsTb.Clear();
                            operation = null;
                            currentNote = "";
                        }

                    }
                }
            }

            /// <summary>
            /// Reads &lt;FolderToWatch&gt;/&lt;kind&gt;.dbf, e.g. Goods.dbf, into DataTableLoad.
            /// </summary>
            public void LoadDBF()
            {           
                string fileName = Path.Combine(WhObject.FolderToWatch, objectType.ToString() + ".dbf");
                // A missing file leaves DataTableLoad as it was.
                if (!File.Exists(fileName)) return;

                DataTableLoad = DBFParser.Load(fileName);
            }

            /// <summary>
            /// Loading of structure from XML file
            /// </summary>
            public void LoadXML()
            {
                // All lists are recreated first so that ParseNode can add to the list of any root
                // element, even when the file turns out to be missing and the method returns
                // early.
                Goods = new __Goods();
                Partners = new __Partners();
                Objects = new __Objects();
                Operations = new __Operations();
                Invoices = new __Invoices();
                Payments = new __Payments();
                Productions = new __Productions();

                // The file is <kind>.xml in FolderToWatch, e.g. Operations.xml.
                string fileName = Path.Combine(WhObject.FolderToWatch, objectType.ToString() + ".xml");
                if (!File.Exists(fileName)) return;

                XmlDocument xmlDoc = new XmlDocument();
                // With no XmlResolver, external DTDs or entities referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                //	load xml doc
                try
                {
                    xmlDoc.Load(fileName);
                    // Parsing starts at the document node, whose root element name selects the
                    // list field, so <Goods> fills Goods.
                    ParseNode(this, xmlDoc);
                    // Flattens the parsed objects into the rows of DataTableLoad; any failure in
                    // loading, parsing or flattening is logged below.
                    FillDataTable();
                }
                catch (Exception ex)
                {
                    Logger.RegisterMessage(this, ex);
                }
                xmlDoc = null;
            }

            /// <summary>
            /// Recursive function for loading data by nodes
            /// </summary>
            /// <param name="baseObject"></param>
            /// <param name="xmlNode"></param>
            private void ParseNode(object baseObject, XmlNode xmlNode)
            {
                // Each child element is matched to the public field of the same name,
                // case-sensitively. List fields get one new item per grandchild whatever its
                // element name, nested objects are filled in place, and leaves take the element's
                // InnerText. An unknown name makes GetField return null, which is logged, and
                // parsing carries on with the next sibling.
                Type type;
                Type[] types;
                ConstructorInfo ctr;

                foreach (XmlNode child in xmlNode.ChildNodes)
                {
                    try
                    {
                        //	const xml, it holds the xml version info
                        if (child.Name == "xml") { continue; }
                        //	check if the field is custom made object
                        type = baseObject.GetType().GetField(child.Name).FieldType;
                        if (IsMyType(type))
                        {
                            try
                            {
                                if (IsMyTypeList(type))
                                {
                                    // Element type of the list, read from List<T>.Item.
                                    type = type.GetProperty("Item").PropertyType;
                                    types = new Type[] { };
                                    ctr = type.GetConstructor(types);
                                    foreach (XmlNode itemNode in child.ChildNodes)
                                    {
                                        // Built through its parameterless constructor, so nested
                                        // objects such as _Good.VAT exist before recursion reaches
                                        // them; the item is added before it is parsed, so a later
                                        // failure leaves it partly filled in the list.
                                        object o = ctr.Invoke(null);
                                        //	add the instantiated object to the property.
                                        Int32 index = ((IList)baseObject.GetType().GetField(child.Name).GetValue(baseObject)).Add(o);
                                        object item = ((IList)baseObject.GetType().GetField(child.Name).GetValue(baseObject))[index];
                                        //	recursive call to this method by invokin Paresenode with the delegate obj and the childnode
                                        ParseNode(item, itemNode);
                                    }
                                }
                                else
                                {
                                    // Nested objects are parsed into the instance the field
                                    // already holds.
                                    ParseNode(baseObject.GetType().GetField(child.Name).GetValue(baseObject), child);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.RegisterMessage(this, ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                // Only string fields accept InnerText; setting a non-string field
                                // such as _Group.ID throws and is logged.
                                baseObject.GetType().GetField(child.Name).SetValue(baseObject, child.InnerText);
                            }
                            catch (Exception ex)
                            {
                                Logger.RegisterMessage(this, ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.RegisterMessage(this, ex);
                    }
                }
            }

            /// <summary>
            /// Clears the rows but keeps the columns, then walks the list field named after
            /// objectType into new rows; only columns already in DataTableLoad receive values.
            /// </summary>
            private void FillDataTable()
            {
                // Clear removes rows only, so the schema from an earlier CreateDataTable or load
                // stays in place.
                DataTableLoad.Clear();
                DataRow row = DataTableLoad.NewRow();

                FormatDataLoad(GetType().GetField(objectType.ToString()), this, row, "");
            }

            /// <summary>
            /// Flattens objects into rows recursively and returns the row being filled, which
            /// callers must keep using. Nested objects prefix their field name and an underscore,
            /// so _Good.VAT.Value lands in VAT_Value and Group.Name in Group_Name, matching the SQL
            /// aliases. After each list item the row is appended unless equal to the last row, and
            /// the next row starts as a copy, so a field an item leaves null keeps the previous
            /// item's value.
            /// </summary>
            private DataRow FormatDataLoad(FieldInfo field, object obj, DataRow row, string fieldNamePrefix)
            {

                try
                {

                    string fieldName = "";
                    object value = null;
                    try
                    {
                        if (IsMyType(field.FieldType))
                        {
                            if (IsMyTypeList(field.FieldType))
                            {
                                var list = field.GetValue(obj);
                                foreach (var item in (IList)list)
                                {
                                    foreach (var itemField in item.GetType().GetFields())
                                    {
                                        // Item fields are written without a prefix, so an item's
                                        // own fields map straight onto columns.
                                        row = FormatDataLoad(itemField, item, row, string.Empty);
                                    }
                                    
                                        try
                                        {
                                            if (DataTableLoad.Rows.Count > 0)
                                            {
                                                DataRow rowAdd = DataTableLoad.NewRow();
                                                bool isDifferent = false;
                                                rowAdd.ItemArray = DataTableLoad.Rows[DataTableLoad.Rows.Count - 1].ItemArray;
                                                for (int i = 0; i < row.ItemArray.Length; i++)
                                                {
                                                    // Compared as strings; this suppresses the duplicate
                                                    // that appears when an outer item finishes right
                                                    // after its nested list has already appended the
                                                    // same row.
                                                    if( row.ItemArray[i] != null && row.ItemArray[i].ToString() != rowAdd.ItemArray[i].ToString()) isDifferent = true;
                                                }
                                                if (isDifferent) DataTableLoad.Rows.Add(row);
                                            }
                                            else
                                            {
                                                DataTableLoad.Rows.Add(row);
                                            }
                                            // The next row starts from a copy of the current
                                            // values rather than empty.
                                            DataRow r = DataTableLoad.NewRow();
                                            r.ItemArray = row.ItemArray;
                                            row = r;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    
                                }

                            }
                            else
                            {
                                // Single nested object: its fields are written with this field's
                                // name and an underscore as prefix.
                                var innerObject = field.GetValue(obj);
                                foreach (var prop in innerObject.GetType().GetFields())
                                {
                                    row = FormatDataLoad(prop, innerObject, row, field.Name + "_");
                                }
                            }
                        }
                        else
                        {
                            fieldName = fieldNamePrefix + field.Name;
                            value = field.GetValue(obj);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Only non-null leaf values whose column exists are written.
                    if (value != null && !string.IsNullOrEmpty(fieldName) && DataTableLoad.Columns.Contains(fieldName))
                    {
                        DataColumn column = DataTableLoad.Columns[fieldName];
                        // Converted by column type: Double and Int32 through Convert with the
                        // current culture, DateTime through DateTime.Parse, anything else as text;
                        // a failing conversion is logged and the value skipped.
                        switch (column.DataType.ToString())
                        {
                            case "System.Double": { row[column.ColumnName] = Convert.ToDouble(value); break; }
                            case "System.DateTime": { row[column.ColumnName] = DateTime.Parse(value.ToString()); break; }
                            case "System.Int32": { row[column.ColumnName] = Convert.ToInt32(value); break; }
                            default: { row[column.ColumnName] = value.ToString(); break; }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and the row is returned as it stands.
                    Logger.RegisterMessage(null, ex.Message);
                }
                return row;
            }

            /// <summary>
            /// check if custom object is signle or list object by name
            /// </summary>
            /// <param name="type"></param>
            /// <returns>bool</returns>
            private bool IsMyType(Type type)
            {
                /* if _ single
                 * if __ list
                 */
                if (type.Name.Substring(0, 1) == "_") return true;
                // Any type name starting with one underscore counts, so the "__" lists pass this
                // test too; IsMyTypeList tells them apart.
                return false;
            }

            /// <summary>
            /// check if custom object is list object by name
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            private bool IsMyTypeList(Type type)
            {
                // "__Goods" matches and "_Good" does not, so single nested objects and lists take
                // different branches.
                if (type.Name.Substring(0, 2) == "__") return true;
                return false;
            }

            /// <summary>
            /// Reads &lt;kind&gt;.csv from FolderToWatch with its first line as headers; a missing
            /// file leaves DataTableLoad as it was.
            /// </summary>
            public void LoadCSV()
            {
                string fileName = Path.Combine(WhObject.FolderToWatch, objectType.ToString() + ".csv");
                if (!File.Exists(fileName)) return;

                using (CsvReader reader = new CsvReader(fileName))
                {
                    reader.HasHeaderRow = true;
                    DataTableLoad = reader.ReadIntoDataTable();
                }
            }

            /// <summary>
            /// Returns the first Field value where IDField equals IDValue, or the string "0" when
            /// ExecuteScalar returns null. IDValue is pasted in as SQL text, so text values must
            /// arrive quoted with apostrophes doubled, as the Load callers do.
            /// </summary>
            private object GetValue(string Field, string IDField, string IDValue, string Table)
            {
                object val = whpro.dbApp.ExecuteScalar("SELECT TOP 1 " + Field + " FROM " + Table + " WHERE " + IDField + " = " + IDValue);
                return val ?? "0";
            }

            private bool OperationExist(int operType, int acct)
            {
                // Matches the marker anywhere in an operation's Note, e.g. type 2 with Acct 145
                // searches for %020000000145%.
                DataTable dt = whpro.dbApp.ExecuteDataset("SELECT ID FROM operations WHERE Note LIKE '%" + operType.ToString("00") + acct.ToString("0000000000") + "%'").Tables[0];
                return dt.Rows.Count > 0;
            }

            #endregion

            #region Internal Classes

            /// <summary>
            /// List types start with "__" and item types with "_" because IsMyType and IsMyTypeList
            /// recognise them only by that prefix; renaming them breaks the XML and table mapping
            /// done by reflection.
            /// </summary>
            public class __Goods : List<_Good> { }
            public class __Partners : List<_Partner> { }
            public class __Objects : List<_Object> { }
            public class __Operations : List<_Operation> { }
            public class __Invoices : List<_Invoice> { }
            public class __Payments : List<_Payment> { }
            public class __Productions : List<_Production> { }

            /// <summary>
            /// One good as exported: ExportValue fields go to XML, General fields only carry IDs
            /// for Fill. Field names equal the column names of the Goods query, which
            /// FillObjStruct, ParseNode and FormatDataLoad rely on.
            /// </summary>
            public class _Good : IItem
            {
                [Category("General")]
                public string ID;
                [Category("ExportValue")]
                public string Code;
                [Category("ExportValue")]
                public string BarCode1;
                [Category("ExportValue")]
                public string BarCode2;
                [Category("ExportValue")]
                public string BarCode3;
                [Category("ExportValue")]
                public string Catalog1;
                [Category("ExportValue")]
                public string Catalog2;
                [Category("ExportValue")]
                public string Catalog3;
                [Category("ExportValue")]
                public string Name;
                [Category("ExportValue")]
                public string Name2;
                [Category("ExportValue")]
                public string Measure1;
                [Category("ExportValue")]
                public string Measure2;
                [Category("ExportValue")]
                public string Ratio;
                [Category("ExportValue")]
                public string PriceIn;
                [Category("ExportValue")]
                public string PriceOut1;
                [Category("ExportValue")]
                public string PriceOut2;
                [Category("ExportValue")]
                public string PriceOut3;
                [Category("ExportValue")]
                public string PriceOut4;
                [Category("ExportValue")]
                public string PriceOut5;
                [Category("ExportValue")]
                public string PriceOut6;
                [Category("ExportValue")]
                public string PriceOut7;
                [Category("ExportValue")]
                public string PriceOut8;
                [Category("ExportValue")]
                public string PriceOut9;
                [Category("ExportValue")]
                public string PriceOut10;
                [Category("ExportValue")]
                public string MinQtty;
                [Category("ExportValue")]
                public string NormalQtty;
                [Category("ExportValue")]
                public string Description;
                [Category("ExportValue")]
                public string Type;
                [Category("ExportValue")]
                public string IsRecipe;
                [Category("ExportValue")]
                public string IsVeryUsed;
                [Category("ExportValue")]
                public string Deleted;
                [Category("ExportValue")]
                public _VAT VAT;
                [Category("ExportValue")]
                public _Group Group;

                [Category("General")]
                public string GroupID;
                [Category("General")]
                public string TaxGroup;

                /// <summary>
                /// VAT and Group are created up front so that Fill and ParseNode can set their
                /// fields directly.
                /// </summary>
                public _Good() { VAT = new _VAT(); Group = new _Group("GoodsGroups"); }

                /// <summary>
                /// Derives VAT code, name and rate and the group's code and name from TaxGroup and
                /// GroupID; a null ID converts to 0.
                /// </summary>
                public void Fill()
                {
                    VAT.SetValue(TaxGroup);
                    Group.SetValue(GroupID);
                }
            }

            /// <summary>
            /// One partner as exported; Deleted is General here, so partner XML carries no deletion
            /// flag.
            /// </summary>
            public class _Partner : IItem
            {
                [Category("General")]
                public string ID;
                [Category("ExportValue")]
                public string Code;
                [Category("ExportValue")]
                public string Company;
                [Category("ExportValue")]
                public string Company2;
                [Category("ExportValue")]
                public string MOL;
                [Category("ExportValue")]
                public string MOL2;
                [Category("ExportValue")]
                public string City;
                [Category("ExportValue")]
                public string City2;
                [Category("ExportValue")]
                public string Address;
                [Category("ExportValue")]
                public string Address2;
                [Category("ExportValue")]
                public string Phone;
                [Category("ExportValue")]
                public string Phone2;
                [Category("ExportValue")]
                public string Fax;
                [Category("ExportValue")]
                public string eMail;
                [Category("ExportValue")]
                public string TaxNo;
                [Category("ExportValue")]
                public string Bulstat;
                [Category("ExportValue")]
                public string BankName;
                [Category("ExportValue")]
                public string BankCode;
                [Category("ExportValue")]
                public string BankAcct;
                [Category("ExportValue")]
                public string BankVATName;
                [Category("ExportValue")]
                public string BankVATCode;
                [Category("ExportValue")]
                public string BankVATAcct;
                [Category("ExportValue")]
                public string PriceGroup;
                [Category("ExportValue")]
                public string Discount;
                [Category("ExportValue")]
                public string Type;
                [Category("ExportValue")]
                public string IsVeryUsed;
                [Category("ExportValue")]
                public string UserID;
                [Category("ExportValue")]
                public string UserRealTime;
                /// <summary>
                /// Unlike goods, this flag is General and so stays out of the XML.
                /// </summary>
                [Category("General")]
                public string Deleted;
                [Category("ExportValue")]
                public string CardNumber;
                [Category("ExportValue")]
                public string Note1;
                [Category("ExportValue")]
                public string Note2;
                [Category("ExportValue")]
                public string PaymentDays;
                [Category("ExportValue")]
                public _Group Group;

                [Category("General")]
                public string GroupID;

                /// <summary>
                /// Group lookups for partners go to PartnersGroups.
                /// </summary>
                public _Partner() { Group = new _Group("PartnersGroups"); }

                public void Fill()
                {
                    Group.SetValue(GroupID);
                }
            }

            /// <summary>
            /// One object as exported; only Code, the names, IsVeryUsed, PriceGroup and the group's
            /// code and name reach the XML.
            /// </summary>
            public class _Object : IItem
            {
                [Category("General")]
                public string ID;
                [Category("ExportValue")]
                public string Code;
                [Category("ExportValue")]
                public string Name;
                [Category("ExportValue")]
                public string Name2;
                [Category("ExportValue")]
                public string IsVeryUsed;
                [Category("General")]
                public string GroupID;
                [Category("General")]
                public string Deleted;
                [Category("ExportValue")]
                public string PriceGroup;
                [Category("ExportValue")]
                public _Group Group;

                public _Object() { Group = new _Group("ObjectsGroups"); }

                public void Fill()
                {
                    Group.SetValue(GroupID);
                }
            }

            /// <summary>
            /// Header of one document; Fill loads its lines into OperationItems, which is written
            /// as a nested list element.
            /// </summary>
            public class _Operation : IItem
            {
                [Category("General")]
                public string ID;
                [Category("ExportValue")]
                public string OperType;
                [Category("ExportValue")]
                public string OperTypeDescription;
                [Category("ExportValue")]
                public string Acct;
                [Category("General")]
                public string PartnerID;
                [Category("ExportValue")]
                public string Partner_Code;
                [Category("General")]
                public string ObjectID;
                [Category("ExportValue")]
                public string Object_Code;
                [Category("General")]
                public string OperatorID;
                [Category("ExportValue")]
                public string Operator_Code;
                [Category("ExportValue")]
                public string Operator_Name;
                [Category("ExportValue")]
                public string Date;
                [Category("ExportValue")]
                public string Note;
                [Category("General")]
                public string SrcDocID;
                [Category("General")]
                public string UserID;
                [Category("ExportValue")]
                public string User_Code;
                [Category("ExportValue")]
                public string User_Name;
                [Category("ExportValue")]
                public string UserRealTime;
                [Category("ExportValue")]
                public string VATIncluded;
                [Category("ExportValue")]
                public __OperationItems OperationItems;

                public _Operation() { OperationItems = new __OperationItems(); }

                /// <summary>
                /// Resolves codes and names of partner, object, operator and user from their IDs,
                /// takes VATIncluded from the configuration, and queries the lines sharing this
                /// OperType and Acct. OperType, Date, UserRealTime and Note are trimmed, so they
                /// have to be non-null when Fill runs.
                /// </summary>
                public void Fill()
                {
                    OperType = OperType.Trim();
                    OperTypeDescription = GetDataByID(OperType, GlobalData.GetApplicationProperty("Culture", Thread.CurrentThread.CurrentCulture.Name).Substring(0, 2).ToUpper(), "OperationType");
                    Date = Date.Trim();
                    Partner_Code = GetDataByID(PartnerID, "Code", "Partners");
                    Object_Code = GetDataByID(ObjectID, "Code", "Objects");
                    Operator_Code = GetDataByID(OperatorID, "Code", "Users");
                    Operator_Name = GetDataByID(OperatorID, "Name", "Users");
                    VATIncluded = whpro.config.VATPrice.ToString();
                    User_Code = GetDataByID(UserID, "Code", "Users");
                    User_Name = GetDataByID(UserID, "Name", "Users");
                    UserRealTime = UserRealTime.Trim();
                    Note = Note.Trim();

                    // OperType and Acct are pasted into the SQL as the strings the header holds.
                    string sql = "SELECT x.GoodID,Qtty,Sign,x.PriceIn,PriceOut,x.VATIn*Qtty AS VATIn,x.VATOut*Qtty AS VATOut,Discount,CurrencyID,CurrencyRate,Lot,LotID, a.Code AS Good_Code " +
                                 "FROM Operations x INNER JOIN Goods a ON x.GoodID = a.ID  WHERE x.OperType = " + OperType + " AND x.Acct = " + Acct;
               
                    DataTable operationTable = whpro.dbApp.ExecuteDataset(sql).Tables[0];
                    OperationItems = (__OperationItems)FillObjStructItem(OperationItems, operationTable);
                }

                /// <summary>
                /// Same per-row filling as FillObjStruct but into the given list; underscore
                /// columns such as Good_Code are skipped, and _OperationItem.Fill fetches the code
                /// from GoodID instead.
                /// </summary>
                private object FillObjStructItem(object listObject, DataTable dataTable)
                {
                    Type type;
                    ConstructorInfo ctr;
                    Type[] types = new Type[] { };
                    //		get the type of the object onj list
                    type = listObject.GetType().GetProperty("Item").PropertyType;
                    ctr = type.GetConstructor(types);
                    foreach (DataRow row in dataTable.Rows)
                    {
                        Application.DoEvents();
                        object o = ctr.Invoke(null);
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            Application.DoEvents();
                            //	Try to fill prop with column value
                            try
                            {
                                if (!column.ColumnName.Contains("_"))
                                {
                                    FormatData(column, o, row);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.RegisterMessage(this, ex.Message);
                            }
                        }

                        //	fill the LIST Object with a good obj.
                        ((IItem)o).Fill();
                        ((IList)listObject).Add(o);
                    }
                    return listObject;
                }
            }

            public class __OperationItems : List<_OperationItem> { }

            /// <summary>
            /// One line of a document; its Good_Code is always reread from GoodID in Fill, and
            /// General fields stay out of the XML.
            /// </summary>
            public class _OperationItem : IItem
            {
                [Category("General")]
                public string GoodID;
                [Category("ExportValue")]
                public string Good_Code;
                [Category("ExportValue")]
                public string Qtty;
                [Category("General")]
                public string Sign;
                [Category("ExportValue")]
                public string PriceIn;
                [Category("ExportValue")]
                public string PriceOut;
                [Category("ExportValue")]
                public string VATIn;
                [Category("ExportValue")]
                public string VATOut;
                [Category("ExportValue")]
                public string Discount;
                [Category("General")]
                public string CurrencyID;
                [Category("General")]
                public string CurrencyRate;
                [Category("General")]
                public string Lot;
                [Category("General")]
                public string LotID;

                public void Fill()
                {
                    // GoodID has to convert to an integer for the parameterised lookup.
                    Good_Code = whpro.dbApp.ExecuteScalar("SELECT Code FROM Goods WHERE ID = ?", Convert.ToInt32(GoodID)).ToString();
                }
            }

            /// <summary>
            /// One document header; PaymentDescription is not a column and is filled only by Fill.
            /// </summary>
            public class _Invoice : IItem
            {
                [Category("General")]
                public string ID;
                [Category("ExportValue")]
                public string Acct;
                [Category("ExportValue")]
                public string InvoiceNumber;
                [Category("ExportValue")]
                public string OperType;
                [Category("ExportValue")]
                public string InvoiceDate;
                [Category("General")]
                public string DocumentType;
                [Category("ExportValue")]
                public string ExternalInvoiceDate;
                [Category("ExportValue")]
                public string ExternalInvoiceNumber;
                [Category("ExportValue")]
                public string PaymentType;
                [Category("ExportValue")]
                public string PaymentDescription;
                [Category("ExportValue")]
                public string Recipient;
                [Category("ExportValue")]
                public string EGN;
                [Category("ExportValue")]
                public string Provider;
                [Category("ExportValue")]
                public string TaxDate;
                [Category("ExportValue")]
                public string Reason;
                [Category("ExportValue")]
                public string Description;
                [Category("ExportValue")]
                public string Place;

                public _Invoice()
                {

                }

                /// <summary>
                /// Looks up the payment type's name for the export.
                /// </summary>
                public void Fill()
                {
                    PaymentDescription = GetDataByID(PaymentType, "Name", "PaymentTypes");
                }
            }

            /// <summary>
            /// Most columns are General; Fill copies Qtty into Sum so the amount is exported under
            /// that name, and adds the payment type's name as Description.
            /// </summary>
            public class _Payment : IItem
            {
                [Category("General")]
                public string ID;
                [Category("ExportValue")]
                public string Acct;
                [Category("ExportValue")]
                public string OperType;
                [Category("General")]
                public string PartnerID;
                [Category("General")]
                public string Qtty;
                [Category("General")]
                public string Mode;
                [Category("General")]
                public string Sign;
                [Category("ExportValue")]
                public string Date;
                [Category("General")]
                public string UserID;
                [Category("General")]
                public string ObjectID;
                [Category("ExportValue")]
                public string UserRealTime;
                [Category("ExportValue")]
                public string Type;
                [Category("ExportValue")]
                public string Description;
                [Category("ExportValue")]
                public string TransactionNumber;
                [Category("ExportValue")]
                public string EndDate;
                [Category("ExportValue")]
                public string Sum;

                public _Payment()
                {

                }

                public void Fill()
                {
                    Description = GetDataByID(Type, "Name", "PaymentTypes");
                    // Sum is the exported copy of the General Qtty.
                    Sum = Qtty;
                }
            }

            /// <summary>
            /// Code and name of a group for export, bound to the group table given at construction.
            /// </summary>
            public class _Group
            {
                public _Group(string groupTableName)
                {
                    GroupTableName = groupTableName;
                }

                [Category("ExportValue")]
                public string Code;
                [Category("ExportValue")]
                public string Name;
                public int ID;

                private string GroupTableName;
                /// <summary>
                /// Stores the absolute ID and reads Name and Code from the group table with two
                /// queries.
                /// </summary>
                public void SetValue(string value)
                {
                    // Negative IDs are turned positive, e.g. -7 becomes 7; Convert.ToInt32 of a
                    // null string gives 0.
                    ID = Math.Abs(Convert.ToInt32(value));
                    Name = whpro.dbApp.ExecuteScalar("SELECT Name FROM " + GroupTableName + " WHERE ID = " + ID).ToString();
                    Code = whpro.dbApp.ExecuteScalar("SELECT Code FROM " + GroupTableName + " WHERE ID = " + ID).ToString();
                }

                /// <summary>
                /// Returns the stored ID when non-zero, -1 when Name and Code are both empty,
                /// otherwise the ID of the group whose Name matches.
                /// </summary>
                public int GetValue()
                {
                    if (ID != 0) return ID;
                    if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Code)) { return -1; }
                    return (int)whpro.dbApp.ExecuteScalar("SELECT ID FROM " + GroupTableName + " WHERE Name = ?", Name);
                }
            }

            /// <summary>
            /// VAT group of a good as exported: code, name and rate as text, plus the ID it came
            /// from.
            /// </summary>
            public class _VAT
            {
                [Category("ExportValue")]
                public string Code;
                [Category("ExportValue")]
                public string Name;
                [Category("ExportValue")]
                public string Value;
                public int ID;

                /// <summary>
                /// Stores the absolute ID and, only on an exact find, copies code, name and rate;
                /// the rate gets two decimals, so 20 becomes 20.00.
                /// </summary>
                public void SetValue(string value)
                {
                    ID = Math.Abs(Convert.ToInt32(value));
                    if (whpro.vatgroups.Find(ID) != INomenclature.SearchResultsType.Exact) return;
                    Code = whpro.vatgroups.VATGroup.Code;
                    Name = whpro.vatgroups.VATGroup.Name;
                    Value = whpro.vatgroups.VATGroup.VATValue.ToString("0.00");
                }

                /// <summary>
                /// Falls back in order: the stored ID, 1 when Name and Value are empty, the group
                /// found by Name, then the group whose VATValue equals Value.
                /// </summary>
                public int GetValue()
                {
                    if (ID != 0) return ID;
                    if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Value)) { return 1; }
                    if (whpro.vatgroups.Find(Name) == INomenclature.SearchResultsType.Exact) return whpro.vatgroups.VATGroup.ID;
                    return (int)whpro.dbApp.ExecuteScalar("SELECT ID FROM VATGroups WHERE VATValue = " + Value);
                }
            }

            /// <summary>
            /// Header of a production document. Fill loads the product lines of the header's
            /// OperType into Products and the lines of the paired type into Materials; the
            /// ExportValue lists ProductionProductItems and ProductionRawMaterialItems are created
            /// empty.
            /// </summary>
            public class _Production : IItem
            {
                [Category("General")]
                public string ID;
                [Category("ExportValue")]
                public string OperType;
                [Category("ExportValue")]
                public string OperTypeDescription;
                [Category("ExportValue")]
                public string Acct;
                [Category("General")]
                public string PartnerID;
                [Category("General")]
                public string Partner_Code;
                [Category("General")]
                public string ObjectID;
                [Category("ExportValue")]
                public string Object_Code;
                [Category("General")]
                public string OperatorID;
                [Category("ExportValue")]
                public string Operator_Code;
                [Category("ExportValue")]
                public string Operator_Name;
                [Category("ExportValue")]
                public string Date;
                [Category("ExportValue")]
                public string Note;
                [Category("General")]
                public string SrcDocID;
                [Category("General")]
                public string UserID;
                [Category("ExportValue")]
                public string User_Code;
                [Category("ExportValue")]
                public string User_Name;
                [Category("ExportValue")]
                public string UserRealTime;
                [Category("ExportValue")]
                public string VATIncluded;
                [Category("ExportValue")]
                public __ProductionProductItems ProductionProductItems;
                [Category("General")]
                public __ProductionProductItems Products;
                [Category("ExportValue")]
                public __ProductionRawMaterialItems ProductionRawMaterialItems;
                [Category("General")]
                public __ProductionRawMaterialItems Materials;

                public _Production()
                {
                    ProductionProductItems = new __ProductionProductItems();
                    Products = new __ProductionProductItems();

                    ProductionRawMaterialItems = new __ProductionRawMaterialItems();
                    Materials = new __ProductionRawMaterialItems();
                }

                public void Fill()
                {
                    OperType = OperType.Trim();
                    OperTypeDescription = GetDataByID(OperType, GlobalData.GetApplicationProperty("Culture", Thread.CurrentThread.CurrentCulture.Name).Substring(0, 2).ToUpper(), "OperationType");
                    Date = Date.Trim();
                    Partner_Code = GetDataByID(PartnerID, "Code", "Partners");
                    Object_Code = GetDataByID(ObjectID, "Code", "Objects");
                    Operator_Code = GetDataByID(OperatorID, "Code", "Users");
                    Operator_Name = GetDataByID(OperatorID, "Name", "Users");
                    VATIncluded = whpro.config.VATPrice.ToString();
                    User_Code = GetDataByID(UserID, "Code", "Users");
                    User_Name = GetDataByID(UserID, "Name", "Users");
                    UserRealTime = UserRealTime.Trim();
                    Note = Note.Trim();

                    // PriceIn and VATIn*Qtty are aliased to Price and VAT to match the item field
                    // names.
                    string sql = "SELECT x.GoodID,Qtty,Sign,x.PriceIn AS Price,PriceOut,x.VATIn*Qtty AS VAT,x.VATOut*Qtty AS VATOut,Discount,CurrencyID,CurrencyRate,Lot,LotID, a.Code AS Good_Code " +
                                 "FROM Operations x INNER JOIN Goods a ON x.GoodID = a.ID  WHERE x.OperType = " + OperType + " AND x.Acct = " + Acct;

                    DataTable operationTable = whpro.dbApp.ExecuteDataset(sql).Tables[0];
                    Products = (__ProductionProductItems)FillObjStructItem(Products, operationTable);

                    // Raw materials come from the paired type: 5 maps to 6, 21 to 20, 23 to 22 and
                    // 24 to 25; any other OperType uses 0.
                    var outOper = "0";
                    switch (OperType)
                    {
                        case "5": outOper = "6"; break;
                        case "21": outOper = "20"; break;
                        case "23": outOper = "22"; break;
                        case "24": outOper = "25"; break;
                    }

                    sql = "SELECT x.GoodID,Qtty,Sign,x.PriceIn AS Price ,PriceOut,x.VATIn*Qtty AS VAT,x.VATOut*Qtty AS VATOut,Discount,CurrencyID,CurrencyRate,Lot,LotID, a.Code AS Good_Code " +
                                 "FROM Operations x INNER JOIN Goods a ON x.GoodID = a.ID  WHERE x.OperType = " + outOper + " AND x.Acct = " + Acct;

                    operationTable = whpro.dbApp.ExecuteDataset(sql).Tables[0];
                    Materials = (__ProductionRawMaterialItems)FillObjStructItem(Materials, operationTable);
                }

                /// <summary>
                /// Unlike _Operation's version, no underscore column is skipped, so Good_Code is
                /// copied straight from the query.
                /// </summary>
                private object FillObjStructItem(object listObject, DataTable dataTable)
                {
                    Type type;
                    ConstructorInfo ctr;
                    Type[] types = new Type[] { };
                    //		get the type of the object onj list
                    type = listObject.GetType().GetProperty("Item").PropertyType;
                    ctr = type.GetConstructor(types);
                    foreach (DataRow row in dataTable.Rows)
                    {
                        Application.DoEvents();
                        object o = ctr.Invoke(null);
                        foreach (DataColumn column in dataTable.Columns)
                        {
                            Application.DoEvents();
                            //	Try to fill prop with column value
                            try
                            {
                                FormatData(column, o, row);
                            }
                            catch (Exception ex)
                            {
                                Logger.RegisterMessage(this, ex.Message);
                            }
                        }

                        //	fill the LIST Object with a good obj.
                        ((IItem)o).Fill();
                        ((IList)listObject).Add(o);
                    }
                    return listObject;
                }
            }

            public class __ProductionProductItems : List<_ProductionProductItem> { }

            /// <summary>
            /// One produced good; OperType defaults to 23 and is General, so it is not written.
            /// </summary>
            public class _ProductionProductItem : IItem
            {
                [Category("ExportValue")]
                public string Good_Code;
                [Category("ExportValue")]
                public string Qtty;
                [Category("ExportValue")]
                public string Price;
                [Category("ExportValue")]
                public string VAT;
                [Category("General")]
                public string OperType;

                public void Fill()
                {

                }

                public _ProductionProductItem()
                {
                    // Default only; no column of the line query is named OperType, so it stays at
                    // 23.
                    OperType = 23.ToString();
                }
            }

            public class __ProductionRawMaterialItems : List<_ProductionRawMaterialItem> { }

            /// <summary>
            /// One consumed material; only Good_Code and Qtty are exported, and OperType defaults
            /// to 22.
            /// </summary>
            public class _ProductionRawMaterialItem : IItem
            {
                [Category("ExportValue")]
                public string Good_Code;
                [Category("ExportValue")]
                public string Qtty;
                [Category("General")]
                public string Price;
                [Category("General")]
                public string VAT;
                [Category("General")]
                public string OperType;

                public void Fill()
                {

                }

                public _ProductionRawMaterialItem()
                {
                    // Default only, set the same way as for products but with 22.
                    OperType = 22.ToString();
                }
            }

            /// <summary>
            /// Interface used for cast obj on List Classes
            /// </summary>
            interface IItem
            {
                /// <summary>
                /// User to fill the reduntant fields based on the IDs
                /// </summary>
                void Fill();
            }
        #endregion
        }
    }
}

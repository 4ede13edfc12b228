using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using ObviZa.SynchronizationService.Data;
using Telbebex.Common;

namespace Warehouse.ObviZaSynchronization.Data.Adapters
{
    /// <summary>
    /// Serves the catalogue as data readers over the stock system's database. The column aliases
    /// define the field names of each result set.
    /// </summary>
    public class WarehouseDataProvider : IDataProvider
    {
        private WarehousePro WHPro;
        private string connectionString;

        /// <summary>
        /// Initializes the stock system on construction. On failure it shows a message box and
        /// throws, so no provider without a stock system is made.
        /// </summary>
        public WarehouseDataProvider()
        {
            WHPro = new WarehousePro();
            WhProInitResult whInitResult = WHPro.Init();
            switch (whInitResult)
            {
                case WhProInitResult.Normal :
                {                    
                }
                break;

                case WhProInitResult.LoginFailed :
                {
                    MessageBox.Show(whInitResult.ToString());
                    throw new InvalidOperationException("The stock system failed to initialize: " + whInitResult);
                }

                default :
                {
                    MessageBox.Show("WHProNotInstalled" + Environment.NewLine + whInitResult.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    throw new InvalidOperationException("The stock system failed to initialize: " + whInitResult);
                }
            }
        }

        public DbDataReader GetCategories()
        {
            // A category's parent is the other group whose code equals the first three characters
            // of its own code. For example, "001002" gets the parent "001". A three-character code
            // gets NULL, because the only match would be itself.
            return ExecuteReader("SELECT ID AS Id, (SELECT TOP 1 a.ID FROM GoodsGroups a WHERE a.Code = Left(b.Code, 3) AND a.Code <> b.Code) AS ParentCategoryId, Name AS Name, NULL AS SortIndex FROM GoodsGroups b WHERE b.ID in " + Program.GroupFilter);
        }

        public DbDataReader GetManufacturers()
        {
            // Manufacturers are the distinct non-blank Catalog1 values, used as both ID and name.
            // Products refer to them through the same Catalog1 value.
            return ExecuteReader("SELECT DISTINCT Catalog1 AS Id, Catalog1 AS Name, NULL AS SortIndex FROM Goods WHERE Catalog1<>' '");
        }

        public DbDataReader GetProductClasses()
        {
            // Product classes are the distinct non-blank Catalog2 values. Products refer to them
            // through Catalog2.
            return ExecuteReader("SELECT DISTINCT Catalog2 AS Id, Catalog2 AS Name, NULL AS SortIndex FROM Goods WHERE Catalog2<>' '");
        }

        /// <summary>
        /// Every product class gets two attributes, Description and Barcode. For example, class
        /// "X1" gives "DescriptionX1" and "BarcodeX1". MySQL takes CONCAT here because + does not
        /// join strings there.
        /// </summary>
        public DbDataReader GetProductClassesAttributes()
        {
            // The product class attribute ID must be unique. The concatenation of the two fields is used as a workaround for the uniqueness issue, which must be investigated.
            if (WHPro.config.DatabaseType == TDBAccessType.MySQLServer)
                return ExecuteReader("SELECT DISTINCT CONCAT('Description', Catalog2) AS Id, Catalog2 AS ProductClassId, 'Description' AS Name, 0 AS Type, 0 AS Validator, NULL AS SortIndex FROM Goods WHERE Catalog2<>' ' AND GroupID in "+Program.GroupFilter+" UNION SELECT DISTINCT CONCAT('Barcode', Catalog2) AS Id, Catalog2 AS ProductClassId, 'Barcode' AS Name, 0 AS Type, 0 AS Validator, NULL AS SortIndex FROM Goods WHERE Catalog2<>' ' AND GroupID in " + Program.GroupFilter);
            else
                return ExecuteReader("SELECT DISTINCT 'Description'+ Catalog2 AS Id, Catalog2 AS ProductClassId, 'Description' AS Name, 0 AS Type, 0 AS Validator, NULL AS SortIndex FROM Goods WHERE Catalog2<>' ' AND GroupID in "+Program.GroupFilter+ " UNION SELECT DISTINCT 'Barcode'+ Catalog2 AS Id, Catalog2 AS ProductClassId, 'Barcode' AS Name, 0 AS Type, 0 AS Validator, NULL AS SortIndex FROM Goods WHERE Catalog2<>' ' AND GroupID in " + Program.GroupFilter);
        }

        public DbDataReader GetProductClassesAttributesValues()
        {
            return ExecuteReader("SELECT TOP 1 1 AS Id, ' ' AS ProductClassAttributeId, ' ' AS DisplayText, NULL AS SortIndex FROM Goods WHERE GroupID = -10");
        }

        public DbDataReader GetProducts()
        {           
            // Price always comes from PriceOut2. Quantity sums Qtty over every Store row of the
            // good and is NULL when the good has none. EntryDate is the moment of the call,
            // written with the local offset.
            return ExecuteReader("SELECT ID AS Id, Catalog2 AS ProductClassId, Code AS Code, Name AS Name, GroupID AS CategoryId, Catalog1 AS ManufacturerId, 1 AS IsActive, PriceOut2 AS Price, 0 AS Weight, (SELECT SUM(Qtty) FROM Store WHERE Store.GoodID = Id) AS Quantity, '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") + "' AS EntryDate FROM Goods WHERE GroupID in " + Program.GroupFilter);
        }

        public DbDataReader GetProductsAttributesValues()
        {
            // Each product yields two values, its Description and its Barcode1. For good 42 these
            // have the IDs "Description42" and "Barcode42", and they point at the class attribute
            // IDs built by GetProductClassesAttributes.
            if (WHPro.config.DatabaseType == TDBAccessType.MySQLServer)
                return ExecuteReader("SELECT CONCAT('Description' , CAST(a.ID AS varchar(10))) AS Id, a.ID AS ProductId, CONCAT('Description', Catalog2) AS ProductClassAttributeId, NULL AS ValueId, Description AS [Value] FROM Goods a WHERE a.Catalog2<>' ' AND  a.GroupID in "+Program.GroupFilter+" UNION SELECT CONCAT('Barcode' , CAST(a.ID AS varchar(10))) AS Id, a.ID AS ProductId, CONCAT('Barcode', Catalog2) AS ProductClassAttributeId, NULL AS ValueId, Barcode1 AS [Value] FROM Goods a WHERE a.Catalog2<>' ' AND a.GroupID in " + Program.GroupFilter);
                else 
                return ExecuteReader("SELECT 'Description' + CAST(a.ID AS varchar(10)) AS Id, a.ID AS ProductId, 'Description'+ Catalog2 AS ProductClassAttributeId, NULL AS ValueId, Description AS [Value] FROM Goods a WHERE a.Catalog2<>' ' AND a.GroupID in " + Program.GroupFilter + " UNION SELECT 'Barcode' + CAST(a.ID AS varchar(10)) AS Id, a.ID AS ProductId, 'Barcode'+ Catalog2 AS ProductClassAttributeId, NULL AS ValueId, Barcode1 AS [Value] FROM Goods a WHERE a.Catalog2<>' ' AND a.GroupID in " + Program.GroupFilter);
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        #region Methods

        /// <summary>
        /// Opens a connection to the database.
        /// </summary>
        /// <returns>Opened connection.</returns>
        protected DbConnection OpenConnection()
        {
            // Always creates a SQL Server connection from ConnectionString, whatever type the
            // stock system's database is.
            SqlConnection connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Closes a connection to the database.
        /// </summary>
        /// <param name="connection">Connection to be closed.</param>
        protected void CloseConnection(DbConnection connection)
        {
            if (connection != null &&
                connection.State == ConnectionState.Open)
                connection.Close();
        }

        /// <summary>
        /// Creates a command to be executed against a database.
        /// </summary>
        /// <param name="connection">Connection to be associated with a command.</param>
        /// <param name="query">Query to be executed againsta a database.</param>
        /// <returns>Initialized command.</returns>
        protected DbCommand CreateCommand(DbConnection connection, string query)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = query;
            return command;
        }

        /// <summary>
        /// Queries run through the stock system's own database object, not through
        /// ConnectionString. The cast requires dbApp to return a DbDataReader.
        /// </summary>
        protected DbDataReader ExecuteReader(string query)
        {
            return (DbDataReader)WHPro.dbApp.ExecuteReader(query);
        }

        #endregion
    }
}

/*
 * Runs a customer refund through the shared refund object held by the WarehousePro instance. The
 * constructor creates that object, and Init resets it and sets the operator, partner, object and
 * price group. The AddRow overloads each add one goods row, and Save validates, numbers,
 * optionally adds a payment and stores the document. Calls must follow that order: Init must run
 * before an AddRow that uses the partner's discount. The base class reaches the same refund object
 * through baseOperation and InvalidData, and Clear resets it for reuse.
 */
using System;
using Telbebex.Operations.OleDb;
using Telbebex.Operations;
using Telbebex.Common.CommonModule;

namespace JalreTia.Operations
{
    /// <summary>
    /// Базовый класс для операции "Возврат от клиента"
    /// </summary>
    public class RefundOperation : WarehouseProOperation
    {
        #region Переменные

        private TPartner partner;
        private TObject obj;
        
        #endregion

        #region Свойства

        public override TInvalidData? InvalidData
        {
            get 
            {
                // Details are returned only after Save has set the error flag on a failed
                // validation; otherwise the result is null.
                if (hasErrorInfo)
                    return whPro.refund.InvalidData;
                else
                    return null;
            }
        }

        public override Telbebex.Operations.operations baseOperation
        {
            get { return whPro.refund; }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор базового класса возврата
        /// </summary>
        public RefundOperation(WarehousePro WhProInstance)
        {
            // Replaces any refund object already on the instance, so refund rows added before this
            // constructor ran are lost.
            whPro = WhProInstance;
            whPro.refund = new Refund(whPro.dbApp, whPro.dbApp, whPro.config);
        }
        #endregion

        #region Методы

        /// <summary>
        /// Returns false only when no refund object exists; Partner and Obj must be non-null
        /// because their IDs are read. Both are passed by reference, so SetDisplayPriceOut may
        /// replace the stored partner and object. The price group is read after that call because
        /// the call sets it.
        /// </summary>
        public bool Init(TPartner Partner, TObject Obj)
        {
            if (whPro.refund == null)
                return false;
            partner = Partner;
            obj = Obj;
            whPro.refund.ClearOperation();
            whPro.refund.OperatorID = whPro.activeUser.ID;
            whPro.refund.PartnerID = partner.ID;
            whPro.refund.ObjectID = obj.ID;
            whPro.SetDisplayPriceOut(ref partner, ref obj);
            whPro.refund.PriceGroupToUpdate = whPro.goods.DisplayPriceOut;
            return true;
        }

        /// <summary>
        /// Builds a row from the item alone, using the partner's discount from Init and the price
        /// worked out by WarehousePro. The later overloads each take one more value from the caller
        /// instead: price, then discount, then purchase price, then VAT.
        /// </summary>
        protected override void AddRow(TGood item, double qtty)
        {
            OperationData data = new OperationData();
            data.GoodID = item.ID;
            data.Code = item.Code;
            data.Barcode1 = item.BarCode1;
            data.Catalog1 = item.Catalog1;
            data.Name = item.Name;
            data.Measure = item.Measure1;
            // Every row, in every overload, is entered at ratio 1.0 and currency ID 1 with rate 1
            // and an empty currency name, whatever the item.
            data.Ratio = 1.0;
            data.Quantity = qtty;
            data.Discount = partner.Discount;
            data.PriceIn = item.PriceIn;
            data.PriceOut = whPro.GetPriceOut(item);
            data.VATValue = item.VATValue;
            data.CurrencyID = 1;
            data.CurrencyRate = 1;
            data.Currency = "";
            data.IsRecipe = item.IsRecipe;
            data.FixedPrice = item.PriceOut2;
            // FixedPrice is always copied from PriceOut2, but it is flagged as applying only for
            // goods of type GT_FIXED.
            data.IsFixedPrice = item.Type == GoodType.GT_FIXED;
            // A table with exactly one row whose GoodID is 0 is treated as an empty placeholder
            // and overwritten at index 0. With two rows, or a real first row, the new row is
            // appended instead.
            if (whPro.refund.OperationTable.Rows.Count == 1 &&
                (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
            {
                whPro.refund.ModifyOperationRow(0, data);
            }
            else
            {
                whPro.refund.AddOperationRow(data);
            }
        }

        /// <summary>
        /// Same as the item-only version, but with the caller's sale price in place of the one
        /// WarehousePro computes.
        /// </summary>
        protected override void AddRow(TGood item, double qtty, double price)
        {
            OperationData data = new OperationData();
            data.GoodID = item.ID;
            data.Code = item.Code;
            data.Barcode1 = item.BarCode1;
            data.Catalog1 = item.Catalog1;
            data.Name = item.Name;
            data.Measure = item.Measure1;
            data.Ratio = 1.0;
            data.Quantity = qtty;
            data.Discount = partner.Discount;
            data.PriceIn = item.PriceIn;
            data.PriceOut = price;
            data.VATValue = item.VATValue;
            data.CurrencyID = 1;
            data.CurrencyRate = 1;
            data.Currency = "";
            data.IsRecipe = item.IsRecipe;
            data.FixedPrice = item.PriceOut2;
            data.IsFixedPrice = item.Type == GoodType.GT_FIXED;
            if (whPro.refund.OperationTable.Rows.Count == 1 &&
                (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
            {
                whPro.refund.ModifyOperationRow(0, data);
            }
            else
            {
                whPro.refund.AddOperationRow(data);
            }
        }

        /// <summary>
        /// Caller supplies both price and discount, so the partner discount from Init is not used.
        /// </summary>
        protected override void AddRow(TGood item, double qtty, double price, double discount)
        {
            OperationData data = new OperationData();
            data.GoodID = item.ID;
            data.Code = item.Code;
            data.Barcode1 = item.BarCode1;
            data.Catalog1 = item.Catalog1;
            data.Name = item.Name;
            data.Measure = item.Measure1;
            data.Ratio = 1.0;
            data.Quantity = qtty;
            data.Discount = discount;
            data.PriceIn = item.PriceIn;
            data.PriceOut = price;
            data.VATValue = item.VATValue;
            data.CurrencyID = 1;
            data.CurrencyRate = 1;
            data.Currency = "";
            data.IsRecipe = item.IsRecipe;
            data.FixedPrice = item.PriceOut2;
            data.IsFixedPrice = item.Type == GoodType.GT_FIXED;
            if (whPro.refund.OperationTable.Rows.Count == 1 &&
                (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
            {
                whPro.refund.ModifyOperationRow(0, data);
            }
            else
            {
                whPro.refund.AddOperationRow(data);
            }
        }

        /// <summary>
        /// Caller also supplies the purchase price instead of taking the item's.
        /// </summary>
        protected override void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn)
        {
            OperationData data = new OperationData();
            data.GoodID = item.ID;
            data.Code = item.Code;
            data.Barcode1 = item.BarCode1;
            data.Catalog1 = item.Catalog1;
            data.Name = item.Name;
            data.Measure = item.Measure1;
            data.Ratio = 1.0;
            data.Quantity = qtty;
            data.Discount = discount;
            data.PriceIn = priceIn;
            data.PriceOut = priceOut;
            data.VATValue = item.VATValue;
            data.CurrencyID = 1;
            data.CurrencyRate = 1;
            data.Currency = "";
            data.IsRecipe = item.IsRecipe;
            data.FixedPrice = item.PriceOut2;
            data.IsFixedPrice = item.Type == GoodType.GT_FIXED;
            if (whPro.refund.OperationTable.Rows.Count == 1 &&
                (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
            {
                whPro.refund.ModifyOperationRow(0, data);
            }
            else
            {
                whPro.refund.AddOperationRow(data);
            }
        }

        /// <summary>
        /// Every price figure comes from the caller, including VAT; only descriptive fields come
        /// from the item.
        /// </summary>
        protected override void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn, double VATValue)
        {
            OperationData data = new OperationData();
            data.GoodID = item.ID;
            data.Code = item.Code;
            data.Barcode1 = item.BarCode1;
            data.Catalog1 = item.Catalog1;
            data.Name = item.Name;
            data.Measure = item.Measure1;
            data.Ratio = 1.0;
            data.Quantity = qtty;
            data.Discount = discount;
            data.PriceIn = priceIn;
            data.PriceOut = priceOut;
            data.VATValue = VATValue;
            data.CurrencyID = 1;
            data.CurrencyRate = 1;
            data.Currency = "";
            data.IsRecipe = item.IsRecipe;
            data.FixedPrice = item.PriceOut2;
            data.IsFixedPrice = item.Type == GoodType.GT_FIXED;
            if (whPro.refund.OperationTable.Rows.Count == 1 &&
                (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
            {
                whPro.refund.ModifyOperationRow(0, data);
            }
            else
            {
                whPro.refund.AddOperationRow(data);
            }
        }

        /// <summary>
        /// Операция записи операции возврата
        /// </summary>
        /// <returns>true - запись возвпащения, иначе - false</returns>
        public override bool Save()
        {
            try
            {
                // Cleared first so that a flag from an earlier failed Save does not leak into this
                // attempt.
                hasErrorInfo = false;
                if (whPro.refund.Validate())
                {
                    // The number is fetched before saving and passed to InitPayment as well, so
                    // the payment and the document share it.
                    int docNumber = whPro.refund.GetSupposedNextAcct();
                    whPro.refund.DocNumber = docNumber;

                    if (whPro.refund.Options.HasPayment)
                    {
                        whPro.refund.InitPayment(true, docNumber);
                        // The last payment row is the one InitPayment just added; it is set to the
                        // whole sum due as part cash.
                        int paymentRow = whPro.refund.Payment.PaymentTable.Rows.Count - 1;
                        whPro.refund.Payment.PaymentTable.Rows[paymentRow]["Qtty"] = whPro.refund.SumToPay;
                        whPro.refund.Payment.PaymentTable.Rows[paymentRow]["Type"] = (int)TPaymentType.PART_CASH;
                    }

                    // A false result from the refund's own Save ends in false without setting the
                    // error flag, so InvalidData stays null.
                    if (whPro.refund.Save())
                    {
                        return true;
                    }
                }
                else
                {
                    Managers.Logger.RegisterMessage(this, GlobalData.TranslateManager.Localize("IncompatibleDatabaseSettings"));
                    hasErrorInfo = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; the method then returns false.
                Managers.Logger.RegisterMessage(this, ex);
            }
            return false;
        }
        public override void Clear()
        {
            // Resets the shared refund object; partner and object kept by Init are not cleared.
            whPro.refund.ClearOperation();
        }
        #endregion
    }
}

/*
 * Builds and saves a Warehouse Pro write-off document through the WriteOff object that the
 * constructor attaches to the shared WarehousePro instance. Init clears that document and fills
 * operator, partner, object and price group. The AddRow overloads then add goods rows, and Save
 * validates, numbers the document, adds a payment when the options call for one and stores it.
 * Each new WriteOffOperation replaces whPro.writeoff, so earlier instances on the same
 * WarehousePro then work on the new document. Init must precede the AddRow overloads that read the
 * partner's discount.
 */
using System;
using System.Windows.Forms;

using Telbebex.Operations;
using Telbebex.Data;
using Telbebex.Setup;
using Telbebex.Nomenclatures;

using Telbebex.Common.CommonModule;
using Telbebex.MHostCLI;
using Warehouse.ObviZaSynchronization;

namespace JalreTia.Operations
{
	public class WriteOffOperation : WarehouseProOperation
	{
		TPartner partner;
		TObject obj;

		public override TInvalidData? InvalidData
		{
			get { 
				// Details are exposed only after Save found the document invalid; any other
				// outcome, including an exception, yields null.
				if (hasErrorInfo) return whPro.writeoff.InvalidData;
				else return null;
			}
		}

		public override operations baseOperation
		{
			get { return whPro.writeoff; }
		}
		
		public WriteOffOperation(WarehousePro WhProInstance)
		{
			whPro = WhProInstance;
			// Replaces any WriteOff already held by the shared instance.
			whPro.writeoff = new WriteOff(whPro.dbApp, whPro.dbApp, whPro.config);
		}
		

		public bool Init(TPartner Partner, TObject Obj)
		{
			if (whPro.writeoff == null) return false;

			partner = Partner;
			obj = Obj;

			// Clearing first drops rows left from a previous document before the header ids are
			// set.
			whPro.writeoff.ClearOperation();
			// Requires a logged-in user on whPro, since the operator id comes from activeUser.
			whPro.writeoff.OperatorID = whPro.activeUser.ID;
			whPro.writeoff.PartnerID = partner.ID;
			whPro.writeoff.ObjectID = obj.ID;

			// Passed by reference, so any partner or object substituted there is the one kept in
			// the fields; the price group it selects is then copied to the document.
			whPro.SetDisplayPriceOut(ref partner, ref obj);
			whPro.writeoff.PriceGroupToUpdate = whPro.goods.DisplayPriceOut;

			return true;
		}

		/// <summary>
		/// Price out comes from the item through GetPriceOut, and the discount comes from the
		/// partner given to Init. Currency is fixed to id 1 at rate 1 and the ratio to 1; only
		/// intercity tickets are marked as fixed price, using PriceOut2.
		/// </summary>
		protected override void AddRow(TGood item, double qtty)
		{
			OperationData row = new OperationData();
			row.GoodID = item.ID;
			row.Code = item.Code;
			row.Barcode1 = item.BarCode1;
			row.Catalog1 = item.Catalog1;
			row.Name = item.Name;
			row.Measure = item.Measure1;
			row.Ratio = 1;
			row.Quantity = qtty;
			row.Discount = partner.Discount;
			row.PriceIn = item.PriceIn;
			row.PriceOut = whPro.GetPriceOut(item);
			row.VATValue = item.VATValue;
			row.CurrencyID = 1;
			row.CurrencyRate = 1;
			row.Currency = "";
			row.IsRecipe = item.IsRecipe;
			row.FixedPrice = item.PriceOut2;
			row.IsFixedPrice = (item.Type == GoodType.IntercityTicket);

			// A table holding exactly one row with GoodID 0 is treated as an empty placeholder, so
			// the first real item overwrites row 0 instead of being appended after it. With two or
			// more rows a new row is always appended. GoodID must be stored as int for the cast.
			if (whPro.writeoff.OperationTable.Rows.Count == 1 && (int)whPro.writeoff.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.writeoff.ModifyOperationRow(0, row);
			}
			else
			{
				whPro.writeoff.AddOperationRow(row);
			}
		}
		
		/// <summary>
		/// Same as the two-argument form, but the caller's price replaces the looked-up price out.
		/// </summary>
		protected override void AddRow(TGood item, double qtty, double price)
		{
			OperationData row = new OperationData();
			row.GoodID = item.ID;
			row.Code = item.Code;
			row.Barcode1 = item.BarCode1;
			row.Catalog1 = item.Catalog1;
			row.Name = item.Name;
			row.Measure = item.Measure1;
			row.Ratio = 1;
			row.Quantity = qtty;
			row.Discount = partner.Discount;
			row.PriceIn = item.PriceIn;
			row.PriceOut = price;
			row.VATValue = item.VATValue;
			row.CurrencyID = 1;
			row.CurrencyRate = 1;
			row.Currency = "";
			row.IsRecipe = item.IsRecipe;
			row.FixedPrice = item.PriceOut2;
			row.IsFixedPrice = (item.Type == GoodType.IntercityTicket);

			if (whPro.writeoff.OperationTable.Rows.Count == 1 && (int)whPro.writeoff.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.writeoff.ModifyOperationRow(0, row);
			}
			else
			{
				whPro.writeoff.AddOperationRow(row);
			}
		}

		/// <summary>
		/// The caller's discount replaces the partner's, so this overload and the longer ones do
		/// not read the partner from Init.
		/// </summary>
		protected override void AddRow(TGood item, double qtty, double price, double discount)
		{
			OperationData row = new OperationData();
			row.GoodID = item.ID;
			row.Code = item.Code;
			row.Barcode1 = item.BarCode1;
			row.Catalog1 = item.Catalog1;
			row.Name = item.Name;
			row.Measure = item.Measure1;
			row.Ratio = 1;
			row.Quantity = qtty;
			row.Discount = discount;
			row.PriceIn = item.PriceIn;
			row.PriceOut = price;
			row.VATValue = item.VATValue;
			row.CurrencyID = 1;
			row.CurrencyRate = 1;
			row.Currency = "";
			row.IsRecipe = item.IsRecipe;
			row.FixedPrice = item.PriceOut2;
			row.IsFixedPrice = (item.Type == GoodType.IntercityTicket);

			if (whPro.writeoff.OperationTable.Rows.Count == 1 && (int)whPro.writeoff.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.writeoff.ModifyOperationRow(0, row);
			}
			else
			{
				whPro.writeoff.AddOperationRow(row);
			}
		}

		/// <summary>
		/// Also takes price in from the caller instead of from the item.
		/// </summary>
		protected override void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn)
		{
			OperationData row = new OperationData();
			row.GoodID = item.ID;
			row.Code = item.Code;
			row.Barcode1 = item.BarCode1;
			row.Catalog1 = item.Catalog1;
			row.Name = item.Name;
			row.Measure = item.Measure1;
			row.Ratio = 1;
			row.Quantity = qtty;
			row.Discount = discount;
			row.PriceIn = priceIn;
			row.PriceOut = priceOut;
			row.VATValue = item.VATValue;
			row.CurrencyID = 1;
			row.CurrencyRate = 1;
			row.Currency = "";
			row.IsRecipe = item.IsRecipe;
			row.FixedPrice = item.PriceOut2;
			row.IsFixedPrice = (item.Type == GoodType.IntercityTicket);

			if (whPro.writeoff.OperationTable.Rows.Count == 1 && (int)whPro.writeoff.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.writeoff.ModifyOperationRow(0, row);
			}
			else
			{
				whPro.writeoff.AddOperationRow(row);
			}
		}

		/// <summary>
		/// All prices and VAT come from the caller; only identity, measure and type data still come
		/// from the item.
		/// </summary>
		protected override void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn, double VATValue)
		{
			OperationData row = new OperationData();
			row.GoodID = item.ID;
			row.Code = item.Code;
			row.Barcode1 = item.BarCode1;
			row.Catalog1 = item.Catalog1;
			row.Name = item.Name;
			row.Measure = item.Measure1;
			row.Ratio = 1;
			row.Quantity = qtty;
			row.Discount = discount;
			row.PriceIn = priceIn;
			row.PriceOut = priceOut;
			row.VATValue = VATValue;
			row.CurrencyID = 1;
			row.CurrencyRate = 1;
			row.Currency = "";
			row.IsRecipe = item.IsRecipe;
			row.FixedPrice = item.PriceOut2;
			row.IsFixedPrice = (item.Type == GoodType.IntercityTicket);

			if (whPro.writeoff.OperationTable.Rows.Count == 1 && (int)whPro.writeoff.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.writeoff.ModifyOperationRow(0, row);
			}
			else
			{
				whPro.writeoff.AddOperationRow(row);
			}
		}


		public override bool Save()
		{
			try
			{
				hasErrorInfo = false;

				if (whPro.writeoff.Validate())
				{
					// The next number is assigned before the payment is created, so both carry the
					// same number.
					int supposedDocNumber = whPro.writeoff.GetSupposedNextAcct();

					whPro.writeoff.DocNumber = supposedDocNumber;
					if (whPro.writeoff.Options.HasPayment)
					{
						whPro.writeoff.InitPayment(true, supposedDocNumber);
						// The last payment row receives the whole sum to pay as a part-cash
						// payment.
						int lastRow = whPro.writeoff.Payment.PaymentTable.Rows.Count - 1;
						whPro.writeoff.Payment.PaymentTable.Rows[lastRow]["Qtty"] = whPro.writeoff.SumToPay;
						whPro.writeoff.Payment.PaymentTable.Rows[lastRow]["Type"] = (int)TPaymentType.PART_CASH;
					}				

					if (whPro.writeoff.Save())
					{
						return true;
					}
				}
				else
				{
					// On failed validation the user is told, and hasErrorInfo is set so
					// InvalidData can return the details.
					MessageBox.Show(GlobalData.TranslateManager.Localize("IncompatibleDatabaseSettings"), "writeoff");
					hasErrorInfo = true;
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and reported as a false result; hasErrorInfo stays false
				// in that case.
				JalreTia.Managers.Logger.RegisterMessage(this, ex);
			}

			// Also reached when WriteOff.Save returns false.
			return false;
		}

		public override void Clear()
		{
			// Leaves the partner and object kept from Init in place, so the AddRow overloads that
			// read the partner's discount still work afterwards.
			whPro.writeoff.ClearOperation();
		}


	}
}

/*
 * Builds and saves a refund document on the shared WarehousePro instance, whose refund object
 * holds all the state: operation rows, payment table and document number. The constructor creates
 * that refund object, Init binds it to a partner, an object and the active user, the AddRow
 * overloads fill its operation table, and Save validates, numbers and stores it. Init must run
 * before the two shortest AddRow overloads, which read the partner's discount. InvalidData returns
 * details only after a Save whose validation failed.
 */
namespace JalreTia.Operations
{
	using System;
    
    using Telbebex.Common.CommonModule;
	using Telbebex.Nomenclatures.CommonModule;
	using Warehouse.ObviZaSynchronization;

	public class RefundOperation : WarehouseProOperation
	{
		/// <summary>
		/// Set by Init; supplies the discount in the AddRow overloads that take no discount
		/// argument.
		/// </summary>
		private TPartner partner;
		private TObject obj;

		public override TInvalidData? InvalidData
		{
			get
			{
				// hasErrorInfo is reset at the start of each Save and set only when validation
				// fails, so an exception during Save leaves this null.
				if (hasErrorInfo)
					return whPro.refund.InvalidData;
				else
					return null;
			}
		}

        public override Telbebex.Operations.operations baseOperation
        {
            get
            {
                return whPro.refund;
            }
        }

		public RefundOperation(WarehousePro WhProInstance)
		{
			whPro = WhProInstance;
			// A second RefundOperation built on the same WarehousePro replaces this object, and
			// both then work on the newer one.
			whPro.refund = new Telbebex.Operations.Refund(whPro.dbApp, whPro.dbApp, whPro.config);
        }

		public bool Init(TPartner Partner, TObject Obj)
		{
			// Returns false without touching partner or obj when no refund object exists.
			if (whPro.refund == null)
				return false;

			partner = Partner;
			obj = Obj;

			whPro.refund.ClearOperation();
			whPro.refund.OperatorID = whPro.activeUser.ID;
			whPro.refund.PartnerID = partner.ID;
			whPro.refund.ObjectID = obj.ID;

			// Both fields go by reference, so any change made there carries into the partner used
			// later for discounts; the IDs above were copied before the call, and DisplayPriceOut
			// is read only after it.
			whPro.SetDisplayPriceOut(ref partner, ref obj);
			whPro.refund.PriceGroupToUpdate = whPro.goods.DisplayPriceOut;

			return true;
		}

		protected override void AddRow(TGood item, double qtty)
		{
			// Sale price comes from whPro.GetPriceOut and discount from the partner given to Init;
			// the longer overloads take price, discount, purchase price and VAT from arguments in
			// turn. Currency ID, rate and ratio are fixed at 1 with an empty currency name.
			Telbebex.Operations.OperationData od = new Telbebex.Operations.OperationData();
			od.GoodID = item.ID;
			od.Code = item.Code;
			od.Barcode1 = item.BarCode1;
			od.Catalog1 = item.Catalog1;
			od.Name = item.Name;
			od.Measure = item.Measure1;
			od.Ratio = 1;
			od.Quantity = qtty;
			od.Discount = partner.Discount;
			od.PriceIn = item.PriceIn;
			od.PriceOut = whPro.GetPriceOut(item);
			od.VATValue = item.VATValue;
			od.CurrencyID = 1;
			od.CurrencyRate = 1;
			od.Currency = "";
            od.IsRecipe = item.IsRecipe;
            od.FixedPrice = item.PriceOut2;
			od.IsFixedPrice = (item.Type == GoodType.WithFixedPrice);

			// A table holding one row whose GoodID is 0 is treated as a blank placeholder and
			// overwritten; for example, the first good replaces it and the count stays 1, then the
			// next good is appended, making 2. Every overload keeps this rule.
			if (whPro.refund.OperationTable.Rows.Count == 1 && (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.refund.ModifyOperationRow(0, od);
			}
			else
			{
				whPro.refund.AddOperationRow(od);
			}
		}

		protected override void AddRow(TGood item, double qtty, double price)
		{
			Telbebex.Operations.OperationData od = new Telbebex.Operations.OperationData();
			od.GoodID = item.ID;
			od.Code = item.Code;
			od.Barcode1 = item.BarCode1;
			od.Catalog1 = item.Catalog1;
			od.Name = item.Name;
			od.Measure = item.Measure1;
			od.Ratio = 1;
			od.Quantity = qtty;
			od.Discount = partner.Discount;
			od.PriceIn = item.PriceIn;
			od.PriceOut = price;
			od.VATValue = item.VATValue;
			od.CurrencyID = 1;
			od.CurrencyRate = 1;
			od.Currency = "";
            od.IsRecipe = item.IsRecipe;
            od.FixedPrice = item.PriceOut2;
            od.IsFixedPrice = (item.Type == GoodType.WithFixedPrice);

			if (whPro.refund.OperationTable.Rows.Count == 1 && (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.refund.ModifyOperationRow(0, od);
			}
			else
			{
				whPro.refund.AddOperationRow(od);
			}
		}

		/// <summary>
		/// The caller's discount replaces the partner's, so this overload and the longer ones never
		/// read partner.
		/// </summary>
		protected override void AddRow(TGood item, double qtty, double price, double discount)
		{
			Telbebex.Operations.OperationData od = new Telbebex.Operations.OperationData();
			od.GoodID = item.ID;
			od.Code = item.Code;
			od.Barcode1 = item.BarCode1;
			od.Catalog1 = item.Catalog1;
			od.Name = item.Name;
			od.Measure = item.Measure1;
			od.Ratio = 1;
			od.Quantity = qtty;
			od.Discount = discount;
			od.PriceIn = item.PriceIn;
			od.PriceOut = price;
			od.VATValue = item.VATValue;
			od.CurrencyID = 1;
			od.CurrencyRate = 1;
			od.Currency = "";
			od.IsRecipe = item.IsRecipe;
            od.FixedPrice = item.PriceOut2;
			od.IsFixedPrice = (item.Type == GoodType.WithFixedPrice);

			if (whPro.refund.OperationTable.Rows.Count == 1 && (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.refund.ModifyOperationRow(0, od);
			}
			else
			{
				whPro.refund.AddOperationRow(od);
			}
		}

		/// <summary>
		/// Purchase price also comes from the caller instead of item.PriceIn.
		/// </summary>
		protected override void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn)
		{
			Telbebex.Operations.OperationData od = new Telbebex.Operations.OperationData();
			od.GoodID = item.ID;
			od.Code = item.Code;
			od.Barcode1 = item.BarCode1;
			od.Catalog1 = item.Catalog1;
			od.Name = item.Name;
			od.Measure = item.Measure1;
			od.Ratio = 1;
			od.Quantity = qtty;
			od.Discount = discount;
			od.PriceIn = priceIn;
			od.PriceOut = priceOut;
			od.VATValue = item.VATValue;
			od.CurrencyID = 1;
			od.CurrencyRate = 1;
			od.Currency = "";
			od.IsRecipe = item.IsRecipe;
            od.FixedPrice = item.PriceOut2;
			od.IsFixedPrice = (item.Type == GoodType.WithFixedPrice);

			if (whPro.refund.OperationTable.Rows.Count == 1 && (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.refund.ModifyOperationRow(0, od);
			}
			else
			{
				whPro.refund.AddOperationRow(od);
			}
		}

		/// <summary>
		/// All prices and VAT come from the caller; item still supplies identity, measure, recipe
		/// flag and fixed price.
		/// </summary>
		protected override void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn, double VATValue)
		{
			Telbebex.Operations.OperationData od = new Telbebex.Operations.OperationData();
			od.GoodID = item.ID;
			od.Code = item.Code;
			od.Barcode1 = item.BarCode1;
			od.Catalog1 = item.Catalog1;
			od.Name = item.Name;
			od.Measure = item.Measure1;
			od.Ratio = 1;
			od.Quantity = qtty;
			od.Discount = discount;
			od.PriceIn = priceIn;
			od.PriceOut = priceOut;
			od.VATValue = VATValue;
			od.CurrencyID = 1;
			od.CurrencyRate = 1;
			od.Currency = "";
			od.IsRecipe = item.IsRecipe;
            od.FixedPrice = item.PriceOut2;
			od.IsFixedPrice = (item.Type == GoodType.WithFixedPrice);

			if (whPro.refund.OperationTable.Rows.Count == 1 && (int)whPro.refund.OperationTable.Rows[0]["GoodID"] == 0)
			{
				whPro.refund.ModifyOperationRow(0, od);
			}
			else
			{
				whPro.refund.AddOperationRow(od);
			}
		}

		public override bool Save()
		{
			try
			{
				hasErrorInfo = false;
				// On failure nothing is numbered or saved, and hasErrorInfo is set so InvalidData
				// exposes the details.
				if (whPro.refund.Validate())
				{
					// The number is fetched and assigned before InitPayment, which receives the
					// same number.
					int docNumber = whPro.refund.GetSupposedNextAcct();
					whPro.refund.DocNumber = docNumber;
					if (whPro.refund.Options.HasPayment)
					{
                        whPro.refund.InitPayment(true, docNumber);
						// The last payment row takes the whole SumToPay as part cash. For example, a
						// refund summing 42.50 puts 42.50 there.
						int iLast = whPro.refund.Payment.PaymentTable.Rows.Count - 1;
						whPro.refund.Payment.PaymentTable.Rows[iLast]["Qtty"] = whPro.refund.SumToPay;
						whPro.refund.Payment.PaymentTable.Rows[iLast]["Type"] = (int)TPaymentType.PART_CASH;
					}

					// A false result from the refund's own Save is not logged and gives false
					// below.
					if (whPro.refund.Save())
					{
						return true;
					}
				}
				else
				{
                    JalreTia.Managers.Logger.RegisterMessage(this, GlobalData.TranslateManager.Localize("IncompatibleDatabaseSettings"));
                    hasErrorInfo = true;
				}
			}
			catch (Exception ex)
			{
				JalreTia.Managers.Logger.RegisterMessage(this, ex);
			}
			// Concurrency and all other exceptions end here, written to the log. The caller gets
			// false.
			return false;
		}

		public override void Clear()
		{
			// Only the refund's rows are cleared; partner and obj keep the values from Init.
			whPro.refund.ClearOperation();
		}
	}
}

using System;
using System.Data;

using Telbebex.Common.CommonModule;
using Telbebex.Nomenclatures;
using Telbebex.Operations;
using Warehouse.ObviZaSynchronization;

namespace JalreTia.Operations
{
	/// <summary>
	/// A warehouse document that a device server fills with goods by code or ID and saves. Each kind keeps
	/// its document in its own field of whPro (baseOperation). The members below work on baseOperation the
	/// way RefundOperation does; RefundOperation and WriteOffOperation replace them with their own.
	/// </summary>
	public abstract class WarehouseProOperation
	{
		public WarehousePro whPro;
		/// <summary>Set only when the last Save failed validation.</summary>
		protected bool hasErrorInfo;

		private TPartner partner;
		private TObject obj;

		public abstract operations baseOperation { get; }

		public virtual TInvalidData? InvalidData
		{
			get
			{
				if (hasErrorInfo)
					return baseOperation.InvalidData;
				else
					return null;
			}
		}

		/// <summary>The rows of goods; the placeholder row of a cleared document is none.</summary>
		public int RowCount
		{
			get
			{
				DataRowCollection rows = baseOperation.OperationTable.Rows;
				return rows.Count == 1 && (int)rows[0]["GoodID"] == 0 ? 0 : rows.Count;
			}
		}

		/// <summary>The number the last Save used.</summary>
		public int DocNumber
		{
			get { return baseOperation.DocNumber; }
		}

		public DateTime DocDate
		{
			set { baseOperation.DocDate = value; }
		}

		public string Note
		{
			set { baseOperation.Note = value; }
		}

		/// <summary>
		/// As RefundOperation.Init, for the document in baseOperation. Returns false without changing any
		/// state if no document object exists.
		/// </summary>
		protected bool InitDocument(TPartner Partner, TObject Obj)
		{
			if (baseOperation == null)
				return false;

			partner = Partner;
			obj = Obj;

			baseOperation.ClearOperation();
			baseOperation.OperatorID = whPro.activeUser.ID;
			baseOperation.PartnerID = partner.ID;
			baseOperation.ObjectID = obj.ID;

			whPro.SetDisplayPriceOut(ref partner, ref obj);
			baseOperation.PriceGroupToUpdate = whPro.goods.DisplayPriceOut;

			return true;
		}

		/// <summary>Adds a row of the good with this ID; false, and no row, when no good has it.</summary>
		public bool AddByID(int id, double qtty, double price)
		{
			if (whPro.goods.Find(id) != INomenclature.SearchResultsType.Exact)
				return false;
			AddRow(whPro.goods.Good, qtty, price);
			return true;
		}

		public bool AddByID(int id, double qtty, double price, double discount)
		{
			if (whPro.goods.Find(id) != INomenclature.SearchResultsType.Exact)
				return false;
			AddRow(whPro.goods.Good, qtty, price, discount);
			return true;
		}

		/// <summary>Adds a row of the good with this code; false, and no row, when no good has it.</summary>
		public bool AddByCode(string code, double qtty, double price, double discount)
		{
			if (whPro.goods.Find(code) != INomenclature.SearchResultsType.Exact)
				return false;
			AddRow(whPro.goods.Good, qtty, price, discount);
			return true;
		}

		public void DeleteRow(int row)
		{
			baseOperation.OperationTable.Rows.RemoveAt(row);
		}

		// Without a price, the partner's price group gives it; without a discount, the partner's discount.
		protected virtual void AddRow(TGood item, double qtty)
		{
			AddRow(item, qtty, whPro.GetPriceOut(item), partner.Discount, item.PriceIn, item.VATValue);
		}

		protected virtual void AddRow(TGood item, double qtty, double price)
		{
			AddRow(item, qtty, price, partner.Discount, item.PriceIn, item.VATValue);
		}

		protected virtual void AddRow(TGood item, double qtty, double price, double discount)
		{
			AddRow(item, qtty, price, discount, item.PriceIn, item.VATValue);
		}

		protected virtual void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn)
		{
			AddRow(item, qtty, priceOut, discount, priceIn, item.VATValue);
		}

		protected virtual void AddRow(TGood item, double qtty, double priceOut, double discount, double priceIn, double VATValue)
		{
			OperationData od = new OperationData();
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

			// The placeholder row of a cleared document is overwritten by the first good.
			if (baseOperation.OperationTable.Rows.Count == 1 && (int)baseOperation.OperationTable.Rows[0]["GoodID"] == 0)
				baseOperation.ModifyOperationRow(0, od);
			else
				baseOperation.AddOperationRow(od);
		}

		/// <summary>As RefundOperation.Save: false when validation fails or saving throws.</summary>
		public virtual bool Save()
		{
			try
			{
				hasErrorInfo = false;
				if (baseOperation.Validate())
				{
					int docNumber = baseOperation.GetSupposedNextAcct();
					baseOperation.DocNumber = docNumber;
					if (baseOperation.Options.HasPayment)
					{
						baseOperation.InitPayment(true, docNumber);
						int iLast = baseOperation.Payment.PaymentTable.Rows.Count - 1;
						baseOperation.Payment.PaymentTable.Rows[iLast]["Qtty"] = baseOperation.SumToPay;
						baseOperation.Payment.PaymentTable.Rows[iLast]["Type"] = (int)TPaymentType.PART_CASH;
					}

					if (baseOperation.Save())
						return true;
				}
				else
				{
					hasErrorInfo = true;
					JalreTia.Managers.Logger.RegisterMessage(this, GlobalData.TranslateManager.Localize("IncompatibleDatabaseSettings"));
				}
			}
			catch (Exception ex)
			{
				JalreTia.Managers.Logger.RegisterMessage(this, ex);
			}
			return false;
		}

		public virtual void Clear()
		{
			baseOperation.ClearOperation();
		}
	}
}

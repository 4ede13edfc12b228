using Telbebex.Common.CommonModule;
using Telbebex.Operations;
using Warehouse.ObviZaSynchronization;

namespace JalreTia.Operations
{
	/// <summary>
	/// Builds sale documents on whPro.sale, as RefundOperation does refunds. Init must succeed before
	/// any AddRow.
	/// </summary>
	public class SaleOperation : WarehouseProOperation
	{
		public override operations baseOperation
		{
			get { return whPro.sale; }
		}

		public SaleOperation(WarehousePro WhProInstance)
		{
			whPro = WhProInstance;
			// Every new instance replaces whPro.sale.
			whPro.sale = new Sale(whPro.dbApp, whPro.dbApp, whPro.config);
		}

		public bool Init(TPartner Partner, TObject Obj)
		{
			return InitDocument(Partner, Obj);
		}
	}
}

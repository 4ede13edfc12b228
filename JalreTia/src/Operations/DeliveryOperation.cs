using Telbebex.Common.CommonModule;
using Telbebex.Operations;
using Warehouse.ObviZaSynchronization;

namespace JalreTia.Operations
{
	/// <summary>
	/// Builds delivery documents on whPro.delivery, as RefundOperation does refunds. Init must succeed before
	/// any AddRow.
	/// </summary>
	public class DeliveryOperation : WarehouseProOperation
	{
		public override operations baseOperation
		{
			get { return whPro.delivery; }
		}

		public DeliveryOperation(WarehousePro WhProInstance)
		{
			whPro = WhProInstance;
			// Every new instance replaces whPro.delivery.
			whPro.delivery = new Delivery(whPro.dbApp, whPro.dbApp, whPro.config);
		}

		public bool Init(TPartner Partner, TObject Obj)
		{
			return InitDocument(Partner, Obj);
		}
	}
}

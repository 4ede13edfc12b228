using Telbebex.Common.CommonModule;
using Telbebex.Operations;
using Warehouse.ObviZaSynchronization;

namespace JalreTia.Operations
{
	/// <summary>
	/// Builds waste documents on whPro.waste, as RefundOperation does refunds. Init must succeed before
	/// any AddRow.
	/// </summary>
	public class WasteOperation : WarehouseProOperation
	{
		public override operations baseOperation
		{
			get { return whPro.waste; }
		}

		public WasteOperation(WarehousePro WhProInstance)
		{
			whPro = WhProInstance;
			// Every new instance replaces whPro.waste.
			whPro.waste = new Waste(whPro.dbApp, whPro.dbApp, whPro.config);
		}

		public bool Init(TPartner Partner, TObject Obj)
		{
			return InitDocument(Partner, Obj);
		}
	}
}

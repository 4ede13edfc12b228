namespace JalreTia
{
	/// <summary>
	/// The ways a device server talks to its device. ServerSectionConfig shows an interface group
	/// of settings only when its category equals the chosen value's name (Serial, Network, HTTP,
	/// SFTP).
	/// </summary>
	public enum Interfaces { Serial, Network, Driver, File, HTTP, SFTP, USBHook, WinHook }

	/// <summary>
	/// Serial line speeds; each value is the speed in bits per second.
	/// </summary>
	public enum BaudRates
	{
		bps1200 = 1200, bps2400 = 2400, bps4800 = 4800, bps9600 = 9600, bps14400 = 14400,
		bps19200 = 19200, bps38400 = 38400, bps57600 = 57600, bps115200 = 115200
	}

	/// <summary>
	/// When a server sends or collects its data.
	/// </summary>
	public enum StartTypes { WithServerStart, Cycle, EveryDayAtExactTime, ExactDateTime, DoNotStart }

	public enum SymbolFilterTypes { None, Numeric, AlphaNumeric, Alpha, PrintableCharacters }

	public enum ServerActiveState
	{
		Stop, Init, InitConnection, ReadyToWork, FullFunctionality, WaitingForAnswer, RespondReceived,
		SendingData, ReceivingData, AnswerTimeOut, NO_RESPONSE, LicenceDied
	}

	/// <summary>
	/// Warehouse document types.
	/// </summary>
	public enum MIOperation
	{
		Sale, SaleInvoice, SaleOperationInvoice, Income, Delivery, Writeoff, Move, Assembling, Dismantling,
		ActualQttyRevision, PriceChange, Preorder, Reservation, Order, Restitution, PreorderDelivery,
		ReestrDocument, AccountingDocument, ReconciliationAct, Acceptance, Invoice, Waybill, WaybillCar, Bid,
		Contract, ProductionTask, SupplyPlan, SaleBack, InvoicePI, Assistant, PharmacyDeliveryInternal,
		ServiceRevision, ClientOrder, CashInflow, CashOutflow, GeneralLedger, Prihodnaya, Rashodnaya,
		ErrorCorrection, ErrorCorrectionStatement
	}

	public enum FileTypes { XML, CSV, DBF }

	/// <summary>
	/// The goods' main unit (Measure1) or consumer unit (Measure2).
	/// </summary>
	public enum GoodsUnits { Basic, Consumer }

	public enum MIPrices { PriceOut2 }

	public enum Usability { AllProducts }

	/// <summary>
	/// The warehouse field that identifies a good, a partner, or holds the units' coefficient.
	/// </summary>
	public enum GoodIDFields { Code }

	public enum PartnerIDFields { Code }

	public enum KIDFields { Ratio }
}

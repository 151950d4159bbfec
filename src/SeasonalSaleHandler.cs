/// <summary>
/// The rules of a season's sale (SalesHandler makes the handler named in the season's definition): the sale offers
/// the credits of its store package. A season may add to the purchase of its sale, or to a failed one.
/// </summary>
public class SeasonalSaleHandler
{
	public SaleType saleType { get; private set; }

	public void Init(SeasonalSaleDefinition seasonal)
	{
		saleType = seasonal.type;
	}

	public virtual void ProcessCurrentSale(ref Sale sale)
	{
		sale.amount = PackagesManager.GetCreditsAmountByIndex(SalesHandler.CREDITS, sale.packageIndex);
	}

	public virtual void ProcessPurchase(ref PurchaseModel purchase)
	{
	}

	public virtual void HandlePurchaseFailed(ref PurchaseModel failedPurchase)
	{
	}
}

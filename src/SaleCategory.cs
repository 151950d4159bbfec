/// <summary>The kinds of sale SalesHandler draws from when it makes a new sale.</summary>
public enum SaleCategory
{
	Sale,
	TimedSale,
	Reminder,
	Subscription,
}

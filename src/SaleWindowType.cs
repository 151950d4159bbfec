/// <summary>
/// The look of a sale's window: one of the five styles 0 to 4, for which SaleWindowManager holds a
/// window each, or None for a sale shown in the plain window.
/// </summary>
public enum SaleWindowType
{
	None = -1,
	SpecialDeliverySale = 4,
}

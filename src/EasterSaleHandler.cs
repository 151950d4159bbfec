/// <summary>The Easter sale, on the seasonal sale's rules.</summary>
public class EasterSaleHandler : SeasonalSaleHandler
{
}

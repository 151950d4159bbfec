/// <summary>The St. Patrick's Day sale, on the seasonal sale's rules.</summary>
public class StPatrickSaleHandler : SeasonalSaleHandler
{
}

/// <summary>What a purchase carries out besides giving its package: Process_Sale for one made from a sale window.</summary>
public enum PurchaseCommands
{
	Process_Sale,
}

/// <summary>What the store sells.</summary>
public enum Consumable
{
	credits,
}

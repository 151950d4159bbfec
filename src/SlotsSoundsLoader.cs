/// <summary>Marks that the game's sounds (SlotsSounds) are loaded into the scene.</summary>
public class SlotsSoundsLoader : MonoSingleton<SlotsSoundsLoader>
{
}

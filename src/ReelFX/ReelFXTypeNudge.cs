/*
 * Names an effect kind that adds no members to ReelFXEffect.
 */
namespace ReelFX
{
	public class ReelFXTypeNudge : ReelFXEffect
	{
	}
}

/// <summary>Marks that the launch overlay (TransitionUI) is loaded into the scene.</summary>
public class TransitionUILoader : MonoSingleton<TransitionUILoader>
{
}

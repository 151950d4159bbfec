/// <summary>The lobby's indicator that a secret gift waits.</summary>
public class SecretGiftIndicator : MonoSingleton<SecretGiftIndicator>
{
}

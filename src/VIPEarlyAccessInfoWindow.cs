/// <summary>The window that tells a player below the VIP level about a machine in VIP early access.</summary>
public class VIPEarlyAccessInfoWindow : ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>
{
	public UISprite borderColor;
	public UISprite machineSprite;
	public UISprite logoSprite;
}

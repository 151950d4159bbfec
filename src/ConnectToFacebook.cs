/*
 * Hides its own button whenever it is enabled, the app pauses or resumes, or a login completes,
 * unless Facebook's available task is still login; clicking it in that state records the Facebook
 * pause intent and starts that task.
 */
using UnityEngine;
public class ConnectToFacebook : MonoSingleton<ConnectToFacebook>
{
	private void OnEnable()
	{
		DisableButton();
	}

	private void OnApplicationPause(bool pause)
	{
		DisableButton();
	}

	private void OnClick()
	{
		if (FacebookPlugin.AvailableTask == FacebookPlugin.TASK_LOGIN)
		{
			TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Facebook;
			FacebookPlugin.PerformTask();
		}
	}

	public void DisableButton()
	{
		if (FacebookPlugin.AvailableTask != FacebookPlugin.TASK_LOGIN)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	public static void OnCompleteLogin()
	{
		if (MonoSingleton<ConnectToFacebook>.Instance != null)
		{
			MonoSingleton<ConnectToFacebook>.Instance.DisableButton();
		}
	}
}

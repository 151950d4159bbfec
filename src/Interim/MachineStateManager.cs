// Interim: the members of MachineStateManager (MachineStateManager.cs, the lobby issue) that the login bonus and the daily goals call,
// until that file builds; this file goes then. It builds no machines, so the goals load a machine directly.
public class MachineStateManager : MonoSingleton<MachineStateManager>
{
	bool allowMachineLaunching = true;

	public bool MachinesCreated
	{
		get { return false; }
	}

	public bool isMachineLaunchingAllowed
	{
		get { return allowMachineLaunching; }
	}

	public void AllowMachineLaunching(bool state)
	{
		allowMachineLaunching = state;
	}

	public void HandleUnlockedMachineClicked(string machineName)
	{
	}
}

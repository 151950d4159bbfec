/// <summary>
/// The legacy lobby, in stages of machines, of the games that have no MachineStateManager. This game's lobby has
/// one, so it has no stages: there is nothing to set up or show.
/// </summary>
public class StageHandler : MonoSingleton<StageHandler>
{
	public void InitializeMenu()
	{
	}

	public int GetStageIndexFromLevel(int playerLevel)
	{
		return 0;
	}

	public void ShowStage(int stageIndex, bool animate)
	{
	}

	public void UpdateMenuItems(bool previous)
	{
	}
}

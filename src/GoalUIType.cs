/// <summary>How a daily goal is offered: as text only, or with a button of its kind.</summary>
public enum GoalUIType
{
	Text,
	DefaultButton,
	MachineButton,
	StoreButton,
	FacebookButton,
	TwitterButton
}

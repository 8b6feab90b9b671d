/*
 * Kinds of action a UI event can ask the handler to run.
 */
namespace jalriNor.UI
{

	/**
	 * UI行为类型
	 * 
	 */
	public enum UIAction
	{
		Custom,
		ShowPanel,
		HidePanel,
		ShowPopup,
		HidePopup,
		OpenScene
	}
}

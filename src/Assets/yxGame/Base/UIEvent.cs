/*
 * Component holding a UI action and its value, which DoAction passes, along with itself, to the
 * UIActionHandler singleton.
 */
using UnityEngine;

namespace jalriNor.UI
{
	public class UIEvent:MonoBehaviour {

		/**
		 * UI行为类型
		 * 
		 */
		public UIAction uiAction;

		/**
		 * 需要动作赋予的值，如果没有则全为空
		 * 
		 */
		public string actionValue;

		/**
		 * 执行动作方法
		 * 
		 */
		public void DoAction() {
			// Reading Instance creates the handler object if the scene lacks one.
			UIActionHandler.Instance.HandleAction(uiAction, actionValue, this);
		}

	}
}

/*
 * Turns a UI button's click into one action on the nearest BarricadeUI up the hierarchy, picking
 * the action from the inputType set on the button.
 */
using UnityEngine;




public class BarricadeUIGenericInputHandler : MonoBehaviour {
	
	/// <summary>
	/// Each value other than UNDEFINED maps to one BarricadeUI method in OnClick.
	/// </summary>
	public enum InputType {
		UNDEFINED,
		
		DONE_SELECTED,
		CLEAR_SELECTED,
		OFFENSIVE_SELECTED,
		DEFENSIVE_SELECTED,
		SMALL_SELECTED,
		MEDIUM_SELECTED,
		LARGE_SELECTED,
		SENTRY_LEFT_SELECTED,
		SENTRY_RIGHT_SELECTED,
	}
	
	public BarricadeUIGenericInputHandler.InputType inputType;
	
	/// <summary>
	/// The BarricadeUI is looked up on every click instead of being cached, so the button works
	/// under whatever panel it is parented to; GetComponentInParent also checks this object itself.
	/// </summary>
	void OnClick() {
		BarricadeUI BarricadeUI = GetComponentInParent<BarricadeUI>();
		
		switch (inputType) {
			case BarricadeUIGenericInputHandler.InputType.DONE_SELECTED:
				BarricadeUI.DonePressed();
				break;
			case BarricadeUIGenericInputHandler.InputType.CLEAR_SELECTED:
				BarricadeUI.ClearSelection();
				break;
			case BarricadeUIGenericInputHandler.InputType.OFFENSIVE_SELECTED:
				BarricadeUI.SetAsOffensive();
				break;
			case BarricadeUIGenericInputHandler.InputType.DEFENSIVE_SELECTED:
				BarricadeUI.SetAsDefensive();
				break;
			case BarricadeUIGenericInputHandler.InputType.SMALL_SELECTED:
				BarricadeUI.TryAndBuySmallBarricade();
				break;
			case BarricadeUIGenericInputHandler.InputType.MEDIUM_SELECTED:
				BarricadeUI.TryAndBuyMediumBarricade();
				break;
			case BarricadeUIGenericInputHandler.InputType.LARGE_SELECTED:
				BarricadeUI.TryAndBuyLargeBarricade();
				break;
			case BarricadeUIGenericInputHandler.InputType.SENTRY_LEFT_SELECTED:
				BarricadeUI.TryAndBuyLeftSentry();
				break;
			case BarricadeUIGenericInputHandler.InputType.SENTRY_RIGHT_SELECTED:
				BarricadeUI.TryAndBuyRightSentry();
				break;
			// UNDEFINED and any value not listed above end up here and only log a warning.
			default:
				Debug.LogWarning("no handler for input type " + inputType);
				break;
		}
	}
	
}

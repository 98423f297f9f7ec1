/*
 * Shows a two-choice dialog and reacts to the player's pick. DoAction works out the prompt and
 * both labels, then passes them to DialogChoiceMenu along with onChoiceOne and onChoiceTwo as
 * callbacks. Each callback can send a named message to LevelScript and can force-fire a trigger.
 * Unlike most actions here, DoAction does not call Use on the trigger.
 */
using UnityEngine;

public class TriggerActionTwoChoiceDialog : GenericTriggerAction {
	
	[Tooltip("Trigger to call forceTrigger on when choice one was picked (optional)")]
	public TriggerBase forceTriggerOnChoiceOne;
	[Tooltip("Trigger to call forceTrigger on when choice two was picked (optional)")]
	public TriggerBase forceTriggerOnChoiceTwo;
	
	public string textDefault = "default english";
    public string textDefaultLocalizationKey = string.Empty;
	
    public string choiceOneTextDefault = "choice 1";
    public string choiceOneLocalizationKey = string.Empty;
	
    public string choiceTwoTextDefault = "choice 2";
    public string choiceTwoLocalizationKey = string.Empty;
	
	[Tooltip("Method name of LevelScript to call when choice one was picked (optional)")]
	public string onChoiceOneCallback = string.Empty;
	[Tooltip("Method name of LevelScript to call when choice two was picked (optional)")]
	public string onChoiceTwoCallback = string.Empty;
	
	
	public void Start(){ }
	
	public override void DoAction(TriggerBase b)
	{
		// The default text stays in place when the key is empty or not found in LocalizationData.
		// Localized text replaces it only when the key is set and present.
		string choiceDefault = textDefault;
		//if key provided, overwrite with present localized data
        if (textDefaultLocalizationKey != string.Empty && LocalizationData.HasKey(textDefaultLocalizationKey))
            choiceDefault = LocalizationData.GetData(textDefaultLocalizationKey);
		
		string choice1 = choiceOneTextDefault;
		if (choiceOneLocalizationKey != string.Empty && LocalizationData.HasKey(choiceOneLocalizationKey))
			choice1 = LocalizationData.GetData(choiceOneLocalizationKey);
		
		
		string choice2 = choiceTwoTextDefault;
		if (choiceTwoLocalizationKey != string.Empty && LocalizationData.HasKey(choiceTwoLocalizationKey))
			choice2 = LocalizationData.GetData(choiceTwoLocalizationKey);
			
		InstancedMonoBehaviour<DialogChoiceMenu>.Instance.DiaplyChoice(
			choiceDefault, choice1, choice2,
			new System.Action(this.onChoiceOne),
			new System.Action(this.onChoiceTwo)
		);
	}
	
	public void onChoiceOne()
	{
		// The LevelScript message is sent before the forced trigger fires. With
		// DontRequireReceiver, a method name that does not exist is silently ignored.
		if (onChoiceOneCallback != string.Empty)
			InstancedMonoBehaviour<LevelScript>.Instance.SendMessage(onChoiceOneCallback, SendMessageOptions.DontRequireReceiver);
		
		// ForceTrigger runs the target's non-blocked actions for its current stage. It skips the
		// lock and UI checks that Trigger makes.
		if (forceTriggerOnChoiceOne)
			forceTriggerOnChoiceOne.ForceTrigger();
	}
	
	public void onChoiceTwo()
	{
		if (onChoiceTwoCallback != string.Empty)
			InstancedMonoBehaviour<LevelScript>.Instance.SendMessage(onChoiceTwoCallback, SendMessageOptions.DontRequireReceiver);
		
		if (forceTriggerOnChoiceTwo)
			forceTriggerOnChoiceTwo.ForceTrigger();
	}
}

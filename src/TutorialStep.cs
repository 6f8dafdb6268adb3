/*
 * Runs one tutorial step through the available, activated and completed stages, each guarded by
 * its flag in TutorialStepData so it happens once. MakeAvailable waits on a start condition, given
 * either as a GameAction object or as JSON; with neither, it activates at once. Activate applies
 * the step's pause, input and collision settings, then waits the same way on a start command, or
 * completes straight away. Complete raises eventComplete, which Tutorial uses to advance to the
 * next step.
 */
using UnityEngine;

using System;
using JsonFx.Json;

[System.Serializable]
public class TutorialStepData
{
	/// <summary>
	/// Each flag is set before its event fires, so repeat calls to the matching method do nothing.
	/// </summary>
	public bool		available;
	public bool		activated;
	public bool		completed;
	
	public	bool			enabled			= true;
	public	bool			enableInput		= true;
	public	bool			pauseGameplayLogic;
	public	bool			inputCollision;
	public 	GlobalReferences.InputControllerType	inputType;

	public 	string			name;
	public	GameAction		condition_start;
	public	GameAction		command_start;
	/// <summary>
	/// The JSON is used only when the matching GameAction field is null and the string is
	/// non-empty. It is deserialized into a new GameAction each time it is used.
	/// </summary>
	public	string			condition_json		= string.Empty;
	public	string			command_json		= string.Empty;
}

[System.Serializable]
public class TutorialStep : MonoBehaviour 
{
	public	TutorialStepData	tutorialStepData;

	public event EventAvailable_EventHandler	eventAvailable;
	public event EventActivated_EventHandler	eventActivated;
	public event EventComplete_EventHandler	eventComplete;
	
	public delegate void EventAvailable_EventHandler(TutorialStep tutorialStep);
	public delegate void EventActivated_EventHandler(TutorialStep tutorialStep);
	public delegate void EventComplete_EventHandler(TutorialStep tutorialStep);
	
	public virtual void MakeAvailable()
	{
		if (!tutorialStepData.available)
		{
			tutorialStepData.available = true;
			if (eventAvailable != null)
			{
				eventAvailable(this);
			}
			if (tutorialStepData.condition_start != null)
			{
				Util.Instance.DebugLog("Tutorial Step Start Condition Initialized: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
				tutorialStepData.condition_start.eventComplete	+= cbConditionComplete;
				tutorialStepData.condition_start.Initialize();
			}
			else if (tutorialStepData.condition_json != string.Empty)
			{
				// No field holds the deserialized action, so cbConditionComplete unsubscribes
				// through its gameAction argument.
				GameAction condition = JsonReader.Deserialize<GameAction>(tutorialStepData.condition_json);
				condition.eventComplete	+= cbConditionComplete;
				condition.Initialize();
			}
			else
			{
				Util.Instance.DebugLog("Tutorial Step NO START CONDITION, ACTIVATE STEP: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
				Activate();
			}
		}
	}

	private void cbConditionComplete(GameAction gameAction)
	{
		gameAction.eventComplete	-= cbConditionComplete;
		
		Activate();
	}

	public virtual void Activate()
	{
		if (!tutorialStepData.activated)
		{
			tutorialStepData.activated = true;
			if (eventActivated != null)
			{
				eventActivated(this);
			}
			
			// Neither Complete nor Cleanup undoes these settings; they remain until another step's
			// Activate sets them again.
			GameDataController.Instance.PauseGameSession(tutorialStepData.pauseGameplayLogic);
			GameInput_Controller.Instance.EnableInput(tutorialStepData.inputType, tutorialStepData.enableInput);
			GameInput_Controller.Instance.EnableCollisionPlane(tutorialStepData.inputCollision);
			
			Util.Instance.DebugLog("Tutorial current step Activated: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
			if (tutorialStepData.command_start != null)
			{
				Util.Instance.DebugLog("Tutorial current step COMMAND START INITIALIZED: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
				tutorialStepData.command_start.eventComplete	+= cbCommandComplete;
				tutorialStepData.command_start.Initialize();
			}
			else if (tutorialStepData.command_json != string.Empty)
			{
				GameAction command = JsonReader.Deserialize<GameAction>(tutorialStepData.command_json);
				command.eventComplete	+= cbCommandComplete;
				command.Initialize();
			}
			else
			{
				Util.Instance.DebugLog("Tutorial Step NO START COMMAND, STEP COMPLETED: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
				Complete();
			}
		}
	}

	private void cbCommandComplete(GameAction gameAction)
	{
		gameAction.eventComplete	-= cbCommandComplete;
		
		Complete();
	}

	/// <summary>
	/// forceComplete raises eventComplete again even on a step that is already completed;
	/// Tutorial.SkipTutorial unsubscribes before using it.
	/// </summary>
	public virtual void Complete(bool forceComplete = false)
	{
		if (!tutorialStepData.completed || forceComplete)
		{
			tutorialStepData.completed = true;
			if (eventComplete != null)
			{
				eventComplete(this);
			}
		}
	}
	
	/// <summary>
	/// Only the subscribers are dropped; the available, activated and completed flags keep their
	/// values.
	/// </summary>
	public virtual void Cleanup()
	{
		eventAvailable		= null;
		eventActivated		= null;
		eventComplete		= null;
	}
}

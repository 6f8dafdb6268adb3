/*
 * Drives a tutorial as an ordered list of steps. Initialize drops disabled steps and marks the
 * tutorial available either at once or when its condition game action completes. Activate then
 * walks the steps one at a time: each step's eventComplete is hooked to cbStepForwrad, which
 * advances to the next step. When the index runs past the list, Complete reports the end to
 * analytics, pops the UI menu page and raises eventComplete. Progress lives in the tutorialData
 * flags (initialized, available, activated, completed) plus stepIndex and currentStep, and Cleanup
 * resets most of them.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[System.Serializable]
public class Tutorial : MonoBehaviour 
{
	/// <summary>
	/// A value of -1 means no step has been chosen yet; FindNextStep turns any negative index into
	/// 0 instead of incrementing it.
	/// </summary>
	[NonSerialized]	public	int			stepIndex = -1;
	[NonSerialized]	public	TutorialStep currentStep;
	public	TutorialData	tutorialData;
	public 	List<TutorialStep> tutorialSteps;
	
	public event EventInitialized_EventHandler eventInitialized;
	public event EventAvailable_EventHandler eventAvailable;
	public event EventComplete_EventHandler eventComplete;

	public delegate void EventInitialized_EventHandler(	Tutorial tutorial);
	public delegate void EventAvailable_EventHandler(		Tutorial tutorial);
	public delegate void EventComplete_EventHandler(		Tutorial tutorial);

	public virtual void  Initialize()
	{
		if (!tutorialData.initialized)
		{
			Util.Instance.DebugLog("Tutorial intitialized: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
			tutorialData.initialized = true;
			// Removing at i and then decrementing i keeps the scan from skipping the element that
			// slides into slot i, and Count-1 is re-read on each pass, so the bound shrinks with
			// the list. Example: [A disabled, B, End] removes A, i goes back to 0, B is checked,
			// and the loop stops before End.
			for (int i = 0; i<tutorialSteps.Count-1; i++)//-1 to leave "tutorial complete" step
			{
				TutorialStep tutorialStep = tutorialSteps[i];
				if (!tutorialStep.tutorialStepData.enabled)
				{
					tutorialSteps.RemoveAt(i);
					i--;
				}
			}
			if (eventInitialized != null)
			{
				eventInitialized(this);
			}
			// The handler is subscribed before Initialize, so a completion raised during
			// Initialize still reaches it.
			if (tutorialData.condition_game_event == null)
			{
				tutorialData.available = true;
				if (eventAvailable != null)
				{
					eventAvailable(this);
				}
			}
			else
			{
				tutorialData.condition_game_event.eventComplete	+= cbAvailableConditionComplete;
				tutorialData.condition_game_event.Initialize();
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes itself so that a later completion of the same condition does not raise
	/// eventAvailable again.
	/// </summary>
	public virtual void cbAvailableConditionComplete(GameAction gameAction)
	{
		tutorialData.condition_game_event.eventComplete	-= cbAvailableConditionComplete;
		
		tutorialData.available = true;
		if (eventAvailable != null)
		{
			eventAvailable(this);
		}
	}

	/// <summary>
	/// A condition that is already initialized, for example by Initialize, is left alone here, and
	/// availability then depends on cbAvailableConditionComplete.
	/// </summary>
	public virtual void MakeAvailable()
	{
		if (!tutorialData.available)
		{
			if (tutorialData.condition_game_event != null)
			{
				if (!tutorialData.condition_game_event.initialized)
				{
					tutorialData.condition_game_event.eventComplete	+= cbActivateTutorialConditionComplete;
					tutorialData.condition_game_event.Initialize();
				}
			}
			else
			{
				tutorialData.available = true;
				if (eventAvailable != null)
				{
					eventAvailable(this);
				}
			}
		}
	}
	
	private void cbActivateTutorialConditionComplete(GameAction action)
	{
		tutorialData.available = true;
		if (eventAvailable != null)
		{
			eventAvailable(this);
		}
	}

	public virtual void Activate()
	{
		if (tutorialData.available && !tutorialData.activated)
		{
			Util.Instance.DebugLog("Tutorial activated: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
			tutorialData.activated = true;
			Analytics_Controller.Instance.OnTutorialEvent(UserAccount_Controller.Instance.controllerData.user, tutorialData.name, "Start");
			
			// Starts one below startStep so that FindNextStep's increment lands on it. Example:
			// startStep 3 gives 2, which becomes 3. startStep 0 gives -1, which FindNextStep maps
			// to 0.
			stepIndex		= tutorialData.startStep-1;
			currentStep		= null; 
			// currentStep is null here, so no cleanup runs and the chain starts from FindNextStep.
			cbStepForwrad(currentStep);
		}
	}

	/// <summary>
	/// The argument is ignored and currentStep is used instead. Cleanup clears the finished step's
	/// handlers before the next step is hooked and made available.
	/// </summary>
	private void cbStepForwrad(TutorialStep tutorialStep)
	{
		if (currentStep != null)
		{
			currentStep.Cleanup();
		}
		
		FindNextStep();
		
		if (currentStep != null)
		{
			currentStep.eventComplete	+= cbStepForwrad;
			currentStep.MakeAvailable();
		}
		else
		{
			Complete();
		}
	}
	
	private void FindNextStep()
	{
		if (stepIndex<0)
		{
			stepIndex 		= 0;
		}
		else
		{
			stepIndex++;
		}
		if (stepIndex<tutorialSteps.Count)
		{
			// Each step reached is reported as "Step" plus its index. Past the end, currentStep
			// becomes null, which cbStepForwrad treats as the finish.
			Analytics_Controller.Instance.OnTutorialEvent(UserAccount_Controller.Instance.controllerData.user, tutorialData.name, "Step"+stepIndex);
			currentStep 	= tutorialSteps[stepIndex];
		}
		else
		{
			currentStep 	= null;
		}
	}

	/// <summary>
	/// forceComplete re-runs the end logic even if the tutorial is already completed. The completed
	/// flag is set after eventComplete fires, so on the first call handlers still see it as false.
	/// </summary>
	public virtual void Complete(bool forceComplete = false)
	{
		if (!tutorialData.completed || forceComplete)
		{
			Util.Instance.DebugLog("Tutorial COMPLETED: "+gameObject.name, GlobalReferences.DebugLevel.TUTORIAL);
			Analytics_Controller.Instance.OnTutorialEvent(UserAccount_Controller.Instance.controllerData.user, tutorialData.name, "End");
			UIPage_Controller.ins.PopUIPage(GlobalReferences.CameraType.UIMENU_CAMERA);
			CameraController.instance.EnableCamera(GlobalReferences.CameraType.UIMENU_CAMERA, false, false);
			
			if (eventComplete != null)
			{
				eventComplete(this);
			}
			
			tutorialData.completed = true;
		}
	}
	
	/// <summary>
	/// Unsubscribing before Complete(true) keeps the forced completions from advancing the step
	/// chain. completed is set directly, so no End analytics or eventComplete are raised.
	/// </summary>
	public virtual void SkipTutorial()
	{
		for (int i = 0; i<tutorialSteps.Count-1; i++)//-1 to leave "tutorial complete" step
		{
			if (!tutorialSteps[i].tutorialStepData.completed)
			{
				tutorialSteps[i].eventComplete	-= cbStepForwrad;
				tutorialSteps[i].Complete(true);
			}
		}
		tutorialData.completed = true;
	}
	
	/// <summary>
	/// The initialized flag is left set, so a later Initialize call does nothing. eventAvailable
	/// subscribers are kept.
	/// </summary>
	public virtual void Cleanup()
	{
		if (currentStep != null)
		{
			currentStep.eventComplete	-= cbStepForwrad;
		}
		stepIndex			= -1;
		currentStep			= null;
		tutorialData.available		= false;
		tutorialData.activated		= false;
		tutorialData.completed		= false;

		eventInitialized					= null;
		eventComplete						= null;
		
		tutorialSteps.Clear();
	}
}

/*
 * Base for the app's steps: every step shown calls Initialize from Start. Initialize records
 * appStepType as the current app step and raises eventAppStepInitialize, while Complete raises
 * eventAppStepComplete. Each subclass chooses where these base calls fall within its own work.
 */
using UnityEngine;

//-------------------------------------------------
//-------------------------------------------------
public class AppStep : MonoBehaviour 
{
    //-------------------------------------------
    protected virtual void Initialize()
    {
        UnityAppState_Controller.Instance.SetCurrentAppStep( appStepType );
    
        // Both events are null-checked, so a step with no listeners runs Initialize and Complete
        // without raising anything.
        if(eventAppStepInitialize != null )
        {
            eventAppStepInitialize();
        }
    }

    //-------------------------------------------
    protected virtual void Complete()
    {
        if (eventAppStepComplete != null)
        {
            eventAppStepComplete();
        }
    }

    /////////////////////////////////////////////
    #region PUBLIC PROPERTIES 
    public GlobalReferences.AppStepType appStepType;
    #endregion

    /////////////////////////////////////////////
    #region PUBLIC EVENTS 

    //----------------------------------------
    public delegate void AppStepInitialize_EventHandler();
    public event AppStepInitialize_EventHandler eventAppStepInitialize;

    //----------------------------------------
    public delegate void AppStateComplete_EventHandler();
    public event AppStateComplete_EventHandler eventAppStepComplete;

    #endregion
}

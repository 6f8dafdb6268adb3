/*
 * Tracks whether items are unlocked and completed, where an item's dependencies are other Unlock
 * items. Initialize unlocks an item at once if it has no dependencies or they are all complete.
 * Otherwise it subscribes MakeUnlocked to each dependency's eventUpdateDependency. Complete marks
 * an item done, unsubscribes it from its dependencies and raises eventUpdateDependency, so each
 * dependent rechecks its whole list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GlobalReferences;

[Serializable]
public class UnlockData : MonoBehaviour {
	public bool unlocked = false;
	public bool completed = false;

	public int unlock_id = 0;
	public string unlock_name;
	public UnlockType unlock_type;
	public int unlock_type_id = 0;

	public List<Unlock> dependency;
}

[Serializable]
public class Unlock : MonoBehaviour {
	private bool initialized = false;

	public UnlockData unlockData;

	public delegate void EventUnlock_EventHandler( Unlock unlockable );
	public event EventUnlock_EventHandler eventUnlock;
	
	public delegate void EventComplete_EventHandler( Unlock unlockable );
	public event EventComplete_EventHandler eventComplete;
	
	public delegate void EventUpdateDependency_EventHandler();
	public event EventUpdateDependency_EventHandler eventUpdateDependency;

	/// <summary>
	/// Runs its body once per object. Items already unlocked or completed subscribe to nothing.
	/// </summary>
	public virtual void Initialize() {
		if( !initialized ) {
			if( !unlockData.unlocked && !unlockData.completed ) {	
				if( unlockData.dependency.Count > 0 ) {
					if( !AreDependenciesComplete() ) {					
						for( int i=0; i < unlockData.dependency.Count; i++ ) {
							unlockData.dependency[i].eventUpdateDependency += this.MakeUnlocked;
						}
					} else {
						MakeUnlocked();
					}
				} else {
					MakeUnlocked();
				}
			}
			initialized = true;
		}
	}

	public virtual void MakeUnlocked() {		
		if( !unlockData.unlocked && !unlockData.completed ) {
			Util.Instance.DebugLog( "Checking if unlocked: " + gameObject.name, 16 );
			
			// Any single dependency event triggers this check, but it passes only when all
			// dependencies are complete. With A done and B pending, A's event leaves the item
			// locked until B completes.
			if( !AreDependenciesComplete() ) {
				return;
			}
			
			Util.Instance.DebugLog( "Unlock available: " + gameObject.name, 16 );
			unlockData.unlocked = true;

			if( eventUnlock != null ) {
				eventUnlock( this );
			}
		}
	}
	
	/// <summary>
	/// forceComplete lets a locked item complete. A second call does nothing because completed is
	/// already true.
	/// </summary>
	public virtual void Complete( bool forceComplete=false ) {
		if( unlockData.unlocked || forceComplete ) {		
			if( !unlockData.completed ) {
				Util.Instance.DebugLog( "Unlock completed: " + gameObject.name, 16 );
				
				for( int i = 0; i < unlockData.dependency.Count; i++ ) {
					unlockData.dependency[i].eventUpdateDependency -= this.MakeUnlocked;
				}
				
				unlockData.unlocked = true;
				unlockData.completed = true;

				if( eventUpdateDependency != null ) {
					eventUpdateDependency();
				}

				if( eventComplete != null ) {
					eventComplete( this );
				}
			}
		}
	}

	/// <summary>
	/// An empty dependency list counts as complete.
	/// </summary>
	public virtual bool AreDependenciesComplete() {
		for( int i=0; i < unlockData.dependency.Count; i++ ) {
			if( !unlockData.dependency[i].unlockData.completed ) {
				return false;
			}
		}
		
		return true;
	}
}

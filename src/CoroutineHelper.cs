/*
 * Keeps a list of Run objects and calls each one's onGUIaction on every GUI pass until it is
 * aborted, done or has no action. Update then drops finished entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoroutineHelper : MonoBehaviourSingleton<CoroutineHelper> {
	private List<Run> m_OnGUIObjects = new List<Run>();
	
	public int ScheduledOnGUIItems { get { return m_OnGUIObjects.Count; } }
	
	public Run Add(Run aRun) {
		if(aRun != null)
			m_OnGUIObjects.Add(aRun);
		return aRun;
	}

	void OnGUI() {
		for(int i = 0; i < m_OnGUIObjects.Count; ++i) {
			Run lRun = m_OnGUIObjects[i];
			if(!lRun.abort && !lRun.isDone && lRun.onGUIaction != null) {
				lRun.onGUIaction();
			}
			else
				lRun.isDone = true;
		}
	}
	
	void Update() {
		// Walks backwards so that RemoveAt does not shift entries that are still to be checked.
		for(int i = m_OnGUIObjects.Count - 1; i >= 0; --i)
			if(m_OnGUIObjects[i].isDone)
				m_OnGUIObjects.RemoveAt(i);
	}
}

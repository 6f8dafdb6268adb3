/*
 * Keeps a fixed set of objects split between available and in-use lists. New moves the first
 * available object into use, and Reset or ResetAll moves objects back. m_availableObjects must be
 * filled from outside before New is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectHelperPool<T> where T : MonoBehaviour
{
    public List<T> m_availableObjects;
    private List<T> m_usedObjects = new List<T>();

    private void Start()
    {
        m_usedObjects = new List<T>();
    }

    public T New()
    {
        // When nothing is available, New returns null instead of creating an object.
        if (m_availableObjects.Count > 0)
        {
            T returning = m_availableObjects[0];
            m_usedObjects.Add(returning);
            m_availableObjects.RemoveAt(0);

            return returning;
        }

        return null;
    }

    /// <summary>
    /// Appends to the available list without checking whether t came from this pool.
    /// </summary>
    public void Reset(T t)
    {
        m_availableObjects.Add(t);
        m_usedObjects.Remove(t);
    }

    public void ResetAll()
    {
        T reset = null;
        // Objects return in the order they were handed out, each added to the end of the available
        // list.
        while (m_usedObjects.Count > 0)
        {
            reset = m_usedObjects[0];
            m_availableObjects.Add(reset);
            m_usedObjects.Remove(reset);
        }
    }
}

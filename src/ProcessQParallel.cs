/*
 * Gathers queued routine items and, on each frame, starts every waiting item's AnimRoutine as its
 * own coroutine without waiting for it, so all items drained in one frame run side by side; Start
 * launches the endless drain loop.
 */
using UnityEngine;
using System.Collections;

public class ProcessQParallel : MonoBehaviour {
 
    private ArrayList m_coroutineQ = new ArrayList();
 
    void Start () {
        StartCoroutine(QProcessor());
    }
    
	void Update () {
	}
    
    public void enQueue(QCoroutineItem item)
    {
        m_coroutineQ.Add(item);
    }
    
    /// <summary>
    /// Moves every queued item into a new list, oldest first, and leaves the queue empty.
    /// </summary>
    private ArrayList deQueue()
    {
        ArrayList rv = new ArrayList();
        
        while (m_coroutineQ.Count>0)
        {
            rv.Add(m_coroutineQ[0]);
            m_coroutineQ.RemoveAt(0);
        }
        
        return rv;
    }
    
    IEnumerator QProcessor()
    {
        while(true)
        {
            ArrayList list = deQueue();
            
            foreach(QCoroutineItem item in list)
            {
                StartCoroutine(item.routineObj.AnimRoutine(item.callback,item.context));
            }
            yield return 0;
        }
    }
    

}

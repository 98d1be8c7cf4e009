using UnityEngine;
using System.Collections;

public class ProcessQSequential : MonoBehaviour {
    
    private bool isAutoMode = true;
    private ArrayList m_coroutineQ = new ArrayList();
 
    void Start () {
        if (isAutoMode)
            StartCoroutine(QProcessor());
    }
    
	void Update () {
	}
    
    public void enQueue(QCoroutineItem item)
    {
        m_coroutineQ.Add(item);
    }
    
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
    
    /// <summary>
    /// Runs queued routines one at a time, in enqueue order.
    /// </summary>
    IEnumerator QProcessor()
    {
        do 
        {
            ArrayList list = deQueue();
            
            foreach(QCoroutineItem item in list)
            {
                // Waits for each routine to finish before starting the next.
                yield return StartCoroutine(item.routineObj.AnimRoutine(item.callback,item.context));
            }
            yield return 0; 
        } while (isAutoMode);
    }
    
    /// <summary>
    /// Drains the queue once when auto mode is off; in auto mode the processor started in Start
    /// already drains it, and a second one would run routines side by side.
    /// </summary>
    public void FlushQ()
    {
        if (!isAutoMode)
            StartCoroutine(QProcessor());
    }

}

/*
 * Runs queued routine items one at a time, each no earlier than its timeToRun. Each pass drains
 * the whole queue, then for each item waits frame by frame until Time.time reaches its time and
 * waits for its AnimRoutine to finish before going on. Start launches the loop only in auto mode.
 */
using UnityEngine;
using System.Collections;

public class ProcessQTimed : MonoBehaviour {
    
    private bool isAutoMode = true;
    private object QLock = new object();
    private ArrayList m_coroutineQ = new ArrayList();
 
    void Start () {
        if (isAutoMode)
            StartCoroutine(QProcessor());
    }
    
	void Update () {
	}
    
    public void enQueue(QCoroutineItem item)
    {
        // enQueue and deQueue lock the same object, so an add cannot run during a drain.
        lock(QLock)
        {
            m_coroutineQ.Add(item);
        }
    }
    
    private ArrayList deQueue()
    {
        ArrayList rv = new ArrayList();
        lock (QLock)
        {
            while (m_coroutineQ.Count>0)
            {
                rv.Add(m_coroutineQ[0]);
                m_coroutineQ.RemoveAt(0);
            }
        }
        return rv;
    }
    
    IEnumerator QProcessor()
    {
        do 
        {

            ArrayList list = deQueue();

            foreach (QCoroutineItem item in list)
            {
                // Items run in queue order, so an item with a late time holds back the items after
                // it, even those whose time has already passed.
                while (Time.time<item.timeToRun)
                {
                    yield return 0;
                }

                yield return StartCoroutine(item.routineObj.AnimRoutine(item.callback, item.context));
                
            }
            
            yield return 0;
        
        } while (isAutoMode);
    }
    
    // In auto mode the processor started in Start already drains the queue.
    public void FlushQ()
    {
        if (!isAutoMode)
            StartCoroutine(QProcessor());
    }

}

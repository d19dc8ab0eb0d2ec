/*
 * Linked-list node holding an iterator, a finished flag and what it waits for: another node, a
 * frame number or a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class CoroutineNode
{
     public CoroutineNode listPrevious;
     public CoroutineNode listNext;
     public IEnumerator fiber;
     public bool finished = false;
     public CoroutineNode waitForCoroutine = null;
        
     public int waitForFrame = -1;
     public float waitForTime = -1f;
     
    public CoroutineNode(IEnumerator _fiber)
     {
     fiber = _fiber;
     
     }
   
     
     
}

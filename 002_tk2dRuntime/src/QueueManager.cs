/*
 * Counts requests added through addQueueMember and, while any are pending, Update spawns one copy
 * of a fixed resource prefab at a fixed position every 3.25 seconds. The names go into queue, but
 * action spawns the same resource each time and removeQueueMember only trims the queue. Start
 * creates both queues, so it must run before addQueueMember.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using System.Linq;

public class QueueManager : MonoBehaviour
{
    public System.Collections.Generic.Queue<string> queue;
    public System.Collections.Generic.Queue<string> queueAction;

    private bool ready;
    
    private GameObject actionObj;
    private float actionTimer = 3.25f;
    
    private float timer;
    
    private bool actionRunning;
    private string actionName;
    
    private int actions;
    
    GameObject globalObject;

    public void Start()
    {
        queue = new System.Collections.Generic.Queue<string>();
        queueAction = new System.Collections.Generic.Queue<string>();

        timer = 0;
        actions = 0;
        globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
    }
    
    public void addQueueMember(string prefabName)
    {
        queue.Enqueue(prefabName);
        // Update checks actions, not the queue length, so removing members does not cancel pending
        // spawns.
        actions++;
    }

    public void removeQueueMember()
    {
        if(queue.Count > 0)
        {
            queue.Dequeue();
        }
        
        if(queue.Count <= 0)
        {
            // A zero timer makes the next pending spawn fire on the next Update.
            timer = 0;
        }
    }
    
    public void SetAction(string action)
    {
        actionName = action;
    }

    public void Update()
    {
        if(actions > 0)
        {
            // The timer starts at 0, so the first request spawns on the next frame; three adds
            // spawn at about 0, 3.25 and 6.5 seconds.
            timer -= Time.deltaTime;

            if (timer < 0)
            {
                
                action();
                timer = actionTimer;
            }
        }
    }

    public void action()
    {
        GameObject newFruitForAnime = (GameObject)Instantiate(Resources.Load("CDB-PrizeCoinForAnime"),new Vector3(0, 1.03f, -3), Quaternion.identity);
        
        actions--;
    }

    public void actionRemove()
    {
        if(queueAction.Count > 0)
        {
        }
        Destroy(actionObj);
    }
}

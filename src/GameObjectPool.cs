/*
 * Reuses copies of one prefab instead of creating each on demand. The inactive copies sit in an
 * array used as a stack, with numInactiveObjs counting the filled slots from index 0. GetObject
 * pops the last inactive copy, or instantiates a fresh one when none remain, then activates it and
 * records it in activeObjects. ReturnObject removes it from that list, deactivates it and pushes
 * it back.
 */
using System.Collections;
using UnityEngine;

public class GameObjectPool
{

    private GameObject[] inactiveObjects; //Need an array
    private int numInactiveObjs = 0;

    public ArrayList activeObjects;

    private GameObject prefab;

    public GameObjectPool(GameObject prefabIn, int numObjs)
    {
        inactiveObjects = new GameObject[numObjs];
        activeObjects = new ArrayList();
        prefab = prefabIn;

        //High-Level idea: make a bunch of GameObjects and store 'em
        for (int i = 0; i < numObjs; i++)
        {
            GameObject member = (GameObject)GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.localRotation);
            member.SetActive(false);

            // GetComponent returns only the first MonoBehaviour, so only that script's pending
            // invokes are cancelled.
            MonoBehaviour script = member.GetComponent<MonoBehaviour>();
            if (script != null)
                script.CancelInvoke(); //Enforce clear state
            inactiveObjects[i] = member;
        }
        numInactiveObjs = numObjs;
    }

    public void ReturnObject(GameObject returnedObject)
    {
        //I will make sure to only ever to this to the actual object
        activeObjects.Remove(returnedObject);
        returnedObject.SetActive(false);
        
        if ((numInactiveObjs+1) > inactiveObjects.Length)
        {
            GameObject[] oldObjects = inactiveObjects;
            // When the array is full it doubles, so 4 slots become 8. Max(1, ...) lets a pool
            // built with zero objects grow to one slot.
            inactiveObjects = new GameObject[System.Math.Max(1, oldObjects.Length*2)];
            System.Array.Copy(oldObjects, inactiveObjects, oldObjects.Length);
        }

        inactiveObjects[numInactiveObjs] = returnedObject;
        numInactiveObjs++;
    }

    //Can always instantiate more
    public GameObject GetObject()
    {
        GameObject handedOut;
        if (numInactiveObjs < 1)
        {
            handedOut = (GameObject)GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.localRotation);
        }
        else
        {
            handedOut = inactiveObjects[numInactiveObjs - 1];
            // Clearing the slot keeps the array holding only inactive objects.
            inactiveObjects[numInactiveObjs - 1] = null;
            numInactiveObjs--;
        }

        handedOut.SetActive(true);
        activeObjects.Add(handedOut);
        return handedOut;
    }

}

/*
 * Keeps inactive copies of a template GameObject under a pool transform and hands them out on
 * request. The constructor creates poolSize copies up front in availableObjectList. CheckOut moves
 * one copy to the given parent and into objectList, or creates a new one when none are left and
 * autoResize is set. Return reverses CheckOut. The pool tracks an object only while it sits in one
 * of the two lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wellano
{
    public class ObjectPool
    {
        private Transform transformPool;
        private GameObject gameObjectTemplate;
        private Transform transformTemplate;
        private int poolSize;
        private bool autoResize;
        private List<GameObject> objectList;
        private List<GameObject> availableObjectList;

        public ObjectPool(GameObject gameObjectPool, GameObject gameObjectTemplate, int poolSize, bool autoResize)
        {
            this.transformPool = gameObjectPool.transform;
            this.gameObjectTemplate = gameObjectTemplate;
            this.transformTemplate = gameObjectTemplate.transform;
            this.poolSize = poolSize;
            this.autoResize = autoResize;
            this.objectList = new List<GameObject>();
            this.availableObjectList = new List<GameObject>();
            
            this.ConstructPool();
        }

        private void ConstructPool()
        {
            for (int i = 0; i < this.poolSize; i++)
            {
                GameObject newObject = Object.Instantiate(this.gameObjectTemplate, this.transformPool);
                newObject.SetActive(false);
                this.availableObjectList.Add(newObject);
            }
        }

        /// <summary>
        /// Returns null when no object is available and autoResize is false. Reused objects take
        /// the template's local position, rotation and scale, while objects created by auto-resize
        /// keep whatever Instantiate gives them.
        /// </summary>
        public GameObject CheckOut(Transform transformParent)
        {
            GameObject returnObject = null;

            if (this.availableObjectList.Count > 0)
            {
                returnObject = this.availableObjectList[0];
                // SetParent keeps the world position by default, so the local values are reset on
                // the next lines.
                returnObject.transform.SetParent(transformParent);
                returnObject.transform.localPosition = this.transformTemplate.localPosition;
                returnObject.transform.localRotation = this.transformTemplate.localRotation;
                returnObject.transform.localScale = this.transformTemplate.localScale;
                returnObject.SetActive(true);
                this.availableObjectList.RemoveAt(0);
                this.objectList.Add(returnObject);
            }
            else if (this.autoResize)
            {
                returnObject = Object.Instantiate(this.gameObjectTemplate, transformParent);
                returnObject.SetActive(true);
                this.objectList.Add(returnObject);
            }

            return returnObject;
        }
        
        /// <summary>
        /// Objects not currently checked out from this pool are ignored, so returning the same
        /// object twice adds it to the available list only once.
        /// </summary>
        public void Return(GameObject gameObject)
        {
            if (this.objectList.Remove(gameObject))
            {
                gameObject.SetActive(false);
                gameObject.transform.SetParent(this.transformPool);
                this.availableObjectList.Add(gameObject);
            }
        }
        
        public void ReturnAll()
        {
            // The loop runs backwards because each Return removes an item from objectList; for
            // example, with three items the indices 2, 1 and 0 stay valid as the list shrinks.
            for (int i = (this.objectList.Count - 1); i >= 0; i--)
            {
                this.Return(this.objectList[i]);
            }
        }

        /// <summary>
        /// Destroys both checked-out and idle objects. After this, CheckOut can only return an
        /// object through autoResize.
        /// </summary>
        public void Destroy()
        {
            for (int i = 0; i < this.objectList.Count; i++)
            {
                Object.Destroy(this.objectList[i]);
            }
            this.objectList.Clear();
            
            for (int i = 0; i < this.availableObjectList.Count; i++)
            {
                Object.Destroy(this.availableObjectList[i]);
            }
            this.availableObjectList.Clear();
        }

        public int ActiveObjectCount()
        {
            return this.objectList.Count;
        }
        
        public int AvailableObjectCount()
        {
            return this.availableObjectList.Count;
        }
    }
}

/*
 * Gives a ScriptableObject a Guid that persists through the serialized byte array. The Guid is
 * created the first time the asset is enabled without one.
 */
using System;
using UnityEngine;

namespace Wellano
{
    public abstract class ScriptableGuidObject : ScriptableObject, IGuidObject
    {
        public byte[] serializedGuid;

        
        public Guid Guid { get; private set; }

        
        protected virtual void OnEnable()
        {
            if (ArrayCondition.IsNullOrEmpty(this.serializedGuid))
            {
                this.Guid = Guid.NewGuid();
                this.serializedGuid = this.Guid.ToByteArray();

                return;
            }

            // Later enables rebuild the same Guid from the stored bytes.
            this.Guid = new Guid(this.serializedGuid);
        }

    }
}

// Stand-in for Unity's ScriptableObject (the engine does not run here): a plain data object with Awake/OnEnable/OnDisable/OnDestroy messages.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Serialization.NewInstance(type);
			Reflect.Call(so, typeof(ScriptableObject), "Awake", null, false);
			so.Enable();
			return so;
		}

		internal void Enable() => Reflect.Call(this, typeof(ScriptableObject), "OnEnable", null, false);

		internal override void DestroyNow()
		{
			Reflect.Call(this, typeof(ScriptableObject), "OnDisable", null, false);
			Reflect.Call(this, typeof(ScriptableObject), "OnDestroy", null, false);
			destroyed = true;
		}
	}
}

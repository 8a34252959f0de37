// Stand-in for Unity's UnityEngine.Events, UnityEngine.Assertions and UnityEngine.ResourceManagement namespaces (the engine does not run here).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// Runtime listeners only: they are not serialized, so an Instantiate copy starts with none.
	[System.Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
}

namespace UnityEngine.Assertions
{
	// The game only imports the namespace.
	public static class Assert { }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
	public enum AsyncOperationStatus { None = 0, Succeeded = 1, Failed = 2 }
}

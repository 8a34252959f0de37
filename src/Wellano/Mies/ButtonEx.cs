using UnityEngine;
using UnityEngine.Events;

namespace Wellano.Mies
{
    /// <summary>
    /// A button whose click is raised through OnClick. The event is made per instance and is not
    /// serialized, so a copy of a prefab starts without the prefab's listeners.
    /// </summary>
    public class ButtonEx : MonoBehaviour
    {
        public UnityEvent OnClick { get; } = new UnityEvent();
    }
}

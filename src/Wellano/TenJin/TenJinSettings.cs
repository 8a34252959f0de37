using UnityEngine;
namespace Wellano.TenJin
{
    /// <summary>
    /// Created from the editor Create menu; apiKey is serialized into the asset.
    /// </summary>
    [CreateAssetMenu(fileName = "TenJinSettings", menuName = "Wellano Framework/Settings/TenJinSettings")]
    public class TenJinSettings : ScriptableObject
    {
        public string apiKey;
    }
}

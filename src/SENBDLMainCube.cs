using UnityEngine;

/// <summary>
/// The main cube that SENBDLGlobal.mainCube refers to; it carries no behaviour of its own here.
/// </summary>
public class SENBDLMainCube : MonoBehaviour
{
}

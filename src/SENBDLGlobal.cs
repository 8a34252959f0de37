/*
 * Static values any code can read and write; nothing here sets them.
 */
using UnityEngine;

public static class SENBDLGlobal
{
    public static Quaternion sphereOfCubesRotation;
    public static SENBDLMainCube mainCube;
    public static float timeScale;
}

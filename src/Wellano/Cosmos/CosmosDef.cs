/*
 * Cosmos menu root, formed by appending a subfolder to the shared menu root.
 */
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Wellano.Cosmos
{
    public static class CosmosDef
    {
        public const string MENU_NAME_COSMOS_ROOT = CoreDef.MENU_NAME_ROOT + "Cosmos/";
    }
}

/*
 * Reads values straight from defaultDict; a missing key throws, and GetLongValue needs the stored
 * object to be a boxed long.
 */
using UnityEngine;

namespace Wellano.Xeno.Firebase
{
    public class UGetValuesDev : UGetValues
    {
        public override long GetLongValue(string key)
        {
            return (long)domain.defaultDict[key];
        }

        public override string GetStringValue(string key)
        {
            return domain.defaultDict[key].ToString();
        }
    }
}

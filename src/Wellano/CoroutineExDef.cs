/*
 * Coroutine run states, a single coroutine type, and the error message used when a coroutine that
 * already started is started again.
 */
using UnityEngine;

namespace Wellano
{
    public enum CoroutineState
    {
        None,
        
        Running,
        Pause,
        Unpause,
        End,
    }

    public enum CoroutineType
    {
        Normal,
    }
    
    public static class CoroutineExDef
    {
        public const string ERROR_ALREADY_START_COROUTINE = "既にコルーチンはスタートしています.";
    }
}

/*
 * Sound identifiers, with None as the default zero value.
 */
using System.CodeDom.Compiler;
using Wellano;
using UnityEngine;

public enum Sound
{
    None,
    
    BGMCommon,
	
    UIButtonClick,
    IngameCorrect,
    IngameCutter,
    IngameResult,
    IngameSpreadDebris,
}

/*
 * Empty subclass adding no members; all behaviour comes from LevelsMap.
 */
using UnityEngine;

public class MapLevelsHelper:LevelsMap
{
    
}

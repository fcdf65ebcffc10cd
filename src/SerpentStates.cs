/*
 * Serializable enum of nine states, numbered implicitly from 0 upward.
 */
using UnityEngine;

[System.Serializable]
public enum SerpentStates{
	IDLE			,
	DIVE			,
	DIVE_ATTACK		,
    ATTACK_01       ,
    ATTACK_02       ,
	DIE				,
	SURFACE			,
    DIE_IDLE        ,
    DYING           ,
}

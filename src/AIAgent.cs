/*
 * Three enums with explicit integer values: agent state, navigation view mode and target movement
 * kind.
 */
using UnityEngine;

public enum AIState
{
 Idle = 0,
 Patrol = 1,
 Attacking = 2,
 TurnPosition = 3
}

public enum NavMode
{
    Third = 0,
    Cockpit = 1,
    None = 2
    
}

public enum TargetBehavior
{
    Static = 0,
    Moving = 1,
    Flying = 2
}

using System;
using UnityEngine;

[System.Serializable]
public enum CharacterState
{
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4
}

[System.Serializable]
public enum MovementTransferOnJump
	{
		None = 0, // The jump is not affected by velocity of floor at all.
            InitTransfer = 1, // Jump gets its initial velocity from the floor, then gradualy comes to a stop.
            PermaTransfer= 2, // Jump gets its initial velocity from the floor, and keeps that velocity until landing.
            PermaLocked = 3 // Jump is relative to the movement of the last touched floor and will move together with that floor.
	}

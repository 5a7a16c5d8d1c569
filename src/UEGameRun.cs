using System;
using UnityEngine;
using BelraVex;

// The running game: the world, the host player and the host user, created when the game starts
public class UEGameRun
{
}

/*
 * Ramp section that uses the base ingame behaviour unchanged.
 */
using UnityEngine;

public class ingame_ramp : ingame
{
}

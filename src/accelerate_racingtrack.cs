/*
 * Adds nothing, so it behaves exactly like accelerate.
 */
using UnityEngine;

public class accelerate_racingtrack : accelerate
{
    
}

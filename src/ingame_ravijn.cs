/*
 * Ravine section whose restart also resets every plank drop in pd.
 */
using UnityEngine;

public class ingame_ravijn : ingame
{
    public planksdrop[] pd;

    public override void restart()
    {
        base.restart();
        foreach (var item in pd)
        {
            item.init();
        }
    }
}

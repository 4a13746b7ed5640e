// The course scenes PLAY1..PLAY6, loaded when a level is finished.
using UnityEngine;
using static build;

public static class scene_play
{
    public static void build(int n)
    {
        obj("PLAY" + n);
        wire("PLAY" + n);
    }
}

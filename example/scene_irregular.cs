// The irregular-verb area of the main scene: its camera trigger and content, five stage
// positions, the fences with their entry triggers, the reset trigger, the tile prefab and the
// container the tiles are dealt into. Art is blank.
using System.Linq;
using TMPro;
using UnityEngine;
using static build;

public static class scene_irregular
{
    static readonly int[] grids = { 33, 43, 53, 54, 55 };

    public static void build(main main, playercontroller pc)
    {
        var ex = add<EX_irregular>("irregular", null, 0, 0, -100);
        var root = ex.gameObject;
        ex.main = main;
        ex.playercontroller = pc;
        ex.spacingX = 2.2f;
        ex.spacingY = 2.2f;
        ex.col = Enumerable.Range(0, 8).Select(i => new Color32((byte)(30 * i), (byte)(255 - 30 * i), 160, 255)).ToArray();

        var area = add<cam>("area", root);
        trigger(area).transform.localScale = new Vector3(40, 10, 40);
        area.main = main;
        area.playercontroller = pc;
        area.EX_irregular = ex;
        area.campos = new Vector3(0, 3, -9);
        area.content = off(obj("content", root));
        ex.cam = area;

        ex.container = obj("container", area.content, 0, 3, 10);
        ex.positions = new GameObject[5];
        ex.fences = new GameObject[5];
        ex.trigger_irregular = new trigger_irregular[5];
        for (int i = 0; i < 5; i++)
        {
            float x = (i - 2) * 8;
            var pos = add<startirregular>("position" + i, area.content, x, 1, 4);
            pos.main = main;
            pos.EX_irregular = ex;
            pos.loc = i;
            pos.gameObject.AddComponent<BoxCollider>();
            ex.positions[i] = pos.gameObject;

            ex.fences[i] = obj("fence" + i, root, x, 0, 0);
            ex.fences[i].AddComponent<MeshRenderer>();
            var entry = add<trigger_irregular>("entry" + i, root, x, 0, 2);
            trigger(entry);
            entry.EX_irregular = ex;
            entry.loc = i;
            entry.grid = grids[i];
            entry.campos = new Vector3(0, 2, -7);
            ex.trigger_irregular[i] = entry;
        }
        add<trigger_reset_irregular>("reset", root, 0, 0, -15).EX_irregular = ex;
        trigger(root.transform.Find("reset"));

        // The tile: a card turned by irregular.cs, its coloured canvas and its text.
        var tile = add<irregular>("tile", prefabs("main"));
        tile.gameObject.AddComponent<BoxCollider>();
        tile.BGobject = obj("BG", tile.gameObject);
        tile.canvas = obj("canvas", tile.gameObject);
        tile.canvas.AddComponent<MeshRenderer>();
        tile._tekst = add<TextMeshPro>("_TMP", tile.canvas);
        ex.ori = tile.gameObject;

        // The effects the matches and finished stages play: fireworks (0) and big fireworks (3).
        foreach (var i in new[] { 0, 3 })
            if (main.effects[i].GetComponent<effectobjects>() == null)
                main.effects[i].AddComponent<effectobjects>().obj = row("fw", main.effects[i], 3, 0, typeof(ParticleSystem));
    }
}

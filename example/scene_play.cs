// The course scenes PLAY1..PLAY6, loaded when a level is finished: PLAY1 the cable, PLAY2 the
// racing track, PLAY3 the ramp, PLAY4 the ravine, PLAY5 the river, PLAY6 the wind tunnel. Each
// holds its playgame, course trigger (ingame_*), camera, start point, exit area, finish with its
// spring, fall-off trigger, sound pad and trees, and the parts its course uses. Art is blank.
using UnityEngine;
using static build;

/// <summary>
/// Builds one course scene from its number and links its parts to each other. It first makes a
/// playgame with a holder under it, then a camera and the ingame component of the matching course
/// type. The parts every course shares are linked to that playgame and, where they need it, to the
/// ingame: the exit area, the finish with its spring, the fall-off, the sound pad and the trees. A
/// type switch then hands the holder to that course's helper, which adds its own parts using the
/// shared helpers obstacles, swinger and springpad. wire(scene) runs only once all of this exists.
/// </summary>
public static class scene_play
{
    public static void build(int n)
    {
        var scene = "PLAY" + n;
        // The last argument grows by 400 for each course number, so PLAY2 gets 800 and PLAY6 gets
        // 2400.
        var play = add<playgame>(scene, null, 0, 0, 400 * n);
        // Only course 3 gets a non-zero ang, 20; every other course keeps 0.
        play.ang = n == 3 ? 20 : 0;
        // h is the parent for all the course objects below and is handed on to every course
        // helper.
        var h = play.holder = off(obj("holder", play.gameObject));
        var cam = add<setcam>("setcam", h);
        cam.playgame = play;
        cam.campos = new Vector3(0, 4, -8);
        cam.COFAngleY = 30;

        // Any n outside 1 to 5 falls through to the wind tunnel, so n = 0 or n = 7 still builds
        // PLAY0 or PLAY7 with an ingame_windtunnel.
        ingame ing = n switch
        {
            1 => add<ingame_cable>("ingame", h), 2 => add<ingame_racingtrack>("ingame", h), 3 => add<ingame_ramp>("ingame", h),
            4 => add<ingame_ravijn>("ingame", h), 5 => add<ingame_river>("ingame", h), _ => add<ingame_windtunnel>("ingame", h),
        };
        trigger(ing);
        ing.playgame = play;
        // This must be set before the type switch below, because cable() reads c.setcam for its
        // camera-angle changer.
        ing.setcam = cam;
        ing.startpoint = obj("startpoint", h, 0, 1, 0);
        play.ingame = ing;
        play.GOingame = ing.gameObject;
        // play.exitarea is read later by ramp() and ravine(), so it must exist before the course
        // helpers run.
        play.exitarea = trigger(add<exitarea>("exitarea", h, 0, 0, -5));
        play.exitarea.playgame = play;
        var fin = play.finishplaygame = trigger(add<finishplaygame>("finish", h, 0, 0, 100));
        fin.playgame = play;
        fin.force = 30;
        fin.time = 3;
        // springpad hands back the coil and plateau it creates, and the next two lines pass them
        // to the spring.
        fin.spring = springpad<spring>("spring", fin.gameObject, out var coil, out var plateau);
        fin.spring.obj_spring = coil;
        fin.spring.obj_plateau = plateau;
        var fall = trigger(add<falloff>("falloff", h, 0, -20, 50));
        fall.playgame = play;
        fall.ingame = ing;
        trigger(add<makesound>("boing", h, 3, 0, 20)).playgame = play;
        var trees = add<treegen>("trees", h, 0, 0, 50);
        trees.transform.localEulerAngles = new Vector3(-10, 0, 0); // on a slope
        trees.nr = 5; trees.w = 30; trees.h = 50; trees.minscale = 1; trees.maxscale = 2;
        // The tree template goes under the prefabs object for this scene's name.
        trees.prefabs = new[] { obj("tree", prefabs(scene)) };

        // Switching on the runtime type gives each helper a typed ingame; the wind tunnel case
        // binds no variable because windtunnel() does not take one.
        switch (ing)
        {
            case ingame_cable c: cable(play, c, h); break;
            case ingame_racingtrack r: racingtrack(play, r, h, scene); break;
            case ingame_ramp r: ramp(play, r, h); break;
            case ingame_ravijn r: ravine(play, r, h, scene); break;
            case ingame_river r: river(play, r, h); break;
            case ingame_windtunnel: windtunnel(play, h); break;
        }
        // Runs last, after every object of the scene has been created and linked.
        wire(scene);
    }

    static void cable(playgame play, ingame_cable c, GameObject h)
    {
        var acc = trigger(add<accelerate_cable>("accelerate", h, 0, 0, 10));
        // The same object fills both ingame and ingame_cable, once as the base type and once as
        // the cable type.
        acc.playgame = play; acc.ingame = c; acc.ingame_cable = c;
        acc.pointer = obj("pointer", acc.gameObject, 0, 0, 1);
        acc.multiplier = 0.5f;
        acc.anchor = obj("anchor", acc.gameObject);
        acc.cable = obj("cable", h, 0, 6, 10);
        c.accelerate_cable = acc;
        c.GOaccelerate = off(acc.gameObject);
        var turn = trigger(add<camanglechanger>("camangle", h, 0, 0, 40));
        // turn shares the camera that build set on the ingame, and the accelerator made just
        // above.
        turn.playgame = play; turn.ingame_cable = c; turn.accelerate_cable = acc; turn.setcam = c.setcam;
        turn.pointer = obj("pointer", turn.gameObject, 0.3f, 0, 1);
        turn.campos = new Vector3(3, 4, -8); turn.COFAngleY = 20; turn.multiplier = 0.6f; turn.RUNSPEED_ingame = 6;
        // The generic return value keeps the obstacles_cable type, so its cable-only field can be
        // set on the next line.
        var bumps = obstacles<obstacles_cable>(play, c, h);
        bumps.accelerate_cable = acc;
        var lift = add<movinggondola>("gondolalift", h, 10, 0, 0);
        // The gondola is nested in a carrier at height 8, the same height as the from and to
        // points, which are 80 apart.
        lift.gondola = obj("gondola", obj("carrier", lift.gameObject, 0, 8, 0));
        lift.startpoint = obj("from", lift.gameObject, 0, 8, 0).transform;
        lift.endpoint = obj("to", lift.gameObject, 0, 8, 80).transform;
        lift.time = 10;
        var carts = add<gencariages>("cariages", h, -10, 0, 0);
        var cart = add<singlecariage>("cariage", carts.gameObject);
        cart.from = obj("from", carts.gameObject);
        cart.to = obj("to", carts.gameObject, 0, 0, 60);
    }

    static void racingtrack(playgame play, ingame_racingtrack r, GameObject h, string scene)
    {
        var acc = trigger(add<accelerate_racingtrack>("accelerate", h, 0, 0, 10));
        acc.playgame = play; acc.ingame = r;
        acc.pointer = obj("pointer", acc.gameObject, 0, 0, 1);
        r.GOaccelerate = acc.gameObject;
        var track = add<track>("track", h);
        track.playgame = play; track.ingame = r;
        var borders = add<genborders>("borders", h);
        borders.playgame = play; borders.track = track; borders.dups = 4;
        borders.obj1a = obj("obj1a", borders.gameObject, -4, 0, 10); borders.obj1b = obj("obj1b", borders.gameObject, -4, 0, 90);
        borders.obj2a = obj("obj2a", borders.gameObject, 4, 0, 10); borders.obj2b = obj("obj2b", borders.gameObject, 4, 0, 90);
        var shroom = add<trackshroom>("shroom", prefabs(scene));
        // The shroom template gets its collider before it is handed to borders as ori.
        shroom.gameObject.AddComponent<SphereCollider>();
        borders.ori = shroom.gameObject;
    }

    static void ramp(playgame play, ingame_ramp r, GameObject h)
    {
        var rp = add<ramp>("ramp", h);
        rp.ingame = r; rp.exitarea = play.exitarea; rp.playgame = play; rp.holder = h;
        add<glijbaan>("slide", h, 0, 5, 30).gameObject.AddComponent<BoxCollider>();
        // pad1 and pad2 share the pads parent: pad2 is built under pad1's parent, which is that
        // pads object.
        var pad1 = trigger(springpad<OC_push_1>("pad1", obj("pads", h, 0, 0, 20), out var coil, out var plateau));
        pad1.playgame = play; pad1.obj_spring = coil; pad1.obj_plateau = plateau;
        pad1.pointer = obj("pointer", pad1.gameObject, 0, 8, 4);
        var pad2 = springpad<OC_push_2>("pad2", pad1.transform.parent.gameObject, out coil, out plateau);
        // Unlike pad1, pad2 does not go through trigger and gets a plain BoxCollider instead.
        pad2.gameObject.AddComponent<BoxCollider>();
        pad2.playgame = play; pad2.obj_spring = coil; pad2.obj_plateau = plateau;
        pad2.pointer = obj("pointer", pad2.gameObject, 0, 4, 0);
        var belt = add<OC_constant>("conveyor", h, 0, 0, 50);
        belt.gameObject.AddComponent<BoxCollider>();
        belt.playgame = play;
        belt.pointer = obj("pointer", belt.gameObject, 0, 0, 3);
        swinger(play, h);
    }

    static void ravine(playgame play, ingame_ravijn r, GameObject h, string scene)
    {
        var rv = add<ravijn>("ravijn", h);
        rv.ingame = r; rv.exitarea = play.exitarea; rv.playgame = play; rv.holder = h;
        var plank = obj("plank", prefabs(scene));
        // FreezeAll on the shared plank template holds every copy made from it in place.
        plank.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        plank.AddComponent<BoxCollider>();
        r.pd = new planksdrop[2];
        // Two bridges, at 20 and 60 (20 + 40 * i); both planksdrop components use the same plank
        // template.
        for (int i = 0; i < 2; i++)
        {
            var bridge = obj("bridge" + i, h, 0, 0, 20 + 40 * i);
            var pd = r.pd[i] = add<planksdrop>("planks", bridge);
            pd.ori = plank;
            pd.cable1 = obj("cable1", bridge, 0, 1, -1); pd.cable2 = obj("cable2", bridge, 0, 1, 1);
            pd.box = obj("box", bridge);
            pd.box.AddComponent<BoxCollider>();
            pd.total = 6; pd.interval = 0.5f; pd.spacing = 2; pd.cablesize = 14; pd.rot = 90;
            var drop = trigger(add<triggerdropplanks>("dropzone", bridge));
            // Each drop zone drives only the planksdrop of its own bridge.
            drop.playgame = play; drop.planksdrop = pd;
        }
        obstacles<obstacles>(play, r, h);
        swinger(play, h);
    }

    static void river(playgame play, ingame_river r, GameObject h)
    {
        // The river bottom sits 3 below the holder, at 40 along the course.
        r.GObottom = obj("bottom", h, 0, -3, 40);
        var acc = trigger(add<accelerate_river>("accelerate", h, 0, 0, 40));
        acc.playgame = play; acc.ingame = r; acc.ingame_river = r;
        acc.pointer = obj("pointer", acc.gameObject, 0, 0, 2);
        r.GOaccelerate = acc.gameObject;
        r.accelerate_river = acc;
        var swim = trigger(add<swimto>("jumpin", h, 0, 0, 5));
        swim.playgame = play; swim.ingame_river = r;
        swim.startpoint = obj("riverstart", h, 0, 0, 12);
        // The returned obstacles_river is linked to the river's accelerator.
        obstacles<obstacles_river>(play, r, h).accelerate_river = acc;
    }

    static void windtunnel(playgame play, GameObject h)
    {
        // Three wind zones, at 20, 45 and 70 (20 + 25 * i).
        for (int i = 0; i < 3; i++)
        {
            var wind = trigger(add<OC_wind>("wind" + i, h, 0, 0, 20 + 25 * i));
            wind.playgame = play;
            wind.multiplier = 2;
            wind.pointer = obj("pointer", wind.gameObject, 0, 6, 2);
            wind.particleparents = new[] { obj("particles", wind.gameObject) };
            // The stream row goes under the single particles object, the only entry in
            // particleparents.
            row("stream", wind.particleparents[0], 2, 0, typeof(ParticleSystem));
        }
    }

    // The rocks that throw the player back to the course start.
    static T obstacles<T>(playgame play, ingame ing, GameObject h) where T : obstacles
    {
        var o = add<T>("obstacles", h, 0, 0, 60);
        o.playgame = play; o.ingame = ing;
        // Each rock gets a SphereCollider and a link back to its group o.
        foreach (var rock in row("rock", o.gameObject, 3, 0, typeof(obstacle)))
        {
            rock.AddComponent<SphereCollider>();
            rock.GetComponent<obstacle>().obstacles = o;
        }
        return o;
    }

    static void swinger(playgame play, GameObject h)
    {
        var s = add<swinger>("swinger", h, 0, 8, 70);
        s.playgame = play;
        s.obj = obj("arm", s.gameObject);
        s.obj.AddComponent<BoxCollider>();
    }

    // A spring: its coil and the plateau on top.
    static T springpad<T>(string name, GameObject parent, out GameObject coil, out GameObject plateau) where T : Component
    {
        // Every pad is made at (0, 0, 2) from its parent, whatever its type T.
        var pad = add<T>(name, parent, 0, 0, 2);
        coil = obj("coil", pad.gameObject);
        plateau = obj("plateau", pad.gameObject, 0, 1, 0);
        return pad;
    }
}

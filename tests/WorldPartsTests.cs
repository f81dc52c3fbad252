using System;
using UnityEngine;
using Xunit;

// keys and locks, cameras, sound, backgrounds and the small UI parts
public class WorldPartsTests
{
    static GameObject obj(string name, float x, float y, params Type[] components) => Scenes.child(null, name, components).at(x, y);

    // something that moves into triggers: a kinematic body with a box
    static GameObject mover(string name, float x, float y, string tag = "Untagged", string layer = "Default")
    {
        var g = obj(name, x, y, typeof(Rigidbody2D));
        g.GetComponent<Rigidbody2D>().isKinematic = true;
        g.tag = tag;
        g.layer = LayerMask.NameToLayer(layer);
        Scenes.box(g, 0.5f, 0.5f);
        return g;
    }

    static void move(GameObject g, float x, float y, float seconds = 0.1f)
    {
        g.transform.position = new Vector3(x, y, 0);
        Host.Run(seconds);
    }

    // a lock whose children are its keys, and the door it slides between two marks
    static locks door_lock(float x, params Type[] key_types)
    {
        var l = obj("lock", x, 0, typeof(locks)).GetComponent<locks>();
        l.controlled_door = obj("door", x, 3);
        l.locked_position = obj("locked_position", x, 3);
        l.unlock_position = obj("unlock_position", x, 6);
        for (int i = 0; i < key_types.Length; i++)
        {
            var key = (keys)Scenes.child(l.gameObject, "key" + i, typeof(SpriteRenderer)).at(i * 4, 0).AddComponent(key_types[i]);
            Scenes.box(key.gameObject, 1, 1, true);
            key.unlockable_tags.Add("box");
            key.activated_image = new Sprite();
            key.unactivated_image = new Sprite();
        }
        return l;
    }

    static keys key(locks l, int i) => l.transform.GetChild(i).GetComponent<keys>();
    static float door_y(locks l) => l.controlled_door.transform.position.y;

    [Fact]
    public void keys_light_while_a_box_stands_on_them_and_all_lit_slide_the_door_open()
    {
        World.reset();
        locks l = null;
        GameObject box1 = null, box2 = null;
        Host.Build(() =>
        {
            l = door_lock(0, typeof(keys), typeof(keys));
            box1 = mover("box1", -10, 0, "box");
            box2 = mover("box2", -12, 0, "box");
        });
        Host.Step();
        Assert.Same(key(l, 0).unactivated_image, key(l, 0).GetComponent<SpriteRenderer>().sprite);

        move(box1, 0, 0, 1);
        Assert.True(key(l, 0).activated);
        Assert.Same(key(l, 0).activated_image, key(l, 0).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3, door_y(l), 2);

        move(box2, 4, 0, 1);
        Assert.Equal(6, door_y(l), 0.15f);

        move(box1, -10, 0, 1);
        Assert.False(key(l, 0).activated);
        Assert.Same(key(l, 0).unactivated_image, key(l, 0).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3, door_y(l), 0.15f);
    }

    [Fact]
    public void a_hit_key_stays_lit_and_disappears_and_a_door_holder_unlocks_by_hand()
    {
        World.reset();
        locks l = null, held = null;
        GameObject bullet = null, player = null;
        door_holder holder = null;
        Host.Build(() =>
        {
            l = door_lock(0, typeof(key_hit));
            ((key_hit)key(l, 0)).time_to_disappear = 0.5f;
            bullet = mover("bullet", -10, 0, layer: "player_bullet");
            held = door_lock(20, typeof(keys));
            holder = obj("door_holder", 30, 0, typeof(SpriteRenderer), typeof(door_holder)).GetComponent<door_holder>();
            Scenes.box(holder.gameObject, 1, 1, true);
            holder.door = held.gameObject;
            holder.locked_sprite = new Sprite();
            holder.unlock_sprite = new Sprite();
            player = mover("player", 10, 0, "player");
        });
        Host.Step();

        move(bullet, 0, 0);
        move(bullet, -10, 0, 0.2f);
        Assert.True(key(l, 0).activated);
        Assert.True(key(l, 0).GetComponent<SpriteRenderer>().enabled);
        Host.Run(0.3f);
        Assert.False(key(l, 0).GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(6, door_y(l), 0.15f);

        Assert.Same(holder.locked_sprite, holder.GetComponent<SpriteRenderer>().sprite);
        move(player, 30, 0, 1);
        Assert.Same(holder.unlock_sprite, holder.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(6, held.controlled_door.transform.position.y, 0.15f);
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// the boss Chen: the fight's start and rotation, melee and cards, damage and death, the charge attack and its weak spot,
// the final-boss states
public class ChenTests
{
    static void until(Func<bool> done, float seconds = 5)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    // Alice presses C at boss_start; Chen pauses, then attack_root sends her on her first attack
    static Chen_AI fight(ChenArena a)
    {
        Host.Press(KeyCode.C);
        until(() => a.chen.current_state_name == "chase");
        return a.chen;
    }

    // the clips' last event hands on to attack_root until the attack asked for comes up
    static void next(Chen_AI chen, string state)
    {
        for (int i = 0; i < 20 && chen.current_state_name != state; i++) chen.anim_event_to_attack_root();
    }

    // a player attack over a spot for some seconds (none: it stays): a trigger on the player_bullet layer
    static GameObject shot(Vector3 at, string name, float seconds = 0.1f, Action<GameObject> setup = null)
    {
        GameObject b = null;
        Host.Build(() =>
        {
            b = Scenes.child(null, name, typeof(player_attack_base)).at(at.x, at.y);
            b.layer = LayerMask.NameToLayer("player_bullet");
            b.tag = "player_bullet";
            Scenes.box(b, 0.3f, 0.3f, true);
            b.GetComponent<player_attack_base>().damage = 10;
            b.GetComponent<player_attack_base>().damage_cooldown = 0.5f;
            setup?.Invoke(b);
        });
        if (seconds == 0) return b;
        Host.Run(seconds);
        Object.Destroy(b);
        Host.Step();
        return b;
    }

    static T command<T>(string name) where T : Component
    {
        T c = null;
        Host.Build(() => c = Scenes.child(null, name, typeof(T)).GetComponent<T>());
        return c;
    }

    [Fact]
    public void boss_start_begins_the_fight_attack_root_runs_both_sequences_and_a_new_fight_starts_over()
    {
        var a = ChenArena.build();
        var chen = a.chen;
        Host.Run(1);
        Assert.Equal(5, chen.transform.position.x, 2);

        Host.Press(KeyCode.C);
        Assert.True(chen.enabled);
        Assert.False(a.start.activeSelf);
        Assert.True(a.music.string2music.dict["boss_BGM"].GetComponent<AudioSource>().isPlaying);
        Host.Run(0.1f);
        Assert.Equal("pause_then_attack", chen.current_state_name);
        until(() => chen.current_state_name == "chase");
        Host.Run(0.2f);
        Assert.True(chen.transform.position.x < 4.5f);

        var order = new List<string> { chen.current_state_name };
        for (int i = 0; i < 9; i++)
        {
            chen.anim_event_to_attack_root();
            order.Add(chen.current_state_name);
        }
        Assert.Equal(new[] { "chase", "chase", "block", "chase", "turn_to_cat", "turn_to_cat", "chase", "attack3_turn_to_cat", "attack3_turn_to_cat", "chase" }, order);

        chen.parameter.health = 40;
        order.Clear();
        for (int i = 0; i < 7; i++)
        {
            chen.anim_event_to_attack_root();
            order.Add(chen.current_state_name);
        }
        Assert.Equal(new[] { "attack4_turn_to_cat", "chase", "attack5_turn_to_cat", "attack5_turn_to_cat", "chase", "block", "attack4_turn_to_cat" }, order);

        // a scene sends her back to idle, where she takes no hits; a new fight starts over at full health
        var idle = command<command_Chen_state_shift>("to_idle");
        idle.chen_ai = chen;
        idle.execute();
        shot(chen.transform.position, "bullet");
        Assert.Equal("idle", chen.current_state_name);
        Assert.Equal(40, chen.parameter.health);

        var starter = command<command_FightStarter>("fight_starter");
        starter.target = chen.transform;
        starter.target_AI_name = "Chen";
        starter.execute();
        a.music.transform.Find("fight").GetComponent<command_Chen_state_shift>().execute();
        until(() => chen.current_state_name == "chase");
        Assert.Equal(100, chen.parameter.health);
        chen.anim_event_to_attack_root();
        chen.anim_event_to_attack_root();
        Assert.Equal("block", chen.current_state_name);
        System.IO.File.WriteAllLines("/tmp/chenlog.txt", Host.log);
    }

    [Fact]
    public void she_chases_and_jump_slashes_then_dashes_as_a_cat_and_throws_cards_that_hurt_alice()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        until(() => chen.current_state_name == "attack");
        Assert.True(chen.transform.position.x < 3);
        Assert.True(chen.static_parameter.animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Chen_attack"));
        chen.anim_event_jump_in_attack();
        Host.Run(0.2f);
        Assert.True(chen.transform.position.y > 1);
        Assert.True(chen.rig.velocity.x < 0);
        until(() => chen.current_state_name == "follow_attack");
        Assert.True(chen.on_ground());

        // the cat leaps toward the edge farther from Alice, runs there, jumps back into the air and throws cards
        next(chen, "turn_to_cat");
        until(() => chen.current_state_name == "cat_run");
        until(() => chen.current_state_name == "turn_to_human_and_attack_1");
        Assert.Equal(9, chen.transform.position.x, 0);
        until(() => chen.current_state_name == "turn_to_human_and_attack_2");
        float height = chen.transform.position.y;
        Assert.True(height > 2);
        chen.shoot_card_at_player();
        chen.shoot_randomly();
        Host.Run(0.3f);
        Assert.Equal(height, chen.transform.position.y, 0);
        Assert.Equal(4, a.cards.GetComponentsInChildren<bullet_card>().Length);
        until(() => a.alice.parameter.health < 100);
        Assert.Equal(90, a.alice.parameter.health);
        chen.anim_event_shoot_card_complete();
        until(() => chen.current_state_name == "turn_to_cat");
        Assert.True(chen.on_ground());
        System.IO.File.WriteAllLines("/tmp/chenlog.txt", Host.log);
    }

    [Fact]
    public void hits_hurt_flash_and_pause_then_stagger_her_block_and_counter_and_her_death_ends_the_fight()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        var mat = chen.GetComponent<SpriteRenderer>().material;
        var effects = chen.static_parameter.animator;

        shot(chen.transform.position, "bullet1");
        Assert.Equal(90, chen.parameter.health);
        Assert.Equal("chase", chen.current_state_name);
        Assert.True(chen.transform.GetChild(3).GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.9f, a.bar.hp_image.fillAmount, 3);
        Assert.True(a.bar.hp_effect_image.fillAmount > 0.9f);
        Assert.True(effects.GetCurrentAnimatorStateInfo(1).IsName("sound_and_effect.Chen_hit_effect1_front"));
        Host.Run(0.2f);
        Assert.Equal(1, mat.GetFloat("_float_as_bool"));

        // the second hit: the flash, the pause of pause_frame frames and the stagger pushed away from the shot
        var b = shot(chen.transform.position, "bullet2", 0);
        until(() => Time.timeScale == 0, 0.2f);
        Assert.Equal("hit", chen.current_state_name);
        Assert.True(chen.rig.velocity.x > 0);
        Host.Run(0.06f);
        Assert.Equal(0, mat.GetFloat("_float_as_bool"));
        Assert.Equal(1, Time.timeScale);
        Object.Destroy(b);
        Host.Run(0.2f);
        Assert.Equal(1, mat.GetFloat("_float_as_bool"));
        Assert.Equal(80, chen.parameter.health);

        shot(chen.transform.position, "bullet3");
        shot(chen.transform.position, "bullet4");
        Assert.Equal("block", chen.current_state_name);
        Assert.Equal(70, chen.parameter.health);
        shot(chen.transform.position, "bullet5");
        Assert.True(effects.GetCurrentAnimatorStateInfo(1).IsName("sound_and_effect.Chen_hit_effect1_blocked"));
        Assert.True(chen.transform.GetChild(4).GetComponent<AudioSource>().isPlaying);
        shot(chen.transform.position, "bullet6");
        Assert.Equal(70, chen.parameter.health);
        Assert.Equal("attack_after_block", chen.current_state_name);
        Assert.True(effects.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Chen_counter_attack"));

        // her marks stay readable whichever way she faces
        chen.FlipDir(false);
        Assert.True(chen.static_parameter.block_mark_sub1.transform.lossyScale.x > 0);
        Assert.True(chen.static_parameter.scale_unaffected.lossyScale.x > 0);
        chen.FlipDir(true);
        Assert.True(chen.static_parameter.block_mark_sub1.transform.lossyScale.x > 0);

        chen.anim_event_to_attack_root();
        chen.parameter.health = 10;
        shot(chen.transform.position, "bullet7");
        Assert.Equal("death", chen.current_state_name);
        Assert.Equal(1, event_recorder.getEventStatus("fight_chen"));
        Assert.True(a.death_flag.activeSelf);
        shot(chen.transform.position, "bullet8");
        Assert.Equal("death", chen.current_state_name);

        a.end.end();
        Assert.True(common_sound_reference.instance.string2music.dict["forest_BGM"].GetComponent<AudioSource>().isPlaying);
        Assert.False(a.music.string2music.dict["boss_BGM"].GetComponent<AudioSource>().isPlaying);
        Assert.False(a.room.activeSelf);
        Assert.False(a.bar_object.activeSelf);
        System.IO.File.WriteAllLines("/tmp/chenlog.txt", Host.log);
    }
}

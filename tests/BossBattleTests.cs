/*
 * Runs boss fight 1 through the host's commands: each test starts the host, has the IntroCutscene
 * load the fight, steps one frame so the pending load happens at the end of that Step, then checks
 * the BossBattle's health texts and fields after button, click and wait commands.
 */
using UnityEngine;
using Xunit;

/// <summary>In the example's BossFight1: player 100, enemy 100, 2 bombs of 25, healing 20.</summary>
public class BossBattleTests
{
    private BossBattle battle;

    public BossBattleTests()
    {
        Host.Start();
        Object.FindObjectOfType<IntroCutscene>().LoadBossFight(1);
        JobTests.Play("wait 0.02");
        battle = Object.FindObjectOfType<BossBattle>();
    }

    [Fact]
    public void ClicksOnGesturePointInTheWindowLandOneHitOnceItCloses()
    {
        JobTests.Play("button Attack", "click GesturePoint");
        Assert.False(JobTests.Shown("BossFight1"));
        Assert.False(JobTests.Shown("Attack1"));

        JobTests.Play("wait 0.5", "click GesturePoint", "tap GesturePoint");
        Assert.Equal("100/", battle.EnemyHealthNum.text);
        JobTests.Play("wait 2.5");
        Assert.InRange(battle.enemyHealth, 81, 90);
        Assert.Equal(battle.enemyHealth + "/", battle.EnemyHealthNum.text);
        Assert.True(JobTests.Shown("BossFight1"));

        int health = battle.enemyHealth;
        JobTests.Play("click GesturePoint", "wait 0.1");
        Assert.Equal(health, battle.enemyHealth);
    }

    [Fact]
    public void HealAddsTheHealingAndBombsHitUntilTheyRunOut()
    {
        JobTests.Play("button Heal");
        // Player health 100 plus healing 20 gives 120.
        Assert.Equal("120/", battle.PlayerHealthNum.text);

        // Two bombs of 25 take 100 to 50; the third press finds none left and changes nothing.
        JobTests.Play("button ChemicalBomb", "button ChemicalBomb", "button ChemicalBomb");
        Assert.Equal("50/", battle.EnemyHealthNum.text);
        Assert.Equal(0, battle.bombs);
    }
}

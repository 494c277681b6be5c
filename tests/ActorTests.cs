/*
 * Exercises the shared actor and hero rules: damage taken by armor before health, a death that
 * runs only once, knock-back and freeze timing, coin conversion, clamped stats, and loot items
 * used by button or picked up with Interact. MakeDummy builds a bare actor with a fresh
 * CharacterConfig for the physics cases. The hero cases use the PlayerController that
 * StartGameplay returns and drive it through CrossPlatformInputManager buttons and frames.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class ActorTests : GameTest
{
    /// <summary>
    /// Counts each DoDie call and keeps the base behaviour, so a test can see how often death
    /// really ran.
    /// </summary>
    class Dummy : BaseActorController
    {
        public int m_deaths;

        protected override void DoDie(string perpetrator)
        {
            m_deaths++;
            base.DoDie(perpetrator);
        }
    }

    static Dummy MakeDummy()
    {
        GameObject go = new GameObject("Dummy", typeof(Rigidbody2D), typeof(CircleCollider2D));
        // With zero gravity the body does not fall, so any velocity the test reads comes only from
        // the actor's own Velocity, freeze or knock-back.
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        Dummy dummy = go.AddComponent<Dummy>();
        dummy.m_config = ScriptableObject.CreateInstance<CharacterConfig>();
        return dummy;
    }

    [Fact]
    public void ArmorTakesDamageFirstAndTheActorDiesOnce()
    {
        Dummy actor = MakeDummy();
        actor.CurrentHealth = 10;
        actor.CurrentArmor = 4;
        // With 10 health and 4 armor, all 3 damage goes to armor (4 - 3 = 1) and health stays 10.
        // The next 5 damage spends the last armor point and takes the other 4 from health: 10 - 4
        // = 6.
        actor.TakeDamage(3, false, "test");
        Assert.Equal((1, 10), (actor.CurrentArmor, actor.CurrentHealth));
        actor.TakeDamage(5, true, "test");
        Assert.Equal((0, 6), (actor.CurrentArmor, actor.CurrentHealth));

        // Two 6-point hits on 6 health, followed by an explicit Die, must still run DoDie only
        // once.
        actor.TakeDamage(6, false, "test");
        actor.TakeDamage(6, false, "test");
        actor.Die("test");
        Assert.True(actor.IsDie());
        Assert.Equal(1, actor.m_deaths);
        // Unity's overloaded equality makes a destroyed component compare equal to null, which is
        // how the removal is detected.
        Frames(1);
        Assert.True(actor == null); // no die animation: removed
    }

    [Fact]
    public void KnockBackPushesByTheConfigShareAndFreezeStopsForItsTime()
    {
        Dummy actor = MakeDummy();
        Rigidbody2D body = actor.GetComponent<Rigidbody2D>();
        actor.Velocity = new Vector2(2, 0);
        Frames(1);
        Assert.Equal(2f, body.velocity.x, 3);

        // The freeze stops the body within two frames, and one second later the earlier (2, 0)
        // velocity is back.
        actor.Freeze(1f, 0f);
        Frames(2);
        Assert.Equal(0f, body.velocity.magnitude, 3);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(2f, body.velocity.x, 3);

        actor.m_config.knockbackAffect = 50; // half the push, for half the time
        // A push of (0, 10) at a knockbackAffect of 50 gives a velocity of (0, 5). At 0.4 s the
        // old x speed is still held off, and by 0.6 s (2, 0) is back, so the 1 s knock-back ends
        // between those two times.
        actor.KnockBack(new Vector3(0, 10, 0), 1f);
        Frames(1);
        Assert.Equal(new Vector2(0, 5), body.velocity);
        EngineLoop.RunSeconds(0.4f);
        Assert.Equal(0f, body.velocity.x, 3);
        EngineLoop.RunSeconds(0.2f);
        Assert.Equal(new Vector2(2, 0), body.velocity);
    }

    [Fact]
    public void CoinsConvertToGoldAndBarsStayWithinTheHeroLevel()
    {
        // Level 1 is stored for hero 0, so the starting stats must match levelsConfig[1], not the
        // first level.
        PlayerPrefs.SetInt(GameStorage.HeroLevelKey(0), 1);
        PlayerController hero = StartGameplay();
        HeroLevelConfig level = GameContent.HeroesList.heroList[0].levelsConfig[1];
        Assert.Equal((level.health, level.armor, level.mana), (hero.CurrentHealth, hero.CurrentArmor, hero.CurrentMana));

        // One silver short of a gold still leaves Golds at 0. Then two golds' worth of coppers
        // take 1 to 3, and taking 10 stops at 0 rather than going negative.
        hero.PickSilvers(PlayerController.K_GOLD_TO_SILVER - 1);
        Assert.Equal(0, hero.Golds);
        hero.PickCoppers(PlayerController.K_SILVER_TO_COPPER); // the missing silver
        Assert.Equal(1, hero.Golds);
        hero.PickCoppers(PlayerController.K_SILVER_TO_COPPER * PlayerController.K_GOLD_TO_SILVER * 2);
        Assert.Equal(3, hero.Golds);
        hero.ChangeGolds(-10);
        Assert.Equal(0, hero.Golds);

        // Mana and health are clamped between 0 and the level's maximum, and health that reaches 0
        // kills the hero.
        hero.ChangeMana(1000);
        Assert.Equal(level.mana, hero.CurrentMana);
        hero.ChangeMana(-1000);
        Assert.Equal(0, hero.CurrentMana);
        hero.ChangeHealth(-3);
        hero.ChangeHealth(1000);
        Assert.Equal(level.health, hero.CurrentHealth);
        hero.ChangeHealth(-1000);
        Assert.Equal(0, hero.CurrentHealth);
        Assert.True(hero.IsDie());
    }

    [Fact]
    public void AnEquippedItemIsUsedWithItsButtonAndWearsOff()
    {
        PlayerController hero = StartGameplay();
        int buff = (int)LootItemGroup.Buff;
        LootItemConfig shadow = GameContent.ItemsWeight.lootItems[(int)LootItemType.Shadow].item;
        // Two Shadow items go into the Buff slot. The button name is K_USE_ITEM_BUTTON followed by
        // the enum name of the group.
        hero.EquipLootItem((int)LootItemType.Shadow, 2, LootItemGroup.Buff);
        string button = PlayerController.K_USE_ITEM_BUTTON + LootItemGroup.Buff;

        CrossPlatformInputManager.SetButtonDown(button);
        Frames(1);
        Assert.True(hero.IsUnhurtable);
        Assert.Equal(1, hero.LootItemQuantity[buff]);
        int health = hero.CurrentHealth;
        hero.TakeDamage(5, false, "test");
        Assert.Equal(health, hero.CurrentHealth);

        EngineLoop.RunSeconds(shadow.useTime + 0.1f);
        Assert.False(hero.IsUnhurtable);

        // The button is released first so that the next press counts as a new button-down. Using
        // the second item empties the slot.
        CrossPlatformInputManager.SetButtonUp(button);
        Frames(1);
        CrossPlatformInputManager.SetButtonDown(button);
        Frames(1);
        Assert.True(hero.IsUnhurtable);
        Assert.Equal(-1, hero.LootItemId[buff]); // the last one is used up
    }

    [Fact]
    public void TheInteractButtonUsesTheObjectTheHeroStandsAt()
    {
        PlayerController hero = StartGameplay();
        int buff = (int)LootItemGroup.Buff;
        Vector3 position = hero.transform.position + new Vector3(4, 0, 0);
        LootItem item = Object.Instantiate(GameContent.LootItemPrefab, position, Quaternion.identity).GetComponent<LootItem>();
        item.m_itemID = LootItemType.Shadow;
        // Two frames let the new item start before the hero tries to use it.
        Frames(2);

        CrossPlatformInputManager.SetButtonDown(BaseInteractiveObj.INTERACT_BUTTON);
        Frames(2);
        Assert.Equal(-1, hero.LootItemId[buff]); // too far away
        CrossPlatformInputManager.SetButtonUp(BaseInteractiveObj.INTERACT_BUTTON);

        // Once the hero stands on the item, Interact puts it into the Buff slot and destroys the
        // item's object.
        hero.transform.position = item.transform.position;
        Frames(2);
        CrossPlatformInputManager.SetButtonDown(BaseInteractiveObj.INTERACT_BUTTON);
        Frames(2);
        Assert.Equal((int)LootItemType.Shadow, hero.LootItemId[buff]);
        Assert.True(item == null);
    }
}

/*
 * Sends game analytics. Each public method packs its arguments into a dictionary of named
 * attributes for one event and passes it to TrackEvent, which converts the values into Firebase
 * parameters and logs the event. The play, end-game, purchase and gem methods also report a
 * GameAnalytics progression, business or resource event afterwards. No state is kept between
 * calls, so the methods can be called in any order.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;
using static GameAnalyticsSDK.GameAnalytics;
using static GameAnalyticsSDK.GAResourceFlowType;
using static GameAnalyticsSDK.GAProgressionStatus;

public class TrackingManager
{
    /// <summary>
    /// Values map as follows: a string stays text, float and decimal become double, bool becomes
    /// the text True or False, and int becomes long. Any other type, and any null value, matches no
    /// branch and is left out of the event without an error, so a double or long attribute is
    /// dropped.
    /// </summary>
    static void TrackEvent(string evtName, Dictionary<string, object> attributes)
    {
        List<Parameter> param = new List<Parameter>(attributes.Count);
        foreach (var attr in attributes)
        {
            if (attr.Value is string s)
            {
                param.Add(new Parameter(attr.Key, s));
            }
            else if (attr.Value is float || attr.Value is decimal)
            {
                param.Add(new Parameter(attr.Key, System.Convert.ToDouble(attr.Value)));
            }
            else if (attr.Value is bool)
            {
                param.Add(new Parameter(attr.Key, ((bool)attr.Value).ToString()));
            }
            else if (attr.Value is int)
            {
                param.Add(new Parameter(attr.Key, (long)((int)attr.Value)));
            }
        }

        FirebaseAnalytics.LogEvent(evtName, param.ToArray());
    }

    public static void TrackAppOpened(string source, string medium, string content)
    {
        var name = "AppOpened";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Source", source },
            {"Medium", medium },
            {"Content", content },
        };

        TrackEvent(name, attr);
    }

    public static void TrackLogIn(string method, bool success)
    {
        string name = "LogIn";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Method", method },
            {"Success", success },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// lootItems needs at least three entries, read in order as the melee, range and buff item. map
    /// and level are not sent to Firebase, only in the GameAnalytics call below.
    /// </summary>
    public static void TrackPlayGame(int map, int level, string hero, int golds, string[] lootItems)
    {
        string name = "PlayGame";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Start Hero", hero },
            {"Start Golds", golds },
            {"Start Melee Item", lootItems[0]},
            {"Start Range Item", lootItems[1]},
            {"Start Buff Item", lootItems[2]},
        };
        TrackEvent(name, attr);

        // map indexes this array, so 0 is Forest, 1 Desert and 2 Titan. level is sent one-based,
        // so level 0 becomes Level_1, and golds is passed as the score.
        string[] worlds = new string[]
        {
            "Forest", "Desert", "Titan"
        };
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(Start, worlds[map], string.Format("Level_{0}", level+1), golds);


    }

    /// <summary>
    /// Room labels are one-based: map 0 and level 2 give "1-3". playTime reaches Firebase as a
    /// double.
    /// </summary>
    public static void TrackEndGame(int map, int level, int wpLvl, float playTime, int killedMonsters,
                int earnedGems, int earnedGolds, int lifeTime)
    {
        string name = "EndGame";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"End Room", string.Format("{0}-{1}", map+1, level+1) },
            {"End Weapon Level", wpLvl },
            {"Played Time", playTime },
            {"Killed Monsters", killedMonsters },
            {"Earned Gems", earnedGems },
            {"Earned Golds", earnedGolds },
            {"Life Time", lifeTime },
        };
        TrackEvent(name, attr);

        string[] worlds = new string[]
        {
            "Forest", "Desert", "Titan"
        };
        // Reports Complete for the same world and level labels that TrackPlayGame reports as
        // Start, with earnedGolds as the score.
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(Complete, worlds[map], string.Format("Level_{0}", level+1), earnedGolds);
    }

    /// <summary>
    /// Achievement uses the same one-based map-level label, and the float purchase total is sent as
    /// a double.
    /// </summary>
    public static void TrackUserInfo(int nUnlockedHero, float totalPurchase, int nPurchases, int highestMap, int highestLvl,
                int lifeTime)
    {
        string name = "UserInfo";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"No. Unlocked Heroes", nUnlockedHero },
            {"Purchase Amount", totalPurchase },
            {"Purchase Times", nPurchases },
            {"Achievement", string.Format("{0}-{1}", highestMap+1, highestLvl+1) },
            {"Life Time", lifeTime },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// Uses the same labels as TrackUserInfo plus the item and gem count. This method only logs; it
    /// does not decide whether a purchase is the first.
    /// </summary>
    public static void TrackFirstPurchase(string itemName, int nUnlockedHero, float purchaseAmount, int nGems,
                int highestMap, int highestLvl, int lifeTime)
    {
        string name = "FirstPurchase";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Item Name", itemName },
            {"Purchase Amount", purchaseAmount },
            {"No. Gems", nGems },
            {"No. Unlocked Heroes", nUnlockedHero },
            {"Achievement", string.Format("{0}-{1}", highestMap+1, highestLvl+1) },
            {"Life Time", lifeTime },
        };
        TrackEvent(name, attr);
    }

    public static void TrackAddToCart(decimal itemPrice, string currency, string itemName, string itemType, string itemId)
    {
        string name = "AddToCart";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Item Price", itemPrice },
            {"Currency", currency },
            {"Item Name", itemName },
            {"Item Type", itemType },
            {"Item ID", itemId },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// totalPrice, like itemPrice in TrackAddToCart, is converted from decimal to double by
    /// TrackEvent.
    /// </summary>
    public static void TrackStartCheckOut(decimal totalPrice, string currency, int itemCount)
    {
        string name = "StartCheckOut";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Total Price", totalPrice },
            {"Currency", currency },
            {"Item Count", itemCount },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// itemPrice arrives as text and goes to Firebase unchanged. payload and signature default to
    /// empty strings and are used only for GameAnalytics.
    /// </summary>
    public static void TrackPurchase(string itemPrice, string currency, bool success, string itemName, string itemType, string itemId, int lifeTime, string payload="", string signature="")
    {
        string name = "Purchase";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Item Price", itemPrice },
            {"Currency", currency },
            {"Success", success },
            {"Item Name", itemName },
            {"Item Type", itemType },
            {"Item ID", itemId },
            {"Life Time", lifeTime },
        };
        TrackEvent(name, attr);
        // By this point the Firebase event is already logged. int.Parse throws on text such as
        // 0.99, and any exception from it or from the SDK call is caught and ignored, so only the
        // GameAnalytics event is lost. itemType fills both the item type and the cart type
        // arguments.
        try
        {
            GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency, int.Parse(itemPrice), itemType, itemId, itemType, payload, signature);
        }
        catch(System.Exception)
        {
        }
    }

    public static void TrackGemsInput(int amount, string gemType, string itemName, string itemId)
    {
        string name = "GemsInput";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Amount", amount },
            {"Gem Type", gemType },
            {"Item Name", itemName },
            {"Item ID", itemId },
        };
        TrackEvent(name, attr);
        // Gems added are reported as a Source resource flow in the Gems currency, with gemType as
        // the item type.
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(Source, "Gems", amount, gemType, itemId);
    }

    public static void TrackGemsOutput(int amount, string itemName, string itemId)
    {
        string name = "GemsOutput";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Amount", amount },
            {"Item Name", itemName },
            {"Item ID", itemId },
        };
        TrackEvent(name, attr);
        // Gems spent are a Sink flow; here itemName, not a gem type, fills the item type argument.
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(Sink, "Gems", amount, itemName, itemId);
    }

    /// <summary>
    /// Room ID is the one-based map-level label, and usingTime goes out as a double.
    /// </summary>
    public static void TrackHeroDie(string heroName, string heroType, int map, int level, string perpetrator, float usingTime)
    {
        string name = "HeroDie";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Hero Name", heroName },
            {"Hero Type", heroType },
            {"Room ID", string.Format("{0}-{1}", map+1, level+1) },
            {"Perpetrator Name", perpetrator },
            {"Using Time", usingTime },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// Reports a cleared dungeon. playedTime and totalPurchase are floats, so they become doubles.
    /// </summary>
    public static void TrackDungeonPass(int map, int level, int lives, float playedTime, 
                float totalPurchase, int nPurchases, int lifeTime)
    {
        string name = "DungeonPass";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Room ID", string.Format("{0}-{1}", map+1, level+1) },
            {"Lives", lives },
            {"Played Time", playedTime },
            {"Purchase Amount", totalPurchase },
            {"Purchase Times", nPurchases },
            {"Life Time", lifeTime },
        };
        TrackEvent(name, attr);
    }

    public static void TrackUseItem(string itemName, string itemType, string itemId, int amount)
    {
        string name = "UseItem";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Item Name", itemName },
            {"Item Type", itemType },
            {"Item ID", itemId },
            {"Amount", amount },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// Dungeon ID is the one-based map-level label, while roomId and WaveId are sent as given.
    /// </summary>
    public static void TrackHeroDamaged(string heroName, int dam, int map, int level, int roomId, string perpetrator, string layoutId, int WaveId)
    {
        string name = "HeroDamaged";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Hero Name", heroName },
            {"Damage", dam },
            {"Dungeon ID", string.Format("{0}-{1}", map+1, level+1) },
            {"Room Id", roomId },
            {"Perpetrator Name", perpetrator },
            {"Layout Id", layoutId },
            {"Wave Id", WaveId }
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// heroName is sent under Perpetrator Name, the same key TrackHeroDamaged uses for the
    /// attacker.
    /// </summary>
    public static void TrackCreepDamaged(string creepName, int dam,int map, int level, int roomId, string heroName, string layoutId)
    {
        string name = "CreepDamaged";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Creep Name", creepName },
            {"Damage", dam },
            {"Dungeon ID", string.Format("{0}-{1}", map+1, level+1) },
            {"Room Id", roomId },
            {"Perpetrator Name", heroName },
            {"Layout Id", layoutId },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// Only the revive type is sent, so a null reviveType leaves the event with no parameters.
    /// </summary>
    public static void TrackRevive(string reviveType)
    {
        string name = "Revive";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Revive Type", reviveType },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// hp, mp and wpLvl are ints, so they reach Firebase as long values.
    /// </summary>
    public static void TrackBuyItem(string itemId, int hp, int mp, string heroName, int wpLvl)
    {
        string name = "BuyItem";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Item ID", itemId },
            {"Current HP", hp },
            {"Current MP", mp },
            {"Hero Name", heroName },
            {"Weapon Level", wpLvl },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// roomId is sent as a raw number, unlike the formatted map-level labels in the other events.
    /// </summary>
    public static void TrackGoldEarn(int amount, int roomId, string creepName)
    {
        string name = "GoldEarn";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Amount", amount },
            {"Room Id", roomId },
            {"Creep Name", creepName },
        };
        TrackEvent(name, attr);
    }

    /// <summary>
    /// Dungeon ID uses the same one-based label; e.g. map 1 and level 0 give "2-1".
    /// </summary>
    public static void TrackOutMana(string heroName, int map, int level)
    {
        string name = "OutMana";
        Dictionary<string, object> attr = new Dictionary<string, object>
        {
            {"Hero Name", heroName },
            {"Dungeon ID", string.Format("{0}-{1}", map+1, level+1) },
        };
        TrackEvent(name, attr);
    }
}

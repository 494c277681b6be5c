using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gameplay hero bookkeeping: the heroes list, the hero played (s_heroId), the spare lives (heroes
/// freed from cages, kept in slots 1.. of GameStorage.HeroLivesSlotKey, slot 0 being the hero
/// played) and the combo and loot distribution configs used during a run.
/// </summary>
public class HeroesManager : MonoBehaviour
{
    public static int s_heroId = 0;

    /// <summary>
    /// Spare lives a run may hold at most.
    /// </summary>
    public static int MaxHeroLives
    {
        get { return GameConstantsConfig.Instance ? GameConstantsConfig.Instance.maxNumberLives : 3; }
    }

    public HeroesListConfig m_heroesList;
    public ComboAttackConfig m_comboConfig;
    public LootItemsDistributeByGroupConfig m_itemsGroupShop;
    public LootItemsDistributeByGroupConfig m_itemsGroupLootRoom;
    public LootItemsDistributeByMapLevelConfig m_itemsMapLevel;
    /// <summary>
    /// A dead hero with spare lives is replaced after this delay (shorter than its die panel delay).
    /// </summary>
    public float m_replaceDeadHeroDelay = 1f;

    private List<int> m_livesSlots = new List<int>();
    private bool m_isReplacingDeadHero;

    /// <summary>
    /// The hero played plus the spare ones.
    /// </summary>
    public int Lives
    {
        get { return m_livesSlots.Count; }
    }

    void Awake()
    {
        GameStats.m_heroManager = this;
        LoadLives();
    }

    IEnumerator Start()
    {
        // LiveHeads builds its heads in its own Start, so the spare heroes are shown a frame later.
        yield return null;
        for (int i = 1; i < m_livesSlots.Count; i++)
        {
            PushHead(m_livesSlots[i]);
        }
        UpdateLivesText();
    }

    void Update()
    {
        PlayerController hero = GameStats.m_playerController;
        if (hero && hero.IsDie() && Lives > 1 && !m_isReplacingDeadHero)
        {
            StartCoroutine(ReplaceDeadHero(hero));
        }
    }

    /// <summary>
    /// A lost life: the last spare hero takes the dead one's place (and its gold and items).
    /// </summary>
    IEnumerator ReplaceDeadHero(PlayerController deadHero)
    {
        m_isReplacingDeadHero = true;
        yield return new WaitForSeconds(m_replaceDeadHeroDelay);
        if (deadHero && deadHero == GameStats.m_playerController && Lives > 1)
        {
            int slot = m_livesSlots.Count - 1;
            s_heroId = m_livesSlots[slot];
            m_livesSlots.RemoveAt(slot);
            m_livesSlots[0] = s_heroId;
            if (GameStats.m_liveHeads)
            {
                GameStats.m_liveHeads.PopAHead(slot - 1);
            }
            int weaponLevel = deadHero.m_currentWeapon ? deadHero.m_currentWeapon.GetComponent<BaseWeapon>().WeaponLevel : 0;
            SpawnAHero(deadHero.transform.position, true, true, weaponLevel, true);
            UpdateLivesText();
        }
        m_isReplacingDeadHero = false;
    }

    private void LoadLives()
    {
        m_livesSlots.Clear();
        m_livesSlots.Add(s_heroId);
        int amount = PlayerPrefs.GetInt(GameStorage.KEY_HERO_LIVES_AMOUNT, 1);
        for (int i = 1; i < amount && m_livesSlots.Count - 1 < MaxHeroLives; i++)
        {
            int heroId = PlayerPrefs.GetInt(GameStorage.HeroLivesSlotKey(i), -1);
            if (heroId >= 0 && !m_livesSlots.Contains(heroId) && (!m_heroesList || heroId < m_heroesList.heroList.Length))
            {
                m_livesSlots.Add(heroId);
            }
        }
    }

    public void SaveLives()
    {
        PlayerPrefs.SetInt(GameStorage.KEY_HERO_LIVES_AMOUNT, m_livesSlots.Count);
        for (int i = 0; i < m_livesSlots.Count; i++)
        {
            PlayerPrefs.SetInt(GameStorage.HeroLivesSlotKey(i), m_livesSlots[i]);
        }
    }

    /// <summary>
    /// The hero newHeroId becomes the one played, and oldHeroId, the one it replaces, a spare life
    /// (while there is room for it).
    /// </summary>
    public void AddALive(int newHeroId, int oldHeroId)
    {
        m_livesSlots.Remove(newHeroId);
        m_livesSlots.Remove(oldHeroId);
        m_livesSlots.Insert(0, newHeroId);
        if (oldHeroId >= 0 && oldHeroId != newHeroId && m_livesSlots.Count - 1 < MaxHeroLives)
        {
            m_livesSlots.Add(oldHeroId);
            PushHead(oldHeroId);
        }
        UpdateLivesText();
    }

    /// <summary>
    /// Free heroes and heroes bought or freed once (a stored level of 0 or more) are unlocked.
    /// </summary>
    public int NumberOfUnlockedHeroes()
    {
        int count = 0;
        for (int i = 0; i < m_heroesList.heroList.Length; i++)
        {
            int defaultLevel = (m_heroesList.heroList[i].purchaseType == HeroPurchaseType.Free) ? 0 : -1;
            if (PlayerPrefs.GetInt(GameStorage.HeroLevelKey(i), defaultLevel) >= 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Whether the hero is the one played or a spare life.
    /// </summary>
    public bool IsInLives(int heroId)
    {
        return m_livesSlots.Contains(heroId);
    }

    /// <summary>
    /// Spawns hero s_heroId at position under the map. A replacing hero takes over the current
    /// hero's gold, mana and items (PlayerController.Awake), otherwise it reads the saved run
    /// values; its weapon starts at weaponLevel. The current hero is destroyed when asked.
    /// </summary>
    public PlayerController SpawnAHero(Vector3 position, bool isPlayEffect, bool isReplacing, int weaponLevel, bool isDestroyOld)
    {
        HeroConfig heroConfig = m_heroesList.heroList[Mathf.Clamp(s_heroId, 0, m_heroesList.heroList.Length - 1)];
        PlayerController oldHero = GameStats.m_playerController;
        MapGenerator map = GameStats.m_mapGenerator;
        Transform parent = map ? map.transform : null;

        if (!isReplacing)
        {
            GameStats.m_playerController = null;
        }

        GameObject heroObj = Instantiate(heroConfig.prefab, position, Quaternion.identity, parent);
        heroObj.name = heroConfig.heroName;
        heroObj.SetActive(true);
        PlayerController hero = heroObj.GetComponent<PlayerController>();
        GameStats.m_playerController = hero;
        hero.HeroId = s_heroId;
        // Read by the weapon's Start, which comes after the hero's Awake.
        BaseWeapon.s_weaponLevel = weaponLevel - 1;

        if (oldHero)
        {
            hero.BelongingRoom = oldHero.BelongingRoom;
        }

        if (isPlayEffect && map && map._ArtConfig)
        {
            if (map._ArtConfig.playerSpawnEffect)
            {
                Instantiate(map._ArtConfig.playerSpawnEffect, position, Quaternion.identity, parent);
            }
            if (oldHero && isDestroyOld && map._ArtConfig.playerUnspawnEffect)
            {
                Instantiate(map._ArtConfig.playerUnspawnEffect, oldHero.transform.position, Quaternion.identity, parent);
            }
        }

        if (oldHero && isDestroyOld)
        {
            oldHero.gameObject.SetActive(false);
            Destroy(oldHero.gameObject);
        }

        UpdateLivesText();
        return hero;
    }

    private void PushHead(int heroId)
    {
        if (GameStats.m_liveHeads && heroId >= 0 && heroId < m_heroesList.heroList.Length)
        {
            GameStats.m_liveHeads.PushAHead(m_heroesList.heroList[heroId].avatarHead);
        }
    }

    private void UpdateLivesText()
    {
        if (GameStats.m_inGameMenu)
        {
            GameStats.m_inGameMenu.SetText(InGameMenu.GUITextType.Lives, Lives.ToString());
        }
    }
}

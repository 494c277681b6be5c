/*
 * Caged hero that shows a speech bubble on random timers while idle and swaps the player for the
 * caged hero when used. On interaction it sets the room's cage marker to -1 and replaces the
 * active player with a fading copy made only of sprites. A coroutine then records the hero switch
 * with the heroes manager, spawns the new hero at the cage avatar, hides the avatar and bubble,
 * and ensures the hero has a saved level of at least 0. HeroId decides which hero is spawned and
 * whose level is written.
 */
using System.Collections;
using UnityEngine;
using System.Linq;

public class HeroCage : BaseInteractiveObj
{
    public SpriteRenderer m_heroAvatar;
    public Animator m_dialog;
    public Animator m_heroCage;
    /// <summary>
    /// Range in seconds (x minimum, y maximum) of the gap between bubbles.
    /// </summary>
    public Vector2 m_showDialogRate;
    /// <summary>
    /// Range in seconds that a bubble stays up.
    /// </summary>
    public Vector2 m_dialogLength;
    /// <summary>
    /// Counts down both the gap and the display time; m_isDialogShowing tells which one is running.
    /// </summary>
    private float m_remainTime;
    private bool m_isDialogShowing = false;

    public int HeroId { get; set; }

    protected override void Start()
    {
        base.Start();
        HeroConfig[] heroes = GameStats.m_heroManager.m_heroesList.heroList;
        m_remainTime = Random.Range(m_showDialogRate.x, m_showDialogRate.y);
    }

    protected override void Update()
    {
        base.Update();
        if(m_dialog)
        {
            m_remainTime -= Time.deltaTime;
            // The timer keeps running while the bubble object is inactive, so a bubble that is
            // reactivated late toggles on its first frame back.
            if(m_remainTime <= 0 && m_dialog.gameObject.activeSelf)
            {
                if (m_isDialogShowing)
                {
                    // show and prepare to end it
                    m_dialog.SetTrigger("End");
                    m_remainTime = Random.Range(m_showDialogRate.x, m_showDialogRate.y);
                    m_isDialogShowing = false;
                }
                else
                {
                    // prepar to show on
                    m_dialog.SetTrigger("Start");
                    m_remainTime = Random.Range(m_dialogLength.x, m_dialogLength.y);
                    m_isDialogShowing = true;
                }
            }
        }
    }

    protected override void Interact()
    {
        base.Interact();
        m_heroCage.SetTrigger("Unleash");
        GameStats.m_playerController.BelongingRoom.HeroCageInRoom = -1;
        CreateDummyHero();
        // The new hero spawns from a coroutine, 0.1 seconds after the old one is hidden by
        // CreateDummyHero.
        StartCoroutine(ReplaceHero());
    }

    /// <summary>
    /// Builds a plain GameObject with the hero's sprite, sorting, animator controller and child
    /// sprites, starts fading it, then deactivates the real hero; the copy has only renderers and
    /// an animator.
    /// </summary>
    private void CreateDummyHero()
    {
        PlayerController currentHero = GameStats.m_playerController;
        
        SpriteRenderer currentHeroSprite = currentHero.GetComponent<SpriteRenderer>();
        Animator currentHeroAnimator = currentHero.GetComponent<Animator>();
        // generate a dummy object
        GameObject dummy = new GameObject($"{currentHero.gameObject.name}_dummy");
        SpriteRenderer dummySprite = dummy.AddComponent<SpriteRenderer>();
        Animator dummyAnimator = dummy.AddComponent<Animator>();
        // set location and scale the same as the old hero
        dummy.transform.position = currentHero.transform.position;
        // lossyScale is the hero's world scale, which suits the copy because it has no parent.
        dummy.transform.localScale = currentHero.transform.lossyScale;
        // duplicate hero avatar and animator
        dummySprite.sprite = currentHeroSprite.sprite;
        dummySprite.sortingLayerID = currentHeroSprite.sortingLayerID;
        dummySprite.sortingOrder = currentHeroSprite.sortingOrder;
        dummyAnimator.runtimeAnimatorController = currentHeroAnimator.runtimeAnimatorController;
        
        // duplicate rocker
        SpriteRenderer[] heroRockers = currentHero.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer heroRocker in heroRockers)
        {
            if (heroRocker.gameObject == currentHero.gameObject) continue;

            GameObject newObj = new GameObject(heroRocker.gameObject.name);
            SpriteRenderer newRocker = newObj.AddComponent<SpriteRenderer>();
            newObj.transform.SetParent(dummy.transform);
            newObj.transform.position = heroRocker.transform.position;
            newObj.transform.rotation = heroRocker.transform.rotation;
            // Position and rotation are set in world space, but local scale is copied unchanged
            // and is now relative to the copy's root.
            newObj.transform.localScale = heroRocker.transform.localScale;
            newRocker.sprite = heroRocker.sprite;
            newRocker.sortingLayerID = heroRocker.sortingLayerID;
            newRocker.sortingOrder = heroRocker.sortingOrder;
        }
        
        // execute transparent
        StartCoroutine(FadeDummyHero(dummy));
        currentHero.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lowers each renderer's alpha linearly from 1 to 0 over 2 seconds (0.5 at 1 second), then
    /// destroys the copy together with its children.
    /// </summary>
    private IEnumerator FadeDummyHero(GameObject dummy)
    {
        SpriteRenderer[] sprites = dummy.GetComponentsInChildren<SpriteRenderer>();
        float totalTime = 2.0f;
        float time = 0.0f;
        while (time <= totalTime)
        {
            foreach (SpriteRenderer sprite in sprites)
            {
                Color color = sprite.color;
                color.a = Mathf.Lerp(1, 0, time / totalTime);
                sprite.color = color;
            }
            time += Time.deltaTime;
            yield return null;
        }
        Destroy(dummy);
    }
    
    private IEnumerator ReplaceHero()
    {
        yield return new WaitForSeconds(0.1f);
        HeroesManager heroesMng = GameStats.m_heroManager;
        // Called while s_heroId still holds the outgoing hero, so the manager receives both the
        // new and the previous ID before s_heroId is overwritten.
        heroesMng.AddALive(HeroId, HeroesManager.s_heroId);
        HeroesManager.s_heroId = HeroId;
        heroesMng.SpawnAHero(m_heroAvatar.transform.position, true, true, 0, true);
        // The avatar stays visible for 0.4 seconds after the spawn before it is hidden.
        yield return new WaitForSeconds(0.4f);
        m_heroAvatar.gameObject.SetActive(false);
        if(m_dialog)
        {
            m_dialog.gameObject.SetActive(false);
        }
        
        // A missing level key reads as -1 and is saved as 0, while an existing level is written
        // back unchanged.
        int lvl = PlayerPrefs.GetInt(GameStorage.HeroLevelKey(HeroId), -1);
        lvl = Mathf.Max(lvl, 0);
        PlayerPrefs.SetInt(GameStorage.HeroLevelKey(HeroId), lvl);
    }
}

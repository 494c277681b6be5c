/*
 * Acts as a hero-select button that shows grey when the saved level for its hero is negative. On
 * pointer down it records its id as the chosen hero and passes its controller to the shared hero
 * menu. The tutorial variant hides the choose-hero overlay and shows the press-play overlay once
 * the menu's panel transition time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChooseHeroBtn : MonoBehaviour, IPointerDownHandler
{
    public int m_id;
    public SpriteRenderer m_sprite;
    public PlayerController m_controller;
    private bool m_isShuttedDown;

    void Start()
    {
        HeroConfig config = GameStats.m_chooseHeroMenu.m_heroesList.heroList[m_id];
        // With no saved level, a free hero counts as owned at level 0 and any other hero defaults
        // to -1, which shows grey.
        int defaultLevel = config.purchaseType == HeroPurchaseType.Free ? 0 : -1;
        int level = PlayerPrefs.GetInt(GameStorage.HeroLevelKey(m_id), defaultLevel);

        bool isActive = level >= 0;
        UpdateColor(isActive);
    }

    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Once ShutdownButton has run, presses do nothing.
        if (!m_isShuttedDown)
        {
            OnChooseHero();
        }
    }

    public void UpdateColor(bool isActive)
    {
        m_sprite.material.SetInt("_GrayScale", isActive ? 0 : 1);
    }

    public void ShutdownButton()
    {
        m_isShuttedDown = true;
        // Clears the grey effect even though the button no longer responds.
        m_sprite.material.SetInt("_GrayScale", 0);
    }

    public void OnChooseHero()
    {
        // Both ids are set before ChooseHero runs, so the menu sees the new selection.
        HeroesManager.s_heroId = m_id;
        m_controller.HeroId = m_id;

        GameStats.m_chooseHeroMenu.ChooseHero(m_controller);
    }

    public void OnChooseHero_Tut()
    {
        GameStats.m_chooseHeroMenu.SetPanelEnabled(ChooseHeroMenu.GUIPanelType.TutOverlayChooseHero, false);
        OnChooseHero();

        StartCoroutine(WaitToShowTutOverlayPressPlay());
    }

    private IEnumerator WaitToShowTutOverlayPressPlay()
    {
        // The delay makes the press-play overlay appear only after the panel transition finishes.
        yield return new WaitForSeconds(ChooseHeroMenu.PANEL_TRANSITION_ANIM_TIME);
        GameStats.m_chooseHeroMenu.SetPanelEnabled(ChooseHeroMenu.GUIPanelType.TutOverlayPlayPress, true);
    }
}

/*
 * Star rating bar. SetMaxNStars widens the banner and rebuilds a centred row of stars by cloning
 * child 0. Each frame, Update paints the first m_starNumber stars white and the rest m_darkColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarBar : MonoBehaviour
{
	public int m_starNumber;
	public Color m_darkColor;
	public float m_starsDistance;
	public float m_bannerCoefficient_1;
	public float m_bannerCoefficient_2;

	private List<Image> m_starsImage = new List<Image>();

	private void Start()
	{
	}

	private void Update()
	{
		foreach (Image image in m_starsImage)
		{
			image.color = Color.white;
		}
		// An m_starNumber at or above the star count leaves every star white.
		for (int iStar = m_starNumber; iStar < m_starsImage.Count; ++iStar)
		{
			Image image = m_starsImage[iStar];
			image.color = m_darkColor;
		}
	}

	public void SetMaxNStars(int maxNStars)
	{
		Vector2 sizeDelta = GetComponent<RectTransform>().sizeDelta;
		// Banner width grows linearly with the star count.
		sizeDelta.x = m_bannerCoefficient_1 * maxNStars + m_bannerCoefficient_2;
		GetComponent<RectTransform>().sizeDelta = sizeDelta;
		// Child 0 is kept as the template; every other child is destroyed before the row is
		// rebuilt.
		for (int iChild = 1; iChild < transform.childCount; ++iChild)
		{
			Destroy(transform.GetChild(iChild).gameObject);
		}
		m_starsImage.Clear();

		GameObject goStar = transform.GetChild(0).gameObject;
		Vector2 starAnchoredPosition = goStar.GetComponent<RectTransform>().anchoredPosition;
		// Centres the row: 3 stars 50 apart start at -50, giving -50, 0 and 50.
		starAnchoredPosition.x = -(maxNStars-1) * m_starsDistance / 2;
		goStar.GetComponent<RectTransform>().anchoredPosition = starAnchoredPosition;
		m_starsImage.Add(goStar.GetComponent<Image>());

		for (int iStar = 1; iStar < maxNStars; ++iStar)
		{
			starAnchoredPosition.x += m_starsDistance;
			GameObject goNewStar = Instantiate(goStar, transform);
			goNewStar.GetComponent<RectTransform>().anchoredPosition = starAnchoredPosition;
			m_starsImage.Add(goNewStar.GetComponent<Image>());
		}
	}
}

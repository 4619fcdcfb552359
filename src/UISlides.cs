/*
 * Pager that shows one slide at a time, with next and previous buttons and a "n / total" label,
 * clamping at both ends without wrapping.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UISlides : MonoBehaviour
{
    public GameObject[] slides;

    public Button nextSlide;
    public Button prevSlide;

    public TMP_Text slideDisplay;

    int currentSlide;

	private void Awake()
    {
        nextSlide.onClick.AddListener(() =>
        {
            ChangeSlide(1);
        });
        prevSlide.onClick.AddListener(() =>
        {
            ChangeSlide(-1);
        });
    }

    void OnEnable()
    {
        // Subtracting the slide count always clamps to the first slide; for example, with 5
        // slides, moving from slide 3 gives -2, which clamps to 0.
        ChangeSlide(-slides.Length);
    }

    void OnDisable()
    {
        currentSlide = 0;
    }

    private void OnDestroy()
    {
        nextSlide = null;
        prevSlide = null;
    }

    void ChangeSlide(int slide)
    {
        currentSlide = Mathf.Clamp(currentSlide + slide, 0, slides.Length - 1);
        slideDisplay.text = $"{currentSlide + 1} / {slides.Length}";
        for(int i = 0; i < slides.Length; i++)
        {
            slides[i].SetActive(i == currentSlide);
        }
    }
}

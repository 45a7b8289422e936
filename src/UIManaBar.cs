/*
 * Each frame the slider shows the bound actor's mana fraction, and it is left alone while no actor
 * is set. SetActor can bind one after Awake. Flash blinks the fill to flashColor and back three
 * times at 0.1 s per step, about 0.6 s in all; a new Flash restarts the blinking.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class UIManaBar : MonoBehaviour
{
    [SerializeField] private Actor actor;
    [SerializeField] private Image fill;
    [SerializeField] private Color flashColor = Color.white;

    private Slider slider;
    private Color fillColor;

    private void Awake()
    {
        slider = GetComponent<Slider>();
        // The colour from the start is kept so that every blink, including a restarted one, ends
        // on it.
        fillColor = fill.color;
    }

    private void Update()
    {
        if (actor)
        {
            slider.value = actor.GetManaPercent();
        }
    }

    public void SetActor(Actor actor)
    {
        this.actor = actor;
    }

    public void Flash()
    {
        StopAllCoroutines();
        StartCoroutine(FlashFill());
    }

    private IEnumerator FlashFill()
    {
        for (int i = 0; i < 3; ++i)
        {
            fill.color = flashColor;
            yield return new WaitForSeconds(0.1f);
            fill.color = fillColor;
            yield return new WaitForSeconds(0.1f);
        }
    }
}

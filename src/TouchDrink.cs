/*
 * Drains a drink sprite while the pointer is held. Pressing starts a linear shrink toward (0.82,
 * 0.1) and the drink sound. Releasing kills the tween and stops the sound. Reaching the end hides
 * the sprite, plays a second sound and sends DrinkDone up the hierarchy. Reset restores full scale
 * so it can be drunk again.
 */
using DG;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TouchDrink : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Transform transfomrWithDrinkSprite;

    private bool _canDrink = false;
    private bool _isDrinkDone = false;
    private bool _isDrinkEffectPlaying = false;

    private float _scaleSpeed = 3.0f;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_isDrinkDone)
            return;
        if(!_isDrinkEffectPlaying)
        {
            AudioManager.Instance.PlaySoundEffect("Sound/drink");
            _isDrinkEffectPlaying = true;
        }
        

        _canDrink = true;

        // The tween time is the current y scale times 3, so resuming keeps a similar pace: from a
        // y of 1 it takes 3 s, and from 0.5 it takes 1.5 s.
        var scaleSpeedAdjuScale = transfomrWithDrinkSprite.localScale.y * _scaleSpeed;
        transfomrWithDrinkSprite.DOScale(new Vector3(0.82f, 0.1f), scaleSpeedAdjuScale).SetEase(Ease.Linear).OnComplete(delegate {
            DrinkDone();
        });

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_isDrinkDone)
            return;
        AudioManager.Instance.StopMusicByPath("Sound/drink");
        _isDrinkEffectPlaying = false;
        _canDrink = false;
        transfomrWithDrinkSprite.DOKill();
    }

    public void Reset()
    {
        _canDrink = true;
        _isDrinkDone = false;
        _isDrinkEffectPlaying = false;
        transfomrWithDrinkSprite.DOScale(new Vector3(1f, 1f), 0.01f);
        transfomrWithDrinkSprite.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_isDrinkDone)
            return;
    }

    void DrinkDone()
    {
        if (_isDrinkDone)
            return;

        AudioManager.Instance.StopMusicByPath("Sound/drink");
        _isDrinkEffectPlaying = false;

        AudioManager.Instance.PlaySoundEffect("Sound/ahaa");
        Debug.Log("DrinkDone");
        transfomrWithDrinkSprite.gameObject.SetActive(false);
        // The flag must be set before the message goes out: SendMessageUpwards also reaches this
        // object, so this component's own DrinkDone is called again and returns at the guard.
        _isDrinkDone = true;

        SendMessageUpwards("DrinkDone");
    }

    public void onClicked()
    {

    }

}

/*
 * A battery the player can hold onto: while it is used, its capacity drains in steps of 0.2 that
 * each last half a second, every finished step adds one point, and reaching zero marks it empty
 * and ends use. Activate places and sizes it on spawn, Reset parks it off the track and refills
 * it, and the indicator's z scale mirrors capacity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Battery : MonoBehaviour
{
    public Transform capacityIndicator;
    public float capacity = 1f;
    public bool isEmpty;
    public Transform area;
    public SpriteRenderer selector;

    public void Activate(Vector3 pos)
    {
        selector.enabled = false;
        transform.position = pos;
        // Integer overload, so the scale is 10 to 19 and maxScale is 1 to 10. For example, 14
        // gives maxScale 6 and x within ±3, while 19 gives 1, so x stays at pos.x.
        float rndScale = Random.Range(10,20);
        float maxScale = 20f - rndScale;

        if(maxScale > 1)
        {
            float maxOffset = maxScale / 2f;
            transform.position = new Vector3(Random.Range(-maxOffset, maxOffset), 0, transform.position.z);
        }

        area.localScale = new Vector3(rndScale, rndScale, rndScale);
    }

    public void Reset()
    {
        selector.enabled = false;
        transform.position = new Vector3(0, 0, -80f);
        capacity = 0.99f;
        UpdateIndicator();
        StopAllCoroutines();
        isEmpty = false;
    }

    public void OnStartUsing()
    {
        if (!isEmpty)
        {
            selector.enabled = true;
            // Started by name so that StopAllCoroutines can end the self-restarting chain.
            StartCoroutine("DecreaseCorutine");
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Tap);

            if (MTools.TapticManager.IsSupported())
            {
                MTools.TapticManager.Selection();
            }
        }
    }

    public void OnStopUsing()
    {
        StopAllCoroutines();
        selector.enabled = false;
    }

    IEnumerator DecreaseCorutine()
    {
        float elapsedTime = 0;
        // From 0.99, four steps complete (0.79, 0.59, 0.39, 0.19); the fifth reaches zero and
        // scores nothing.
        float start = capacity, target = capacity - 0.2f;

        while (elapsedTime < 0.5f)
        {
            elapsedTime += Time.deltaTime;
            capacity = Mathf.Lerp(start, target, elapsedTime / 0.5f);

            if (capacity <= 0)
            {
                capacity = 0;
                isEmpty = true;
                UpdateIndicator();
                StopAllCoroutines();
                selector.enabled = false;
                yield break;
            }

            UpdateIndicator();
            yield return null;
        }

        GameManager.Instance.AddScore(1);

        StartCoroutine("DecreaseCorutine");
    }

    public void UpdateIndicator()
    {
        capacityIndicator.localScale = new Vector3(0.99f, 0.99f, capacity);
    }
}

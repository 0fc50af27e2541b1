/*
 * Picks a random theme on wake and applies it to the camera background, the gradient sprite and
 * the fog, then every 10 seconds fades to another random theme over 3 seconds. Each fade takes the
 * current colors as its start, so when a running fade is stopped and a new one begins, the new
 * fade continues from wherever the old one left off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Управление цветовой темой. В ТЗ указано менять каждые 10 секунд, но если приложение будет
/// активным 6 000 сек. Тогда перерасчет не начнется с нуля, а будет рассчитано 6 000 / 10 * 10 сек.
/// Чтобы этого избежать, нужно применить InvokeRepeating
/// </summary>
public class ColorManager : MSingleton<ColorManager>
{
    public Camera cam;
    public List<Theme> themes = new List<Theme>();
    public SpriteRenderer grad;

    public override void Awake()
    {
        base.Awake();

        // The themes list must be non-empty or indexing throws; the fog shares the camera color.
        Theme theme = themes[Random.Range(0, themes.Count)];
        cam.backgroundColor = theme.cameraColor;
        grad.color = theme.gradientColor;
        RenderSettings.fogColor = theme.cameraColor;

        InvokeRepeating("ApplyThemeLoop", 10, 10);
    }

    public void ApplyThemeLoop()
    {
        StopCoroutine("ApplyThemeCorutine");
        StartCoroutine("ApplyThemeCorutine");
    }

    IEnumerator ApplyThemeCorutine()
    {
        float elapsedTime = 0;
        Color startCameraColor = cam.backgroundColor;
        Color startGradientColor = grad.color;
        Color startFogColor = RenderSettings.fogColor;
        // The pick may repeat the current theme.
        Theme theme = themes[Random.Range(0, themes.Count)];

        while (elapsedTime < 3)
        {
            float percentage = elapsedTime / 3;
            cam.backgroundColor = Color.Lerp(startCameraColor, theme.cameraColor, percentage);
            grad.color = Color.Lerp(startGradientColor, theme.gradientColor, percentage);
            RenderSettings.fogColor = Color.Lerp(startFogColor, theme.cameraColor, percentage);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }
}

/// <summary>
/// Serializable so that themes can be edited in the Inspector list.
/// </summary>
[System.Serializable]
public class Theme
{
    public Color cameraColor;
    public Color gradientColor;
}

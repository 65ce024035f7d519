/*
 * Scrolls the first child renderer's texture sideways at cyclesPerSecond, starting from initial;
 * the renderer is looked up every frame until one is found.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/HUD/Hue Shift")]
public class HueShift : MonoBehaviour
{
    public float cyclesPerSecond = 0.1f;
    public float initial;

    Renderer hue;
    float offset;

    public void Start()
    {
        offset = initial;
    }

    public void Update()
    {
        if( hue == null )
            hue = GetComponentInChildren<Renderer>();

        offset += cyclesPerSecond * Time.deltaTime;
        if( hue != null )
            hue.material.mainTextureOffset = Vector2.right * offset;
    }
}

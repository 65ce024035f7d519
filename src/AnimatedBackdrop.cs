/*
 * Plays a flipbook of mask textures on the object found by targetTag, then restores that object.
 * Play swaps in replacementShader and the replacement layer, remembering the old ones, and steps
 * `_MaskTex` through `frames` at framesPerSecond. Revert, which must run after Play, puts back the
 * saved layer and shader.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Aurora/Game/Loading/Animated Backdrop")]

public class AnimatedBackdrop : MonoBehaviour
{
    public Texture2D[] frames;
    public Shader replacementShader;
    public string targetTag = string.Empty;
    public string replacementLayer = string.Empty;

    public float framesPerSecond = 15;

    private int oldLayer;
    private Shader oldShader;

    public float timer;

    public IEnumerator Play()
    {
        yield return null;
        int currentFrame = 0;
        float timeBetweenFrame = 1.0f / framesPerSecond;

        GameObject backdrop = GameObject.FindGameObjectWithTag(targetTag);
        oldLayer = backdrop.layer;

        Renderer renderer = backdrop.renderer;
        oldShader = renderer.material.shader;
        renderer.material.shader = replacementShader;
        renderer.material.SetTexture("_MaskTex", frames[currentFrame]);

        backdrop.layer = LayerMask.NameToLayer(replacementLayer);
 

        yield return null;

        float time = timeBetweenFrame;

        while (currentFrame < frames.Length)
        {
            time -= Time.deltaTime;

            // Catches up after long frames. At 15 fps each frame lasts about 0.067 s, so a 0.2 s
            // hitch advances three frames at once.
            while (time < 0)
            {
                currentFrame++;
                time += timeBetweenFrame;
            }

            // The index is clamped because catching up can push currentFrame past the end on the
            // final pass; the loop then exits at its next check.
            renderer.material.SetTexture("_MaskTex", frames[Mathf.Min(frames.Length - 1, currentFrame)]);

            yield return null;
        }
    }

    public IEnumerator Revert()
    {
        yield return null;
        yield return null;

        GameObject backdrop = GameObject.FindGameObjectWithTag(targetTag);
        backdrop.layer = oldLayer;
        backdrop.renderer.material.shader = oldShader;
    }
}

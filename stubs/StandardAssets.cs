// Stand-in for two image-effect classes of the game engine's standard assets, written from
// src/'s callers and ../shared/engine-standin.md; it is not the engine's code. Global namespace,
// where src/ uses them.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material made;

    protected Material material
    {
        get
        {
            if (made == null)
            {
                made = new Material(shader);
                made.hideFlags = HideFlags.HideAndDontSave;
            }
            return made;
        }
    }
}

// A camera effect that src/ only switches on and off.
public class DepthOfField : MonoBehaviour { }

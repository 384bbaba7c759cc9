// Stand-in for Unity's standard-assets image effect VignetteAndChromaticAberration: the effect is
// the renderer's work, so this is a plain component with only its enabled flag.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
    }
}

// Stand-in for AssetGPULoader, which warms up assets on the GPU: that is the renderer's work, so
// this is a plain component that does nothing.
using UnityEngine;

public class AssetGPULoader : MonoBehaviour
{
}

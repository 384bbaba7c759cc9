using UnityEngine;

public static class ResolutionDefine
{
    // 세로 해상도 800, 가로 480을 사용합니다.
    public static readonly float FIXED_WIDTH = 480;
    public static readonly float FIXED_HEIGHT = 800;
    /// <summary>
    /// Half of the fixed height, 800 * 0.5 = 400, as an orthographic camera size spans half the
    /// screen height.
    /// </summary>
    public static readonly float CAMERA_SIZE = FIXED_HEIGHT * 0.5f;
}

/*
 * Keeps the game's quality setting on a singleton. update_quality sets it directly, and
 * change_onestep steps LOW to HIGH and wraps HIGH back to LOW.
 */
using UnityEngine;

public class CQualityManager : CSingleton<CQualityManager>
{
    public enum GAME_QUALITY : byte
    {
        LOW,
        HIGH,
    }

    public GAME_QUALITY quality { get; private set; }

    public void update_quality(GAME_QUALITY quality)
    {
        this.quality = quality;
    }

    public void change_onestep()
    {
        // Using >= also sends any byte value past HIGH back to LOW instead of stepping further.
        if ((byte)quality >= (byte)GAME_QUALITY.HIGH)
            quality = GAME_QUALITY.LOW;
        else
            quality = (GAME_QUALITY)((byte)quality + 1);

        switch (quality)
        {
            case GAME_QUALITY.LOW:
                break;

            case GAME_QUALITY.HIGH:
                break;
        }   
    }
}

/*
 * Loads audio clips from Resources under caller-chosen ids, each played through its own
 * AudioSource on a new GameObject. Every sound is also filed as BGM or FX, so each volume setter
 * touches only its group. Awake must run before load_sound, since it creates the collections;
 * CSoundUtility forwards static calls to the singleton instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSoundManager : CSingletonMonobehaviour<CSoundManager>
{
    public enum SOUND_TYPE : byte
    {
        BGM = 0,                // 백그라운드 뮤직
        FX,                     // 효과음
    }

    /// <summary>
    /// Maps id to sound for play, stop and lookups, and holds every loaded sound of both types.
    /// </summary>
    private Dictionary<string, EffectSound> effect_sound;   // 효과음 배열

    List<EffectSound> fx_sound_list;        // 효과음 compoment 모음
    List<EffectSound> bgm_sound_list;        // 배경음 compoment 모음

    private float effect_volume;
    public float bgm_volume;

    public float EffectVolume { get { return effect_volume; } }
    public float BgmVolume { get { return bgm_volume; } }

    // 사운드 초기화
    void Awake()
    {
        effect_sound = new  Dictionary<string, EffectSound>();
        fx_sound_list = new List<EffectSound>();
        bgm_sound_list = new List<EffectSound>();

        // Only the stored values start at 0; new AudioSources keep their default volume until a
        // setter runs.
        effect_volume = 0;
        bgm_volume = 0;
    }

    // 사운드 로드
    // path    : 음악 위치 (Musicc/BGM/test_bgm)
    // id        : 음악 이름 설정 (test_bgm_success)
    // is_loop    : 노래 반복할 지 여부
    public void load_sound(string path, string id, SOUND_TYPE sound_type, bool is_loop)
    {
        Object obj = Resources.Load(path);

        if (obj == null) 
        {
            Debug.Log("sound obj is null. " + id + ", " + path);
            return;
        }

        AudioClip clip = obj as AudioClip;

        // Dictionary.Add throws on a repeated id, so each id can be loaded only once.
        effect_sound.Add( id, new EffectSound( clip, is_loop ));
         
        switch( sound_type )
        {
            case SOUND_TYPE.FX:
                {
                    fx_sound_list.Add(effect_sound[id]);
                    break;
                }

            case SOUND_TYPE.BGM:
                {
                    bgm_sound_list.Add(effect_sound[id]);
                    break;
                }
        }
    }

    public void set_effect_volume( float vol )
    {
        effect_volume = vol;
        // Applies to sounds loaded so far; sounds loaded later are not changed here.
        fx_sound_list.ForEach( sound =>
        {
            sound.source.volume = vol;
        });
    }

    public void set_bgm_volume( float vol )
    {
        bgm_volume = vol;
        bgm_sound_list.ForEach( sound =>
        {
            sound.source.volume = vol;
        });
    }

    /// <summary>
    /// Unknown ids are logged and ignored rather than throwing.
    /// </summary>
    public void play(string id)
    {
        if( this.is_exist( id ) == false )
        {
            Debug.Log( "[error] invalid sound id. " + id  );
            return;
        }

        // 재생
        effect_sound[id].source.Play();
    }

    public void stop(string id)
    {
        if( this.is_exist( id ) == false )
        {
            return;
        }
        
        // 정지
        effect_sound[id].source.Stop();
    }

    public void stop_all()
    {
        // Stopping leaves the dictionary unchanged, so the enumeration stays valid.
        foreach( KeyValuePair<string, EffectSound> pair in effect_sound )
        {
            this.stop( pair.Key );
        }
    }

    public bool is_playing( string id )
    {
        if( this.is_exist( id ) == false )
        {
            return false;
        }

        return effect_sound[id].source.isPlaying;
    }

    // 해당 id에 해당하는 사운드 컴포넌트를 반환합니다.
    public AudioSource get_source( string id )
    {
        if( this.is_exist( id ) == false )
        {
            return null;
        }

        return effect_sound[id].source;
    }

    public bool is_exist( string id )
    {
        return effect_sound.ContainsKey( id );
    }

    class EffectSound
    {
        public EffectSound( AudioClip clip, bool is_loop )
        {
            this.clip = clip;
            // The new GameObject is not parented, so it sits at the scene root.
            GameObject go = new GameObject( "effect_sound" );
            this.source = go.AddComponent<AudioSource>();
            this.source.clip = clip;
            this.source.loop = is_loop;
        }

        public AudioClip clip { get; private set; } // 음원 데이터
        public AudioSource source { get; private set; }   // Sound Component
    }
}

public static class CSoundUtility
{
    public static void play( string id )
    {
        CSoundManager.Instance.play( id );
    }

    public static void stop( string id )
    {
        CSoundManager.Instance.stop( id );
    }

    public static void stop_all()
    {
        CSoundManager.Instance.stop_all();
    }

    public static void play_all()
    {
    }

    /// <summary>
    /// Starts the sound only if it is not already playing, so an ongoing or looping sound is not
    /// restarted from the beginning.
    /// </summary>
    public static void play_keep( string id )
    {
        if( CSoundManager.Instance.is_playing( id ) )
        {
            return;
        }

        CSoundManager.Instance.play( id );
    }

    public static AudioSource get_source( string id )
    {
        return CSoundManager.Instance.get_source( id );
    }

    public static void set_effect_volume( float vol )
    {
        CSoundManager.Instance.set_effect_volume( vol );
    }

    public static void set_bgm_volume( float vol )
    {
        // BGM is scaled to half, for example 0.8 becomes 0.4, and the halved value is what
        // BgmVolume later reports.
        float rate = 0.5f;
        vol *= rate;
        CSoundManager.Instance.set_bgm_volume( vol );
    }

    public static float get_effect_volume()
    {
        return CSoundManager.Instance.EffectVolume;
    }

    public static void set_speed( string id, float speed )
    {
        AudioSource source = get_source( id );
        if( source != null )
        {
            // AudioSource pitch changes playback speed and pitch together: 1 is normal and 2
            // doubles both. Unknown ids are ignored.
            source.pitch = speed;
        }
    }
}

/*
 * One row of the sound table, parsed in the constructor into a name, a resource, a sound type and
 * a loop flag. The type comes from the "sound_type" column through find_matched_type, with FX
 * passed in.
 */
using System.Collections;

public class RefSound
{
    public RefSound(Hashtable row)
    {
        name = CTableManager.get_data(row, "name").ToString();
        resource = CTableManager.get_data(row, "resource").ToString();

        sound_type = (CSoundManager.SOUND_TYPE)CTableManager.find_matched_type(row, "sound_type", CSoundManager.SOUND_TYPE.FX);
        int is_loop = int.Parse(CTableManager.get_data(row, "loop").ToString());
        // Only 1 means looping and any other integer means false; a non-integer cell throws from
        // int.Parse.
        this.is_loop = (is_loop == 1) ? true : false;
    }

    public string name { get; private set; }
    public string resource { get; private set; }
    public CSoundManager.SOUND_TYPE sound_type { get; private set; }
    public bool is_loop { get; private set; }
}

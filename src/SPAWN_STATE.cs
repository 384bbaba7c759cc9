/// <summary>
/// The spawn manager's states, one IState component each, added by CObjectSpawnManager.
/// </summary>
public enum SPAWN_STATE
{
    NORMAL = 0,
    BONUS = 1,
    SIREN = 2,
}

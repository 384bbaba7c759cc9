/// <summary>
/// One state of a CStateManager. Messages are enums of the owner's own message type.
/// </summary>
public interface IState
{
    void on_enter();
    void on_exit();
    void on_message(System.Enum message, params object[] args);
}

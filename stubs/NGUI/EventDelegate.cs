// Stand-in for NGUI's EventDelegate: wraps a callback; a list of them is run in order.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        callback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Execute();
        }
    }
}

// Stand-in for NGUI's EventDelegate (the UI toolkit's callback lists): Add, Execute
// over a List<EventDelegate>. Only code callbacks (no serialized target/method-name pairs).
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public override string ToString() { return mCallback == null ? "[delegate]" : mCallback.Method.Name; }

    // Runs every delegate of the list in order.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;   // the list changed under us
            }
            ++i;
        }
    }

    // Adds the callback unless the list already holds it (then that entry is returned).
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.mCallback == callback) return d;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}

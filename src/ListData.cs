/*
 * Generic list wrapper that forwards each IList operation to an inner List and adds a MODE that
 * controls what ModeIndex returns past the end. It serializes itself through ISerializable,
 * storing the mode as an int under "Mode" and the list under "List".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

//
// T - Data storage type in list: MODE HOLD_END (def), MODE REPEAT
//

[System.Serializable]
public class ListData<T> : IList<T>, ISerializable
{
    public enum MODE
    {
        HOLD_END,
        REPEAT,
    }

    private IList<T> _list;
    private MODE     mode;

    // constructor(a): new ListData<x>
    public ListData()
    {
        _list = new List<T>();
    }

    // constructor(b): serialization
    private ListData(SerializationInfo info, StreamingContext context)
    {
        _list = new List<T>();
        
        // Mode is read back as an int and cast, which pairs with the int written in GetObjectData.
        mode  = (MODE)info.GetValue("Mode", typeof(int));
        _list = (IList<T>)info.GetValue("List", typeof(IList<T>));
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Mode", (int)mode);
        info.AddValue("List", _list);
    }

    public System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        return _list.GetEnumerator();
    }

    public void Add(T item)
    {
        _list.Add(item);
    }

    public void Clear()
    {
        _list.Clear();
    }

    public bool Contains(T item)
    {
        return _list.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        _list.CopyTo(array, arrayIndex);
    }

    public bool Remove(T item)
    {
        return _list.Remove(item);
    }

    public int Count
    {
        get
        {
            return _list.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return _list.IsReadOnly;
        }
    }

    public int IndexOf(T item)
    {
        return _list.IndexOf(item);
    }

    public void Insert(int index, T item)
    {
        _list.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        _list.RemoveAt(index);
    }

    public T this[int index]
    {
        get
        {
            return _list[index];
        }
        set
        {
            _list[index] = value;
        }
    }

    public MODE Mode
    {
        get
        {
            return this.mode;
        }
        set
        {
            this.mode = value;
        }
    }

    /// <summary>
    /// Indexes inside the range read normally. At or past Count, HOLD_END returns the last item and
    /// REPEAT wraps: with 3 items, index 4 gives item 2 under HOLD_END and item 1 under REPEAT. An
    /// empty list makes either branch throw, and negative indexes fall through to the plain read
    /// and throw there.
    /// </summary>
    public T ModeIndex(int index)
    {
        if (index >= _list.Count)
        {
            switch (mode)
            {
                case MODE.HOLD_END:
                    return _list[_list.Count - 1];
                case MODE.REPEAT:
                    return _list[index % _list.Count];
            }
        }

        return _list[index];
    }
}

/*
 * Interface whose default ListenForAnyKey does nothing, so implementers may leave it out.
 */
using System;

namespace CoreTP
{
    public interface ICoreDefaultTapElement
    {
        public void ListenForAnyKey(bool listen, Action<int> onKey)
        {
        }
    }
}

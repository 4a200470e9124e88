// Stand-in for the runtime library of the engine's old script compiler (UnityScript.Lang): the
// dynamic Array that the converted scripts keep their spawned objects in.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public int length { get { return Count; } }
        public void Push(object item) { List.Add(item); }
        public object this[int index] { get { return List[index]; } set { List[index] = value; } }

        public static explicit operator Array(System.Array items)
        {
            Array array = new Array();
            foreach (object item in items) array.Push(item);
            return array;
        }
    }
}

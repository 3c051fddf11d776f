// Stands in for UnityScript's Array (UnityScript.Lang), which comes with Unity: only what the game's scripts call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        private List<object> elements = new List<object>();

        public int length
        {
            get { return elements.Count; }
        }

        // Setting the element at length appends it.
        public object this[int index]
        {
            get { return elements[index]; }
            set
            {
                if (index == elements.Count)
                    elements.Add(value);
                else
                    elements[index] = value;
            }
        }
    }
}

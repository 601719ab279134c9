/*
 * Serializable item inside a widget; the drawing code reads its type, name and its "ON" or "OFF"
 * state.
 */
using System;

namespace Assets
{
    [Serializable]
    class Item
    {
        public string link = string.Empty;
        public string state = string.Empty;
        public string type = string.Empty;
        public string name = string.Empty;
        public string label = string.Empty;
        public string category = string.Empty;
    }
}

/*
 * Serializable node of the sitemap widget tree: a label, an item, and nested widgets that the
 * drawing code visits recursively.
 */
using System;
using System.Collections.Generic;

namespace Assets
{
    [Serializable]
    class Widget

    {
        public string widgetId = string.Empty;
        public string type = string.Empty;
        public string label = string.Empty;
        public string icon = string.Empty;
        public Item item;
        public List<Widget> widgets;
    }
}

/*
 * Serializable homepage part of the sitemap JSON that ReadFromOH parses; widgets is the top level
 * of the widget tree.
 */
using System;
using System.Collections.Generic;

namespace Assets
{
    [Serializable]
    class Homepage

    {
        public string id = string.Empty;
        public string title = string.Empty;
        public string link = string.Empty;
        public bool leaf;
        public bool timeout;
        public List<Widget> widgets;
    }
}

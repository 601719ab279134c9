/*
 * Serializable root of the sitemap JSON; homepage holds the widget tree that gets drawn.
 */
using System;

namespace Assets
{
    [Serializable]
    class Sitemap

    {
        public string name = string.Empty;
        public string label = string.Empty;
        public string link = string.Empty;
        public Homepage homepage;
    }
}

using System;

namespace MobileFramework.Forms.Renderer
{
    /// <summary>
    /// Three URI kinds that a renderer distinguishes: File, Assets and Uri, valued 0 to 2.
    /// </summary>
    public enum UriType
    {
        File, Assets, Uri
    }
}

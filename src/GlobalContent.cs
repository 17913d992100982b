using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using WinFormsContentLoading;


namespace MoonlitDLL
{
    /// <summary>
    /// Each Load call replaces all three fields; until Load has run they are null.
    /// </summary>
    public static class GlobalContent
    {
        // Global declarations.
        public static ContentBuilder contentBuilder;
        public static ContentManager contentManager;
        /// <summary>
        /// Loaded from includeFolder; if the file is missing, ContentManager.Load throws and the
        /// exception reaches the caller, leaving this unset.
        /// </summary>
        public static Texture2D nosprite;

        // Loads the global content.
        public static void Load( ServiceContainer serviceContainer, String includeFolder, GraphicsDeviceControl control )
        {
            // Create the ContentBuilder.
            contentBuilder = new ContentBuilder();

             // Create a content manager to load all the content.
            contentManager = new ContentManager(new Texture2DViewerControl().Services,
                                          contentBuilder.OutputDirectory);

             // Create a content manager to load all the content.
            contentManager = new ContentManager(serviceContainer,
                                          includeFolder);
            // Load the nosprite texture.
            nosprite = contentManager.Load<Texture2D>("nosprite.PNG");
            // Project textures are built into, and loaded from, the content builder's output.
            contentManager.RootDirectory = contentBuilder.OutputDirectory;

            // Repaints the given control right away, once the placeholder texture is available.
            control.Refresh();

            // Force a garbage collection to release the Content.Pipeline.dll file.
            // Otherwise, the next time we try to rebuild, we'd get an "access denied"
            // exception from trying to overwrite the locked dll file.
            GC.Collect();

            // Create the output directory if it doesn't already exist (this is
            // mostly useful for the first time the program is run).
            Directory.CreateDirectory(contentBuilder.OutputDirectory);

        }

    }
}

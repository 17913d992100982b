// Stand-in for the sprite-sheet runtime that exported games load (SpriteSheetRunTime.dll), which
// the library only copies into an export: a sheet is the list of its frames' textures.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteSheetRuntime
{
    public class SpriteSheet
    {
        public List<Texture2D> Textures = new List<Texture2D>();
    }
}

/*
 * Settings for one background layer in a room: which background by id, visibility, foreground
 * placement, position, tiling, scroll speed and stretch. The full constructor sets everything
 * except name and background_defrag.
 */
using Microsoft.Xna.Framework;

namespace MoonlitDLL
{
    public class ML_room_background
    {
        public string name;
        /// <summary>
        /// -1 means no background. defrag_ML_Resource_IDs and cleanup_ML_Resource_IDs both write -1
        /// here when the target no longer exists.
        /// </summary>
        public int background_id = -1;
        public bool visible = false;
        public bool foreground = false;
        public Vector2 position = new Vector2(0, 0);
        public bool tile_horizontal = true;
        public bool tile_vertical = true;
        public Vector2 speed = new Vector2(0, 0);
        public bool stretch = false;
        // defrag
        public string background_defrag = "";

        public ML_room_background() { }

        public ML_room_background(int background_id_,
            bool visible_,
            bool foreground_,
            Vector2 position_,
            bool tile_horizontal_,
            bool tile_vertical_,
            Vector2 speed_,
            bool stretch_)
        {
            this.background_id = background_id_;
            this.visible = visible_;
            this.foreground = foreground_;
            this.position = position_;
            this.tile_horizontal = tile_horizontal_;
            this.tile_vertical = tile_vertical_;
            this.speed = speed_;
            this.stretch = stretch_;
        }
    }
}

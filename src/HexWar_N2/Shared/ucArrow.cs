/*
 * A sprite child of a ucTile that points toward one of six hex sides. It stays hidden until
 * Normal, NormalDefault or Default sets its frame and shows it.
 */
using CocosSharp;

namespace HexWar_N2.Shared
{
    public class ucArrow : CCSprite
    {
        public ucArrow(ucTile myUcTile, int side)
        {
            // Sides 0–5 turn the arrow in 60-degree steps down from 150, wrapping to 330 at side
            // 3; any other value leaves rotation at 0.
            switch (side)
            {
                case 0: Rotation = 150; break;
                case 1: Rotation = 90; break;
                case 2: Rotation = 30; break;
                case 3: Rotation = 330; break;
                case 4: Rotation = 270; break;
                case 5: Rotation = 210; break;
            }

            SpriteFrame = CocosHelper.getFrame("Arrow_N");
            // Anchoring at the bottom centre makes the arrow rotate about its base and reach
            // outward from the tile.
            AnchorPoint = new CCPoint(0.5f, 0);
            Visible = false;

            myUcTile.AddChild(this, 0);
        }
        public void Normal()
        {
            SpriteFrame = CocosHelper.getFrame("Arrow_N");
            Visible = true;

        }
        public void NormalDefault()
        {
            SpriteFrame = CocosHelper.getFrame("Arrow_ND");
            Visible = true;
        }
        public void Default()
        {
            SpriteFrame = CocosHelper.getFrame("Arrow_D");
            Visible = true;
        }
    }
}
